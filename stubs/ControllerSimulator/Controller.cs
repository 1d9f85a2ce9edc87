// Stand-in for an ET controller (a device): the command registers that Calbedor.Net's exchange code uses (RegistersETXX).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ControllerSimulator
{
	class Controller : Device
	{
		const ushort Password = 8150;

		/// <summary>Memory behind one register: a write gives the position (1 or 2 words, counted in units) and then data; a read returns data from the position.</summary>
		class Window
		{
			public byte[] Memory;
			public int PositionWords, Unit, Position;
		}

		readonly int revision;
		readonly byte[] program = new byte[1 << 20];
		readonly byte[] firmware = new byte[1 << 20];
		readonly Dictionary<int, Window> windows = new Dictionary<int, Window>();
		readonly Dictionary<int, ushort[]> stores = new Dictionary<int, ushort[]>();
		readonly Dictionary<int, ushort[]> variables = new Dictionary<int, ushort[]>();
		int varType, varIndex;

		public Controller(byte address, Dictionary<string, string> id) : base(address)
		{
			revision = int.Parse(id["revision"]);
			Map[1] = ushort.Parse(id["board"]);
			Map[5020] = (ushort)revision;
			Map[5021] = ushort.Parse(id["processor"]);
			byte[] compiled = Encoding.ASCII.GetBytes(id["compiled"]);
			Map[5209] = (ushort)((compiled.Length + 1) / 2);
			Buffer.BlockCopy(compiled, 0, Map, 5210 * 2, compiled.Length);
			byte[] serial = Encoding.ASCII.GetBytes(id["serialno"]);
			stores[5151] = Words(new[] { (byte)serial.Length }.Concat(serial).ToArray(), 10);
			stores[5152] = Words(Encoding.ASCII.GetBytes(id["date"]), 3);
			AddWindow(5012, new byte[1 << 20], 2, 2); // program text: [u32 size][project bytes]
			AddWindow(5014, new byte[100], 1, 2);     // system setup
			AddWindow(5018, firmware, 2, 2);
			AddWindow(5172, program, 2, 2);
			AddWindow(5200, program, 1, 2);
			AddWindow(5201, new byte[4096], 1, 4);    // watch table: (function, call) pairs
			AddWindow(5202, new byte[4096], 1, 1);    // watch memory
		}

		void AddWindow(int reg, byte[] memory, int positionWords, int unit) =>
			windows[reg] = new Window { Memory = memory, PositionWords = positionWords, Unit = unit };

		static ushort[] Words(byte[] bytes, int count)
		{
			ushort[] w = new ushort[count];
			Buffer.BlockCopy(bytes, 0, w, 0, Math.Min(bytes.Length, count * 2));
			return w;
		}

		ushort[] Variables(int type)
		{
			if (!variables.TryGetValue(type, out ushort[] v))
				variables[type] = v = new ushort[65536 + 8];
			return v;
		}

		static void Check(bool ok)
		{
			if (!ok)
				throw new ModbusError(3);
		}

		protected override void Write(int a, ushort[] v)
		{
			if (windows.TryGetValue(a, out Window w))
			{
				Check(v.Length >= w.PositionWords);
				w.Position = (v[0] | (w.PositionWords == 2 ? v[1] << 16 : 0)) * w.Unit;
				Buffer.BlockCopy(v, w.PositionWords * 2, w.Memory, w.Position, (v.Length - w.PositionWords) * 2);
				return;
			}
			if (a >= 10000 && a < 40000)
			{
				Buffer.BlockCopy(v, 0, program, (a - 10000) * 2, v.Length * 2);
				return;
			}
			switch (a)
			{
				case 900: // FRAM clear: the value tables and the non-volatile variables
					Check(v[0] == Password);
					Array.Clear(Map, 7000, 8408 - 7000);
					foreach (int type in variables.Keys.Where(t => t >= 20))
						Array.Clear(variables[type], 0, variables[type].Length);
					break;
				case 5002: // erase program
					Check(v[0] == Password);
					Array.Clear(program, 0, program.Length);
					break;
				case 5004: // program size (ET02, older revisions; 8150 = erase); a second word 2 = soft reset
					Array.Clear(program, 0, program.Length);
					base.Write(a, v);
					break;
				case 5015: // firmware update password
					stores[a] = v;
					break;
				case 5016: // start boot loader
				case 5019: // firmware written
					Check(v[0] == Password);
					base.Write(a, v);
					break;
				case 5017: // erase firmware
					Check(v[0] == Password);
					Array.Clear(firmware, 0, firmware.Length);
					break;
				case 5151: // serial number [length, chars]
				case 5152: // production date
				case 5153: // start/stop [2003, 1|0]
				case 5203: // debug mode [79135 as u32, 1|0]
					Check(v[0] == Password);
					Check(a != 5153 || v[1] == 2003);
					Check(a != 5203 || (v[1] | v[2] << 16) == 79135);
					stores[a] = v.Skip(1).ToArray();
					if (a == 5153)
						Log(v[2] != 0 ? "program started" : "program stopped");
					break;
				case 5171: // program header (sizes); one more word 2 = soft reset, which switches the memory page (i-var 9)
					int header = revision > 87 ? 4 : revision >= 83 ? 3 : 2;
					Array.Clear(program, 0, program.Length);
					stores[a] = v;
					if (v.Length > header && v[header] == 2)
					{
						Map[8024 + 18] = (ushort)(Map[8024 + 18] == 0 ? 1 : 0);
						Map[8024 + 19] = 0;
					}
					break;
				case 5204: // [type, word index] of the variable read at 5205
					varType = v[0];
					varIndex = v[1];
					break;
				case 5207: // [type, word index, value words]
					Buffer.BlockCopy(v, 4, Variables(v[0]), v[1] * 2, (v.Length - 2) * 2);
					break;
				case 5208: // [type, byte index, char]
					Buffer.SetByte(Variables(v[0]), v[1], (byte)v[2]);
					break;
				default:
					base.Write(a, v);
					break;
			}
		}

		protected override ushort[] Read(int a, int n)
		{
			ushort[] r = new ushort[n];
			if (windows.TryGetValue(a, out Window w))
				Buffer.BlockCopy(w.Memory, w.Position, r, 0, n * 2);
			else if (a >= 10000 && a < 40000)
				Buffer.BlockCopy(program, (a - 10000) * 2, r, 0, n * 2);
			else if (stores.TryGetValue(a, out ushort[] s))
				Array.Copy(s, r, Math.Min(n, s.Length));
			else if (a == 5205)
				Buffer.BlockCopy(Variables(varType), varIndex * 2, r, 0, n * 2);
			else
				return base.Read(a, n);
			return r;
		}

		/// <summary>Coil N is register bit N: bit N%16 of register 6000+N/16.</summary>
		protected override void Coil(int a, bool on)
		{
			if (a >= 8192)
				throw new ModbusError(2);
			int reg = 6000 + a / 16, bit = 1 << a % 16;
			Map[reg] = (ushort)(on ? Map[reg] | bit : Map[reg] & ~bit);
		}
	}
}
