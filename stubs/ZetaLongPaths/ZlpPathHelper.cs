// Stand-in for the ZetaLongPaths library, written from the program's calls; works through System.IO.

using System.IO;

namespace ZetaLongPaths
{
    public static class ZlpPathHelper
    {
        /// <summary>
        /// Joins path2 under path1 even when path2 starts with a separator, e.g. "C:\a" and
        /// "/Sub/x.docx" give "C:\a\Sub\x.docx".
        /// </summary>
        public static string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2.TrimStart('\\', '/'));
        }

        public static ZlpDirectoryInfo CombineDirectory(string path1, string path2)
        {
            return new ZlpDirectoryInfo(Combine(path1, path2));
        }

        public static string GetParentPath(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static string GetDirectoryPathNameFromFilePath(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static string GetFileNameFromFilePath(string path)
        {
            return Path.GetFileName(path);
        }

        public static string GetFileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        public static string GetExtension(string path)
        {
            return Path.GetExtension(path);
        }

        /// <summary>
        /// The system temp folder, ending with a separator.
        /// </summary>
        public static string GetTempDirectoryPath()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// A new random name, without folder: the caller appends it to a folder of its own.
        /// </summary>
        public static string GetTempFilePath()
        {
            return Path.GetRandomFileName();
        }
    }
}
