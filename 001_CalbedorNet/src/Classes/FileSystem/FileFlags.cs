/*
 * File attribute bits, each with a Russian display name. Each member is one bit, bit 0 is unused,
 * and no member stands for zero.
 */
using System;
using System.ComponentModel;

namespace Calbedor.Net.Classes.FileSystem
{
    [Flags]
    public enum FileFlags
    {
        [Description("Только чтение")]
        ReadOnly        = 0b00000010,
        [Description("Скрытый")]
        Hidden          = 0b00000100,
        [Description("Защищён паролем")]
        PasswordProtected = 0b00001000
    }
}
