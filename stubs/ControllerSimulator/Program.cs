// Stand-in for an ET controller (a device): serves Modbus TCP (MBAP) and Modbus RTU (on one end of a pty pair) for Calbedor.Net.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ControllerSimulator
{
	static class Program
	{
		const string Usage = "ControllerSimulator [--tcp 127.0.0.1:502|none] [--serial /tmp/calbedor-sim] [--address 1] [--settings file]\n" +
			"  [--revision 88] [--processor 0] [--board 1] [--serialno SIM0001] [--date 010125] [--compiled \"Jan 01 2025 00:00:00\"]\n" +
			"  [--module et14:5] [--module et14tc:6] [--module et81m:7] ...   (settings file: the same keys as key=value lines)";

		static readonly List<Device> Bus = new List<Device>();

		static int Main(string[] args)
		{
			var options = new Dictionary<string, string>
			{
				["tcp"] = "127.0.0.1:502", ["address"] = "1", ["revision"] = "88", ["processor"] = "0", ["board"] = "1",
				["serialno"] = "SIM0001", ["date"] = "010125", ["compiled"] = "Jan 01 2025 00:00:00",
			};
			var modules = new List<string>();
			try
			{
				for (int i = 0; i + 1 < args.Length; i += 2)
				{
					string key = args[i].TrimStart('-');
					if (key == "settings")
						foreach (string line in File.ReadAllLines(args[i + 1]).Where(l => l.Contains("=") && !l.StartsWith("#")))
							Set(options, modules, line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1).Trim());
					else
						Set(options, modules, key, args[i + 1]);
				}
				if (args.Length % 2 != 0)
					throw new ArgumentException(args[args.Length - 1]);
				Bus.Add(new Controller(byte.Parse(options["address"]), options));
				foreach (string m in modules)
				{
					string kind = m.Split(':')[0].ToLowerInvariant();
					Bus.Add(kind == "et81m" ? new IoModule(byte.Parse(m.Split(':')[1])) : new Module(byte.Parse(m.Split(':')[1]), kind == "et14tc"));
				}
				if (options["tcp"] != "none")
				{
					string[] ep = options["tcp"].Split(':');
					var listener = new TcpListener(IPAddress.Parse(ep[0]), int.Parse(ep[1]));
					listener.Start();
					Run(() => ServeTcp(listener));
				}
				if (options.TryGetValue("serial", out string serial))
				{
					var port = new FileStream(serial, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
					Run(() => ServeRtu(port));
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine($"{e.Message}\n{Usage}");
				return 2;
			}
			options.TryGetValue("serial", out string path);
			Console.WriteLine($"ET controller stand-in: TCP {options["tcp"]}, RTU {(path ?? "none")}, devices {string.Join(", ", Bus.Select(d => $"{d.GetType().Name} #{d.Address}"))}");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		static void Set(Dictionary<string, string> options, List<string> modules, string key, string value)
		{
			if (key == "module")
				modules.Add(value);
			else if (options.ContainsKey(key) || key == "serial")
				options[key] = value;
			else
				throw new ArgumentException("unknown option " + key);
		}

		static void Run(ThreadStart body) => new Thread(() =>
		{
			try { body(); }
			catch (Exception e) { Console.Error.WriteLine(e.Message); }
		}) { IsBackground = true }.Start();

		static void ServeTcp(TcpListener listener)
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Run(() =>
				{
					using (client)
					{
						try
						{
							NetworkStream stream = client.GetStream();
							while (true)
							{
								byte[] head = ReadExact(stream, 7);
								byte[] pdu = ReadExact(stream, (head[4] << 8 | head[5]) - 1);
								Device device = Bus.FirstOrDefault(d => d.Address == head[6]);
								if (device == null || pdu.Length == 0)
									continue;
								byte[] answer = device.Handle(pdu);
								byte[] frame = new byte[7 + answer.Length];
								Array.Copy(head, frame, 4);
								frame[4] = (byte)((answer.Length + 1) >> 8);
								frame[5] = (byte)(answer.Length + 1);
								frame[6] = head[6];
								answer.CopyTo(frame, 7);
								stream.Write(frame, 0, frame.Length);
							}
						}
						catch (IOException) { }
					}
				});
			}
		}

		static byte[] ReadExact(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			for (int done = 0; done < count;)
			{
				int n = stream.Read(buffer, done, count - done);
				if (n <= 0)
					throw new IOException("closed");
				done += n;
			}
			return buffer;
		}

		/// <summary>RTU on a tty (a pty made raw by socat): a frame ends at its length by function code; a pause of 100 ms drops a partial frame.</summary>
		static void ServeRtu(FileStream port)
		{
			var frame = new List<byte>();
			byte[] buffer = new byte[512];
			DateTime last = DateTime.MinValue;
			while (true)
			{
				int n = port.Read(buffer, 0, buffer.Length);
				if (n <= 0)
					throw new IOException("serial device closed");
				// A gap of more than 100 ms between reads resets the buffer. The Modbus RTU
				// standard instead ends a frame at a silence of 3.5 character times, which this
				// stub does not measure.
				if ((DateTime.Now - last).TotalMilliseconds > 100)
					frame.Clear();
				last = DateTime.Now;
				frame.AddRange(buffer.Take(n));
				while (true)
				{
					int length = FrameLength(frame);
					if (length == int.MaxValue && frame.Count >= 4 && CrcOk(frame.ToArray()))
						length = frame.Count;
					if (frame.Count < length)
						break;
					byte[] f = frame.Take(length).ToArray();
					frame.RemoveRange(0, length); // what follows is the next frame, sent without awaiting this answer
					Device device = Bus.FirstOrDefault(d => d.Address == f[0]);
					if (device == null || !CrcOk(f))
						continue;
					byte[] answer = new byte[] { f[0] }.Concat(device.Handle(f.Skip(1).Take(f.Length - 3).ToArray())).Concat(new byte[2]).ToArray();
					ushort crc = Crc16(answer, answer.Length - 2);
					answer[answer.Length - 2] = (byte)crc;
					answer[answer.Length - 1] = (byte)(crc >> 8);
					port.Write(answer, 0, answer.Length);
					port.Flush();
				}
			}
		}

		static bool CrcOk(byte[] f) => Crc16(f, f.Length - 2) == (f[f.Length - 2] | f[f.Length - 1] << 8);

		static int FrameLength(List<byte> f)
		{
			if (f.Count < 2)
				return 8;
			switch (f[1])
			{
				case 3: case 4: case 5: case 6: return 8;
				case 16: return f.Count < 7 ? 7 : 9 + f[6];
				case 23: return f.Count < 11 ? 11 : 13 + f[10];
				default: return int.MaxValue;
			}
		}

		static ushort Crc16(byte[] data, int length)
		{
			int crc = 0xFFFF;
			for (int i = 0; i < length; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1;
			}
			return (ushort)crc;
		}
	}
}
