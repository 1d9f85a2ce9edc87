// Stand-in for an ET controller and its modules (devices that cannot be had here): a Modbus slave with a register map.
using System;
using System.Linq;

namespace ControllerSimulator
{
	class ModbusError : Exception
	{
		public readonly byte Code;
		public ModbusError(byte code) { Code = code; }
	}

	/// <summary>One slave on the bus: answers only its own address, keeps what is written and reads it back.</summary>
	abstract class Device
	{
		public readonly byte Address;
		protected readonly ushort[] Map = new ushort[65536];

		protected Device(byte address) { Address = address; }

		/// <summary>Request PDU (function code first) to answer PDU; an exception answer for what the device does not hold.</summary>
		public byte[] Handle(byte[] pdu)
		{
			lock (this)
			{
				try
				{
					byte fc = pdu[0];
					if (fc != 3 && fc != 5 && fc != 16 && fc != 23)
						throw new ModbusError(1);
					int a = Word(pdu, 1), n = Word(pdu, 3);
					if (fc == 3)
						return ReadAnswer(3, a, n);
					if (fc == 16)
					{
						WriteRequest(pdu, 5, a, n);
						return pdu.Take(5).ToArray();
					}
					if (fc == 23)
					{
						WriteRequest(pdu, 9, Word(pdu, 5), Word(pdu, 7));
						return ReadAnswer(23, a, n);
					}
					if (n != 0 && n != 0xFF00)
						throw new ModbusError(3);
					Log($"C {a}={(n != 0 ? 1 : 0)}");
					Coil(a, n != 0);
					return pdu;
				}
				catch (ModbusError e)
				{
					return new byte[] { (byte)(pdu[0] | 0x80), e.Code };
				}
				catch (ArgumentException)
				{
					return new byte[] { (byte)(pdu[0] | 0x80), 2 };
				}
				catch (IndexOutOfRangeException)
				{
					return new byte[] { (byte)(pdu[0] | 0x80), 3 };
				}
			}
		}

		byte[] ReadAnswer(byte fc, int a, int n)
		{
			if (n < 1 || n > 125 || a + n > 65536)
				throw new ModbusError(3);
			ushort[] v = Read(a, n);
			byte[] answer = new byte[2 + n * 2];
			answer[0] = fc;
			answer[1] = (byte)(n * 2);
			for (int i = 0; i < n; i++)
			{
				answer[2 + i * 2] = (byte)(v[i] >> 8);
				answer[3 + i * 2] = (byte)v[i];
			}
			return answer;
		}

		void WriteRequest(byte[] pdu, int at, int a, int n)
		{
			if (n < 1 || n > 123 || a + n > 65536 || pdu[at] != n * 2 || pdu.Length != at + 1 + n * 2)
				throw new ModbusError(3);
			ushort[] v = new ushort[n];
			for (int i = 0; i < n; i++)
				v[i] = (ushort)Word(pdu, at + 1 + i * 2);
			Log($"W {a} [{string.Join(",", v.Take(8))}{(n > 8 ? $",... ({n})" : "")}]");
			Write(a, v);
		}

		protected virtual ushort[] Read(int a, int n)
		{
			ushort[] v = new ushort[n];
			Array.Copy(Map, a, v, 0, n);
			return v;
		}

		protected virtual void Write(int a, ushort[] v) => Array.Copy(v, 0, Map, a, v.Length);

		protected virtual void Coil(int a, bool on) => throw new ModbusError(1);

		protected void Log(string text) => Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} #{Address} {text}");

		protected float GetFloat(int a) => BitConverter.ToSingle(BitConverter.GetBytes(Map[a] | Map[a + 1] << 16), 0);

		protected void PutFloat(int a, float f)
		{
			int bits = BitConverter.ToInt32(BitConverter.GetBytes(f), 0);
			Map[a] = (ushort)bits;
			Map[a + 1] = (ushort)(bits >> 16);
		}

		protected static float ToFloat(ushort[] v, int at) => BitConverter.ToSingle(BitConverter.GetBytes(v[at] | v[at + 1] << 16), 0);

		static int Word(byte[] b, int i) => b[i] << 8 | b[i + 1];
	}
}
