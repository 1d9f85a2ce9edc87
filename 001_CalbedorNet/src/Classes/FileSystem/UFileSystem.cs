using System.Collections.Generic;

namespace Calbedor.Net.Classes.FileSystem
{
    /// <summary>
    /// Файловая система проекта: корневой каталог и доступ к файлам по пути вида /lib/Memory.lgc
    /// </summary>
    public class UFileSystem
    {
        private readonly UDirectory _root;

        public UFileSystem()
        {
            _root = new UDirectory(null, "");
        }

        public UDirectory GetRoot()
        {
            return _root;
        }

        /// <summary>
        /// Файл по пути или null
        /// </summary>
        public UFile OpenFile(string path)
        {
            var dir = GetFileDirectory(path, false, out var name);
            return dir?.GetFile(name);
        }

        /// <summary>
        /// Создать файл (и каталоги пути); существующий файл возвращается как есть
        /// </summary>
        public UFile CreateFile(string path)
        {
            var dir = GetFileDirectory(path, true, out var name);
            return dir?.CreateFile(name);
        }

        /// <summary>
        /// Пути всех каталогов (с '/' в конце) и файлов
        /// </summary>
        public List<string> ListEverything()
        {
            var result = new List<string>();
            List(_root, result);
            return result;
        }

        /// <summary>
        /// Depth first, with directories listed before files at each level.
        /// </summary>
        private static void List(UDirectory dir, List<string> result)
        {
            foreach (var sub in dir.GetDirectories())
            {
                result.Add(sub.GetPath());
                List(sub, result);
            }
            foreach (var file in dir.GetFiles())
            {
                result.Add(file.GetPath());
            }
        }

        /// <summary>
        /// Splits a path into its parent directory and name. Backslashes become '/' and leading
        /// slashes are dropped. Null, blank or '/'-ending paths give null. For example,
        /// "/lib/Memory.lgc" gives directory "lib" and name "Memory.lgc", while "a.txt" gives the
        /// root.
        /// </summary>
        private UDirectory GetFileDirectory(string path, bool create, out string name)
        {
            name = null;
            if (string.IsNullOrWhiteSpace(path) || path.EndsWith("/"))
            {
                return null;
            }

            path = path.Replace('\\', '/').TrimStart('/');
            var index = path.LastIndexOf('/');
            name = path.Substring(index + 1);
            if (index < 0)
            {
                return _root;
            }

            var dirPath = path.Substring(0, index);
            return create ? _root.CreateDirectory(dirPath) : _root.GetDirectory(dirPath);
        }
    }
}
