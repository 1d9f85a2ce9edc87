// Stand-in for NModbus4 (Modbus.Device), not served here: written from its only caller (Exchange.cs), which
// creates a master over the connected TcpClient and keeps it; the program's own Modbus code does the traffic.
using System;
using System.Net.Sockets;

namespace Modbus.Device
{
	public class ModbusIpMaster
	{
		public TcpClient Client { get; }

		private ModbusIpMaster(TcpClient client)
		{
			Client = client ?? throw new ArgumentNullException(nameof(client));
		}

		public static ModbusIpMaster CreateIp(TcpClient tcpClient) => new ModbusIpMaster(tcpClient);
	}
}
