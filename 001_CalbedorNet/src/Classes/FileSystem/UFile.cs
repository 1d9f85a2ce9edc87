/*
 * Represents a text file inside a UDirectory, holding its parent directory, name, string content,
 * a FileFlags bit set and an optional stored password string. Content is read or replaced as a
 * whole string or appended to, and rename and delete go through the parent directory.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Calbedor.Net.Classes.FileSystem
{
	public class UFile
	{
		private string _name;
		private UDirectory _parent;
		private string _content;
		private FileFlags _flags;
		private string _passwordHash;

		public UFile(UDirectory parent,string name)
		{
			_name = name;
			_parent = parent;
            _content = "";
		}

		public UDirectory GetDirectory()
		{
			return _parent;
		}

		public string GetName()
		{
			return _name;
		}

		/// <summary>
		/// Takes everything after the first dot, so "a.tar.gz" gives "tar.gz", and a name without a
		/// dot gives null.
		/// </summary>
		public string GetExtension()
		{
			var index = _name.IndexOf('.');

            if (index==-1)
            {
                return null;
            }

			return _name.Remove(0,index+1);
		}

		public bool Rename(string name)
		{
			if (_parent == null)
			{
				return false;
			}

			if (_parent.GetDirectory(name) != null)
			{
				return false;
			}

			if (_parent.GetFile(name) != null)
			{
				return false;
			}

			_name = name;

			return true;
		}

		/// <summary>
		/// The parent path already ends with a slash, so a file "f" in the root gives "/f"; a
		/// parent is required here.
		/// </summary>
		public string GetPath()
		{
			return _parent.GetPath() + _name;
		}

		public string GetText()
		{
			return _content;
		}

        public void SetText(string text)
        {
			_content = text;
        }

        public void AppendText(string text)
        {
            _content += text;
        }

        /// <summary>
        /// Дописать двоичные данные (байт на символ, Latin-1)
        /// </summary>
        public void AppendBytes(byte[] data)
        {
            _content += Encoding.GetEncoding(28591).GetString(data);
        }

		/// <summary>
		/// Sets the PasswordProtected flag and stores Base64 of the password's UTF-8 bytes, which
		/// GetPassword decodes back.
		/// </summary>
		public void SetPassword(string password)
		{
			AddFlag(FileFlags.PasswordProtected);
            _passwordHash = Convert.ToBase64String(Encoding.UTF8.GetBytes(password));
		}

		/// <summary>
		/// Files without the PasswordProtected flag accept any input; otherwise the input is
		/// encoded the same way and compared with the stored string.
		/// </summary>
		public bool CheckPassword(string password)
		{
			if (HasFlag(FileFlags.PasswordProtected)==false)
			{
				return true;
			}

			return _passwordHash==Convert.ToBase64String(Encoding.UTF8.GetBytes(password));
		}

		/// <summary>
		/// Stores the string without setting the flag, so CheckPassword ignores it unless
		/// PasswordProtected is also set.
		/// </summary>
		public void SetPasswordHash(string hash)
		{
			_passwordHash = hash;
		}

        public string GetPasswordHash()
        {
            if (_passwordHash!=null)
            {
                return _passwordHash;
            }

            return null;
        }

        public string GetPassword()
        {
            if (_passwordHash != null)
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(_passwordHash));
            }

            return null;
        }

        public FileFlags GetFlags()
        {
            return _flags;
        }

        public void SetFlags(FileFlags flags)
        {
            _flags = flags;
        }

        /// <summary>
        /// True if any bit of the given mask is set, not necessarily all of them.
        /// </summary>
        public bool HasFlag(FileFlags flag)
        {
            return (_flags & flag) != 0;
        }

        public void AddFlag(FileFlags flag)
        {
            _flags |= flag;
        }

        public void RemoveFlags(FileFlags flag)
        {
            _flags = _flags & ~flag;
        }

        public bool Delete()
        {
            return _parent.DeleteFile(_name);
        }

    }
}
