/*
 * Wraps long-path file system calls from the ZetaLongPaths library: recursive file listing with
 * totals reported to a progress callback, delete, create and rename helpers, per-process temporary
 * folders, timestamp readers and writers, and name sanitizing. Many helpers turn failure into
 * false or a fallback value, while DeleteFolder, CreateNewFolder, MoveFolder and MoveFile let
 * exceptions through. The date writers read settings from SettingsReader first, so they do nothing
 * and return false when keeping original dates is switched off. The Safe path getters retry with
 * invalid path characters replaced by underscores when the library rejects a path.
 */
using System;
using System.Collections.Generic;
using ZetaLongPaths;
using Migrator.Settings;
using System.IO;
using System.Diagnostics;
using log4net.Repository.Hierarchy;
using System.Windows.Forms;

namespace Migrator.Common
{
    static class FSHelper
    {
        /// <summary>
        /// Walks the tree depth first with an explicit stack instead of recursion, so deep trees
        /// cannot overflow the call stack. Files come back in visiting order, not sorted: the
        /// root's files first, then the most recently pushed subfolder next.
        /// </summary>
        private static List<ZlpFileInfo> GetFilesRecursive(ZlpDirectoryInfo b)
        {
            // 1.
            // Create a new stack for the DirectoryInfo objects.
            List<ZlpFileInfo> listFiles = new List<ZlpFileInfo>();
            Stack<ZlpDirectoryInfo> stack = new Stack<ZlpDirectoryInfo>();

            // 2.
            // Push the root directory onto the stack.
            stack.Push(b);

            // 3.
            // While there are directories to process...
            while (stack.Count > 0)
            {
                // A.
                // Get top directory
                ZlpDirectoryInfo dir = stack.Pop();
                // A folder whose file listing throws is skipped along with everything below it,
                // since its subfolders are never pushed; if only the folder listing throws, that
                // folder's files stay in the result but none of its subfolders are visited.
                try
                {
                    // B
                    // Add all files at this directory to the result List.
                    listFiles.AddRange(ZlpIOHelper.GetFiles(dir.FullName, "*.*"));

                    // C
                    // Add all directories at this directory.
                    foreach (ZlpDirectoryInfo dirInList in ZlpIOHelper.GetDirectories(dir.FullName, "*"))
                    {
                        stack.Push(dirInList);
                    }
                }
                catch
                {
                    // Ignore permission errors
                    continue;
                }
            }
            return listFiles;
        }

        /// <summary>
        /// Returns an empty list without listing or reporting anything when the callback is null or
        /// already aborting. Otherwise the callback receives the number of files found and the
        /// summed size of those that still exist when checked; a file gone between listing and
        /// summing counts in the number but adds no bytes.
        /// </summary>
        public static List<ZlpFileInfo> GetCountFilesRecursive(ZlpDirectoryInfo folderInfo, ref IProgressCallback callback)
        {
            if (callback == null || callback.IsAborting)
            {
                return new List<ZlpFileInfo>();
            }
            List<ZlpFileInfo> arrFiles = GetFilesRecursive(folderInfo);
            int iFilesCounter = arrFiles.Count;
            long iDocumentsCounterFileSize = 0;
            foreach (ZlpFileInfo fiDocument in arrFiles)
            {
                if (fiDocument.Exists)
                {
                    iDocumentsCounterFileSize = iDocumentsCounterFileSize + fiDocument.Length;
                }
            }
            callback.IncreaseCountedDocs(iFilesCounter, iDocumentsCounterFileSize);
            return arrFiles;
        }

