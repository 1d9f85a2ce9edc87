/*
 * Callback signatures for compiler stages: progress by line, errors with an optional info string,
 * and plain notifications.
 */
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net.Classes.Compilers
{
    public delegate void NewLineEvent(string stage, int cLine, int mLine);
    public delegate void ErrorEvent(string stage, string info = "");
    public delegate void VoidEvent();
}
