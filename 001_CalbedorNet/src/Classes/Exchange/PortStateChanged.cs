/*
 * Callback raised with a flag saying whether the port is now open.
 */
namespace Calbedor.Net.Classes.Exchange
{
    public delegate void PortStateChanged(bool isOpen);
}
