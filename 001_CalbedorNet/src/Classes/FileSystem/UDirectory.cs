/*
 * Models an in-memory directory tree in which each node keeps a parent link, a name, and lists of
 * child directories and files, and the root is the node whose parent is null. Slash-separated
 * paths are resolved relative to the node they are called on, one segment per recursive call,
 * after one leading and one trailing slash are stripped. CreateDirectory walks paths the same way
 * as GetDirectory but adds missing segments, and deletion only unlinks a child from its parent's
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calbedor.Net.Classes.FileSystem
{
    public class UDirectory
    {
        private UDirectory _parent;
        private string _name;
        private List<UDirectory> _directories;
        private List<UFile> _files;

        public UDirectory(UDirectory parent, string name)
        {
            _parent = parent;
            _name = name;
            _directories = new List<UDirectory>();
            _files = new List<UFile>();
        }

        public UDirectory GetParent()
        {
            return _parent;
        }

        public string GetName()
        {
            return _name;
        }

        /// <summary>
        /// Refuses the root and any name already used by a sibling directory or file in the parent;
        /// the name goes to GetDirectory as given, so a name with slashes is resolved as a path
        /// under the parent.
        /// </summary>
        public bool Rename(string name)
        {
            if (_parent == null)
            {
                return false;
            }

            if (_parent.GetDirectory(name)!=null)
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
        /// Recurses up to the root, which yields "/", so a child "a" of the root's child "docs"
        /// gets "/docs/" + "a" + "/" = "/docs/a/".
        /// </summary>
        public string GetPath()
        {
            if (_parent == null)
            {
                return "/";
            }

            var parentPath = _parent.GetPath();

            if (parentPath=="/")
            {
                return "/" + _name + "/";
            }

            return parentPath + _name + "/";
        }

        public IEnumerable<UDirectory> GetDirectories() { 
			return _directories; 
		}

        /// <summary>
        /// For "/a/b/" the path becomes "a/b", the first segment "a" is matched among direct
        /// children only, and "b" is passed to that child; any missing segment returns null.
        /// </summary>
        public UDirectory GetDirectory(string path)
        {
            if (path.StartsWith('/'))
            {
                path = path.Remove(0, 1);
            }

            if (path.EndsWith('/'))
            {
                path = path.Remove(path.Length - 1);
            }

            var dirName = path;

            if (path.IndexOf('/')>0)
            {
                dirName = path.Remove(path.IndexOf('/'));
            }

            var dir = _directories.FirstOrDefault(x => x.GetName() == dirName);

            if (dir == null)
            {
                return null;
            }

            if (path==dirName)
            {
                return dir;
            }

            return dir.GetDirectory(path.Remove(0, dirName.Length + 1));
        }

        /// <summary>
        /// Existing segments are reused and missing ones are added to the current node, so "x/y" on
        /// a node without "x" creates both and returns "y".
        /// </summary>
        public UDirectory CreateDirectory(string path)
        {
            if (path.StartsWith('/'))
            {
                path = path.Remove(0, 1);
            }

            if (path.EndsWith('/'))
            {
                path = path.Remove(path.Length - 1);
            }

            var dirName = path;

            if (path.IndexOf('/') > 0)
            {
                dirName = path.Remove(path.IndexOf('/'));
            }

            var dir = GetDirectory(dirName);

            if (dir == null)
            {
                dir = new UDirectory(this,dirName);
                _directories.Add(dir);

            }

            if (path == dirName)
            {
                return dir;
            }

            return dir.CreateDirectory(path.Remove(0, dirName.Length + 1));
        }

        /// <summary>
        /// The root cannot be deleted; any other node asks its parent to remove the first child
        /// with its name, which detaches its whole subtree.
        /// </summary>
        public bool Delete()
        {
            if (_parent==null)
            {
                return false;
            }

            return _parent.DeleteDirectory(_name);
        }

        public bool DeleteDirectory(string name)
        {
            var folder = _directories.FirstOrDefault(x => x.GetName() == name);

            if (folder==null)
            {
                return false;
            }

            _directories.Remove(folder);

            return true;
        }

        public IEnumerable<UFile> GetFiles()
        {
            return _files;
        }

        /// <summary>
        /// Only a trailing slash is stripped, and the name is matched against this directory's own
        /// files with no path resolution.
        /// </summary>
        public UFile GetFile(string name)
        {
            if (name.EndsWith('/'))
            {
                name = name.Remove(name.Length - 1);
            }

            return _files.FirstOrDefault(x => x.GetName() == name);
        }

        /// <summary>
        /// Returns the existing file of that name rather than adding a second one.
        /// </summary>
        public UFile CreateFile(string name)
        {
            if (name.EndsWith('/'))
            {
                name = name.Remove(name.Length - 1);
            }

            var file = _files.FirstOrDefault(x => x.GetName() == name);

            if (file==null)
            {
                file = new UFile(this, name);
                _files.Add(file);
            }

            return file;
        }

        public bool DeleteFile(string name)
        {
            var file = _files.FirstOrDefault(x => x.GetName() == name);

            if (file==null)
            {
                return false;
            }

            _files.Remove(file);

            return true;
        }

        public override string ToString()
        {
            return GetPath();
        }
    }
}
