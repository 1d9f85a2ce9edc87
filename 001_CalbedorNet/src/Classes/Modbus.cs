/*
 * Each public call builds a Modbus PDU (function code, then big-endian fields) and hands it to
 * Transact. Transact runs one exchange at a time under a lock, goes over TCP when EnableTCP is set
 * and over the serial port otherwise, and records whether the exchange succeeded for
 * GetExchangeStatus. The RTU path wraps the PDU in the device address and a little-endian CRC. The
 * TCP path puts an MBAP header with a rising transaction id in front. Both return the reply
 * starting at its function code, and the read calls decode it with TakeWords.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

namespace Calbedor.Net.Classes
{
	/// <summary>
	/// Modbus-мастер: RTU (адрес, PDU, CRC16) по COM-порту или, если включён EnableTCP, Modbus TCP (MBAP) по Exchange.client[0].
	/// Коды возврата: 1 - успешно, 0 - нет соединения, 2 - нет ответа, 3 - ошибочный ответ (CRC, адрес, длина), 4 - исключение Modbus.
	/// </summary>
	public static class Modbus
	{
		/// <summary>Время ожидания ответа, мс</summary>
		public static uint recive_time_out = 500;
		/// <summary>Идёт обмен с контроллером</summary>
		public static bool Exchange_In_Use = false;

		/// <summary>
		/// The port, the socket, TransactionId and LastExchangeOk are shared, so Transact holds
		/// this lock for a whole request and reply.
		/// </summary>
		private static readonly object Sync = new object();
		private static readonly ushort[] CrcTable = MakeCrcTable();
		/// <summary>
		/// Pre-incremented for each TCP request, so it wraps from 65535 to 0.
		/// </summary>
		private static ushort TransactionId;
		private static bool LastExchangeOk;

		/// <summary>Чтение регистров (функция 3, при inputRegs - 4)</summary>
		public static byte GetRegister(SerialPort port, byte devAddr, out ushort[] data, ushort startReg, int count, bool inputRegs = false, bool waitAnswer = true)
		{
			// Allocated before the exchange, so on any failure the caller gets zeros of the
			// requested length.
			data = new ushort[count];
			byte[] pdu = new byte[5];
			pdu[0] = (byte)(inputRegs ? 4 : 3);
			Put(pdu, 1, startReg);
			Put(pdu, 3, count);
			byte res = Transact(port, devAddr, pdu, waitAnswer, out byte[] answer);
			// Without waitAnswer there is no reply to decode, so the send status is returned as it
			// is.
			return res == 1 && waitAnswer ? TakeWords(answer, data) : res;
		}

		/// <summary>Запись count регистров из data[offset..] (функция 16)</summary>
		public static byte SetRegister(SerialPort port, byte devAddr, ref ushort[] data, int offset, ushort startReg, ushort count, bool waitAnswer)
		{
			// Layout: function, start, count, byte count, then the values. For example, count 2
			// gives 6 + 4 = 10 bytes.
			byte[] pdu = new byte[6 + count * 2];
			pdu[0] = 16;
			Put(pdu, 1, startReg);
			Put(pdu, 3, count);
			pdu[5] = (byte)(count * 2);
			for (int i = 0; i < count; i++)
				Put(pdu, 6 + i * 2, data[offset + i]);
			return Transact(port, devAddr, pdu, waitAnswer, out _);
		}

		/// <summary>Запись и чтение за один запрос (функция 23); при separate - запись (16), затем чтение (3)</summary>
		public static byte SetGetRegister(SerialPort port, byte devAddr, ref ushort[] wr, int wrCount, ushort wrAddr, out ushort[] rd, short rdCount, ushort rdAddr, bool separate, bool waitAnswer = true)
		{
			rd = new ushort[rdCount];
			// The read runs only if the write returned 1. With waitAnswer false neither call
			// waits, so rd stays zeros.
			if (separate)
			{
				byte r = SetRegister(port, devAddr, ref wr, 0, wrAddr, (ushort)wrCount, waitAnswer);
				return r == 1 ? GetRegister(port, devAddr, out rd, rdAddr, rdCount, false, waitAnswer) : r;
			}
			// Function 23 layout: read start, read count, write start, write count, byte count,
			// values. For example, wrCount 3 gives 16 bytes.
			byte[] pdu = new byte[10 + wrCount * 2];
			pdu[0] = 23;
			Put(pdu, 1, rdAddr);
			Put(pdu, 3, rdCount);
			Put(pdu, 5, wrAddr);
			Put(pdu, 7, wrCount);
			pdu[9] = (byte)(wrCount * 2);
			for (int i = 0; i < wrCount; i++)
				Put(pdu, 10 + i * 2, wr[i]);
			byte res = Transact(port, devAddr, pdu, waitAnswer, out byte[] answer);
			return res == 1 && waitAnswer ? TakeWords(answer, rd) : res;
		}

		/// <summary>Установка одного бита (функция 5)</summary>
		public static byte ForceSingleCoil(SerialPort port, byte devAddr, ushort coilAddr, bool value)
		{
			byte[] pdu = new byte[5];
			pdu[0] = 5;
			Put(pdu, 1, coilAddr);
			// Modbus encodes ON as 0xFF00 and OFF as 0x0000.
			Put(pdu, 3, value ? 0xFF00 : 0);
			return Transact(port, devAddr, pdu, true, out _);
		}

		/// <summary>Чтение count регистров в массив байт (младший байт регистра первым). answerReg вызывающие передают равным startReg.</summary>
		public static byte Get_ChReg2(SerialPort port, byte devAddr, ref byte[] regs, ushort startReg, ushort count, ushort answerReg, bool waitAnswer)
		{
			byte res = GetRegister(port, devAddr, out ushort[] data, startReg, count, false, waitAnswer);
			if (res == 1)
				Buffer.BlockCopy(data, 0, regs, 0, count * 2);
			return res;
		}

		/// <summary>Есть соединение и последний обмен прошёл успешно</summary>
		public static bool GetExchangeStatus(SerialPort port, bool tcp, int index)
		{
			bool link = tcp ? Exchange.Exchange.client_status[index] : port != null && port.IsOpen;
			return link && LastExchangeOk;
		}

		public static void Wait_MSec(int ms)
		{
			Thread.Sleep(ms);
		}

		/// <summary>CRC16 Modbus первых length байт data; crc16[0] - младший байт</summary>
		public static void FastCrc16Safe_V2(ref byte[] crc16, byte[] data, int length)
		{
			ushort crc = Crc16(data, length);
			// A 2-byte array is created when the caller passes null.
			crc16 ??= new byte[2];
			crc16[0] = (byte)crc;
			crc16[1] = (byte)(crc >> 8);
		}

		private static byte Transact(SerialPort port, byte devAddr, byte[] pdu, bool waitAnswer, out byte[] answer)
		{
			answer = null;
			lock (Sync)
			{
				Exchange_In_Use = true;
				byte res;
				try
				{
					// The setting is read on every call, so switching EnableTCP takes effect on
					// the next exchange.
					res = SettingsReader.Settings?.EnableTCP == true
						? TransactTcp(devAddr, pdu, waitAnswer, out answer)
						: TransactRtu(port, devAddr, pdu, waitAnswer, out answer);
					// An echoed function code with bit 0x80 set is a Modbus exception, so request
					// 3 answered with 0x83 gives 4. Any other code gives 3.
					if (res == 1 && answer != null && answer[0] != pdu[0])
						res = (byte)(answer[0] == (pdu[0] | 0x80) ? 4 : 3);
				}
				catch (Exception)
				{
					// Timeouts, closed streams and other I/O errors all count as no answer.
					res = 2;
				}
				finally
				{
					Exchange_In_Use = false;
				}
				// Write-only exchanges update this too, since they return 1 once sent.
				LastExchangeOk = res == 1;
				return res;
			}
		}

		private static byte TransactRtu(SerialPort port, byte devAddr, byte[] pdu, bool waitAnswer, out byte[] answer)
		{
			answer = null;
			if (port == null || !port.IsOpen)
				return 0;
			byte[] frame = new byte[pdu.Length + 3];
			frame[0] = devAddr;
			Buffer.BlockCopy(pdu, 0, frame, 1, pdu.Length);
			// The CRC covers the address and PDU and is stored low byte first.
			ushort crc = Crc16(frame, frame.Length - 2);
			frame[frame.Length - 2] = (byte)crc;
			frame[frame.Length - 1] = (byte)(crc >> 8);
			// Stale bytes are discarded so that the reply read next belongs to this request.
			port.DiscardInBuffer();
			port.Write(frame, 0, frame.Length);
			if (!waitAnswer)
				return 1;

			port.ReadTimeout = (int)recive_time_out;
			byte[] head = ReadExact(port.BaseStream, 3);
			// An exception reply is 5 bytes. For reads (3, 4, 23), head[2] is the data byte count,
			// so 2 registers give 5 + 4 = 9 bytes. Writes (5, 16) echo 8 bytes.
			int length = (head[1] & 0x80) != 0 ? 5 : (head[1] == 3 || head[1] == 4 || head[1] == 23) ? 5 + head[2] : 8;
			byte[] reply = new byte[length];
			Buffer.BlockCopy(head, 0, reply, 0, 3);
			Buffer.BlockCopy(ReadExact(port.BaseStream, length - 3), 0, reply, 3, length - 3);
			if (reply[0] != devAddr || Crc16(reply, length - 2) != (reply[length - 2] | reply[length - 1] << 8))
				return 3;
			// Strips the address and CRC, leaving the function code onward.
			answer = new byte[length - 3];
			Buffer.BlockCopy(reply, 1, answer, 0, answer.Length);
			return 1;
		}

		private static byte TransactTcp(byte devAddr, byte[] pdu, bool waitAnswer, out byte[] answer)
		{
			answer = null;
			TcpClient client = Exchange.Exchange.client[0];
			if (client == null || !client.Connected)
				return 0;
			NetworkStream stream = client.GetStream();
			while (client.Available > 0)
				stream.Read(new byte[client.Available], 0, client.Available);// ответы на прошлые запросы, которые не дождались

			ushort tid = ++TransactionId;
			byte[] frame = new byte[7 + pdu.Length];
			Put(frame, 0, tid);
			// Bytes 2–3 (protocol id) stay zero. The length counts the unit id plus the PDU.
			Put(frame, 4, pdu.Length + 1);
			frame[6] = devAddr;
			Buffer.BlockCopy(pdu, 0, frame, 7, pdu.Length);
			stream.Write(frame, 0, frame.Length);
			if (!waitAnswer)
				return 1;

			stream.ReadTimeout = (int)recive_time_out;
			while (true)
			{
				byte[] head = ReadExact(stream, 7);
				// The length field includes the unit id already read at head[6]. For example, a
				// reply PDU of 6 bytes has length 7, so 6 bytes are read here.
				byte[] body = ReadExact(stream, (head[4] << 8 | head[5]) - 1);
				// Replies for other transaction ids are skipped until a match arrives or the read
				// timeout throws.
				if ((head[0] << 8 | head[1]) != tid)
					continue;
				if (head[6] != devAddr || body.Length == 0)
					return 3;
				answer = body;
				return 1;
			}
		}

		private static byte[] ReadExact(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			for (int done = 0; done < count;)
			{
				// Read may return fewer bytes than asked for, so the loop repeats. A return of 0
				// means the peer closed the stream.
				int n = stream.Read(buffer, done, count - done);
				if (n <= 0)
					throw new IOException("Соединение закрыто");
				done += n;
			}
			return buffer;
		}

		/// <summary>Ответ [функция, число байт, регистры...] в data</summary>
		private static byte TakeWords(byte[] answer, ushort[] data)
		{
			// Three registers must arrive as 8 bytes, with answer[1] equal to 6.
			if (answer.Length != 2 + data.Length * 2 || answer[1] != data.Length * 2)
				return 3;
			for (int i = 0; i < data.Length; i++)
				data[i] = (ushort)(answer[2 + i * 2] << 8 | answer[3 + i * 2]);
			return 1;
		}

		private static void Put(byte[] buffer, int index, int value)
		{
			// Big-endian, keeping only the low 16 bits of value.
			buffer[index] = (byte)(value >> 8);
			buffer[index + 1] = (byte)value;
		}

		private static ushort Crc16(byte[] data, int length)
		{
			// Table-driven reflected CRC-16 starting at 0xFFFF, one table lookup per byte.
			ushort crc = 0xFFFF;
			for (int i = 0; i < length; i++)
				crc = (ushort)(crc >> 8 ^ CrcTable[(crc ^ data[i]) & 0xFF]);
			return crc;
		}

		private static ushort[] MakeCrcTable()
		{
			ushort[] table = new ushort[256];
			for (int i = 0; i < 256; i++)
			{
				int c = i;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? c >> 1 ^ 0xA001 : c >> 1;
				table[i] = (ushort)c;
			}
			return table;
		}
	}
}
