using System;

namespace Calbedor.Net.Classes.FileSystem
{
    [Flags]
    public enum FileFlags
    {
        ReadOnly        = 0b00000010,
        Hidden          = 0b00000100,
        PasswordProtected = 0b00001000
    }
}
