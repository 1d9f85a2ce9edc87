using System.IO;
using System.Linq;
using System.Text;

namespace Calbedor.Net.Classes.FileSystem.Providers
{
    /// <summary>
    /// Многофайловый проект: файловая система проекта - каталоги и файлы папки проекта.
    /// Не входят в неё: файл проекта, calbedor.txt и logic.txt в корне и скрытые имена (.upakignore и т.п.)
    /// Флаги и хэш пароля файлов - в .upakignore/flags.txt, строка на файл: флаги, хэш, путь (через табуляцию)
    /// </summary>
    public static class SolronorProvider
    {
        private static readonly string[] Reserved = { "calbedor.txt", "logic.txt" };

        /// <param name="path">Файл проекта или папка проекта</param>
        public static UFileSystem Load(string path)
        {
            var fs = new UFileSystem();
            if (Directory.Exists(path))
            {
                Load(path, fs.GetRoot(), "");
            }
            else
            {
                Load(Path.GetDirectoryName(path), fs.GetRoot(), Path.GetFileName(path));
            }
            // flags.txt sits beside the loaded files, one tab-separated line per file: flags,
            // hash, path. Paths not found in the tree are ignored. A line with fewer than three
            // fields, or with non-numeric flags, throws.
            var flags = Path.Combine(Directory.Exists(path) ? path : Path.GetDirectoryName(path), ".upakignore", "flags.txt");
            foreach (var line in File.Exists(flags) ? File.ReadAllLines(flags) : new string[0])
            {
                var parts = line.Split('\t');
                var file = fs.OpenFile(parts[2]);
                file?.SetFlags((FileFlags)int.Parse(parts[0]));
                // An empty hash column means no password hash.
                file?.SetPasswordHash(parts[1] == "" ? null : parts[1]);
            }
            return fs;
        }

        private static void Load(string dir, UDirectory target, string projectFile)
        {
            foreach (var sub in Directory.GetDirectories(dir))
            {
                var name = Path.GetFileName(sub);
                if (!name.StartsWith("."))
                {
                    // Only the root call gets a non-null projectFile, so reserved names are
                    // skipped in the root only; subfolders keep them.
                    Load(sub, target.CreateDirectory(name), null);
                }
            }
            foreach (var file in Directory.GetFiles(dir))
            {
                var name = Path.GetFileName(file);
                // Dot-names are skipped at every level. Reserved names are compared lower-cased,
                // while the project file name must match exactly.
                if (name.StartsWith(".") || projectFile != null && (name == projectFile || Reserved.Contains(name.ToLower())))
                {
                    continue;
                }
                target.CreateFile(name).SetText(File.ReadAllText(file, EncodingOf(name)));
            }
        }

        /// <summary>
        /// Записать файловую систему в папку проекта. Удалённое из подкаталогов проекта удаляется и в папке
        /// </summary>
        public static void Save(string path, UDirectory root)
        {
            // flags.txt is rewritten in full on every save, one line per file in tree order.
            var flags = new StringBuilder();
            Save(path, root, true, flags);
            Directory.CreateDirectory(Path.Combine(path, ".upakignore"));
            File.WriteAllText(Path.Combine(path, ".upakignore", "flags.txt"), flags.ToString());
        }

        private static void Save(string dir, UDirectory source, bool isRoot, StringBuilder flags)
        {
            Directory.CreateDirectory(dir);
            foreach (var file in source.GetFiles())
            {
                File.WriteAllText(Path.Combine(dir, file.GetName()), file.GetText() ?? "", EncodingOf(file.GetName()));
                flags.Append($"{(int)file.GetFlags()}\t{file.GetPasswordHash()}\t{file.GetPath()}\n");
            }
            foreach (var sub in source.GetDirectories())
            {
                Save(Path.Combine(dir, sub.GetName()), sub, false, flags);
            }
            // Stale entries are deleted only below the root, so the project file and reserved
            // names in the root are never removed.
            if (isRoot)
            {
                return;
            }
            // Dot-names are never deleted, so hidden folders and files survive a save.
            foreach (var file in Directory.GetFiles(dir).Where(x => !Path.GetFileName(x).StartsWith(".") && source.GetFile(Path.GetFileName(x)) == null))
            {
                File.Delete(file);
            }
            foreach (var sub in Directory.GetDirectories(dir).Where(x => !Path.GetFileName(x).StartsWith(".") && source.GetDirectory(Path.GetFileName(x)) == null))
            {
                Directory.Delete(sub, true);
            }
        }

        /// <summary>
        /// Двоичный вывод компилятора (.bin) хранится байт на символ, тексты - в UTF-8
        /// </summary>
        private static Encoding EncodingOf(string name)
        {
            // Code page 28591 maps each byte 0-255 to one char, so .bin content round-trips byte
            // for byte. Text is written as UTF-8 without a BOM.
            return name.EndsWith(".bin") ? Encoding.GetEncoding(28591) : new UTF8Encoding(false);
        }
    }
}
