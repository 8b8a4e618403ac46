// Stand-in for the ZetaLongPaths library, written from the program's calls; works through System.IO.

using System;
using System.Collections.Generic;
using System.IO;

namespace ZetaLongPaths
{
    /// <summary>
    /// Static file and folder operations, each passed straight to System.IO. The listing methods
    /// wrap each path they find in a new ZlpDirectoryInfo or ZlpFileInfo. The attribute methods
    /// cast between Native.FileAttributes and System.IO.FileAttributes by numeric value.
    /// </summary>
    public static class ZlpIOHelper
    {
        public static bool DirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        public static bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public static ZlpDirectoryInfo CreateDirectory(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
            return new ZlpDirectoryInfo(directoryPath);
        }

        public static void DeleteDirectory(string directoryPath, bool recursive)
        {
            Directory.Delete(directoryPath, recursive);
        }

        /// <summary>
        /// A folder that exists at the target is only replaced when overwrite is true.
        /// </summary>
        public static void MoveDirectory(string sourcePath, string targetPath, bool overwrite)
        {
            if (overwrite && Directory.Exists(targetPath))
            {
                Directory.Delete(targetPath, true);
            }
            Directory.Move(sourcePath, targetPath);
        }

        /// <summary>
        /// A file that exists at the target is only replaced when overwrite is true.
        /// </summary>
        public static void MoveFile(string sourcePath, string targetPath, bool overwrite)
        {
            if (overwrite && File.Exists(targetPath))
            {
                File.Delete(targetPath);
            }
            File.Move(sourcePath, targetPath);
        }

        public static List<ZlpDirectoryInfo> GetDirectories(string directoryPath, string pattern)
        {
            List<ZlpDirectoryInfo> dirs = new List<ZlpDirectoryInfo>();
            foreach (string strPath in Directory.GetDirectories(directoryPath, pattern))
            {
                dirs.Add(new ZlpDirectoryInfo(strPath));
            }
            return dirs;
        }

        public static ZlpFileInfo[] GetFiles(string directoryPath, string pattern)
        {
            string[] paths = Directory.GetFiles(directoryPath, pattern);
            ZlpFileInfo[] files = new ZlpFileInfo[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                files[i] = new ZlpFileInfo(paths[i]);
            }
            return files;
        }

        /// <summary>
        /// The folders and files directly in the folder.
        /// </summary>
        public static IZlpFileSystemInfo[] GetFileSystemInfos(string directoryPath, string pattern)
        {
            List<IZlpFileSystemInfo> infos = new List<IZlpFileSystemInfo>();
            foreach (FileSystemInfo info in new DirectoryInfo(directoryPath).GetFileSystemInfos(pattern))
            {
                if (info is DirectoryInfo)
                {
                    infos.Add(new ZlpDirectoryInfo(info.FullName));
                }
                else
                {
                    infos.Add(new ZlpFileInfo(info.FullName));
                }
            }
            return infos.ToArray();
        }

        public static byte[] ReadAllBytes(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }

        public static Native.FileAttributes GetFileAttributes(string filePath)
        {
            return (Native.FileAttributes)File.GetAttributes(filePath);
        }

        public static void SetFileAttributes(string filePath, Native.FileAttributes attributes)
        {
            File.SetAttributes(filePath, (System.IO.FileAttributes)attributes);
        }

        public static DateTime GetFileCreationTime(string filePath)
        {
            return File.GetCreationTime(filePath);
        }

        public static DateTime GetFileLastWriteTime(string filePath)
        {
            return File.GetLastWriteTime(filePath);
        }

        public static void SetFileCreationTime(string filePath, DateTime date)
        {
            File.SetCreationTime(filePath, date);
        }

        public static void SetFileLastWriteTime(string filePath, DateTime date)
        {
            File.SetLastWriteTime(filePath, date);
        }
    }
}
