// Stand-in for the ZetaLongPaths library, written from the program's calls; works through System.IO.

using System;
using System.Collections.Generic;
using System.IO;

namespace ZetaLongPaths
{
    public class ZlpDirectoryInfo : IZlpFileSystemInfo
    {
        private readonly string m_strFullName;

        public ZlpDirectoryInfo(string path)
        {
            m_strFullName = Path.GetFullPath(path);
        }

        public string FullName => m_strFullName;

        public string Name => new DirectoryInfo(m_strFullName).Name;

        /// <summary>
        /// Null for a root folder.
        /// </summary>
        public ZlpDirectoryInfo Parent
        {
            get
            {
                DirectoryInfo parent = new DirectoryInfo(m_strFullName).Parent;
                return parent == null ? null : new ZlpDirectoryInfo(parent.FullName);
            }
        }

        public bool Exists => Directory.Exists(m_strFullName);

        public DateTime LastWriteTime => Directory.GetLastWriteTime(m_strFullName);

        public void Create()
        {
            Directory.CreateDirectory(m_strFullName);
        }

        public void Delete(bool recursive)
        {
            Directory.Delete(m_strFullName, recursive);
        }

        public List<ZlpDirectoryInfo> GetDirectories()
        {
            return ZlpIOHelper.GetDirectories(m_strFullName, "*");
        }

        public List<ZlpFileInfo> GetFiles()
        {
            return new List<ZlpFileInfo>(ZlpIOHelper.GetFiles(m_strFullName, "*"));
        }
    }
}
