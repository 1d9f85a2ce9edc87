// Stand-in for an ET controller (a device), here the ET-14 family modules on its bus: weighing ET-14/ET-14BR/ET-14SE, thermocouple ET-14TC, discrete I/O ET-81M.
using System;

namespace ControllerSimulator
{
	/// <summary>
	/// Weighing: the raw ADC code of channel c (the input, kept at 1265+c as written) gives the filtered code 1220+c and the weight
	/// (float at 1000+4c) = (code - zero 1380+c) * range (float, 1320+c) / 65535; 1211/1212/1213/1214/1210 calibrate zero and range.
	/// Thermocouple: the millivolts of channel ch (the input, float at 2350+2ch) give the temperature (float at 2300+2ch)
	/// by the type at 2400+ch, the cold junction (2504) and the two-point calibration 2500..2503.
	/// </summary>
	class Module : Device
	{
		const int Channels = 12;
		// mean sensitivity, uV/°C, of the types R, S, B, J, T, E, K, N, A1, A2, A3, L, M (2400+ch = 1..13); a linear model
		static readonly float[] Seebeck = { 0, 10, 10, 6, 52, 43, 68, 41, 39, 14, 14, 14, 64, 43 };

		readonly bool thermo;
		readonly float[] range = new float[Channels], gain = new float[Channels], offset = new float[Channels], point0 = new float[Channels];
		float coldJunction = 20, reference0;

		public Module(byte address, bool thermocouple) : base(address)
		{
			thermo = thermocouple;
			for (int i = 0; i < Channels; i++)
				gain[i] = 1;
		}

		protected override void Write(int a, ushort[] v)
		{
			base.Write(a, v);
			if (thermo)
			{
				int mask = Map[2500];
				if (a == 2500)
					Map[2501] = 0;
				else if (a == 2504)
					coldJunction = ToFloat(v, 0);
				else if (a == 2502 || a == 2503)
				{
					float p = ToFloat(v, 0);
					for (int ch = 0; ch < Channels; ch++)
					{
						if ((mask >> ch & 1) == 0)
							continue;
						float mv = GetFloat(2350 + ch * 2);
						if (a == 2502)
							point0[ch] = mv;
						else if (mv != point0[ch])
						{
							gain[ch] = (p - reference0) / (mv - point0[ch]);
							offset[ch] = reference0 - gain[ch] * point0[ch];
						}
					}
					reference0 = p;
					Map[2501] = 100;
				}
			}
			else
			{
				int c = Map[1211] % Channels;
				if (a == 1212)
					Map[1380 + c] = Map[1265 + c];
				else if (a == 1213 && Map[1265 + c] != Map[1380 + c])
					range[c] = GetFloat(1214) * 65535f / (Map[1265 + c] - Map[1380 + c]);
				else if (a >= 1320 && a < 1320 + Channels && v.Length >= 2)
					range[a - 1320] = ToFloat(v, 0);
				if (a == 1212 || a == 1213)
					Map[1210] = 100;
			}
		}

		protected override ushort[] Read(int a, int n)
		{
			for (int c = 0; c < Channels; c++)
			{
				if (thermo)
				{
					float mv = gain[c] * GetFloat(2350 + c * 2) + offset[c];
					float s = Seebeck[Math.Min((int)Map[2400 + c], Seebeck.Length - 1)];
					PutFloat(2300 + c * 2, s == 0 ? coldJunction : coldJunction + mv * 1000f / s);
				}
				else
				{
					Map[1220 + c] = Map[1265 + c];
					PutFloat(1000 + c * 4, (Map[1220 + c] - Map[1380 + c]) * range[c] / 65535f);
				}
			}
			return base.Read(a, n);
		}
	}

	/// <summary>ET-81M: 16 discrete outputs (1100) and inputs (1220, set by whoever plays the field), kept as written.</summary>
	class IoModule : Device
	{
		public IoModule(byte address) : base(address) { }
	}
}