        /// <summary>
        /// Deletes the folder with all its content. Returns false only when the folder does not
        /// exist; any failure during deletion goes to the caller.
        /// </summary>
        public static bool DeleteFolder(string strFolderPath)
        {
            try
            {
                if (!ZlpIOHelper.DirectoryExists(strFolderPath))
                {
                    return false;
                }
                ZlpIOHelper.DeleteDirectory(strFolderPath, true);
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Wraps the path in a ZlpFileInfo; the overload below holds the result rules.
        /// </summary>
        public static bool DeleteFile(string filePath, bool bException)
        {
            return DeleteFile(new ZlpFileInfo(filePath), bException);
        }

        /// <summary>
        /// Returns false only when the file is absent. When bException is false a failing delete is
        /// swallowed and the result is still true, so true means the delete was attempted.
        /// </summary>
        private static bool DeleteFile(ZlpFileInfo fileInfo, bool bException)
        {
            try
            {
                if (!fileInfo.Exists)
                {
                    return false;
                }
                fileInfo.Delete();
            }
            catch (Exception)
            {
                if (bException)
                {
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates strParentFolder\strNewFolderName. Returns false without touching the disk when
        /// the parent is missing or the name is null or empty; creation errors go to the caller.
        /// </summary>
        public static bool CreateNewFolder(string strParentFolder, string strNewFolderName)
        {
            if (!ZlpIOHelper.DirectoryExists(strParentFolder) || string.IsNullOrEmpty(strNewFolderName))
            {
                return false;
            }
            try
            {
                ZlpDirectoryInfo newFolder = new ZlpDirectoryInfo(strParentFolder + "\\" + strNewFolderName);
                newFolder.Create();
                if (newFolder == null)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Renames a folder in place: strNewFolderName is a bare name joined to the old folder's
        /// parent, so "C:\a\old" with "new" becomes "C:\a\new". A folder with no parent, such as a
        /// drive root, gives false; move errors go to the caller.
        /// </summary>
        public static bool MoveFolder(string strOldFolder, string strNewFolderName)
        {
            bool bStatus = true;
            try
            {
                ZlpDirectoryInfo directoryInfo = new ZlpDirectoryInfo(strOldFolder);
                ZlpDirectoryInfo parent = directoryInfo.Parent;
                if (parent == null)
                {
                    return false;
                }
                string newFolderPath = parent.FullName + "\\" + strNewFolderName;
                ZlpIOHelper.MoveDirectory(strOldFolder, newFolderPath, false);
            }
            catch (Exception)
            {
                bStatus = false;
                throw;
            }
            return bStatus;
        }

        /// <summary>
        /// Renames a file within its folder and keeps its extension: strNewFileName is given
        /// without one, so "C:\d\a.txt" with "b" becomes "C:\d\b.txt". Returns false when the new
        /// name is empty or the source file is missing; move errors go to the caller.
        /// </summary>
        public static bool MoveFile(string strOldFilePath, string strNewFileName)
        {
            if (string.IsNullOrEmpty(strNewFileName))
            {
                return false;
            }
            ZlpFileInfo fiFileInfo = new ZlpFileInfo(strOldFilePath);
            if (!fiFileInfo.Exists)
            {
                return false;
            }
            string strFileExtension = ZlpPathHelper.GetExtension(strOldFilePath);
            try
            {
                ZlpDirectoryInfo di = fiFileInfo.Directory;
                if (di == null)
                {
                    return false;
                }
                string strNewFilePath = di.FullName + "\\" + strNewFileName + strFileExtension;
                ZlpIOHelper.MoveFile(strOldFilePath, strNewFilePath, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Builds and creates a folder under a fixed program folder in the system temp path, made
        /// of the subfolder and then the current process ID, so instances running side by side keep
        /// separate folders. The returned path ends with a backslash.
        /// </summary>
        public static string GetTempDirectory(string strSubFolder)
        {
            string tempDirectory = ZlpPathHelper.GetTempDirectoryPath() + "CalviTo" + "\\" + strSubFolder + "\\";
            try
            {
                int iAppPID = Process.GetCurrentProcess().Id;
                tempDirectory = tempDirectory + iAppPID.ToString() + "\\";
                if (!ZlpIOHelper.DirectoryExists(tempDirectory))
                {
                    ZlpIOHelper.CreateDirectory(tempDirectory);
                }
            }
            catch (Exception)
            {
                // Fallback when anything above fails: the subfolder path without the process ID,
                // returned without being created.
                tempDirectory = ZlpPathHelper.GetTempDirectoryPath() + "\\" + "CalviTo" + "\\" + strSubFolder + "\\";
            }
            return tempDirectory;
        }

        /// <summary>
        /// Gives a path for strFileName inside a fresh, uniquely named folder, so files with the
        /// same name from different calls do not overwrite each other. The folder name is the file
        /// name part of a new temp file path from the library; a leftover folder of that name is
        /// removed first, non-recursively. An empty name gives an empty string; on error the name
        /// is appended to the folder path built so far, with no guarantee that it exists.
        /// </summary>
        public static string GetFileNameInTempDirectory(string strFileName)
        {
            if (string.IsNullOrEmpty(strFileName))
            {
                return string.Empty;
            }
            string strTemporaryTargetPath = GetTempDirectory("FilesToOpen");
            string strExtendedTempFileName = "";
            try
            {
                strExtendedTempFileName = strTemporaryTargetPath + ZlpPathHelper.GetFileNameFromFilePath(ZlpPathHelper.GetTempFilePath());
                if (ZlpIOHelper.DirectoryExists(strExtendedTempFileName))
                {
                    ZlpIOHelper.DeleteDirectory(strExtendedTempFileName, false);
                }
                ZlpIOHelper.CreateDirectory(strExtendedTempFileName);
                strExtendedTempFileName = strExtendedTempFileName + "\\" + strFileName;
            }
            catch (Exception)
            {
                strExtendedTempFileName = strExtendedTempFileName + "\\" + strFileName;
            }
            return strExtendedTempFileName;
        }

        /// <summary>
        /// Replaces with underscores first the characters invalid anywhere in a path, then those
        /// invalid in a file name, the latter only in the last segment so separators and a drive
        /// colon in the parent part survive. Example: "C:\data\a|b" becomes "C:\data\a_b" in the
        /// first pass. Each loop stops once no invalid character is left. strPath must not be null.
        /// </summary>
        public static string GetValidFolderPath(string strPath)
        {
            string strFolderSanitizedFn = strPath;
            if (strFolderSanitizedFn.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                char[] invalidPathChars = Path.GetInvalidPathChars();
                int index = 0;
                while (index < (int)invalidPathChars.Length)
                {
                    char chr = invalidPathChars[index];
                    strFolderSanitizedFn = strFolderSanitizedFn.Replace(chr.ToString(), "_");
                    if (strFolderSanitizedFn.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                    {
                        index++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            string strParentFolder = ZlpPathHelper.GetParentPath(strFolderSanitizedFn);
            string strFolderName = ZlpPathHelper.GetFileNameFromFilePath(strFolderSanitizedFn);
            if (strFolderName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                for (int j = 0; j < (int)invalidFileNameChars.Length; j++)
                {
                    char chr = invalidFileNameChars[j];
                    strFolderName = strFolderName.Replace(chr.ToString(), "_");
                    if (strFolderName.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                    {
                        break;
                    }
                }
                // Rejoined with a backslash only when the last segment changed; otherwise the
                // first-pass result is returned as is.
                strFolderSanitizedFn = string.Format("{0}\\{1}", strParentFolder, strFolderName);
            }
            return strFolderSanitizedFn;
        }

        /// <summary>
        /// A fixed folder under the machine-wide application data path; nothing is created here.
        /// </summary>
        public static string GetAppDataFolder()
        {
            string strPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\CalviTo.com\\CalviTo";
            return strPath;
        }

        /// <summary>
        /// Returns the same fixed file name in the temp folder on every call and in every process;
        /// the file is neither created nor checked here.
        /// </summary>
        public static string GetNaebFilePath()
        {
            string strPath = ZlpPathHelper.GetTempDirectoryPath() + "\\tmp3208.tmp";
            return strPath;
        }

        /// <summary>
        /// Empties the program's temp root: top-level files first, then every subfolder
        /// recursively, which includes the per-process folders of GetTempDirectory, those of other
        /// processes too. Each item that cannot be deleted is skipped so the rest are still
        /// deleted.
        /// </summary>
        public static void CleanUpTmpFolder()
        {
            string strDirectory = ZlpPathHelper.GetTempDirectoryPath() + "CalviTo" + "\\";
            if (!ZlpIOHelper.DirectoryExists(strDirectory))
            {
                return;
            }
            IList<ZlpFileInfo> fileInfos = ZlpIOHelper.GetFiles(strDirectory, "*.*");
            foreach (ZlpFileInfo fileInfo in fileInfos)
            {
                try
                {
                    fileInfo.Delete();
                }
                catch (Exception)
                {
                    // Ignore
                }
            }

            IList<ZlpDirectoryInfo> dirs = ZlpIOHelper.GetDirectories(strDirectory, "*");
            foreach (ZlpDirectoryInfo dir in dirs)
            {
                try
                {
                    dir.Delete(true);
                }
                catch (Exception)
                {
                    // Ignore
                    continue;
                }
            }
        }

        /// <summary>
        /// dt starts as DateTime.Now because an out parameter must be assigned before any return;
        /// on failure it is DateTime.Now again and the result false, so callers must check the
        /// return value before using dt.
        /// </summary>
        public static bool GetModified(string strFilePath, out DateTime dt)
        {
            dt = DateTime.Now;
            try
            {
                dt = ZlpIOHelper.GetFileLastWriteTime(strFilePath);
            }
            catch (Exception)
            {
                dt = DateTime.Now;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same contract as GetModified; the time comes from GetLastWriteTimeUtc, whose
        /// missing-file exception also gives false.
        /// </summary>
        public static bool GetModifiedUtc(string strFilePath, out DateTime dt)
        {
            dt = DateTime.Now;
            try
            {
                ZlpFileInfo zlpFileInfo = new ZlpFileInfo(strFilePath);
                dt = GetLastWriteTimeUtc(zlpFileInfo);
            }
            catch (Exception)
            {
                dt = DateTime.Now;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Local creation time, with the same false-and-Now result on failure.
        /// </summary>
        public static bool GetCreated(string strFilePath, out DateTime dt)
        {
            dt = DateTime.Now;
            try
            {
                dt = ZlpIOHelper.GetFileCreationTime(strFilePath);
            }
            catch (Exception)
            {
                //Ignore
                dt = DateTime.Now;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the local creation time and converts it to UTC using the machine's time zone.
        /// </summary>
        public static bool GetCreatedUtc(string strFilePath, out DateTime dt)
        {
            dt = DateTime.Now;
            try
            {
                DateTime dtFile = ZlpIOHelper.GetFileCreationTime(strFilePath);
                dt = dtFile.ToUniversalTime();
            }
            catch (Exception)
            {
                //Ignore
                dt = DateTime.Now;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Case-insensitive check that the extension is exactly ".pdf"; null, empty or unreadable
        /// names give false.
        /// </summary>
        private static bool IsPdf(string strFileName)
        {
            try
            {
                if (strFileName == null || strFileName.Length == 0)
                {
                    return false;
                }
                if (string.Compare(ZlpPathHelper.GetExtension(strFileName).ToLower(), ".pdf") == 0)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Does nothing and returns false when the keep-original-file-system-dates setting is off.
        /// The string is read by DateTime.Parse with the current culture and written as the
        /// creation time; a parse or write error also gives false.
        /// </summary>
        public static bool SetCreatedDateToFile(string strFullTargetPath, string enteredString)
        {
            try
            {
                if (!SettingsReader.GetKeepOriginalFSDates())
                {
                    return false;
                }
                DateTime dtNewDate = DateTime.Parse(enteredString);
                ZlpIOHelper.SetFileCreationTime(strFullTargetPath, dtNewDate);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the title (when not empty), the authors and the modification date into the
        /// document properties of an Office Open XML file. Other files hold no such properties and
        /// give false, as does any error.
        /// </summary>
        public static bool SetFileMetadata(string strFullTargetPath, string strTitle, string[] authors, string strModDate)
        {
            try
            {
                string strExt = ZlpPathHelper.GetExtension(strFullTargetPath).ToLower();
                // Only these six extensions are treated as packages; ToLower makes the check
                // case-insensitive, so "A.DOCX" matches.
                if (Array.IndexOf(new string[] { ".docx", ".docm", ".xlsx", ".xlsm", ".pptx", ".pptm" }, strExt) < 0)
                {
                    return false;
                }
                // Parsed before the file is opened, so a bad date returns false without touching
                // the file.
                DateTime dtModified = DateTime.Parse(strModDate);
                // Null or empty author names are dropped before joining: {"X", "", "Y"} gives "X;
                // Y". A null authors array throws here and so gives false.
                string strAuthors = string.Join("; ", Array.FindAll(authors, a => !string.IsNullOrEmpty(a)));
                // The changed properties are saved when the package is disposed at the end of the
                // using block.
                using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(strFullTargetPath, FileMode.Open, FileAccess.ReadWrite))
                {
                    if (!string.IsNullOrEmpty(strTitle))
                    {
                        package.PackageProperties.Title = strTitle;
                    }
                    // An author list with no usable names leaves the existing Creator as it is,
                    // just as an empty title leaves Title; Modified is set every time.
                    if (strAuthors.Length > 0)
                    {
                        package.PackageProperties.Creator = strAuthors;
                    }
                    package.PackageProperties.Modified = dtModified;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the same setting as SetCreatedDateToFile. With bUtc the parsed value is converted
        /// to local time before writing; DateTime.Parse gives an unspecified kind for a string
        /// without offset, which ToLocalTime treats as UTC, so "10:00" on a UTC+2 machine is
        /// written as 12:00.
        /// </summary>
        public static bool SetLastModDateToFile(string strFullTargetPath, string enteredString, bool bUtc)
        {
            try
            {
                if (!SettingsReader.GetKeepOriginalFSDates())
                {
                    return false;
                }
                DateTime dtNewDate = DateTime.Parse(enteredString);
                if (bUtc)
                {
                    ZlpIOHelper.SetFileLastWriteTime(strFullTargetPath, dtNewDate.ToLocalTime());
                }
                else
                {
                    ZlpIOHelper.SetFileLastWriteTime(strFullTargetPath, dtNewDate);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The two directory writers check the keep-original-dates setting, not the file-system one
        /// that the file writers use.
        /// </summary>
        public static bool SetLastModDateToDirectory(string strFullTargetPath, string enteredString)
        {
            try
            {
                if (!SettingsReader.GetKeepOriginalDates())
                {
                    return false;
                }
                DateTime dtNewDate = DateTime.Parse(enteredString);
                ZlpIOHelper.SetFileLastWriteTime(strFullTargetPath, dtNewDate);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same setting and failure rules as SetLastModDateToDirectory, applied to the creation
        /// time.
        /// </summary>
        public static bool SetCreationDateToDirectory(string strFullTargetPath, string enteredString)
        {
            try
            {
                if (!SettingsReader.GetKeepOriginalDates())
                {
                    return false;
                }
                DateTime dtNewDate = DateTime.Parse(enteredString);
                ZlpIOHelper.SetFileCreationTime(strFullTargetPath, dtNewDate);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Appends _1, _2 and so on before the extension until no file has that path: if
        /// "C:\d\a.txt" and "C:\d\a_1.txt" exist the result is "C:\d\a_2.txt". Only files are
        /// tested, not folders. Empty input gives an empty string.
        /// </summary>
        public static string GetUniqueFileName(string strName)
        {
            if (string.IsNullOrEmpty(strName))
            {
                return "";
            }
            string strOutput = strName;
            string strNewName = ZlpPathHelper.GetParentPath(strOutput);
            string strNameWithoutExt = ZlpPathHelper.GetFileNameWithoutExtension(strOutput);
            string strExt = ZlpPathHelper.GetExtension(strOutput);
            int i = 0;
            while (ZlpIOHelper.FileExists(strOutput))
            {
                i++;
                strOutput = string.Format("{0}\\{1}_{2}{3}", strNewName, strNameWithoutExt, i, strExt);
            }
            return strOutput;
        }

        /// <summary>
        /// Throws a plain Exception for a missing file rather than returning a value;
        /// GetModifiedUtc turns that into false.
        /// </summary>
        public static DateTime GetLastWriteTimeUtc(ZlpFileInfo fileInfo)
        {
            if (!fileInfo.Exists)
            {
                throw new Exception("File does not exists!");
            }
            return ZlpIOHelper.GetFileLastWriteTime(fileInfo.FullName).ToUniversalTime();
        }

        /// <summary>
        /// Replaces each invalid path character with an underscore; the loop ends as soon as none
        /// is left. Its only callers are the Safe getters below, as their fallback.
        /// </summary>
        private static string MakeValidFSFileName(string fileName)
        {
            if (fileName.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                char[] invalidPathChars = Path.GetInvalidPathChars();
                int index = 0;
                while (index < (int)invalidPathChars.Length)
                {
                    char chr = invalidPathChars[index];
                    fileName = fileName.Replace(chr, '_');
                    if (fileName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                    {
                        index++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return fileName;
        }

        /// <summary>
        /// Each Safe getter first asks the library with the raw path and, only when that throws,
        /// retries once with the sanitized path; an exception from the retry reaches the caller.
        /// </summary>
        public static string GetExtensionSafe(string path)
        {
            try
            {
                return ZlpPathHelper.GetExtension(path);
            }
            catch (Exception)
            {
                return ZlpPathHelper.GetExtension(MakeValidFSFileName(path));
            }
        }
        /// <summary>
        /// Declared as an extension method, so it can be called as path.GetFileNameSafe();
        /// GetExtensionSafe and GetDirectoryNameSafe are plain static methods.
        /// </summary>
        public static string GetFileNameSafe(this string path)
        {
            try
            {
                return ZlpPathHelper.GetFileNameFromFilePath(path);
            }
            catch (Exception)
            {
                return ZlpPathHelper.GetFileNameFromFilePath(MakeValidFSFileName(path));
            }
        }
        public static string GetFileNameWithoutExtensionSafe(this string path)
        {
            try
            {
                return ZlpPathHelper.GetFileNameWithoutExtension(path);
            }
            catch (Exception)
            {
                return ZlpPathHelper.GetFileNameWithoutExtension(MakeValidFSFileName(path));
            }
        }
        public static string GetDirectoryNameSafe(string path)
        {
            try
            {
                return ZlpPathHelper.GetDirectoryPathNameFromFilePath(path);
            }
            catch (Exception)
            {
                return ZlpPathHelper.GetDirectoryPathNameFromFilePath(MakeValidFSFileName(path));
            }
        }
    }
}
