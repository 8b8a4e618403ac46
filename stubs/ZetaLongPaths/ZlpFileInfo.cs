// Stand-in for the ZetaLongPaths library, written from the program's calls; works through System.IO.

using System;
using System.IO;

namespace ZetaLongPaths
{
    /// <summary>
    /// A file path made absolute when the object is built. Null and empty paths are kept as given,
    /// and every property asks System.IO again each time it is read.
    /// </summary>
    public class ZlpFileInfo : IZlpFileSystemInfo
    {
        private readonly string m_strFullName;

        public ZlpFileInfo(string filePath)
        {
            m_strFullName = string.IsNullOrEmpty(filePath) ? filePath : Path.GetFullPath(filePath);
        }

        public string FullName => m_strFullName;

        public string Name => Path.GetFileName(m_strFullName);

        public string DirectoryName => Path.GetDirectoryName(m_strFullName);

        public ZlpDirectoryInfo Directory => DirectoryName == null ? null : new ZlpDirectoryInfo(DirectoryName);

        public bool Exists => File.Exists(m_strFullName);

        public long Length => new FileInfo(m_strFullName).Length;

        public DateTime CreationTime => File.GetCreationTime(m_strFullName);

        public DateTime LastWriteTime => File.GetLastWriteTime(m_strFullName);

        public void Delete()
        {
            File.Delete(m_strFullName);
        }
    }
}
