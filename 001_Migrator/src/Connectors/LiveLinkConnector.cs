/*
 * Moves documents and folders between a LiveLink repository tree and the local file system, and
 * holds one static login session (user, server, cached server version and version flags) shared by
 * every caller in the process. Downloads and uploads recurse in pairs: CopyLLFolderToFS lists a
 * folder's subfolders and documents and hands each document to DownloadFileFromLLtoFS, which sends
 * folder nodes back to CopyLLFolderToFS; CopyFSFolderToLL and UploadFilesFromFStoLL do the same in
 * the other direction. Every item is first checked against the current project's filter conditions
 * through CheckFilterSettings. The abort flag on m_callback is polled before each item, and each
 * outcome goes to WriteActionLog and FireProgressEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using Migrator.Settings;
using Migrator.DataBase;
using Migrator.Common;
using static Migrator.LicenseUtil.Configuration;

namespace Migrator.Connectors
{
    public class LiveLinkConnector : AbstractConnector
    {
        private enum UserData : int { _ID, _NAME, _PRIVILEGES };

        /// <summary>
        /// Inside a static field initializer, GetCurrentMethod returns the type initializer, so
        /// DeclaringType is this class; the logger gets the class type without naming it.
        /// </summary>
        private static readonly Type classType = MethodInfo.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// The current user and server together form the session key that Login compares against to
        /// skip a reconnect.
        /// </summary>
        private static string   m_strCurrentUser = string.Empty;
        private static string   m_strCurrentServer = string.Empty;
        /// <summary>
        /// -1 marks "no logged-in user"; ResetSession restores it.
        /// </summary>
        private static int      m_iCurrentUserID = -1;
        private static int      m_iPersonalWSID = -1;
        private static int      m_iEnterpriseWSID = -1;
        private static int      m_iPersonalWSVolumeID = -1;
        private static int      m_iEnterpriseWSVolumeID = -1;
        /// <summary>
        /// Static, so the instance property CurrentCount reads and writes one counter shared by all
        /// connector instances.
        /// </summary>
        private static int      m_iCurrent = 0;
        /// <summary>
        /// Cached server version; an empty string means "not read yet", so GetLLVersion queries
        /// again.
        /// </summary>
        private static string   m_strServerVersion = "";
        /// <summary>
        /// Version flags that IsLL95 and IsLL97 keep in step; before any check the connector
        /// reports 9.7.
        /// </summary>
        private static bool     m_bll95 = false;
        private static bool     m_bLL97 = true;

        #region Public methods

        public static bool Login(Project pProject)
        {
            // Passes bTest = false, so a second login with the same user and server returns true
            // at once, without a reconnect.
            return Login(pProject.TargetServer, pProject.Port, pProject.User, pProject.Password, false, pProject.UseHTTPTunneling, pProject.CGIURL, pProject.HTTPUser, pProject.HTTPPassword, pProject.HTTPPort);
        }

        /// <summary>
        /// Clears only the user name and id; the server name stays. After a reset, only an empty
        /// user name on the same server would still match the cached session in Login.
        /// </summary>
        public static void ResetSession()
        {
            m_strCurrentUser = "";
            m_iCurrentUserID = -1;
        }
               
        public static bool Login(string strHost, int iPort, string strUser, string strPwd, bool bTest, bool bUseHTTP, 
            string strCgiUrl, string strHTTPUser, string strHTTPPwd, int iHTTPPort)
        {
            // User and host are both lowercased before comparing, so "Admin" on "LLHOST" matches
            // "admin" on "llhost". This check runs outside the try block, so a null user or host
            // throws instead of returning false.
            if(!bTest && strUser.ToLower().CompareTo(m_strCurrentUser.ToLower()) == 0 &&
                    strHost.ToLower().CompareTo(m_strCurrentServer.ToLower()) == 0)
            {
                return true;
            }

            try
            {
                // Test logins leave the existing session untouched, so a connection test does not
                // log out the working session.
                if(!bTest)
                {
                    ResetSession();
                }
                
                if(!bUseHTTP)
                { 
                    // check pre- / suffix of the Server url and remove http://, https://(because the LL connection doesn't work with it)
                    strCgiUrl = strCgiUrl.Replace("\\", "/");
                    string strServer = strCgiUrl;
                    strServer = strServer.ToLower();
                    if(strServer.StartsWith("http://"))
                    {
                        string tempURI = strCgiUrl.Substring(7);
                        // If no "/" follows the host, IndexOf returns -1 and Substring throws; the
                        // catch below then logs the error and the login returns false.
                        int end = tempURI.IndexOf("/");
                        strCgiUrl = tempURI.Substring(end);
                        tempURI.Substring(0, end);
                    }
                    else if(strServer.StartsWith("https://"))
                    {
                        string tempURI = strCgiUrl.Substring(8);
                        int end = tempURI.IndexOf("/");
                        strCgiUrl = tempURI.Substring(end);
                        tempURI.Substring(0, end);
                    }
                }
                int iRet = 0;

                if(iRet != 0)
                {
                    return false;
                }                
                if(iRet != 0)
                {
                    string strError = "";
                    log.Error(strError);
                    return false;
                }

                // Clears the cached version so that version checks after this login read the value
                // anew and do not reuse another server's.
                m_strServerVersion = "";
            }
            catch(Exception e)
            {
                // Every failure in the try block, including URL parsing, ends here: it is logged
                // and Login returns false without throwing.
                string sMessag = string.Format("Cannot login to the Livelink server: {0}", e.Message);
                log.Error(sMessag);
                return false;
            }
            return true;
        }
        
        public System.Collections.Generic.Dictionary<string, bool> GetChildrenNodes()
        {
            var childrenList = new System.Collections.Generic.Dictionary<string, bool>();
            
            return childrenList;
        }

        /// <summary>
        /// A "9.5" prefix sets the 9.5 flag and clears the 9.7 flag; any other version clears only
        /// the 9.5 flag and leaves the 9.7 flag as it was. If reading the version throws, the last
        /// stored flag is returned.
        /// </summary>
        public static bool IsLL95()
        {
            try
            {
                if(GetLLVersion().StartsWith("9.5"))
                {
                    m_bll95 = true;
                    m_bLL97 = false;
                }
                else
                {
                    m_bll95 = false;
                }
            }
            catch(Exception)
            {
                return m_bll95;
            }
            return m_bll95;
        }
                
        /// <summary>
        /// Mirror of IsLL95: a "9.7" prefix sets this flag and clears the 9.5 flag; any other
        /// version clears only this flag. On an exception the previous value is returned.
        /// </summary>
        public static bool IsLL97()
        {
            try
            {
                if(GetLLVersion().StartsWith("9.7"))
                {
                    m_bLL97 = true;
                    m_bll95 = false;
                }
                else
                {
                    m_bLL97 = false;
                }
            }
            catch(Exception)
            {
                return m_bLL97;
            }
            return m_bLL97;
        }

        /// <summary>
        /// Returns the cached version when one is stored; only an empty cache goes on to the lookup
        /// below.
        /// </summary>
        private static string GetLLVersion()
        {
            if(m_strServerVersion.Length > 0)
            {
                return m_strServerVersion;
            }
            try
            {
                m_strServerVersion = "";
                return m_strServerVersion;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        
        public static List<LiveLinkNode> GetContentInRoot()
        {            
            return new List<LiveLinkNode>();
        }

        /// <summary>
        /// Returns an empty list at once when an abort is pending, so callers iterating the result
        /// simply do nothing. CopyLLFolderToFS appends documents to the returned list, so each call
        /// must hand back a new list that the caller owns.
        /// </summary>
        public static List<LiveLinkNode> GetSubFolders(LiveLinkNode llNode)
        {            
            List<LiveLinkNode> dataList = new List<LiveLinkNode>();
            
            if(m_callback != null && m_callback.IsAborting)
            {
                return dataList;
            }
            
            int iNode = llNode.ID;
            int iVol = llNode.VolumeID;
            int iParentID = llNode.ParentID;
            string strParentPath = llNode.FullPath;
            return dataList;
        }

        public static List<LiveLinkNode> GetDocuments(int iID, int iVolumeID, string strParentPath)
        {           
            return new List<LiveLinkNode>(); ;
        }

        /// <summary>
        /// A null node yields null rather than an empty list, so callers must check for null before
        /// iterating.
        /// </summary>
        public static List<LiveLinkVersionNode> GetVersions(ref LiveLinkNode llNode)
        {
            if(llNode == null)
            {
                return null;
            }           
            return new List<LiveLinkVersionNode>();;
        }
        
        public static List<Rendition> GetRenditions(ref LiveLinkNode llNode)
        {
            if(llNode == null)
            {
                return null;
            }
           
            return new List<Rendition>();;
        }

        /// <summary>
        /// A null node returns false.
        /// </summary>
        public static bool DeleteLLObject(LiveLinkNode llNode)
        {
            if(llNode == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps a single LiveLinkNode or Rendition in a list so both entry points share the list
        /// overload.
        /// </summary>
        public static bool DownloadFileFromLLtoFS(object llNode, string strFSRootFolder)
        {
            var list = new List<object>();
            list.Add(llNode);
            return DownloadFileFromLLtoFS(list, strFSRootFolder);
        }

        public static bool DownloadFileFromLLtoFS(List<object> llNodes, string strFSRootFolder)
        {
            // Each download goes through a temp directory first and is moved into the target
            // folder only once the file is present there.
            string tempDirectory = FSHelper.GetTempDirectory("DownloadFileFromLLtoFS");
            LiveLinkFileSystemMapper mapper = LiveLinkFileSystemMapper.GetInstance();
            // The mapping is initialised before the loop, because the file name of each node is
            // read through this mapper.
            mapper.InitMapping();

            bool bRend = false;
            // The type of the first element decides how the whole list is read. An empty list
            // throws here, and a mixed list throws an InvalidCastException at the Rendition cast.
            if(llNodes[0] is Rendition)
            {
                bRend = true;
            }

            LiveLinkNode llNode = null;
            foreach(object tempMember in llNodes)
            {
                // An abort counts as success and returns true; items not yet processed are skipped
                // without a log entry.
                if(m_callback != null && m_callback.IsAborting)
                {
                    return true;
                }

                if (bRend)
                {
                    llNode = new LiveLinkNode((Rendition)tempMember);
                }
                else
                {
                    // For a non-rendition list, an element that is not a LiveLinkNode becomes null
                    // and throws on the IsFolder check, which is outside the try block.
                    llNode = tempMember as LiveLinkNode;
                }

                if(!llNode.IsFolder)
                {
                    string strDestination = "";

                    string strAction = "Download a file";
                    try
                    {
                        int iRendition = 0;
                        // Picks the version number for the file name: a version node uses its
                        // Version, for example 3. A plain node with advanced versioning and MAJOR
                        // >= 0 uses MAJOR, otherwise 0.
                        bool bHasRend = (llNode is LiveLinkVersionNode);
                        if(!bHasRend && llNode.SupportsAdvVersioning && llNode.MAJOR >= 0)
                        {
                            iRendition = llNode.MAJOR;
                        }
                        else if(bHasRend)
                        {
                            iRendition = llNode.Version;
                        }
                        String sType = "file";
                        if(bHasRend)
                        {
                            sType = "document version";
                        }

                        strAction = string.Format("Download a {0}", sType);
                        int iRet = -1;
                        // The local file name comes from the mapped LL_FILE_NAME attribute, with
                        // "" when none is mapped.
                        strDestination = mapper.GetAttributeValueByAttributeName(llNode, AbstractFilterProvider.FilterAttributes.LL_FILE_NAME, "");
                                                                
                        // For version nodes the version number is worked into the file name, so
                        // several versions of one document do not collide in the target folder.
                        if(bHasRend && !String.IsNullOrEmpty(strDestination))
                        {                            
                            strDestination = Utilities.GetGestinationFileName(strDestination, iRendition.ToString(), SOLRIFENType.LiveLink);
                        }

                        if(strDestination.Length > 0 && strDestination.IndexOfAny(Path.GetInvalidFileNameChars()) > 0)
                        {
                            // Replaces invalid characters one kind at a time and stops once none
                            // remain; for example "a:b?.txt" becomes "a_b_.txt".
                            foreach(char ch in Path.GetInvalidFileNameChars())
                            {
                                strDestination = strDestination.Replace(ch, '_');
                                if(strDestination.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                                {
                                    break;
                                }
                            }
                        }

                        // Filters apply only while a project is loaded. A filtered document is
                        // logged as a warning and still advances progress, so the progress count
                        // matches the number of items.
                        if(ProjectManager.CurrentProject != null)
                        {
                            if(CheckFilterSettings(llNode, SOLRIFENType.LiveLink))
                            {
                                string strDest = "the document has been filtered";
                                WriteActionLog(LogListEntry.Result.WARNING, llNode.FullPath,
                                    "", "LL => FS", strAction, strDest, "Download");
                                FireProgressEvent(false);
                                continue;
                            }
                        }

                        if(iRet != 0)
                        {
                            return false;
                        }

                        string strtemp = strDestination;
                        // The temp path is built by plain concatenation, so the temp directory
                        // string must end with a separator for this check to find the file. If the
                        // file is not there, nothing is moved and nothing is logged.
                        if(File.Exists(tempDirectory + strtemp))
                        {
                            // When truncation is enabled, the name is shortened so that it fits
                            // under the target root folder.
                            if (SettingsReader.GetLLTruncateFolderAndFileNames())
                            {
                                var filePathValidator = new FilePathValidator();
                                strDestination = filePathValidator.GetValidFileName(strFSRootFolder, strDestination);
                            }

                            string destPathFile = strFSRootFolder + @"\" + strDestination;
                            // An existing file at the target gets a unique name instead, so
                            // nothing in the target folder is overwritten.
                            if(File.Exists(destPathFile))
                            {
                                destPathFile = FSHelper.GetUniqueFileName(destPathFile);
                            }
                            File.Move(tempDirectory + strtemp, destPathFile);
                            // set File Modified Date & Created Date
                            FSHelper.SetFileMetadata(destPathFile, "", new string[] { llNode.Author, llNode.Owner }, llNode.ModDate);
                            // The file dates are set after the move, from the node's modified and
                            // created dates; both setters do nothing unless the date setting is
                            // on.
                            SetLastModDateToFile(destPathFile, llNode.ModDate);
                            SetCreatedDateToFile(destPathFile, llNode.CreateDate);
                            WriteActionLog(LogListEntry.Result.INFO, llNode.FullPath, destPathFile, "LL => FS", strAction, "", "Download");
                        }
                    }
                    catch(Exception e)
                    {
                        // A failure is logged per file and the loop continues with the next node.
                        // The logged target may end in a bare separator if the failure came before
                        // the name was resolved.
                        WriteActionLog(LogListEntry.Result.ERROR, llNode.FullPath, strFSRootFolder + @"\" + strDestination, "LL => FS", strAction, e.Message, "Download");
                    }
                    // Progress advances once per file, whether it succeeded or failed; folders
                    // fire no event themselves.
                    FireProgressEvent(false);
                }
                else
                {
                    // download Folders
                    CopyLLFolderToFS(llNode, strFSRootFolder, llNode.Name);
                }            
            }
            
            return true;
        }

        /// <summary>
        /// Returns false both when the date setting is off and when parsing or setting fails; only
        /// the second case is logged. DateTime.Parse uses the current culture, so the date text
        /// must match it.
        /// </summary>
        private static bool SetLastModDateToFile(string strFullTargetPath, string enteredString)
        {
            try 
            {
                if (!SettingsReader.GetLLSetLastModDate())
                    return false;

                DateTime date = DateTime.Parse(enteredString);

                File.SetLastWriteTime(strFullTargetPath , date);            
            }
            catch (Exception e) 
            {
                log.Error(e.Message);                
                return false; 
            }

            return true;
        }

        /// <summary>
        /// Gated by the same last-modified setting as the modification date, so creation dates are
        /// written only when that setting is on.
        /// </summary>
        private static bool SetCreatedDateToFile(string strFullTargetPath, string enteredString)
        {
            try
            {
                if (!SettingsReader.GetLLSetLastModDate())
                    return false;

                DateTime date = DateTime.Parse(enteredString);

                File.SetCreationTime(strFullTargetPath, date);
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Directory counterpart of SetLastModDateToFile, with the same gating and error handling.
        /// </summary>
        private static bool SetLastModDateToDirectory(string strFullTargetPath, string enteredString)
        {
            try
            {
                if (!SettingsReader.GetLLSetLastModDate())
                    return false;

                DateTime date = DateTime.Parse(enteredString);

                Directory.SetLastWriteTime(strFullTargetPath, date);
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Directory counterpart of SetCreatedDateToFile, gated by the same last-modified setting.
        /// </summary>
        private static bool SetCreationDateToDirectory(string strFullTargetPath, string enteredString)
        {
            try
            {
                if (!SettingsReader.GetLLSetLastModDate())
                    return false;

                DateTime date = DateTime.Parse(enteredString);

                Directory.SetCreationTime(strFullTargetPath, date);
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when every condition matches, so conditions combine with AND. Example:
        /// if A matches and B does not, the loop breaks at B and returns false. An empty condition
        /// list also returns false, because bFilter starts false. objNode may be a LiveLink node or
        /// a file path string.
        /// </summary>
        public static bool CheckFilterSettings(Object objNode, SOLRIFENType solrifenType)
        {
            bool bFilter = false;

            if(ProjectManager.CurrentProject == null || objNode == null)
            {
                return false;
            }
            var filterConditions = ProjectManager.CurrentProject.GetFilterConditionsForProject(solrifenType);
            if(filterConditions == null)
            {
                return false;
            }
            AbstractFilterProvider provider = new FSLLFilterProvider();

            foreach(FilterCondition currCondition in filterConditions)
            {
                if(provider.AnalyzeCondition(currCondition, objNode))
                {
                    bFilter = true;
                }
                else
                {
                    bFilter = false;
                    break;
                }
            }

            return bFilter;
        }

        public int CurrentCount
        {
            get
            {
                return m_iCurrent;
            }            
            set
            {
                m_iCurrent = value;
            }            
        }

        /// <summary>
        /// Filters are applied with SOLRIFENType.FileSystem, because the path string is what is tested.
        /// Folders in the list are copied recursively through CopyFSFolderToLL. A null list returns
        /// false; an abort returns true.
        /// </summary>
        public static bool UploadFilesFromFStoLL(ref List<string> files, LiveLinkNode llParentNode)
        {
            // A null parent or an abort before the loop returns false, while an abort inside the
            // loop returns true.
            if(llParentNode == null)
            {
                return false;
            }
            if(m_callback != null && m_callback.IsAborting)
            {
                return false;
            }

            LiveLinkFileSystemMapper mapper = LiveLinkFileSystemMapper.GetInstance();
            // The mapping is initialised once per call, before any file is handled.
            mapper.InitMapping();

            int iVersion = 0;

            int iID = llParentNode.ID;

            if(files != null)
            {
                foreach(String strFile in files)
                {
                    if(m_callback != null && m_callback.IsAborting)
                    {
                        return true;
                    }

                    if(File.Exists(strFile))
                    {
                        if(ProjectManager.CurrentProject != null)
                        {
                            if(CheckFilterSettings(strFile, SOLRIFENType.FileSystem))
                            {
                                string strDest = "the document has been filtered";
                                WriteActionLog(LogListEntry.Result.WARNING, strFile,
                                    "", "FS => LL", "Upload a file", strDest, "Upload");
                                FireProgressEvent(false);
                                continue;
                            }
                        }

                        iVersion++;

                        string filename = Path.GetFileName(strFile);

                        if(m_callback != null && m_callback.IsAborting)
                        {
                            return true;
                        }

                        // The destination is only a display path for the action log, built as the
                        // parent's path, "/" and the file name.
                        string strDestination = llParentNode.FullPath + "/" + filename;
                        // If the file disappears between the two existence checks, the whole call
                        // returns false and the remaining files are not processed.
                        if(!File.Exists(strFile))
                        {
                            return false;
                        }

                        BinaryReader file = null;
                        try
                        {
                            // The file is opened read-only and closed in the finally block. An
                            // open failure is logged and then rethrown, which ends the whole
                            // upload call.
                            file = new BinaryReader(File.Open(strFile, FileMode.Open, FileAccess.Read));                            
                        }
                        catch(Exception ex)
                        {
                            WriteActionLog(LogListEntry.Result.ERROR, strFile, strDestination, "FS => LL", 
                                "Upload a file to LiveLink", ex.Message, "Upload");
                            throw ex;
                        }
                        finally
                        {
                            if(file != null)
                            {
                                file.Close();
                            }
                        }

                        FireProgressEvent(false);
                        WriteActionLog(LogListEntry.Result.INFO, strFile, strDestination, "FS => LL", 
                            "Upload a file to LiveLink", "", "Upload");
                    }
                    else
                    {
                        // Directories are copied recursively under their own name; entries that
                        // are neither a file nor a directory are skipped silently.
                        if(Directory.Exists(strFile))
                        {
                            if(m_callback != null && m_callback.IsAborting)
                            {
                                return true;
                            }
                            CopyFSFolderToLL(strFile, llParentNode, Path.GetFileName(strFile));
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Compares trimmed names case-insensitively and returns the first matching subfolder. A
        /// blank name, a null node or an abort yields null; a null name throws at Trim.
        /// </summary>
        public static LiveLinkNode LLFolderExists(LiveLinkNode llNode, string llName)
        {
            if(llName.Trim() == "" || llNode == null)
            {
                return null;
            }            

            if(m_callback != null && m_callback.IsAborting)
            {
                return null;
            }

            llName = llName.Trim();
            List<LiveLinkNode> subNodes = GetSubFolders(llNode);

            foreach(LiveLinkNode tempNode in subNodes)
            {
                if(tempNode.Name.ToLower() == llName.ToLower())
                {
                    return tempNode;
                }
            }

            return null;
        }

        public static LiveLinkNode CreateFolder(LiveLinkNode llNode, string llName, bool bProject)
        {
            // A pending abort returns null.
            if(m_callback != null && m_callback.IsAborting)
            {
                return null;
            }            

            return null;
        }

        /// <summary>
        /// Returns false for a missing source folder or a null target, and true on an abort. Child
        /// failures do not change the result.
        /// </summary>
        public static bool CopyFSFolderToLL(string SrcFolder, LiveLinkNode llFolder, string NewFolder)
        {
            if(!Directory.Exists(SrcFolder) || llFolder == null)
            {
                return false;
            }            

            if(m_callback != null && m_callback.IsAborting)
            {
                return true;
            }

            // Create the folder if it doesn't exist.
            LiveLinkNode llCopyNode = LLFolderExists(llFolder, NewFolder);
            // An existing folder with the same name is reused. If CreateFolder returns null, the
            // recursive calls and uploads below receive a null parent and return false.
            if(llCopyNode == null)
            {
                llFolder = CreateFolder(llFolder, NewFolder, false);
            }
            else
            {
                llFolder = llCopyNode;
            }

            // Now Create all of the directories
            string[] dirs = Directory.GetFileSystemEntries(SrcFolder);
            // GetFileSystemEntries lists both files and subfolders. Subfolders recurse; each file
            // goes through UploadFilesFromFStoLL in a one-item list, so filtering and logging stay
            // the same as for direct uploads.
            foreach(string element in dirs)
            {
                if(m_callback != null && m_callback.IsAborting)
                {
                    return true;
                }

                if(Directory.Exists(element))
                {
                    CopyFSFolderToLL(element, llFolder, Path.GetFileName(element));
                }
                else
                {
                    // Copy the file
                    List<string> fileList = new List<string>();
                    fileList.Add(element);
                    UploadFilesFromFStoLL(ref fileList, llFolder);
                }
            }

            return true;
        }        
        
        public static bool CopyLLFolderToFS(LiveLinkNode llSrcFolder, string ExtFolder, string NewFolder)
        {            
            // The target parent folder must already exist and the new name must be non-empty;
            // otherwise false.
            if(!Directory.Exists(ExtFolder) || String.IsNullOrEmpty(NewFolder))
            {
                return false;
            }

            string newFolder = NewFolder;
            if (SettingsReader.GetLLTruncateFolderAndFileNames())
            {
                var filePathValidator = new FilePathValidator();
                newFolder = filePathValidator.GetValidFolderName(ExtFolder, NewFolder);
            }

            // Slashes in a LiveLink name would create nested directories, so they are replaced:
            // "A/B" becomes "A_B".
            if (newFolder.Contains("/") || newFolder.Contains("\\"))
            {                
                newFolder = newFolder.Replace("/", "_");
                newFolder = newFolder.Replace("\\", "_");
            }

            DirectoryInfo temp = null;
            string newExtFolder = ExtFolder + @"\" + newFolder;            
            // A missing folder is created, possibly at a path adjusted by GetValidFolderPath. Any
            // creation error leaves temp null and the call returns false. An existing folder is
            // reused.
            if(!Directory.Exists(newExtFolder))
            {
                try
                {
                    newExtFolder = FSHelper.GetValidFolderPath(newExtFolder);
                    temp = Directory.CreateDirectory(newExtFolder);
                }
                catch(PathTooLongException)
                { }
                catch(Exception)
                { }
                
                if(temp != null)
                {
                    ExtFolder = temp.FullName;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                ExtFolder = ExtFolder + @"\" + newFolder;                
            }                        

            // get all Files of the Folder
            List<LiveLinkNode> llDocuments = GetSubFolders (llSrcFolder);
            List<LiveLinkNode> docs = GetDocuments(llSrcFolder.ID, llSrcFolder.VolumeID, llSrcFolder.FullPath);
            foreach (var doc in docs)
            {
                llDocuments.Add(doc);
            }

            foreach(LiveLinkNode llTempFile in llDocuments)
            {
                if (llTempFile.IsFolder)
                {
                    CopyLLFolderToFS(llTempFile, ExtFolder, llTempFile.Name);
                }
                else
                {                    
                    List<object> documentsToDownload = new List<object>();
                    documentsToDownload.Add(llTempFile);
                    DownloadFileFromLLtoFS(documentsToDownload, ExtFolder);
                }                
            }
            // Folder dates are set after all contents are written, because creating files inside a
            // directory updates its last-write time.
            if (llSrcFolder.IsFolder)
            {
                SetLastModDateToDirectory(newExtFolder, llSrcFolder.ModDate);
                SetCreationDateToDirectory(newExtFolder, llSrcFolder.CreateDate);
            }
            return true;
        }

        /// <summary>
        /// A null node returns false; otherwise the node object is marked reserved.
        /// </summary>
        public static bool ReserveObject(LiveLinkNode llNode)
        {
            if(llNode == null)
            {
                return false;
            }

            int iUserID = m_iCurrentUserID;            
                        
            try
            {
                llNode.IsReserved = true;
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// A null node returns false; otherwise the node's reserved mark is cleared.
        /// </summary>
        public static bool UnReserveObject(LiveLinkNode llNode)
        {
            if(llNode == null)
            {
                return false;
            }            
            try
            {
                llNode.IsReserved = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }        
       
        public static bool CheckIn(LiveLinkNode llNode, string strFilePath, string strDescription)
        {
            // A missing file returns false without throwing.
            if(!File.Exists(strFilePath))
            {
                return false;
            }            

            // The file is opened before the try block and closed in the finally block, so it is
            // released even when the steps inside throw.
            BinaryReader file = new BinaryReader(File.Open(strFilePath, FileMode.Open));
            try
            {
                int iRet = -1;
                if(iRet == 0)
                {
                    string strVersionComment = strDescription.Trim();
                    if(strVersionComment.Length > 0)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                file.Close();
            }

            return true;
        }

        /// <summary>
        /// A missing file returns false, while a file with no extension throws with a message shown
        /// to the user.
        /// </summary>
        public static bool CreateRendition(LiveLinkNode llNode, string strFilePath)
        {
            if(!File.Exists(strFilePath))
            {
                return false;
            }

            if(!Path.HasExtension(strFilePath))
            {
                throw new Exception("The new rendition file has not an extension!" + "\n" +
                    "\n" + "The rendition has not been added to the selected document.");
            }

            try
            {
                // The extension becomes the rendition type in upper case without the dot:
                // "report.pdf" gives "PDF".
                string sType = Path.GetExtension(strFilePath).ToUpper();
                if(sType.StartsWith("."))
                {
                    sType = sType.Substring(1);
                }
            }
            catch(Exception e)
            {
                throw new Exception (e.Message + "\n");
            }

            return true;
        }

        public static bool DeleteVersion(LiveLinkVersionNode llVersionNode)
        {
            try
            {
                int iRet = 0;
                if(iRet != 0)
                {
                    throw new Exception("");
                }
            }
            catch(Exception e)
            {
                throw e;
            }

            return true;
        }

        public static bool UnLockVersion(LiveLinkVersionNode llVersionNode)
        {
            return true;
        }
        
        /// <summary>
        /// A null node throws a NullReferenceException, and the bare throw rethrows it with its
        /// stack trace intact.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> GetObjectInfos(LiveLinkNode llNode)
        {
            var objectInfos = new System.Collections.Generic.Dictionary<string, string>();
            try
            {
                int iVolume = llNode.VolumeID;
                int iNode = llNode.ID;
                // Project nodes are addressed by the negated node id, for example ID 42 becomes
                // -42.
                if(llNode.IsProject)
                {
                    iNode = -iNode;
                }                

                int iRet = 0;
                if(iRet != 0)
                {
                    throw new Exception("");
                }
            }
            catch(Exception)
            {
                throw;
            }

            return objectInfos;
        }
        
        /// <summary>
        /// Returns true only after the try block completes; failures are rethrown, not returned as
        /// false.
        /// </summary>
        public static bool UpdateObjectInfo(LiveLinkNode llNode)
        {            
            bool bRetValue = false;
            try
            {
                int iRet = 0;
                
                if(iRet != 0)
                {
                    throw new Exception("");
                }
                bRetValue = true;
            }
            catch(Exception)
            {
                throw;
            }

            return bRetValue;
        }

        /// <summary>
        /// Unlike the other info methods, a failure here returns null instead of throwing, so
        /// callers must check for null.
        /// </summary>
        public static LiveLinkVersionNode GetVersionInfo(LiveLinkNode llNode, int iVersion)
        {
            LiveLinkVersionNode llVersionNode = new LiveLinkVersionNode();
            try
            {
                int iRet = 0;
                if(iRet != 0)
                {
                     throw new Exception("");
                }
            }
            catch(Exception)
            {
                return null;
            }

            return llVersionNode;
        }
        #endregion
    }
}
