using System;
using System.IO;

namespace Migrator.Common
{
    /// <summary>
    /// Shortens a file or folder name so that its full path stays within the Windows path limits
    /// (MAX_PATH 260 with the terminating null, 248 for a folder).
    /// </summary>
    public class FilePathValidator
    {
        private const int MaxFilePathLength = 259;
        private const int MaxFolderPathLength = 247;

        /// <summary>
        /// Cuts the name before its extension so that strFSRootFolder\name fits; a name that fits
        /// is returned as it is. At least one character of the name is kept.
        /// </summary>
        public string GetValidFileName(string strFSRootFolder, string strDestination)
        {
            int iFree = MaxFilePathLength - strFSRootFolder.Length - 1;
            if (strDestination.Length <= iFree)
            {
                return strDestination;
            }
            string strExt = Path.GetExtension(strDestination);
            string strName = Path.GetFileNameWithoutExtension(strDestination);
            int iNameLength = Math.Max(1, Math.Min(strName.Length, iFree - strExt.Length));
            return strName.Substring(0, iNameLength) + strExt;
        }

        /// <summary>
        /// Cuts newFolder so that extFolder\newFolder fits; a name that fits is returned as it is.
        /// At least one character is kept.
        /// </summary>
        public string GetValidFolderName(string extFolder, string newFolder)
        {
            int iFree = MaxFolderPathLength - extFolder.Length - 1;
            if (newFolder.Length <= iFree)
            {
                return newFolder;
            }
            return newFolder.Substring(0, Math.Max(1, iFree));
        }
    }
}
