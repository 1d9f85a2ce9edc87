/*
 * Drives a controller over Modbus, either on a serial port or over TCP. It keeps ten static TCP
 * client slots and a background loop that reconnects slot 0 and pings it. It sends program and
 * firmware images as chunks of registers, retrying each chunk and raising progress events, and it
 * reads identity, revision and runtime values. It also queues single register or coil writes.
 * Every transfer goes through the static Modbus helper, and a result of 1 counts as success. A
 * Windows Forms timer ticking every 250 ms starts at most one background pass at a time; that pass
 * refreshes Regs when RegsRequest is set and drains up to two queued writes.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Modbus.Device;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Controls;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Classes.Exchange
{
	public class Exchange
	{
		/// <summary>
		/// TCP client
		/// </summary>
		public static System.Net.Sockets.TcpClient[] client = new System.Net.Sockets.TcpClient[10];

		/// <summary>
		/// статус соединения
		/// </summary>
		public static bool []client_status = new bool[10];
		/// <summary>
		/// True while a connect attempt for a slot is in flight, so the polling loop does not start
		/// a second one; it is reset to false after every attempt, whether it succeeded or not. The
		/// client_status array above holds the last known link state, and the transfer methods
		/// check it for slot 0 in TCP mode.
		/// </summary>
		public static bool[] client_connect = new bool[10];
		/// <summary>
		/// Set by Close and Close_ETXX. The TCP loop tests it after each 250 ms sleep and then
		/// exits, clears its slot flags and closes the client. Init_ETXX resets it to false before
		/// starting a new loop.
		/// </summary>
		public static bool Close_TCP = false;
		/// <summary>
		/// True from the start of the TCP loop body until the loop leaves.
		/// </summary>
		public static bool Thread_Run = false;
		/// <summary>
		/// Handlers receive Regs by reference, so they read the shared snapshot itself.
		/// </summary>
		public delegate void RegistersDelegate(ref byte[] regs);
		/// <summary>
		/// Must be assigned before Test_Tcp_Connection or the upload methods run. They use it to
		/// reach Exchange_Inst.Ping and to show status text.
		/// </summary>
		public MainForm Parent_Form;


		/// <summary>
		/// Assigned by Init or by the serial branch of Init_ETXX and passed to every Modbus call
		/// here. Each queued write captures the port that was current when it was enqueued.
		/// </summary>
		public SerialPort SerialPort;
		/// <summary>
		/// Stored by the Init methods, but the Modbus calls in this class take the device address
		/// from SettingsReader.Settings.COMAddress.
		/// </summary>
		public byte NetAddress;

		/// <summary>
		/// Filled by the Send*Async methods and drained by the timer's background pass. Every
		/// access is done under a lock on the queue itself.
		/// </summary>
		private readonly Queue<SendUnitOfWork> SenderQueue = new Queue<SendUnitOfWork>();
		/// <summary>
		/// At most this many queued writes are tried per background pass. With passes never
		/// overlapping and one 250 ms tick per pass, that caps the rate at 8 writes per second.
		/// </summary>
		private int AmountOfSendsPerTick = 2;

		/// <summary>
		/// A Windows Forms timer, so Tick runs on the thread that pumps the form's messages. The
		/// tick itself only checks state and hands the slow Modbus work to a task.
		/// </summary>
		public System.Windows.Forms.Timer WorkTimer;

		/// <summary>
		/// Byte image of controller registers, sized once in the constructor. GetRegisters
		/// overwrites it chunk by chunk and then hands it to OnRegistersRecived.
		/// </summary>
		public byte[] Regs;

		/// <summary>
		/// Replaced with a new master each time the TCP loop reconnects; static, so all instances
		/// share it.
		/// </summary>
		public static ModbusIpMaster master;
		/// <summary>
		/// Percent of words sent or received in the current transfer. It is recomputed after each
		/// acknowledged chunk and passed to OnUploadCode, and it is static, so one transfer at a
		/// time is reflected.
		/// </summary>
		public static float UploadCalbedorCode_Progress = 0;

		public event PortStateChanged OnPortStateChanged;
		public event FileWritingProgressChanged OnFileWritingProgressChanged;
		/// <summary>
		/// Raised with the progress value after each acknowledged chunk. Handler exceptions are
		/// swallowed at every call site, so a failing handler cannot abort a transfer.
		/// </summary>
		public event ProgressDelegate OnUploadCode;

		/// <summary>
		/// Counts consecutive failed pings in Test_Tcp_Connection; it is reset on a good ping or
		/// once it passes 15.
		/// </summary>
		private ushort tst_sch = 0;

		/// <summary>
		/// Set by callers to ask for one register refresh. The background pass runs GetRegisters
		/// and clears the flag afterwards.
		/// </summary>
		public bool RegsRequest;
		/// <summary>
		/// Last open state reported through OnPortStateChanged, so the event fires only when the
		/// state changes.
		/// </summary>
		private bool LastPortIsOpen;
		/// <summary>
		/// Set when a tick starts a background pass and cleared in that pass's finally block, so
		/// passes never overlap.
		/// </summary>
		private bool WorkerBusy;

		/// <summary>
		/// Cleared at the start of each pass and set to the message of any exception that pass
		/// throws.
		/// </summary>
		private string WorkerLastError = "";

		/// <summary>
		/// Starts the 250 ms timer at once, so queued writes and register refreshes are served as
		/// soon as a port exists. Regs gets its fixed length from Compiler.NUM_OF_REGISTERS.
		/// </summary>
		public Exchange()
		{
			WorkTimer = new System.Windows.Forms.Timer();
			WorkTimer.Interval = 250;
			WorkTimer.Tick += TimerWork_Tick;
			WorkTimer.Enabled = true;

			Regs = new byte[Compiler.NUM_OF_REGISTERS];
		}

		/// <summary>
		/// Starts a background loop that keeps a TCP link alive. About every 250 ms it checks the
		/// link; if the link is down and no attempt is pending, it reconnects and builds a new
		/// ModbusIpMaster on the client. It keeps going until Close_TCP becomes true.
		/// </summary>
		public void CreateThreadTCP(string IPAddress = "192.168.80.80", ushort Index = 0)
		{
			Task.Factory.StartNew(async () =>
			{
				Thread_Run = true;
				do
				{
					try
					{
						if (Test_Tcp_Connection(Index) == false)
						{

							if (!client_connect[Index])
							{
								client_status[Index] = false;
								try
								{
									// The flag is raised before the await so that, while this
									// attempt runs, another pass over the same slot skips
									// reconnecting.
									client_connect[Index] = true;
									await Create_Connection(0, IPAddress, 502, true);
									// Create_Connection leaves the slot null when the connect
									// fails or is cancelled, so a non-null slot here means a
									// socket was opened.
									if (client[Index] is not null)
									{
										master = ModbusIpMaster.CreateIp(client[Index]);//устанавливаем прослушку

										// The status takes the socket's Connected value instead of
										// assuming true.
										client_status[Index] = client[Index].Connected;
										client_connect[Index] = false;
									}
									else
									{
										client_status[Index] = false;
										client_connect[Index] = false;
									}
								}
								catch
								{
									client_status[Index] = false;
									client_connect[Index] = false;
								}
							}
						}
						else
						{
							// Reached when the link is up and either the ping answered or fewer
							// than 16 pings in a row have failed.
							client_status[Index] = true;
						}

					}
					catch (Exception ex) { }

					// Paces the loop at roughly four link checks per second; it also sets the
					// delay before Close_TCP is noticed.
					Thread.Sleep(250);
				} while (Close_TCP == false);
				// On shutdown both slot flags are cleared, so transfer methods report code 7 until
				// a new loop connects again.
				Thread_Run = false;
				client_status[Index] = false;
				client_connect[Index] = false;
				try
				{
					client[Index].Close();
				}
				catch { }
			});

		}

		/// <summary>
		/// Opens a fresh TCP client in the given slot. On any failure the slot is left null, which
		/// is how callers see that the connect failed.
		/// </summary>
		public async Task Create_Connection(ushort client_index, string IP_Address, int PortNumber, bool Reconnect = false)
		{
			// Indexes of 10 or more are ignored silently and the slots are left unchanged.
			if (client_index >= 10)
				return;

			// With Reconnect set, the old client is closed before the slot is replaced, so its
			// socket is released; close errors are ignored.
			if (Reconnect)
			{
				try
				{
					if (client[client_index] is not null)
						client[client_index].Close();
				}
				catch { }
			}

			CancellationTokenSource ctc = new CancellationTokenSource();
			try
			{
				// The token cancels ConnectAsync after 1.5 s. The 5 s send and receive timeouts
				// set below apply only to later synchronous socket I/O.
				ctc.CancelAfter(1500);
				client[client_index] = new System.Net.Sockets.TcpClient(System.Net.Sockets.AddressFamily.InterNetwork);
				client[client_index].NoDelay = true;
				client[client_index].ReceiveTimeout = 5000;
				client[client_index].SendTimeout = 5000;
			}
			catch { client[client_index] = null; return; }


			try
			{
				// A timeout surfaces as a cancellation exception from ConnectAsync. It is handled
				// like any other connect error: it is logged and the slot is nulled.
				await client[client_index].ConnectAsync(IP_Address, PortNumber, ctc.Token);
			}
			catch (Exception ex)
			{
				Loggin.TextLog($"{DateTime.Now}\t Connect_Error " + ex.ToString(), "logs/_Err_Log.txt");
				client[client_index] = null;
			}
		}

		/// <summary>
		/// Decides whether slot client_index is usable. A null or unconnected client means no. A
		/// connected one is pinged through Parent_Form.Exchange_Inst, and up to 15 failed pings in
		/// a row are still tolerated. On the 16th failure it logs, closes the client and returns
		/// false, which makes the TCP loop reconnect.
		/// </summary>
		public bool Test_Tcp_Connection(ushort client_index)
		{
			if (client_index >= 10)
				return false;

			try
			{
				if (client[client_index] == null)
					return false;
			}
			catch { return false; }

			try
			{
				if (client[client_index].Connected == false)
					return false;
			}
			catch { return false; }

			try
			{
				if (client[client_index].Connected == true)
				{
					if (Parent_Form.Exchange_Inst.Ping() == false)
					{
						// Example: the first failure makes tst_sch 1 and returns true. When the
						// 16th failure in a row makes it 16, the counter is reset and the socket
						// is closed.
						tst_sch++;
						if (tst_sch > 15)
						{
							tst_sch = 0;
							Loggin.TextLog($"{DateTime.Now}\t Ping_Error ", "logs/_Err_Log.txt");

							client[client_index].Close();
							return false;
						}
						else
							return true;
					}
					else
					{
						tst_sch = 0;
						return true;
					}

				}
			}
			catch { return false; }

			// Reached only if Connected reads false on the second check after reading true just
			// before.
			return false;
		}

		/// <summary>
		/// With TCP_ON it starts the polling loop for slot 0 at IPAddress and closes any serial
		/// port. Otherwise it swaps in and opens the given serial port. An open error is printed
		/// and shown in the status bar, and the method still returns normally.
		/// </summary>
		public void Init_ETXX(SerialPort serialPort, byte netAdress, string IPAddress, bool TCP_ON)
		{
			if (TCP_ON)
			{
				// Cleared first so that a loop started after an earlier Close_ETXX does not exit
				// on its first check.
				Close_TCP = false;
				CreateThreadTCP(IPAddress);
				SerialPort?.Close();
				return;
			}

			SerialPort?.Close();
			SerialPort = serialPort;
			NetAddress = netAdress;

			// -1 equals SerialPort.InfiniteTimeout, so the port itself never times out a read or a
			// write.
			SerialPort.ReadTimeout = -1;
			SerialPort.WriteTimeout = -1;

			try
			{
				if (!serialPort.IsOpen) serialPort.Open();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				Program.MainForm.SetStatusText("Ошибка инициализации порта!");
			}
		}

		/// <summary>
		/// Null-safe close of the serial port. It also sets Close_TCP so the TCP loop stops within
		/// about 250 ms.
		/// </summary>
		public void Close_ETXX()
		{
			if (SerialPort?.IsOpen ?? false) SerialPort.Close();
			Close_TCP = true;
		}

		/// <summary>
		/// Serial-only setup. It closes any previous port, stores the new port and address, sets
		/// infinite timeouts and opens it. It does not touch TCP state.
		/// </summary>
		public void Init(SerialPort serialPort, byte netAdress)
		{
			SerialPort?.Close();
			SerialPort = serialPort;
			NetAddress = netAdress;

			SerialPort.ReadTimeout = -1;
			SerialPort.WriteTimeout = -1;

			try
			{
				if (!serialPort.IsOpen) serialPort.Open();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				Program.MainForm.SetStatusText("Ошибка инициализации порта!");
			}
		}

		/// <summary>
		/// Closes the serial port and signals the TCP loop to stop. SerialPort must already be
		/// assigned.
		/// </summary>
		public void Close()
		{
			if (SerialPort.IsOpen) SerialPort.Close();
			Close_TCP = true;
		}


		/// <summary>
		/// Builds a four-word block and writes it to register 5203, trying up to 11 times; it
		/// returns true on the first acknowledgement. Word 0 is a fixed word, words 1–2 hold a
		/// fixed 32-bit value, and word 3 is 1 or 0 from state.
		/// </summary>
		public bool debug_mode_driver(bool state)
		{
			ushort[] serno = new ushort[1];
			uint[] serno_int = new uint[1];
			ushort[] buffer = new ushort[4];
			serno[0] = 8150;
			serno_int[0] = 79135;
			buffer[0] = serno[0];
			// BlockCopy offsets are in bytes, so byte 2 is the start of word 1, and the 4-byte
			// value fills words 1 and 2.
			Buffer.BlockCopy(serno_int, 0, buffer, 2, 4);
			if (state)
				buffer[3] = 1;
			else
				buffer[3] = 0;
			for (int i = 0; i <= 10; i++)
			{
				if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref buffer, 0, 5203, 4, true) == 1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Обновление прошивки через файл .gby</summary>
		/// <returns>
		/// 1- успешно, 2- первая попытка отправки не прошла, 
		/// 3- вторая попытка отправки не прошла, 
		/// 7- соединие закрыто</returns>
		public int FirmwareUpdate_ETXX(ref byte[] buffer, int size)
		{
			// Sends the whole image in one register write to 5015 of size/2 words, rounded up.
			// After a 3 s wait it writes one word to 5016, and each step is tried up to 11 times.
			// Example: size 101 gives buffer_size 102, so 51 words. BlockCopy copies only 101
			// bytes, so the high byte of the last word stays 0.
			int SendResult = 2;
			int buffer_size = size;


			// In TCP mode the link state comes from the polling loop's status for slot 0; in
			// serial mode it is the port's open state. If the link is down the method returns 7.
			// Several methods below repeat this check.
			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}
			if (buffer_size % 2 != 0)
				buffer_size++;

			ushort[] firmware = new ushort[buffer_size / 2];
			ushort[] rsp = new ushort[1];
			Buffer.BlockCopy(buffer, 0, firmware, 0, size);


			for (int i = 0; i <= 10; i++)
			{
				SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref firmware, 0, 5015, (ushort)(buffer_size / 2), true);
				if (SendResult == 1)
				{
					break;
				}
			}
			if (SendResult == 1)//если данные о прошивке отправлены успешно запускаем ее
			{
				// The 5016 write is attempted only after this pause following the acknowledged
				// image.
				Modbus.Wait_MSec(3000);

				for (int i = 0; i <= 10; i++)
				{
					// The image array is reused as a one-word buffer; only word 0 is sent, with a
					// count of 1.
					firmware[0] = 8150;
					SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref firmware, 0, 5016, 1, true);
					if (SendResult == 1)
					{
						break;
					}
				}
				if (SendResult == 1)
					return 1;
				else
					return 3;
			}
			return 2;
		}

		/// <summary>
		/// Reads 100 bytes (50 words) through register 5014 in chunks of up to 32 words. For each
		/// chunk the word offset is written and the data read back in one SetGetRegister call.
		/// Example: offset 0 reads 32 words into bytes 0–63, then offset 32 reads 18 words into
		/// bytes 64–99. Returns 1 on success, 3 after 11 failed tries on one chunk, 0 on an
		/// exception and 7 on a dead link; on 7 the buffer is all zeros.
		/// </summary>
		public int LoadSystemSetup_ETXX(out byte[] buffer)
		{
			ushort buffer_size = 100;
			buffer = new byte[buffer_size];

			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}
			try
			{
				int fail_tries = 0;
				for (ushort _temp = 0; _temp < buffer_size / 2; _temp += 32)
				{
					ushort _temp_size = (ushort)(buffer_size / 2 - _temp >= 32 ? 32 : buffer_size / 2 - _temp);
					// This allocation is replaced by the out argument of SetGetRegister.
					ushort[] _buffer_temp = new ushort[_temp_size + 2];

					ushort[] _data = new ushort[1];
					_data[0] = _temp;

					fail_tries = 0;
					while (true)
					{
						if (Modbus.SetGetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref _data, 1, 5014, out _buffer_temp, (short)_temp_size, 5014, false) == 1)
						{
							Buffer.BlockCopy(_buffer_temp, 0, buffer, _temp * 2, _temp_size * 2);
							break;
						}
						fail_tries++;
						if (fail_tries > 10)
						{
							return 3;
						}
					}
				}
			}
			catch (Exception ex)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Downloads the program through register 5012. A request with offset 0 returns a 32-bit
		/// length, and then chunks of up to 32 words are requested by word offset, starting after
		/// the two header words. Returns 1 on success, 2 if the length could not be read in 10
		/// tries, 3 after 51 failures on one chunk, 7 for a dead link or a non-positive length, and
		/// 0 on an exception.
		/// </summary>
		public int LoadProgram_ETXX(out byte[] buffer)
		{
			ushort[] reg_size_wr = new ushort[2];
			reg_size_wr[0] = 0;
			ushort[] reg_size_rd = new ushort[2];
			int[] calbedor_size = new int[2];
			int calbedor_size_2 = 0;
			buffer = new byte[2];

			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}
			//10:500 запрос 5012   4B     2B     x bytes + 2B
			//________CRC(00:00) + Length 4B + Code_Under_Test.    ProgInfo+Code_1       + Code_2    + CRC(00:00)

			try
			{
				int fail_tries = 0;
				while (fail_tries < 10)
				{
					if (Modbus.SetGetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref reg_size_wr, 2, 5012, out reg_size_rd, 2, 5012, false) != 1)
					{
						fail_tries++;
						continue;
					}
					break;
				}
				if (fail_tries >= 10)
					return 2;


				if (fail_tries < 10)
				{
					// The two reply words form the 32-bit length, low word first, as BlockCopy
					// lays them out in memory.
					Buffer.BlockCopy(reg_size_rd, 0, calbedor_size, 0, 4);
					// The buffer gets six bytes beyond the reported length. A length of 0 or less
					// leaves calbedor_size_2 at 6 or below and returns 7.
					System.Array.Resize(ref buffer, calbedor_size[0] + 6);
					calbedor_size_2 = calbedor_size[0] + 6;
					if (calbedor_size_2 <= 6)
						return 7;

					if (calbedor_size_2 % 2 != 0)//для ET13 дополняем программу в конце байтом для выращнивания длины файла до чётного числа
						calbedor_size_2++;

					// i is a word offset that starts at 2, so the data for word i lands at byte
					// (i-2)*2. Example: length 100 gives 106 bytes, or 53 words; i=2 reads 32
					// words, i=34 reads 19, and the loop ends at 53.
					for (int i = 2; i < calbedor_size_2 / 2;)
					{
						ushort _temp_size = (ushort)(calbedor_size_2 / 2 - i >= 32 ? 32 : calbedor_size_2 / 2 - i);
						ushort[] _buffer_temp = new ushort[_temp_size + 2];

						// The offset is sent as a 32-bit integer filling both request words.
						Buffer.BlockCopy(new int[] { i }, 0, reg_size_wr, 0, 4);
						fail_tries = 0;
						while (true)
						{
							// Each chunk gets its own retry counter; the 51st failure on the same
							// chunk ends the download.
							if (Modbus.SetGetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref reg_size_wr, 2, 5012, out _buffer_temp, (short)_temp_size, 5012, false) == 1)
							{
								Buffer.BlockCopy(_buffer_temp, 0, buffer, (i - 2) * 2, _temp_size * 2);
								i += _temp_size;
								UploadCalbedorCode_Progress = 100f * (float)i / (float)(calbedor_size_2 / 2);
								try { OnUploadCode?.Invoke(UploadCalbedorCode_Progress); } catch { }
								break;
							}
							fail_tries++;
							if (fail_tries > 50)
								return 3;
						}
					}
				}
			}
			catch (Exception ex)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>Загрузка программы из CALBEDOR на процессор ET13</summary>
		public int UploadProgram_ETXX(ref byte[] buffer, int size, bool Erase = false)
		{
			// Uploads a program through register 5012. The packet-size command goes to 5007 first
			// and the finish command to 5008 last. The image is prefixed by its 32-bit length, and
			// each chunk of up to 32 words carries its 32-bit word offset in front. Example: size
			// 100 gives 106 bytes, or 53 words, sent as 32 words at offset 0 and 21 at offset 32.
			// Returns 1 on success, 2, 3 or 4 when the size, a chunk or the finish command fails,
			// and 7 for a dead link.
			int SendResult = 0;

			int buffer_size = size;

			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}

			// Example: size 101 becomes 102 and the array gets 54 words. Only the 101 real bytes
			// are copied, so the pad byte is 0.
			if (buffer_size % 2 != 0)//для ET13 дополняем программу в конце байтом для выращнивания длины файла до чётного числа
				buffer_size++;

			ushort[] program = new ushort[(buffer_size + 6) / 2];
			var rsp = new ushort[1];
			int[] tmp = new int[1];

			// In erase mode the length written into the header and sent to 5007 is 0, and no
			// program bytes are copied. The chunks then carry zeros while still covering
			// buffer_size + 6 bytes.
			if (Erase)//если вызывается ф-ция очистики CALBEDOR, то страшим регистром в длине программы является 0
				size = 0;

			tmp[0] = size;
			Buffer.BlockCopy(tmp, 0, program, 0, 4);

			if (!Erase)
				Buffer.BlockCopy(buffer, 0, program, 4, size);//количество переносимых байт = размер основной программы + контрольные байты

			// Only the low 16 bits of the length fit in this one-word command.
			rsp[0] = (ushort)size;
			size = buffer_size + 6;


			// - send command to configure packet size
			for (int i = 0; i <= 10; i++)
			{
				SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5007, 1, true);
				if (SendResult == 1) break;
			}
			if (SendResult != 1)
				return 2;
			else
			{
				//записываем в буфер флэш
				if (SendResult == 1)
				{
					int Data_Pks = 32;

					for (int i = 0; i < size / 2;)
					{
						// A full 32-word chunk, or whatever remains at the end.
						int DataToWrite = (((i + Data_Pks) > (size / 2)) ? ((size / 2 - i)) : Data_Pks);

						ushort[] WriteWithAddr = new ushort[DataToWrite + 2];
						// - send code to buff
						//Send address of page 4 B (long)
						Buffer.BlockCopy(new int[] { i }, 0, WriteWithAddr, 0, 4);//выравниваем смещение записи в буфере. И перкладываем в WriteWithAddr первые 4 байта(2 слова)
						if (!Erase)
							Buffer.BlockCopy(program, i * 2, WriteWithAddr, 4, DataToWrite * 2);//если идет запись в поток, копируем програмку в буфер WWithAddr после смещения в 4 байта под адрес

						// Up to 11 tries per chunk. i advances only on an acknowledgement, so a
						// failed chunk is resent with the same offset.
						for (int tr = 0; tr <= 10; tr++)
						{
							SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref WriteWithAddr, 0, 5012, (ushort)(DataToWrite + 2), true);	// - send code to buff
							if (SendResult == 1)
							{
								i += DataToWrite;
								if (!Erase)
								{
									UploadCalbedorCode_Progress = 100f * (float)i / (float)(size / 2);
									try
									{
										OnUploadCode?.Invoke(UploadCalbedorCode_Progress);
									}
									catch { }
								}
								break;
							}
						}
						// - if send error
						if (SendResult != 1)
							return 3;
					}
					//sending Finish
					for (int tr = 0; tr <= 10; tr++)
					{
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5008, 1, true);	// - command "finish send code"
						if (SendResult == 1)
							break;
					}
					if (SendResult != 1)// - if send error
					{
						// A modal message box, so the calling thread waits until the user closes
						// it before 4 is returned.
						System.Windows.Forms.MessageBox.Show("Не удалось записать буфер Флэш памяти");
						return 4;
					}
				}
			}
			return 1;
		}

		/// <summary>
		/// Reads one word from register 5209 with up to 11 tries and returns -1 if none is
		/// acknowledged; Get_DateCompile takes the result as its word count.
		/// </summary>
		public int Get_DateCompileSize()
		{
			int size = 0;
			for (int i = 0; i <= 10; i++)
			{
				ushort[] reg_buffer = new ushort[1];
				if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out reg_buffer, 5209, 1) == 1)
				{
					size = reg_buffer[0];
					return size;
				}
			}
			size = -1;
			return size;
		}

		/// <summary>
		/// Reads one word from register 5021 with up to 11 tries; -1 means no answer.
		/// </summary>
		public int Get_ProcessorType()
		{
			int size = 0;
			for (int i = 0; i <= 10; i++)
			{
				ushort[] reg_buffer = new ushort[1];
				if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out reg_buffer, 5021, 1) == 1)
				{
					size = reg_buffer[0];
					return size;
				}
			}
			size = -1;
			return size;
		}

		/// <summary>
		/// Reads one word from register 5020 with up to 31 tries. The 25 ms sleep runs only after
		/// all of them fail, just before -1 is returned.
		/// </summary>
		public int Get_Revision()
		{
			int rev = 0;
			for (int i = 0; i <= 30; i++)
			{
				ushort[] reg_buffer = new ushort[1];
				if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out reg_buffer, 5020, 1) == 1)
				{
					rev = reg_buffer[0];
					return rev;
				}
			}
			Thread.Sleep(25);
			rev = -1;
			return rev;
		}

		/// <summary>
		/// Same pattern as Get_Revision, but it reads register 1.
		/// </summary>
		public int Get_Revision_Board()
		{
			int rev = 0;
			for (int i = 0; i <= 30; i++)
			{
				ushort[] reg_buffer = new ushort[1];
				if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out reg_buffer, 1, 1) == 1)
				{
					rev = reg_buffer[0];
					return rev;
				}
			}
			Thread.Sleep(25);
			rev = -1;
			return rev;
		}

		/// <summary>
		/// Reads size words from register 5210 and decodes all 2*size bytes as ASCII, so a text
		/// shorter than the block keeps its trailing zero characters. Example: size 6 returns 12
		/// characters. After 11 failed reads it returns "N/A".
		/// </summary>
		public string Get_DateCompile(ushort size)
		{
			int size_0 = size;
			string data = "";
			for (int i = 0; i <= 10; i++)
			{
				ushort[] reg_buffer = new ushort[size];
				byte[] byte_buffer = new byte[size * 2];
				if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out reg_buffer, 5210, size) == 1)
				{
					data = "N/A";
					Buffer.BlockCopy(reg_buffer, 0, byte_buffer, 0, size * 2);
					byte[] return_bytes = new byte[size * 2];
					Buffer.BlockCopy(byte_buffer, 0, return_bytes, 0, size * 2);
					data = "";
					data = System.Text.Encoding.ASCII.GetString(return_bytes);
					return data;
				}
			}
			data = "N/A";
			return data;
		}

		/// <summary>
		/// Reads 10 words from register 5151. Byte 0 is the text length and the characters follow
		/// from byte 1. Example: byte 0 = 8 decodes bytes 1–8. A length of 19 or more returns
		/// "N/A", as does a run of 11 failed reads.
		/// </summary>
		public string Get_SerialNumber()
		{
			int size = 0;
			string data = "";
			for (int i = 0; i <= 10; i++)
			{
				ushort[] reg_buffer = new ushort[10];
				byte[] byte_buffer = new byte[20];
				if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out reg_buffer, 5151, 10) == 1)
				{
					data = "N/A";
					Buffer.BlockCopy(reg_buffer, 0, byte_buffer, 0, 20);
					if (byte_buffer[0] >= 19)
						return data;

					byte[] return_bytes = new byte[byte_buffer[0]];
					Buffer.BlockCopy(byte_buffer, 1, return_bytes, 0, byte_buffer[0]);
					data = "";
					data = System.Text.Encoding.ASCII.GetString(return_bytes);
					return data;
				}
			}
			data = "N/A";
			return data;
		}

		/// <summary>
		/// Writes 11 words to register 5151: a fixed leading word, then the length byte and the
		/// ASCII text in the layout that Get_SerialNumber parses. Returns 1 on acknowledgement, 2
		/// after 11 tries and 7 for a dead link.
		/// </summary>
		public int Set_SerialNumber(string Serial_Number)
		{
			byte[] serialnumber = System.Text.Encoding.ASCII.GetBytes(Serial_Number);
			ushort[] buffer = new ushort[11];
			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}

			buffer[0] = 8150;
			buffer[1] = (ushort)serialnumber.Length;
			// Byte offset 3 is the high byte of word 1, so word 1 holds the length in its low byte
			// and the first character in its high byte. The buffer holds 22 bytes, so a text
			// longer than 19 bytes makes BlockCopy throw ArgumentException.
			Buffer.BlockCopy(serialnumber, 0, buffer, 3, serialnumber.Length);
			for (int i = 0; i <= 10; i++)
			{
				if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref buffer, 0, 5151, 11, true) == 1)
				{
					return 1;
				}
			}
			return 2;
		}

		/// <summary>
		/// Writes three words to register 5153: two fixed words and then 1 to start or 0 to stop.
		/// Returns 1, 2 after 11 failed tries, or 7 for a dead link.
		/// </summary>
		public int Program_Start_Stop(bool start_stop)
		{
			ushort[] buffer = new ushort[3];

			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}

			buffer[0] = 8150;
			buffer[1] = 2003;
			if (start_stop)
				buffer[2] = 1;
			else
				buffer[2] = 0;
			for (int i = 0; i <= 10; i++)
			{
				if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref buffer, 0, 5153, 3, true) == 1)
				{
					return 1;
				}
			}
			return 2;
		}

		/// <summary>
		/// Reads three words from register 5152 and returns them as six ASCII characters, or "N/A"
		/// after 11 failed reads.
		/// </summary>
		public string Get_DatePR()
		{
			int size = 0;
			string data = "";
			for (int i = 0; i <= 10; i++)
			{
				ushort[] reg_buffer = new ushort[3];
				byte[] byte_buffer = new byte[6];
				if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out reg_buffer, 5152, 3) == 1)
				{
					data = "N/A";
					Buffer.BlockCopy(reg_buffer, 0, byte_buffer, 0, 6);
					data = "";
					data = System.Text.Encoding.ASCII.GetString(byte_buffer);
					return data;
				}
			}
			data = "N/A";
			return data;
		}

		/// <summary>
		/// Writes four words to register 5152: a fixed leading word followed by the ASCII text from
		/// byte 2. Up to 6 bytes fit; a longer text makes BlockCopy throw ArgumentException.
		/// </summary>
		public int Set_DatePR(string Date_PR)
		{
			byte[] mdate = System.Text.Encoding.ASCII.GetBytes(Date_PR);
			ushort[] buffer = new ushort[4];
			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}

			buffer[0] = 8150;
			Buffer.BlockCopy(mdate, 0, buffer, 2, mdate.Length);
			for (int i = 0; i <= 10; i++)
			{
				if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref buffer, 0, 5152, 4, true) == 1)
				{
					return 1;
				}
			}
			return 2;
		}

		/// <summary>
		/// Flashes firmware in three steps. A command to 5017 comes first, then a 3 s pause, then
		/// chunks written to 5018, each with a two-word word offset in front. A final command goes
		/// to 5019. Chunks are 32 words on serial and 120 over TCP. Returns 0 on success, 2 if the
		/// first command fails, 8 after 26 failures on one chunk, 3 if the finish command fails,
		/// and 7 for a dead link.
		/// </summary>
		public int UploadFirmWare_ETXX(ref byte[] buffer, int size)
		{
			int SendResult = 0;
			int Error_Count = 0;
			ushort buffer_size = 32;

			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
				buffer_size = 120;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}


			// (size+1)/2 rounds an odd byte count up; the extra high byte stays 0.
			ushort[] firmware = new ushort[(size + 1) / 2];
			ushort[] rsp = new ushort[3];
			Buffer.BlockCopy(buffer, 0, firmware, 0, size);

			rsp[0] = firmware[1];
			rsp[1] = firmware[2];
			// - send command to restart in Bootloader
			ushort[] command = new ushort[1];
			command[0] = 8150;

			// Up to 11 tries with 100 ms between them.
			for (int i = 0; i <= 10; i++)
			{
				SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref command, 0, 5017, 1, true);
				if (SendResult == 1)
				{
					break;
				}
				Thread.Sleep(100);
			}
			if (SendResult != 1)
				return 2;

			Thread.Sleep(3000);

			// - send data
			for (int i = 0; i < (size + 1) / 2; )
			{
				// Example: a 301-byte image over TCP is 151 words, sent as 120 words at offset 0
				// and 31 at offset 120.
				int amount_u = Math.Min((size + 1) / 2 - i, buffer_size);
				ushort[] wr_adr = new ushort[amount_u + 2];
				ushort[] rsp_0 = new ushort[2];
				SendResult = 0;
				for (int j = 0; j <= 25; j++)
				{
					rsp_0[1] = (ushort)(((uint)i & 0xFFFF0000) >> 0x10);//в NModbus пакет отправляется не короче 12 байт. Минимум для кода, который не требует вспомог. регистров
					rsp_0[0] = (ushort)(i & 0xFFFF);
					// Packet layout: the low offset word, the high offset word, then amount_u data
					// words; the register count sent is amount_u + 2.
					Buffer.BlockCopy(rsp_0, 0, wr_adr, 0, 4);
					Buffer.BlockCopy(firmware, i * 2, wr_adr, 4, amount_u * 2);
					SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref wr_adr, 0, 5018, (ushort)(amount_u + 2), true);
					if (SendResult == 1)
					{
						i += amount_u;
						UploadCalbedorCode_Progress = 100f * (float)i / (float)(size / 2);
						try
						{
							OnUploadCode?.Invoke(UploadCalbedorCode_Progress);
						}
						catch { }
						break;
					}
					Error_Count++;
					Thread.Sleep(100);
					// The 26th failure on the same chunk aborts; with 100 ms sleeps, that is at
					// least 2.5 s of waiting.
					if (j == 25)//если разные ошибки приводят к неудаче, то нужно выключить в начале бутлоадер нажать кнопку(другой вариант варианта не вызвать запись в память)
						return 8;
				}
			}

			// - finish writiing
			UploadCalbedorCode_Progress = 0;
			for (int i = 0; i <= 10; i++)
			{
				// The finish step reuses the same one-word command block, written to 5019 this
				// time.
				SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref command, 0, 5019, 1, true);
				if (SendResult == 1)
				{
					break;
				}
				Thread.Sleep(100);
			}
			if (SendResult != 1)
				return 3;
			return 0;
		}

		/// <summary>
		/// Uploads code in two steps. A header goes to register 5171, and its length depends on
		/// revision. After 2.5 s, chunks of up to 32 words are written to 5172, each with a
		/// two-word word offset in front. Returns 0 on success, 7 for a dead link or a header that
		/// is not acknowledged in 11 tries, and 8 after 11 failures on one chunk, with the failing
		/// word and progress shown in the status bar.
		/// </summary>
		public int UploadCalbedorCode_ETXX_V2(ushort revision, ref byte[] buffer, int size, bool SoftReset = false)
		{
			int SendResult = 0;
			int Error_Count = 0;
			ushort buffer_size = 32;

			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
				buffer_size = 32;//создавался больший буфер, чтобы исключить смещения на большие числа
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}
			ushort[] firmware = new ushort[(size + 1) / 2];
			ushort[] rsp = new ushort[5];
			ushort[] rsp_0 = new ushort[2];
			Buffer.BlockCopy(buffer, 0, firmware, 0, size);//скопировали файл в буфер с запасным байтом

			Error_Count = 0;


			// - send size of code 83 параметры выше по протоколу v2.0
			if ((revision >= 83) && (revision < 88))
			{
				// Revisions 83–87 send image words 1–3 as the header. With SoftReset a fourth word
				// of 2 is added, and the byte count to send comes from the image instead of the
				// caller.
				rsp[0] = firmware[1];
				rsp[1] = firmware[2];
				rsp[2] = firmware[3];
				for (int i = 0; i <= 10; i++)
				{
					if (SoftReset)
					{
						rsp[3] = 2;//старое программное зануление
						// Example: firmware[3]=0 and firmware[2]=200 give 210 bytes, so 105 words
						// go out in four chunks of 32, 32, 32 and 9.
						size = ((firmware[3] << 16) + (firmware[2])) + 10;
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5171, 4, true);//отправляем с пакетом программного зануления, для версии 83 поменялась только длина данных, регистры первый 2 регистра в начале данных остались такими же
					}
					else
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5171, 3, true);
					if (SendResult == 1)
						break;
					Error_Count++;
				}
				if (SendResult != 1)
					return 7;
			}
			else
			if (revision > 87)
			{
				// Revision 88 and above send image words 1–4, plus a fifth word of 2 with
				// SoftReset.
				rsp[0] = firmware[1];
				rsp[1] = firmware[2];
				rsp[2] = firmware[3];
				rsp[3] = firmware[4];

				
				for (int i = 0; i <= 10; i++)
				{
					if (SoftReset)
					{
						rsp[4] = 2;// старое программное зануление
						// Example: firmware[4]=0 and firmware[3]=256 give 268 bytes, or 134 words:
						// four 32-word chunks and one of 6.
						size = ((firmware[4] << 16) + (firmware[3])) + 12;
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5171, 5, true);//отправляем с пакетом программного зануления
					}
					else
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5171, 4, true);
					if (SendResult == 1)
						break;
					Error_Count++;
				}
				if (SendResult != 1)
					return 7;
			}
			else
			{
				// Revisions below 83 send image words 1–2, plus a third word of 2 with SoftReset.
				// In that case the length is firmware[1] + 8 bytes.
				rsp[0] = firmware[1];
				rsp[1] = firmware[2];
				for (int i = 0; i <= 10; i++)
				{
					if (SoftReset)
					{
						rsp[2] = 2;//старое программное зануление
						size = firmware[1] + 8;
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5171, 3, true);//добавлено зануление для stm32
					}
					else
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5171, 2, true);
					if (SendResult == 1)
						break;
					Error_Count++;
				}
				if (SendResult != 1)
					return 7;
			}
			//слудующие регистры Start Address D2 (long)
			if (SendResult == 1)//если данные о прошивке 
			{
				// Just a 2.5 s block on the calling thread before the first chunk.
				new ManualResetEvent(false).WaitOne(2500);

				for (int i = 0; i < size / 2;)
				{
					int amount = Math.Min(size / 2 - i, buffer_size);
					ushort[] wr_adr = new ushort[amount + 2];

					for (int j = 0; j <= 10; j++)
					{
						// The offset is split into its high and low words. The low word is placed
						// first, so wr_adr starts with the 32-bit offset in little-endian word
						// order.
						rsp_0[1] = (ushort)(((uint)i & 0xFFFF0000) >> 0x10);
						rsp_0[0] = (ushort)(i & 0xFFFF);
						Buffer.BlockCopy(rsp_0, 0, wr_adr, 0, 4);//копируем смещение в регистры начала данных для записи
						Buffer.BlockCopy(firmware, i * 2, wr_adr, 4, amount * 2);//копируем пачку данные
						

						//запись прошивки на целевой МК
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref wr_adr, 0, 5172, (ushort)(amount + 2), true);  // - send code to buff
						if (SendResult == 1)
						{
							i += amount;
							UploadCalbedorCode_Progress = 100f * (float)i / (float)(size / 2);
							try
							{
								OnUploadCode?.Invoke(UploadCalbedorCode_Progress);
							}
							catch { }
							break;
						}
					}
					//если записи не удалась
					if (SendResult != 1)
					{
						Parent_Form.Set_Status_Text($"Упак отправлен с ошибкой код: {SendResult} Слово: {i} ({UploadCalbedorCode_Progress}%)");
						return 8;
					}
				}
			}
			else
				return SendResult + 1;
			return 0;
		}

		/// <summary>
		/// Reads the device revision from register 5020 and writes the code length to register
		/// 5004, adding a second word of 2 when SoftReset is set. Revision 7 or higher then gets
		/// chunks sent to register 5200 with a one-word offset in front. Older revisions get each
		/// chunk written straight to register 10000 + offset. Returns 0 on success, 7 if the link
		/// is down or the revision or length steps fail 10 times, and 8 after 10 failures on one
		/// chunk.
		/// </summary>
		public int UploadCalbedorCode_ETXX(ref byte[] buffer, int size, bool SoftReset = false)
		{
			int SendResult = 0;
			int Error_Count = 0;
			int CalbedorRevision = 0;

			if (SettingsReader.Settings.EnableTCP)
			{
				if (!client_status[0])
					return 7;
			}
			else
			{
				if (!SerialPort.IsOpen)
					return 7;
			}
			ushort[] Code = new ushort[(size + 1) / 2];
			ushort[] rsp = new ushort[2];

			Buffer.BlockCopy(buffer, 0, Code, 0, size);//скопировали файл в буфер с запасным байтом

			Error_Count = 0;
			// Only the low 16 bits of size fit this one-word length field.
			rsp[0] = (ushort)size;
			while (true)
			{
				ushort[] r = new ushort[1];
				SendResult = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out r, 5020, 1);
				if (SendResult == 1)
				{
					CalbedorRevision = r[0];
					break;
				}
				Error_Count++;
				if (Error_Count >= 10)
					return 7;
			}
			Error_Count = 0;
			while (true)
			{
				if (SoftReset)
				{
					rsp[1] = 2;
					SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5004, 2, true);
				}
				else
					SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5004, 1, true);//пишем длину программы
				if (SendResult == 1)
					break;
				Error_Count++;
				if (Error_Count >= 10)
					return 7;
			}
			//слудующие регистры Start Address D2 (long)
			if (CalbedorRevision >= 7)//если версия CALBEDOR Firmware >= 7
			{
				if (SendResult == 1)
				{
					// Revision 7 or higher: after a 2.5 s pause, each chunk is written to register
					// 5200 as one offset word followed by its data words.
					new ManualResetEvent(false).WaitOne(2500);
					for (int i = 0; i < (ushort)size / 2;)
					{
						int DataToWrite = (((i + 32) > (size / 2)) ? ((size / 2 - i)) : 32);
						Error_Count = 0;
						ushort[] WriteWithAddr = new ushort[DataToWrite + 2];
						ushort[] AddressWord = new ushort[1];
						while (true)
						{
							//Send address of page
							AddressWord[0] = (ushort)(i);
							// The offset is a 16-bit word index, so only its low two bytes fill
							// the first word.
							Buffer.BlockCopy(AddressWord, 0, WriteWithAddr, 0, 2);//копируем смещение в 5200 регистр начала данных
							Buffer.BlockCopy(Code, i * 2, WriteWithAddr, 2, DataToWrite * 2);//копируем пачку данные

							// The count sent is DataToWrite + 1, covering the offset word plus the
							// data.
							SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref WriteWithAddr, 0, 5200, (ushort)(DataToWrite + 1), true);  // - send code to buff
							if (SendResult == 1)
							{
								i += DataToWrite;
								UploadCalbedorCode_Progress = 100f * (float)i / (float)(size / 2);
								try
								{
									OnUploadCode?.Invoke(UploadCalbedorCode_Progress);
								}
								catch { }
								break;
							}
							Error_Count++;
							if (Error_Count >= 10)
							{
								Parent_Form.Set_Status_Text($"Упак отправлен с ошибкой код: {SendResult} Слово: {i} ({UploadCalbedorCode_Progress}%)");
								return 8;
							}
						}
					}
				}
				else
					return SendResult + 1;
				return 0;
			}
			//иначе пишем все сразу
			if (SendResult == 1)
			{
				// Older revisions have no offset word. The address itself carries it: the chunk at
				// word i goes to register 10000 + i, so word 64 goes to 10064.
				new ManualResetEvent(false).WaitOne(2500);
				for (int i = 0; i < (ushort)size / 2;)
				{
					int DataToWrite = (((i + 32) > (size / 2)) ? ((size / 2 - i)) : 32);
					Error_Count = 0;
					while (true)
					{

						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref Code, i, (ushort)(10000 + i), (ushort)(DataToWrite), true);  // - send code to buff
						if (SendResult == 1)
						{
							i += DataToWrite;	// - everything go правильно!
							UploadCalbedorCode_Progress = 100f * (float)i / (float)(size / 2);
							try
							{
								OnUploadCode?.Invoke(UploadCalbedorCode_Progress);
							}
							catch { }
							break;
						}
						Error_Count++;
						if (Error_Count >= 10)
						{
							Parent_Form.Set_Status_Text($"Упак отправлен с ошибкой код: {SendResult} Слово: {i} ({UploadCalbedorCode_Progress}%)");
							return 8;// - if send error
						}
					}
				}
			}
			else
				return SendResult + 1;
			return 0;
		}

		/// <summary>
		/// Serial-only upload for the older register scheme. The length goes to register 5004 under
		/// a 2 s Modbus timeout, then after a 2 s pause chunks of up to 32 words go to register
		/// 10000 + word offset. Returns 1 if the port is closed or a chunk fails 11 times, and 0
		/// after the last chunk.
		/// </summary>
		public int UploadCalbedorCode(ref byte[] buffer, int size)
		{
			if (!SerialPort.IsOpen)
				return 1;
			UploadCalbedorCode_Progress = 0;
			ushort[] Code = new ushort[(size + 1) / 2];
			ushort[] rsp = new ushort[1];
			Buffer.BlockCopy(buffer, 0, Code, 0, size);
			// Modbus.recive_time_out is a shared static. It is raised only for the length write
			// and restored straight after, before the result is checked.
			uint timeout = Modbus.recive_time_out;
			Modbus.recive_time_out = 2000;
			// - send command to write page
			rsp[0] = (ushort)(size);
			byte SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref rsp, 0, 5004, 1, true);
			Modbus.recive_time_out = timeout;
			if (SendResult == 1)
			{
				Thread.Sleep(2000);
				// - write data
				for (int i = 0; i < (ushort)size / 2;)
				{
					int DataToWrite = (((i + 32) > (size / 2)) ? ((size / 2 - i)) : 32);
					for (int tr = 0; tr <= 10; tr++)
					{
						SendResult = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref Code, i, (ushort)(10000 + i), (ushort)(DataToWrite), true);  // - send code to buff
						if (SendResult == 1)
						{
							i += DataToWrite;	// - everything go with no mistakes
							UploadCalbedorCode_Progress = 100f * (float)i / (float)(size / 2);
							try
							{
								OnUploadCode?.Invoke(UploadCalbedorCode_Progress);
							}
							catch { }
							break;
						}
					}
					// - if send error
					if (SendResult != 1)
					{
						Parent_Form.Set_Status_Text($"Упак отправлен с ошибкой код: {SendResult} Слово: {i} ({UploadCalbedorCode_Progress}%)");
						return 1;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Raised at the end of every GetRegisters call, including when some chunk reads failed.
		/// </summary>
		public event RegistersDelegate OnRegistersRecived;

		/// <summary>
		/// Sends one erase command word in a single attempt, to register 5004 for ET02 and to 5002
		/// for ET13 and ETXX. Any other controller key, or a write that is not acknowledged,
		/// returns false.
		/// </summary>
		public bool EraseCALBEDOR()
		{
			ushort[] reg_to_wr = new ushort[1];
			reg_to_wr[0] = 8150;

			switch (MainForm.ControllerKey)
			{
				case Controllers.ET02:
					if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref reg_to_wr, 0, 5004, 1, true) == 1)
						return true;
					break;
				case Controllers.ET13:
					if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref reg_to_wr, 0, 5002, 1, true) == 1)
						return true;
					break;
				case Controllers.ETXX:
					if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref reg_to_wr, 0, 5002, 1, true) == 1)
						return true;
					break;
			}
			return false;
		}

		/// <summary>
		/// Packs bytes into 16-bit registers, rounding up. Example: 5 bytes give 3 words, and the
		/// high byte of the last word is 0.
		/// </summary>
		ushort[] BytesToRegs(byte[] buffer)
		{
			ushort[] data = new ushort[(int)Math.Ceiling(buffer.Length / 2d)];
			Buffer.BlockCopy(buffer, 0, data, 0, buffer.Length);
			return data;
		}

		/// <summary>
		/// The inverse of BytesToRegs: each register becomes two bytes in memory order.
		/// </summary>
		byte[] RegsToBytes(ushort[] registers)
		{
			byte[] data = new byte[registers.Length * 2];
			Buffer.BlockCopy(registers, 0, data, 0, data.Length);
			return data;
		}

		/// <summary>
		/// Reads one word from register 1000, trying up to 11 times. It returns true on the first
		/// acknowledgement and false if all fail or a call throws.
		/// </summary>
		public bool Ping()
		{
			ushort[] t = new ushort[1];
			try
			{
				for (int i = 0; i <= 10; i++)
				{
					if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out t, 1000, 1, false, true) == 1)
					{
						return true;
					}
				}
				return false;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Writes one fixed word to register 900 in a single attempt; the return value is whether
		/// it was acknowledged.
		/// </summary>
		public bool Fram_Clear()
		{
			ushort[] reg_to_wr = new ushort[1];
			reg_to_wr[0] = 8150;
			if (Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref reg_to_wr, 0, 900, 1, true) == 1)
				return true;
			return false;
		}
		/// <summary>
		/// Refreshes Regs in chunks of 32 registers, or 64 over TCP. The reads start at register
		/// 6000 for ET13 and ETXX and at 1000 otherwise. Chunk i is read from offset + i*chunk and
		/// copied to byte i*chunk*2 of Regs.
		/// </summary>
		private void GetRegisters()
		{
			int reg_chunk = 32;
			int calbedor_offset = 1000;

			if ((MainForm.ControllerKey == Controllers.ET13)||(MainForm.ControllerKey == Controllers.ETXX))
			{
				calbedor_offset = 6000;
			}

			if (SettingsReader.Settings.EnableTCP)
				reg_chunk = 64;

			// The loop count is Regs.Length / (reg_chunk*16). Example: with offset 6000 and
			// 64-register chunks, i=1 reads registers 6064–6127 into bytes 128–255.
			for (int i = 0; i < Regs.Length / (reg_chunk * 16); i++)//за один цикл пишем (reg_chunk * i) учитывая, что в регистре 16 бит
			{
				byte[] regs = new byte[reg_chunk * 2];

				byte result = Modbus.Get_ChReg2(this.SerialPort, SettingsReader.Settings.COMAddress, ref regs, (ushort)(calbedor_offset + i * reg_chunk), (ushort)(reg_chunk), (ushort)(calbedor_offset + i * reg_chunk), true);
				try
				{
					if (result == 1)
					{
						// A failed chunk read leaves the previous bytes for that range untouched.
						Buffer.BlockCopy(regs, 0, Regs, i * reg_chunk * 2, regs.Length);
					}
				}
				catch (Exception ex)
				{
				}
			}
			OnRegistersRecived?.Invoke(ref Regs);

		}

		/// <summary>
		/// Reads one bit. RegIndex/16 picks the register above 6000 (the base is the same for every
		/// controller key) and RegIndex%16 picks the bit. Example: RegIndex 37 reads register 6002
		/// and tests bit 5. Returns 1 or 0, or 0xFF when the read fails.
		/// </summary>
		public ushort GetRegRaw(int RegIndex)
		{
			ushort[] regs = new ushort[1];
			int offset = 6000;

			if (MainForm.ControllerKey == Controllers.ET13)
			{
				offset = 6000;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				offset = 6000;
			}

			if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(offset + RegIndex / 16), 1, false, true) == 1)
			{
				return (ushort)(((regs[0] & (1 << (RegIndex % 16))) != 0) ? 1 : 0);
			}

			return 0xFF;
		}

		/// <summary>
		/// Reads two registers at 8024 + 2*ValIndex and joins them into an Int32, low word first.
		/// Example: ValIndex 3 reads 8030–8031. A failed read returns the Modbus result code with
		/// false; controllers other than ET13 and ETXX give (0xFF, false).
		/// </summary>
		public (int, bool) GetIValue_ET13(int ValIndex)
		{
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(8024 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					int FlByte = System.BitConverter.ToInt32(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(8024 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					int FlByte = System.BitConverter.ToInt32(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}

			return (0xFF, false);
		}
		/// <summary>
		/// Same as GetIValue_ET13, but it reads from base 8152 and decodes a float.
		/// </summary>
		public (float, bool) GetFValue_ET13(int ValIndex)
		{
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(8152 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(8152 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}

			return (0xFF, false);
		}
		/// <summary>
		/// Same pattern: a float from base 8280 + 2*ValIndex.
		/// </summary>
		public (float, bool) GetVValue_ET13(int ValIndex)
		{
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(8280 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(8280 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}

			return (0xFF, false);
		}
		/// <summary>
		/// Same pattern: a float from base 7000 + 2*ValIndex.
		/// </summary>
		public (float, bool) GetSValue_ET13(int ValIndex)
		{
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(7000 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(7000 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}

			return (0xFF, false);
		}
		/// <summary>
		/// Same pattern: a float from base 7512 + 2*ValIndex.
		/// </summary>
		public (float, bool) GetPValue_ET13(int ValIndex)
		{
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(7512 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] regs = new ushort[2];
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(7512 + ValIndex * 2), 2, false, true);
				if (result == 1)
				{
					byte[] bytes = new byte[4];
					Buffer.BlockCopy(regs, 0, bytes, 0, 4);

					float FlByte = BitConverter.ToSingle(bytes, 0);

					return (FlByte, true);
				}

				return (result, false);
			}

			return (0xFF, false);
		}
		/// <summary>
		/// Reads one byte from register 40000 + offset_memory + ValIndex/2. An even index takes the
		/// low byte and an odd index the high byte. Example: ValIndex 5 with offset_memory 0 reads
		/// register 40002 and shifts it right by 8. On failure the char holds the Modbus result
		/// code.
		/// </summary>
		public (char, bool) GetChar(ushort ValIndex, ushort offset_memory)
		{
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] regs = new ushort[1];
				ushort q_rem = (ushort)(ValIndex % 2);
				ValIndex /= 2;
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(40000 + ValIndex + offset_memory), 1, false, true);
				if (result == 1)
				{
					return ((char)((regs[0] >> (8 * q_rem)) & 0xFF), true);
				}

				return ((char)(result), false);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] regs = new ushort[1];
				ushort q_rem = (ushort)(ValIndex % 2);
				ValIndex /= 2;
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out regs, (ushort)(40000 + ValIndex + offset_memory), 1, false, true);
				if (result == 1)
				{
					return ((char)((regs[0] >> (8 * q_rem)) & 0xFF), true);
				}

				return ((char)(result), false);
			}

			return ((char)(0xFF), false);
		}
		/// <summary>
		/// Two-step indirect read. The low byte of memory_index and ValIndex are written to 5204,
		/// then size words are read from 5205. Up to 4 words are allowed; a larger size returns
		/// false without any I/O. The returned array always has 8 words, and only the first size
		/// are filled.
		/// </summary>
		public (ushort[], bool) GetRegister(ushort memory_index, ushort ValIndex, ushort size)
		{
			ushort[] return_reg = new ushort[8];

			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] d = new ushort[8];
				ushort[] wr = new ushort[2];
				wr[0] = (ushort)(memory_index & 0xFF);
				wr[1] = (ushort)(ValIndex);
				if (size > 4)
					return (return_reg, false);
				byte result = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref wr, 0, 5204, 2, true);
				if (result == 1)
					if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out d, 5205, (short)size, false, true) == 1)
					{
						Buffer.BlockCopy(d, 0, return_reg, 0, size * 2);
						return (return_reg, true);
					}
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] d = new ushort[8];
				ushort[] wr = new ushort[2];
				wr[0] = (ushort)(memory_index & 0xFF);
				wr[1] = (ushort)(ValIndex);
				if (size > 4)
					return (return_reg, false);
				byte result = Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref wr, 0, 5204, 2, true);
				if (result == 1)
					if (Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out d, 5205, (short)size, false, true) == 1)
					{
						Buffer.BlockCopy(d, 0, return_reg, 0, size * 2);
						return (return_reg, true);
					}
			}
			return (return_reg, false);
		}

		/// <summary>
		/// Чтение 200 регистров из 40000+
		/// </summary>
		public (ushort[], bool) GetRegisterFromDynamicEXMemory(ushort ValIndex, ushort size)
		{
			// Reads size registers starting at 40000 + ValIndex for ET13 or ETXX; for any other
			// controller it returns a zero array with false.
			ushort[] return_reg = new ushort[size];


			if (MainForm.ControllerKey == Controllers.ET13)
			{
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out return_reg, (ushort)(40000 + ValIndex), (short)size, false, true);
				if (result == 1)
					return (return_reg, true);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				byte result = Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out return_reg, (ushort)(40000 + ValIndex), (short)size, false, true);
				if (result == 1)
					return (return_reg, true);
			}
			return (return_reg, false);
		}

		/// <summary>
		/// Reads size registers from 5202 and returns the Modbus result code; for controllers other
		/// than ET13 and ETXX it returns 0 and a zero array.
		/// </summary>
		public byte GetRegisterFrom_WP_Memory(out ushort[] register, ushort size)
		{
			register = new ushort[size];

			if (MainForm.ControllerKey == Controllers.ET13)
			{
				return Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out register, 5202, (short)size, false, true);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				return Modbus.GetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, out register, 5202, (short)size, false, true);
			}
			return 0x00;
		}

		/// <summary>
		/// Data_To_Send[0] is the target register, and Data_Size words starting at Data_To_Send[1]
		/// are written to it right away. Example: {7000, a, b} with Data_Size 2 writes a and b to
		/// 7000. Returns the Modbus result, or 0 for other controllers.
		/// </summary>
		public byte SendRegisterSynhr(ref ushort[] Data_To_Send, ushort Data_Size)
		{
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				ushort[] regs = new ushort[Data_Size];

				Buffer.BlockCopy(Data_To_Send, 2, regs, 0, Data_Size * 2);

				return Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref regs, 0, Data_To_Send[0], Data_Size, true);
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				ushort[] regs = new ushort[Data_Size];

				Buffer.BlockCopy(Data_To_Send, 2, regs, 0, Data_Size * 2);

				return Modbus.SetRegister(this.SerialPort, SettingsReader.Settings.COMAddress, ref regs, 0, Data_To_Send[0], Data_Size, true);
			}
			return 0x00;
		}
		/// <summary>
		/// Queued version with a different count. Data_Size includes the address word, so {7000, a,
		/// b} with Data_Size 3 queues a and b for register 7000. Other controller keys queue
		/// nothing.
		/// </summary>
		public void SendRegisterAsync(ref ushort[] Data_To_Send, ushort Data_Size)
		{
			ushort[] regs = new ushort[Data_Size - 1];

			if (MainForm.ControllerKey == Controllers.ET13)
			{
				Buffer.BlockCopy(Data_To_Send, 2, regs, 0, (Data_Size - 1) * 2);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)Data_To_Send[0];
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				Buffer.BlockCopy(Data_To_Send, 2, regs, 0, (Data_Size - 1) * 2);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)Data_To_Send[0];
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
		}

		/// <summary>
		/// Queues a single coil write to register r_number; any non-zero value becomes true.
		/// </summary>
		public void SendRAsync(int r_number, int value)
		{
			ushort[] regs = new ushort[1];

			if (MainForm.ControllerKey == Controllers.ET13)
			{
				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)r_number;
				uow.isCoil = true;
				uow.CoilValue = (value != 0);
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)r_number;
				uow.isCoil = true;
				uow.CoilValue = (value != 0);
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
		}

		/// <summary>
		/// Queues a float as two words at 7512 + 2*p_number, the same area GetPValue_ET13 reads.
		/// Example: p_number 3 targets 7518.
		/// </summary>
		public void SendPAsync(int p_number, float value)
		{
			ushort[] regs = new ushort[2];

			if (MainForm.ControllerKey == Controllers.ET13)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(7512 + p_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(7512 + p_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
		}
		/// <summary>
		/// Queues a float as two words at 7000 + 2*s_number, the area GetSValue_ET13 reads.
		/// </summary>
		public void SendSAsync(int s_number, float value)
		{
			ushort[] regs = new ushort[2];

			if (MainForm.ControllerKey == Controllers.ET13)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(7000 + s_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(7000 + s_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
		}
		/// <summary>
		/// Queues a float as two words at 8280 + 2*v_number, the area GetVValue_ET13 reads.
		/// </summary>
		public void SendVAsync(int v_number, float value)
		{
			ushort[] regs = new ushort[2];
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(8280 + v_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(8280 + v_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
		}
		/// <summary>
		/// Queues a float as two words at 8152 + 2*f_number, the area GetFValue_ET13 reads.
		/// </summary>
		public void SendFAsync(int f_number, float value)
		{
			ushort[] regs = new ushort[2];
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(8152 + f_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(8152 + f_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
		}
		/// <summary>
		/// Queues an Int32 as two words at 8024 + 2*i_number, low word first, the area
		/// GetIValue_ET13 reads.
		/// </summary>
		public void SendIAsync(int i_number, int value)
		{
			ushort[] regs = new ushort[2];
			if (MainForm.ControllerKey == Controllers.ET13)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(8024 + i_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
			else if (MainForm.ControllerKey == Controllers.ETXX)
			{
				Buffer.BlockCopy(System.BitConverter.GetBytes(value), 0, regs, 0, 4);

				SendUnitOfWork uow = new SendUnitOfWork();
				uow.sp = this.SerialPort;
				uow.DevCode = SettingsReader.Settings.COMAddress;
				uow.Address = (short)(8024 + i_number * 2);
				uow.RegistersValue = regs;
				lock (SenderQueue) SenderQueue.Enqueue(uow);
				return;
			}
		}

		/// <summary>
		/// Runs on each 250 ms tick. It reports any change in the port's open state, and if no pass
		/// is running it starts one background pass. That pass refreshes Regs when requested and
		/// then tries up to AmountOfSendsPerTick queued writes in queue order.
		/// </summary>
		private void TimerWork_Tick(object s, EventArgs e)
		{
			if (SerialPort != null)
				if (SerialPort.IsOpen != LastPortIsOpen)
				{
					OnPortStateChanged?.Invoke(SerialPort.IsOpen);
					LastPortIsOpen = SerialPort.IsOpen;
				}

			if (!WorkerBusy)
			{
				// Set here before the task starts and cleared in the task's finally block, so a
				// slow Modbus exchange makes later ticks skip rather than pile up passes.
				WorkerBusy = true;
				WorkerLastError = "";

				Task.Factory.StartNew(() =>
				{
					try
					{
						if (RegsRequest)
						{
							GetRegisters();
							RegsRequest = false;
						}
						for (int i = 0; i <= (AmountOfSendsPerTick - 1); i++)
						{
							bool hasWork;
							SendUnitOfWork uow = default;
							lock (SenderQueue)
							{
								// Only Peek and Dequeue run under the lock; the Modbus I/O runs
								// outside it, so callers enqueueing writes are never blocked by a
								// slow send.
								hasWork = SenderQueue.Count > 0;
								if (hasWork)
									uow = SenderQueue.Peek();
							}
							if (hasWork)
							{


								// A successful send dequeues the item. A failed one stays at the
								// head unless its Attempts count, after the increment, is above
								// 10, in which case the item is dropped.
								if (uow.isCoil)
								{
									if (Modbus.ForceSingleCoil(uow.sp, (byte)uow.DevCode, (ushort)uow.Address, uow.CoilValue) == 1)
									{
										lock (SenderQueue) SenderQueue.Dequeue();
									}
									else
									{
										uow.Attempts++;
										if (uow.Attempts > 10)
										{
											lock (SenderQueue) SenderQueue.Dequeue();
										}
									}
								}
								else
								if (Modbus.SetRegister(uow.sp, (byte)uow.DevCode, ref uow.RegistersValue, 0, (ushort)uow.Address, (ushort)(uow.RegistersValue.Length), true) == 1)
								{
									lock (SenderQueue) SenderQueue.Dequeue();
								}
								else
								{
									uow.Attempts++;
									if (uow.Attempts > 10)
									{
										lock (SenderQueue) SenderQueue.Dequeue();
									}
								}
							}
							else
								break;
						}
						// Returning from inside try still runs the finally block, so WorkerBusy is
						// cleared on every path.
						return;
					}
					catch (Exception ce)
					{
						WorkerLastError = ce.Message;
					}
					finally
					{
						WorkerBusy = false;
					}

				});
			}
		}


		/// <summary>
		/// Tests bit usInd%8 of byte usInd/8 in adr. Example: usInd 19 tests bit 3 of byte 2. An
		/// index beyond the array makes the indexer throw.
		/// </summary>
		public bool GetReg(byte[] adr, ushort usInd)
		{
			ushort usInd_8 = (ushort)(usInd / 8);
			ushort usInd_8_rem = (ushort)(usInd - (usInd_8) * 8);

			byte byte_to_and = (byte)(1 << usInd_8_rem);

			return ((adr[usInd_8] & byte_to_and) != 0 ? true : false);
		}
	}

}
