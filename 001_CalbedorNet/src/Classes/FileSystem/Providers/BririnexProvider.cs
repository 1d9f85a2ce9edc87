/*
 * Turns a project file tree into a byte array and back by walking it depth first. Save hands the
 * root to Write. Load fills the root of a new UFileSystem through Read, which must take the fields
 * in exactly the order Write put them down. Strings are written by BinaryWriter as length-prefixed
 * UTF-8.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace Calbedor.Net.Classes.FileSystem.Providers
{
    /// <summary>
    /// Однофайловый проект: файловая система проекта как массив байт (хранится в XML проекта в base64).
    /// Каталог: число файлов, файлы (имя, флаги, хэш пароля, текст), число подкаталогов, подкаталоги (имя, содержимое)
    /// </summary>
    public static class BririnexProvider
    {
        public static byte[] Save(UFileSystem fs)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream, Encoding.UTF8))
                {
                    // The writer is disposed, which flushes it, before ToArray copies the buffer.
                    // MemoryStream.ToArray still works after the stream has been closed.
                    Write(writer, fs.GetRoot());
                }
                return stream.ToArray();
            }
        }

        public static UFileSystem Load(byte[] dump)
        {
            var fs = new UFileSystem();
            using (var reader = new BinaryReader(new MemoryStream(dump), Encoding.UTF8))
            {
                Read(reader, fs.GetRoot());
            }
            return fs;
        }

        private static void Write(BinaryWriter writer, UDirectory dir)
        {
            var files = dir.GetFiles().ToList();
            writer.Write(files.Count);
            foreach (var file in files)
            {
                writer.Write(file.GetName());
                writer.Write((int)file.GetFlags());
                // A missing hash or text is stored as an empty string. Read treats an empty hash
                // as no password and leaves SetPasswordHash uncalled.
                writer.Write(file.GetPasswordHash() ?? "");
                writer.Write(file.GetText() ?? "");
            }
            var dirs = dir.GetDirectories().ToList();
            writer.Write(dirs.Count);
            foreach (var sub in dirs)
            {
                writer.Write(sub.GetName());
                Write(writer, sub);
            }
        }

        private static void Read(BinaryReader reader, UDirectory dir)
        {
            // The count is read once, as the loop start, so a zero count skips the loop. A dump
            // cut short makes BinaryReader throw EndOfStreamException.
            for (int i = reader.ReadInt32(); i > 0; i--)
            {
                var file = dir.CreateFile(reader.ReadString());
                file.SetFlags((FileFlags)reader.ReadInt32());
                var hash = reader.ReadString();
                if (hash != "")
                {
                    file.SetPasswordHash(hash);
                }
                file.SetText(reader.ReadString());
            }
            for (int i = reader.ReadInt32(); i > 0; i--)
            {
                // Each subdirectory name comes before that subdirectory's own contents, matching
                // the order written at 68–69.
                Read(reader, dir.CreateDirectory(reader.ReadString()));
            }
        }
    }
}
