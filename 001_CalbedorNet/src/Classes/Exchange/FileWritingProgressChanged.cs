/*
 * Callback reporting file write progress as a current count against a maximum.
 */
namespace Calbedor.Net.Classes.Exchange
{
    public delegate void FileWritingProgressChanged(int current, int max);
}
