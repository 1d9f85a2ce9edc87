/*
 * Writes arrays as raw binary files. A relative path is resolved against the program folder, while
 * Path.Combine keeps an absolute path unchanged.
 */
using System;
using System.IO;

namespace Calbedor.Net.Classes.Utils
{
    public static class Utils
    {
        /// <summary>
        /// Сохранить массив в двоичный файл (относительный путь - от папки программы)
        /// </summary>
        public static void SaveUShortArrayToBinFile(string path, ushort[] data)
        {
            var bytes = new byte[data.Length * 2];
            // Two bytes per element, in machine byte order.
            Buffer.BlockCopy(data, 0, bytes, 0, bytes.Length);
            SaveByteArrayToBinFile(path, bytes);
        }

        public static void SaveByteArrayToBinFile(string path, byte[] data)
        {
            File.WriteAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path), data);
        }
    }
}
