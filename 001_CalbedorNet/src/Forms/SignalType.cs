/*
 * Whether a signal is digital or analog.
 */
namespace Calbedor.Net.Forms
{
    public enum SignalType
    {
        Digital,
        Analog
    }
}
