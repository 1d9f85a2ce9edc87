using System;
using System.IO;

namespace Calbedor.Net.Classes.Utils
{
    /// <summary>
    /// Запись журналов в файлы (относительные пути - от папки программы)
    /// </summary>
    public static class Loggin
    {
        private static readonly object locker = new object();

        /// <summary>
        /// Записать строку в файл журнала
        /// </summary>
        /// <param name="rewrite">перезаписать файл, иначе дописать в конец</param>
        /// <param name="toConsole">продублировать строку в консоль</param>
        public static void TextLog(string text, string filePath, bool rewrite = false, bool toConsole = true)
        {
            // An absolute filePath is used as is, since Path.Combine drops the base for it.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filePath);
            // The lock only orders writers inside this process.
            lock (locker)
            {
                // Creates missing folders, such as logs, before the first write.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (rewrite)
                    File.WriteAllText(path, text + Environment.NewLine);
                else
                    File.AppendAllText(path, text + Environment.NewLine);
            }
            if (toConsole)
                Console.WriteLine(text);
        }

        /// <summary>
        /// Записать строку с меткой времени в журнал logs/{category}.txt
        /// </summary>
        public static void LogText(string text, string category)
        {
            // Appends without console output, and each category gets its own file.
            TextLog($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}\t{text}", Path.Combine("logs", category + ".txt"), false, false);
        }
    }
}
