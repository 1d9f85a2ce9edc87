/*
 * Holds one pending write: port, device code, address, register values or a coil flag and value,
 * and an attempt count.
 */
using System.IO.Ports;

namespace Calbedor.Net.Classes.Exchange
{
	/// <summary>Отложенная запись в контроллер (очередь Exchange.SenderQueue)</summary>
	public class SendUnitOfWork
	{
		public SerialPort sp;
		public int DevCode;
		public short Address;
		public ushort[] RegistersValue;
		public bool isCoil;
		public bool CoilValue;
		public int Attempts;
	}
}
