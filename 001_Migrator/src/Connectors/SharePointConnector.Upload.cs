/*
 * Copies local files and folders into SharePoint through the client object model, and reads
 * document versions and undoes check-outs. UploadFilesFromFStoSP takes a list of paths. It filters
 * each file, uploads it through UploadFileToSP and logs the result. It hands each directory to
 * CopyFSFolderToSP, which finds or creates the matching SharePoint folder or library, recurses
 * into subdirectories and sends every file back through UploadFilesFromFStoSP. The static flag
 * m_bUploadIntoEmptyFolder is shared across that recursion so that uploads into a newly created
 * folder skip the existing-file check. A null or aborting m_callback stops the walk early.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;
using System.Security.Cryptography;
using Microsoft.SharePoint.Client.UserProfiles;
using Migrator.Common.Extensions;
using Migrator.Common;
using Migrator.Settings;
using Migrator.DataBase;
using static Migrator.LicenseUtil.Configuration;
using ZetaLongPaths;

namespace Migrator.Connectors
{
    public partial class SharePointConnector : AbstractConnector
    {
        /// <summary>
        /// Returns true only when a reserved (checked-out) document had its check-out undone on the
        /// server. Null input, non-SharePointNode input, folders and documents that are not
        /// reserved all return false without any server call.
        /// </summary>
        public static bool DiscardCheckOut(object objDoc)
        {
            if (objDoc == null)
                return false;

            if (!(objDoc is SharePointNode))
                return false;

            SharePointNode spNode = objDoc as SharePointNode;
            if (!spNode.IsReserved || !spNode.IsDocument)
                return false;

            bool bUndoCheckOut = true;
            try
            {
                // The context is disposed here, unlike in the other methods of this file, because
                // nothing is read from it after the undo.
                using (ClientContext ctx = GetClientContextBySite(spNode.ParentSite))
                {
                    Web web = ctx.Web;

                    Microsoft.SharePoint.Client.File spFile = GetSharePointFile(spNode.URL, web);

                    // UndoCheckOut is only queued at this point. Load and ExecuteQuery send it to
                    // the server in one round trip, and a failure there throws into the catch
                    // below.
                    spFile.UndoCheckOut();
                    ctx.Load(spFile);
                    ctx.ExecuteQuery();
                }
                
                // The local reserved flag is cleared only after the server call succeeded. On an
                // exception control skips this line, so the node keeps showing as reserved.
                spNode.IsReserved = false;
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                // Failures are logged under the "Undo Check Out" category and reported to the
                // caller as false instead of being thrown.
                WriteActionLog(LogListEntry.Result.ERROR, spNode.FullPath, "", "SP", "Undo Out Document", ex.Message, "Undo Check Out");
                bUndoCheckOut = false;
            }
            return bUndoCheckOut;
        }

        /// <summary>
        /// Builds one SharePointVersionNode per historical version and appends a final entry for
        /// the current file, so the current version is always last in the list. It returns null
        /// only for null input. On any server error it logs the error and returns whatever entries
        /// were built before the failure, which may be an empty list. The ref parameter is read but
        /// never reassigned.
        /// </summary>
        public static List<SharePointVersionNode> GetVersions(ref SharePointNode objDoc, bool bGetAuthor)
        {
            if (objDoc == null)
                return null;

            if (objDoc == null)
                return null;

            List<SharePointVersionNode> collVers = new List<SharePointVersionNode>();
            SharePointNode spNode = objDoc;
            try
            {
                ClientContext ctx = GetClientContextBySite(spNode.ParentSite);
                Web web = ctx.Web;

                Microsoft.SharePoint.Client.File spFile = GetSharePointFile(spNode.URL, web);
                FileVersionCollection FileVersions = spFile.Versions;
                ctx.Load(spFile);
                ctx.Load(FileVersions);
                // The file and its version collection are loaded together in one round trip.
                // Authors are not part of this load and are fetched separately below.
                ctx.ExecuteQueryWithRetry(3, 30000, "GetVersions", false, true);

                // This flag carries over between iterations and into the current-version entry.
                // When bGetAuthor is false it is never set, so no author is ever assigned.
                bool bRetrieveAuthor = false;
                foreach (FileVersion currVersion in FileVersions)
                {
                    SharePointVersionNode currSPNode = new SharePointVersionNode(currVersion.Url, spNode.URL, spNode.Name);

                    if (bGetAuthor)
                    {
                        // Each version's author costs its own round trip. If loading it fails,
                        // only that version loses its author and the loop keeps going.
                        try
                        {
                            ctx.Load(currVersion.CreatedBy);
                            ctx.ExecuteQueryWithRetry(3, 30000, "GetVersions", false, true);
                            bRetrieveAuthor = true;
                        }
                        catch (Exception)
                        {
                            bRetrieveAuthor = false;
                        }
                    }
                    // ServerObjectIsNull is a nullable bool, so it is checked for null before it
                    // is compared with false. An author is set only when the server confirmed that
                    // a user object exists.
                    if (bRetrieveAuthor && currVersion.CreatedBy != null && currVersion.CreatedBy.ServerObjectIsNull != null && currVersion.CreatedBy.ServerObjectIsNull == false)
                    {
                        currSPNode.VersionAuthor = currVersion.CreatedBy.Title;
                    }
                    // Historical versions have just a creation time, so the version date,
                    // modification date and creation date are all set from Created.
                    currSPNode.VersionCreatedDate = currVersion.Created.ToString();
                    currSPNode.ModDate = currVersion.Created.ToString();
                    currSPNode.CreatedDate = currSPNode.ModDate;
                    currSPNode.Description = currVersion.CheckInComment;
                    currSPNode.FileName = spNode.FileName;
                    currSPNode.FileType = spNode.FileType;
                    currSPNode.IsDocument = true;
                    currSPNode.ParentDWSId = spNode.ParentDWSId;
                    currSPNode.ParentSite = spNode.ParentSite;
                    currSPNode.IsVersionItem = true;
                    currSPNode.VersionLabel = currVersion.VersionLabel;
                    currSPNode.IsCurrentVersion = currVersion.IsCurrentVersion;
                    currSPNode.FullPath = currVersion.Url;
                    // The size is read only for SharePoint Online. Any exception from reading
                    // Length is swallowed, which leaves Size at its default.
                    try
                    {
                        if (IsSPOnline)
                            currSPNode.Size = currVersion.Length;
                    }catch (Exception){}
                    collVers.Add(currSPNode);
                }
                // The current version is described from the file itself, not from the version
                // collection. This is why it also gets major/minor numbers, the UI version label
                // and the published state.
                SharePointVersionNode currVerNode = new SharePointVersionNode(spFile.ServerRelativeUrl, spNode.URL, spFile.Name);
                if (bGetAuthor)
                {
                    try
                    {
                        ctx.Load(spFile.Author);
                        ctx.ExecuteQuery();
                        bRetrieveAuthor = true;
                    }
                    catch (Exception)
                    {
                        bRetrieveAuthor = false;
                    }
                }
                if (bRetrieveAuthor && spFile.Author != null && spFile.Author.ServerObjectIsNull != null && spFile.Author.ServerObjectIsNull == false)
                {
                    currVerNode.VersionAuthor = spFile.Author.Title;
                }
                // TimeLastModified may not have been loaded. In that case ModDate is set to "-"
                // and the creation and version dates stay unset.
                if (spFile.IsPropertyAvailable("TimeLastModified"))
                {
                    currVerNode.VersionCreatedDate = spFile.TimeLastModified.ToString();
                    currVerNode.CreatedDate = currVerNode.VersionCreatedDate;
                    currVerNode.ModDate = currVerNode.VersionCreatedDate;
                }
                else
                    currVerNode.ModDate = "-";
                currVerNode.Description = spFile.CheckInComment;
                currVerNode.FileName = spNode.FileName;
                currVerNode.FileType = spNode.FileType;
                currVerNode.IsDocument = true;
                currVerNode.ParentDWSId = spNode.ParentDWSId;
                currVerNode.ParentSite = spNode.ParentSite;
                currVerNode.MINOR = spFile.MinorVersion;
                currVerNode.MAJOR = spFile.MajorVersion;
                currVerNode.IsVersionItem = true;
                currVerNode.VersionLabel = spFile.UIVersionLabel;
                currVerNode.IsCurrentVersion = true;
                currVerNode.Published = spFile.Level == FileLevel.Published;
                currVerNode.FullPath = spFile.ServerRelativeUrl;
                // When Length cannot be read, the size already known on the source node is used
                // instead, but only if it is positive.
                try
                {
                    currVerNode.Size = spFile.Length;
                }
                catch (Exception)
                {
                    if (spNode.Size > 0)
                        currVerNode.Size = spNode.Size;
                }
                collVers.Add(currVerNode);
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                WriteActionLog(LogListEntry.Result.ERROR, spNode.FullPath, "", "SP", "Get File Version", ex.Message, "Get Version");
            }
            return collVers;
        }

        
        public static string GetServerURL(string nodeUrl = "")
        {
            string serverURL = ClientCTX.Url.ToLower();
            if (serverURL.StartsWith("http://"))
            {
                serverURL = serverURL.Substring(7);
                int nPos1 = serverURL.IndexOf("/");
                // If the host is followed by a path, the URL is cut before the first slash. If no
                // slash follows the host, the whole URL is returned unchanged.
                if (nPos1 > 0)
                    return ClientCTX.Url.Substring(0, nPos1 + 7);
                
                return ClientCTX.Url;
            }
            else if (serverURL.StartsWith("https://"))
            {
                serverURL = serverURL.Substring(8);
                int nPos2 = serverURL.IndexOf("/");
                if (nPos2 > 0)
                {
                    var serverUrl = ClientCTX.Url.Substring(0, nPos2 + 8);
                    // In tenant-admin mode, the admin-site marker in the host is replaced with the
                    // regular SharePoint host text, using a case-insensitive ReplaceNoCase. This
                    // is done both when a path follows the host and when it does not.
                    if (TenantAdminHelper.IsTenantAdminMode(serverUrl))
                    {
                        serverUrl = serverUrl.ReplaceNoCase(SpConstants.AdminSiteDetection, SpConstants.SpDotCom);
                    }
                    return serverUrl;
                }

                var ctxUrl = ClientCTX.Url;
                if (TenantAdminHelper.IsTenantAdminMode(ctxUrl))
                {
                    ctxUrl = ctxUrl.ReplaceNoCase(SpConstants.AdminSiteDetection, SpConstants.SpDotCom);
                }
                return ctxUrl;
            }
            else
            {
                // Used for URLs with no http or https scheme: everything before the first slash is
                // returned.
                int nPos3 = serverURL.IndexOf("/");
                return ClientCTX.Url.Substring(0, nPos3);
            }
        }

        /// <summary>
        /// Mirrors one local directory under spFolder and recurses into its subdirectories. It
        /// returns false only when the source is missing, spFolder is null or an exception occurs.
        /// An abort returns true. emptyTarget is true when the parent folder was just created, so
        /// nothing can exist under it yet and the existence lookup is skipped.
        /// </summary>
        private static bool CopyFSFolderToSP(string SrcFolder, SharePointNode spFolder, string NewFolder, bool emptyTarget)
        {
            if (!ZlpIOHelper.DirectoryExists(SrcFolder) || spFolder == null)
            {
                return false;
            }
            if (m_callback == null || m_callback.IsAborting)
                return true;

            string strNewFolder = MakeValidFileName(NewFolder);
            // m_bUploadIntoEmptyFolder is static and shared with UploadFileToSP. While it is true,
            // that method does not check for an existing target file.
            m_bUploadIntoEmptyFolder = false;
            try
            {
                bool createdNewFolder = false;
                SharePointNode targetFolder = null;
                if (!emptyTarget)
                    targetFolder = SPFolderExists(spFolder, strNewFolder);

                // When no folder of that name exists, it is created: a library under a site, or a
                // subfolder under a library or folder. Everything uploaded into it is then known
                // to be new.
                if (targetFolder == null)
                {
                    spFolder = CreateTargetFolder(spFolder, strNewFolder);
                    m_bUploadIntoEmptyFolder = true;
                    createdNewFolder = true;
                }
                else
                {
                    spFolder = targetFolder;
                }
                IZlpFileSystemInfo[] fileSystemInfos = ZlpIOHelper.GetFileSystemInfos(SrcFolder, "*.*");
                if (m_callback == null || m_callback.IsAborting)
                    return true;

                foreach (var fileSystemInfo in fileSystemInfos)
                {
                    if (m_callback == null)
                        return true;

                    if (ZlpIOHelper.DirectoryExists(fileSystemInfo.FullName))
                    {
                        // Subdirectories are created under the folder resolved above.
                        // createdNewFolder is passed on so that children of a new folder skip the
                        // existence lookup too.
                        CopyFSFolderToSP(fileSystemInfo.FullName, spFolder, fileSystemInfo.FullName.GetFileNameSafe(), createdNewFolder);
                    }
                    else
                    {
                        // A recursive call resets the shared flag to false in its finally block.
                        // The flag is therefore set again before each file of a newly created
                        // folder, or that file would be checked against existing files.
                        if (createdNewFolder)
                            m_bUploadIntoEmptyFolder = true;
                        List<string> fileList =new List<string>(){fileSystemInfo.FullName};
                        // Each file goes through UploadFilesFromFStoSP as a one-item list, so
                        // filtering, progress and logging are the same as for top-level files.
                        // Overwrite is passed as true.
                        UploadFilesFromFStoSP(ref fileList, spFolder, true);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                WriteActionLog(LogListEntry.Result.ERROR, SrcFolder, spFolder.FullPath, "FS => SP", "Copy File System Folder to SharePoint", msg, "Upload");
                return false;
            }
            finally
            {
                // The flag is cleared on every exit, including errors, so a later upload outside
                // this copy does not skip the existing-file check by mistake.
                m_bUploadIntoEmptyFolder = false;
            }
            return true;
        }
        
        /// <summary>
        /// Creates a document library when the parent is a site, or a folder when the parent is a
        /// library or folder. Any other node type or an empty name returns null. For folders, the
        /// returned node is built locally from the parent's path and settings after CreateFolder
        /// succeeds, without reading the new folder back.
        /// </summary>
        private static SharePointNode CreateTargetFolder(SharePointNode spNode, string strFolderName)
        {
            if (!spNode.IsLibrary && !spNode.IsFolder && !spNode.IsSPSite)
                return null;
            if (string.IsNullOrEmpty(strFolderName))
                return null;

            if (spNode.IsSPSite)
                return CreateDocumentLibrary(spNode, strFolderName);
            else
            {
                if (strFolderName.Length > 0 && CreateFolder(spNode, strFolderName))
                {
                    SharePointNode spFSNode = new SharePointNode();

                    // The URL and FullPath of the new node are the parent values joined with "/"
                    // and the folder name. Versioning, minor-version and check-out settings are
                    // copied from the parent because the folder lives in the same library.
                    spFSNode.URL = spNode.URL + "/" + strFolderName;
                    spFSNode.IsFolder = true;
                    spFSNode.IsLibrary = false;
                    spFSNode.Name = strFolderName;
                    spFSNode.ParentURL = spNode.URL;
                    spFSNode.FullPath = spNode.FullPath + "/" + strFolderName;
                    spFSNode.ParentDWSId = spNode.ParentDWSId;
                    spFSNode.NumItemsInLibrary = spNode.NumItemsInLibrary;
                    spFSNode.ParentSite = spNode.ParentSite;
                    spFSNode.AllowMinorVersions = spNode.AllowMinorVersions;
                    spFSNode.EnableVersioning = spNode.EnableVersioning;
                    spFSNode.ForceCheckOut = spNode.ForceCheckOut;

                    return spFSNode;
                }
                
            }

            return null;
        }
        /// <summary>
        /// Creates a library under a site node and turns off its versioning and forced check-out.
        /// It returns a library node, or null when the node is not a site, the name is empty,
        /// creation returned no list, or an exception occurred. Every path, including failures,
        /// writes exactly one action log entry in the finally block.
        /// </summary>
        public static SharePointNode CreateDocumentLibrary(SharePointNode spNode, string strFolderName)
        {
            if (spNode == null || !spNode.IsSPSite)
                return null;
            
            if (string.IsNullOrEmpty(strFolderName))
                return null;

            bool actResult = false;
            string errorMsg = "";
            try
            {
                // The site URL is the server root plus the node's server-relative URL. A root node
                // already carries a usable URL, so that URL is used directly.
                string serverURL = GetServerURL(spNode.FullPath) + spNode.URL;
                if (spNode.IsRoot)
                    serverURL = spNode.URL;

                ClientContext ctx = GetClientContextBySite(serverURL);

                // The dictionary is replaced on each call, so it only ever holds the library
                // created last, keyed by its list id.
                m_dicLastCreatedDocumentLibrary = new Dictionary<string, DocumentLibraryNode>();
                DocumentLibraryHandler docLibHdlr = new DocumentLibraryHandler();
                List newList = docLibHdlr.CreateDocumentLibrary(strFolderName, "", ctx);
                if (newList != null)
                {
                    //Disable check out & versioning
                    DocumentLibraryNode tmpNode = new DocumentLibraryNode();
                    // The library's check-out and versioning values are saved before they are
                    // switched off. The entry stored below keeps these settings as they were at
                    // creation.
                    tmpNode.EnfornceCheckOut = newList.ForceCheckout;
                    tmpNode.VersioningEnabled = newList.EnableVersioning;
                    newList.EnableVersioning = false;
                    newList.ForceCheckout = false;
                    newList.Update();
                    ctx.ExecuteQueryWithRetry(3, 30000, "CreateDocumentLibrary", false, true);

                    SharePointNode newSpNode = new SharePointNode();
                    newSpNode.URL = newList.RootFolder.ServerRelativeUrl;
                    newSpNode.IsFolder = false;
                    newSpNode.IsLibrary = true;
                    newSpNode.Name = strFolderName;
                    newSpNode.ParentURL = spNode.URL;
                    // The separator is added only when needed. A parent path "/sites/a/" with name
                    // "Docs" gives "/sites/a/Docs", and the same for "/sites/a".
                    if(spNode.FullPath.EndsWith("/"))
                        newSpNode.FullPath = spNode.FullPath + strFolderName;
                    else
                        newSpNode.FullPath = spNode.FullPath + "/" + strFolderName;
                    newSpNode.ID = newList.Id;
                    newSpNode.ParentSite = serverURL;
                    newSpNode.AllowMinorVersions = newList.EnableMinorVersions;
                    newSpNode.EnableVersioning = newList.EnableVersioning;
                    newSpNode.ForceCheckOut = newList.ForceCheckout;
                    actResult = true;

                    tmpNode.DocLibNode = newSpNode;
                    m_dicLastCreatedDocumentLibrary.Add(newList.Id.ToString(), tmpNode);
                    return newSpNode;
                }
            }
            catch (Exception ex)
            {
                actResult = false;
                errorMsg = ex.Message;
                return null;
            }
            finally
            {
                // The log runs for both returns above as well. When newList is null, actResult
                // stays false and the error message is empty.
                WriteActionLog(actResult, spNode.FullPath + "/" + strFolderName, "SP", "Create new Document Library", errorMsg);
            }
            return null;
        }
        /// <summary>
        /// Replaces each configured invalid character sequence with the configured replacement. The
        /// list depends on whether the project targets SharePoint Online. If anything throws, for
        /// example when there is no current project, the unmodified input is returned.
        /// </summary>
        private static string MakeValidFileName(string strOriginalFileName)
        {
            string validFileName = strOriginalFileName;
            List<string> lstInvalidChars = null;
            
            try
            {
                if (ProjectManager.CurrentProject.IsSPOnline)
                    lstInvalidChars = SettingsReader.GetSPOnlineInvalidCharacters();
                else
                    lstInvalidChars = SettingsReader.GetSP20102013InvalidCharacters();

                if (lstInvalidChars != null && lstInvalidChars.Count > 0)
                {
                    foreach (string invalidChar in lstInvalidChars)
                    {
                        // Replacements happen one entry after another, so a replacement character
                        // that is itself in the list would be replaced again by a later entry.
                        validFileName = validFileName.Replace(invalidChar, SettingsReader.GetSPReplacementCharacter());
                    }
                }
                if (!string.IsNullOrEmpty(validFileName) && validFileName.StartsWith(" "))
                {
                    // TrimStart with an empty character array removes all leading white-space
                    // characters, not only spaces.
                    validFileName = validFileName.TrimStart(new char[] { });
                }
            }
            catch (Exception)
            {
                return strOriginalFileName;
            }
            return validFileName;
        }

        /// <summary>
        /// Returns a node for the existing subfolder, or the library when the parent is a site,
        /// with the given name. It returns null when the item is missing or any error occurs, and
        /// callers then create the folder.
        /// </summary>
        private static SharePointNode SPFolderExists(SharePointNode spNode, string strFolderName)
        {
            if (spNode == null)
                return null;

            SharePointNode newNode = null;
            try
            {
                if(spNode.IsSPSite)
                    return GetListByName(spNode, strFolderName);

                ClientContext ctx = GetClientContextBySite(spNode.ParentSite);
                Web web = ctx.Web;

                // Fetching a folder that does not exist does not throw here. Instead the Exists
                // property comes back false, which is tested below.
                Folder folder = GetSharePointFolder(spNode.URL + "/" + strFolderName, web);
                ctx.Load(folder);

                ctx.ExecuteQueryWithRetry(5, 30000, "SPFolderExists", false, false);

                
                if (folder.Exists)
                {
                    newNode = new SharePointNode();
                    newNode.URL = folder.ServerRelativeUrl;
                    newNode.IsFolder = true;
                    newNode.IsLibrary = false;
                    newNode.Name = folder.Name;
                    newNode.ParentURL = spNode.URL;
                    // Here FullPath is set to the server-relative URL. A newly created folder
                    // instead gets the parent FullPath plus the name.
                    newNode.FullPath = folder.ServerRelativeUrl;
                    newNode.ParentDWSId = spNode.ParentDWSId;
                    newNode.NumItemsInLibrary = spNode.NumItemsInLibrary;
                    newNode.ParentSite = spNode.ParentSite;
                    newNode.AllowMinorVersions = spNode.AllowMinorVersions;
                    newNode.EnableVersioning = spNode.EnableVersioning;
                    newNode.ForceCheckOut = spNode.ForceCheckOut;
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
            return newNode;
        }

        /// <summary>
        /// Looks up a library by its title, not its URL, on the site the node refers to. A missing
        /// title makes the query fail, which falls into the catch and returns null.
        /// </summary>
        private static SharePointNode GetListByName(SharePointNode spParentNode, string strFolderName)
        {
            try
            {
                string serverURL = GetServerURL(spParentNode.FullPath) + spParentNode.URL;
                if (spParentNode.IsRoot)
                    serverURL = spParentNode.URL;
                
                ClientContext ctx = GetClientContextBySite(serverURL);
                List spList = ctx.Web.Lists.GetByTitle(strFolderName);
                ctx.Load(spList);
                ctx.Load(spList.RootFolder);
                ctx.ExecuteQueryWithRetry(3, 30000, "GetListByName", false, false);

                SharePointNode node = new SharePointNode(spList.RootFolder.ServerRelativeUrl, spList.ParentWebUrl, spList.Title);
                node.NumChildNodes = spList.RootFolder.ItemCount;
                node.NumItemsInLibrary = spList.ItemCount;
                node.ParentSite = ctx.Url;
                node.IsLibrary = true;
                node.ID = spList.Id;
                node.EnableVersioning = spList.EnableVersioning;
                node.AllowMinorVersions = spList.EnableMinorVersions;
                node.ForceCheckOut = spList.ForceCheckout;
                node.ContentTypesEnabled = spList.ContentTypesEnabled;
                if (spList.IsPropertyAvailable("LastItemModifiedDate"))
                {
                    // The last-modified date is used only when the server returned it. Otherwise
                    // ModDate is left unset.
                    DateTime dtLastModified = spList.LastItemModifiedDate;
                    node.ModDate = spList.LastItemModifiedDate.ToString();
                }
                node.FullPath = spList.RootFolder.ServerRelativeUrl;
                return node;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Processes each path in turn. Existing files are filtered, uploaded, counted toward
        /// progress and logged one by one. Existing directories are copied recursively. Paths that
        /// are neither are skipped without a log entry. It returns false only for null arguments or
        /// an abort before the loop starts. A null m_callback inside the loop ends it with true.
        /// </summary>
        public static bool UploadFilesFromFStoSP(ref List<string> files, SharePointNode spParentNode, bool bOverwrite)
        {
            if (spParentNode == null || files == null)
                return false;

            if (m_callback == null || m_callback.IsAborting)
                return false;

            // The system mapping is initialised once per batch, before any file is uploaded.
            SharePointSystemMapper.GetInstance().InitMapping();

            foreach (string strFileOrFolderPath in files)
            {
                if (m_callback == null)
                    return true;

                if (new ZlpFileInfo(strFileOrFolderPath).Exists)
                {
                    
                    // A true result from CheckFilterSettings means the file is excluded. It is
                    // still counted in progress so that the totals add up, and it is logged as a
                    // warning.
                    if ((ProjectManager.CurrentProject != null) && (CheckFilterSettings(strFileOrFolderPath, SOLRIFENType.FileSystem)))
                    {
                        //Throw warning message in case the import is cancelled due to the filter
                        string strMessage = "the document has been filtered";
                        WriteActionLog(LogListEntry.Result.WARNING, strFileOrFolderPath, "", "FS => SP", "Upload a file to SharePoint", strMessage, "Upload");
                        FireProgressEvent(true, GetFileSize(strFileOrFolderPath));
                        continue;
                    }
                    string strErrMessage = "";
                    LogListEntry.Result actResult;
                    try
                    {
                        // Uploads go in as minor check-ins with no comment, and an existing target
                        // is checked unless the shared empty-folder flag is set.
                        actResult = UploadFileToSP(spParentNode, strFileOrFolderPath, bOverwrite, out strErrMessage, CheckInTypes.Minor, "", true);
                    }
                    catch (Exception ex)
                    {
                        actResult = LogListEntry.Result.ERROR;
                        // UploadFileToSP fills its out message before it rethrows, and out
                        // arguments are updated by reference, so the message with the file size is
                        // kept. ex.Message is used only when no message was set.
                        if (string.IsNullOrEmpty(strErrMessage))
                            strErrMessage = ex.Message;
                    }
                    if (m_callback == null)
                        return true;

                    string fileOrFolderName = strFileOrFolderPath.GetFileNameSafe();
                    // This destination path is built only for the log entry. Combine joins the
                    // folder's FullPath and the file name.
                    string strDestURL = ZlpPathHelper.Combine(spParentNode.FullPath, fileOrFolderName);

                    FireProgressEvent(true, GetFileSize(strFileOrFolderPath));
                    WriteActionLog(actResult, strFileOrFolderPath, strDestURL, "FS => SP", "Upload a file to SharePoint", strErrMessage, "Upload");
                }else if (ZlpIOHelper.DirectoryExists(strFileOrFolderPath))
                {
                    if (m_callback == null)
                        return true;
                    
                    // A directory in the list is copied without assuming an empty target, so a
                    // folder that already exists on SharePoint is reused.
                    CopyFSFolderToSP(strFileOrFolderPath, spParentNode, strFileOrFolderPath.GetFileNameSafe(), false);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the file length in bytes, or 0 for an empty path or when the file cannot be
        /// read, so progress reporting never throws.
        /// </summary>
        private static long GetFileSize(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return 0;

            try
            {
                ZlpFileInfo fi = new ZlpFileInfo(filePath);
                return fi.Length;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns true when the node should be excluded. With no project, no node, no conditions
        /// or no filter, it returns false. In include mode, true means some condition did not
        /// match. In the other mode, true means every condition matched. Example with conditions A
        /// and B, where A matches and B does not: include mode returns true at B, and the other
        /// mode returns false at B.
        /// </summary>
        private static bool CheckFilterSettings(object objNode, SOLRIFENType solrifenType)
        {
            bool bResult = false;

            if ((ProjectManager.CurrentProject == null) || (objNode == null))
                return false;

            List<FilterCondition> lstFilterConditions = ProjectManager.CurrentProject.GetFilterConditionsForProject(solrifenType);

            if ((lstFilterConditions == null || lstFilterConditions.Count == 0))
                return false;

            Filter currFilter = ProjectManager.CurrentProject.GetFilter();
            if (currFilter == null)
                return false;
            
            // The mode comes from the filter's direction setting: file system to SharePoint by
            // default, or SharePoint to file system for SharePoint nodes.
            bool bIncludeConditions = currFilter.TransferFS2SP;
            if (solrifenType == SOLRIFENType.SharePoint)
                bIncludeConditions = currFilter.TransferSP2FS;
            AbstractFilterProvider provider = new FSSPFilterProvider();
            foreach (FilterCondition currFilterCondition in lstFilterConditions)
            {
                if (!bIncludeConditions)
                {
                    // In this mode all conditions must match. The first condition that fails ends
                    // the loop with false.
                    if (provider.AnalyzeCondition(currFilterCondition, objNode))
                    {
                        bResult = true;
                        continue;
                    }
                    else
                    {
                        bResult = false;
                        break;
                    }
                }
                else
                {
                    // In include mode the first condition that fails ends the loop with true. If
                    // all match, the result stays false.
                    if (provider.AnalyzeCondition(currFilterCondition, objNode))
                    {
                        bResult = false;
                        continue;
                    }
                    else
                    {
                        bResult = true;
                        break;
                    }
                }
            }
            return bResult;
            
        }
    
        /// <summary>
        /// Returns INFO on success, WARNING when the upload is skipped because the target already
        /// exists, and ERROR for a missing node or one that is neither a folder nor a library.
        /// Upload failures are thrown to the caller after strErrMsg has been set. The upload path
        /// depends on file size: under 1,520,435 bytes (1.45 × 1024 × 1024) is small, under the
        /// size limit is medium, and anything larger uses chunked or large-file upload.
        /// </summary>
        public static LogListEntry.Result UploadFileToSP(SharePointNode spFolderNode, string strFilePath, bool bOverwrite, out string strErrMsg, AbstractConnector.CheckInTypes chType, string strComment, bool bCheckExistingFile)
        {
            strErrMsg = "";
            if (spFolderNode == null)
                return LogListEntry.Result.ERROR;

            if (!spFolderNode.IsFolder && !spFolderNode.IsLibrary)
                return LogListEntry.Result.ERROR;

            long nFileSize = 0;
            // The limit is 1,048,576,000 bytes on-premises and 157,286,400 bytes for SharePoint
            // Online. Files at or above it take the large-file branch.
            long maxUploadSize = 1024 * 1024 * 1000; // 1000MB for onPremise
            if (ProjectManager.CurrentProject.IsSPOnline)
            {
                maxUploadSize = 1024 * 1024 * 150; //150MB onlineSharePoint 
            }

            try
            {
                // CheckInTypes is mapped to the client CheckinType: Major and Overwrite map to
                // their counterparts, and any other value becomes a minor check-in.
                CheckinType chkinType = CheckinType.MinorCheckIn;
                if (chType == CheckInTypes.Major)
                    chkinType = CheckinType.MajorCheckIn;
                else
                    if (chType == CheckInTypes.Overwrite)
                        chkinType = CheckinType.OverwriteCheckIn;

                ClientContext ctx = GetClientContextBySite(spFolderNode.ParentSite);
                
               

                Web web = ctx.Web;
                string fileName = strFilePath.GetFileNameSafe();

                string strOrginialFileName = strFilePath.GetFileNameWithoutExtensionSafe();
                // Only the part before the last dot is sanitised, and the extension is kept as it
                // is. "a.b.txt" sanitises "a.b" and appends ".txt". A name whose only dot is its
                // first character, such as ".cfg", is not sanitised at all.
                if (fileName.LastIndexOf(".") > 0)
                {
                    strOrginialFileName = MakeValidFileName(strOrginialFileName);
                    fileName = strOrginialFileName + fileName.Substring(fileName.LastIndexOf("."));
                }
                ZlpFileInfo fi = new ZlpFileInfo(strFilePath);
                nFileSize = fi.Length;
                // The existing-file check is skipped when the target folder was just created in
                // this copy, which saves one server lookup per file.
                if (bCheckExistingFile && !m_bUploadIntoEmptyFolder)
                {
                    if(StopUploadTargetExists(fi, fileName, spFolderNode, web))
                    {
                        strErrMsg = "There is already a document with the same filename in the target folder. Skipped uploading this file due to the settings.";
                        return LogListEntry.Result.WARNING;
                    }
                }

                Microsoft.SharePoint.Client.File file = null;
                if (nFileSize < (long)(1024 * 1024 * 1.45))
                {
                    if (IsSPOnline)
                    {
                        file = UploadSmallFileToSharePointOnline(ctx, spFolderNode, strFilePath, fileName, strComment, chkinType, bOverwrite);
                    }
                    else
                    {
                        Folder uploadFolder = ctx.Web.GetFolderByServerRelativeUrl(spFolderNode.URL);
                        FileCreationInformation flciNewFile = new FileCreationInformation();
                        // The whole file is read into memory for this path, which only applies to
                        // files below the small-size limit.
                        flciNewFile.Content = ZlpIOHelper.ReadAllBytes(strFilePath);
                        flciNewFile.Url = String.Join("/", spFolderNode.URL, fileName);
                        flciNewFile.Overwrite = bOverwrite;
                        // The request timeout is 300,000 ms, that is five minutes, for this
                        // upload.
                        ctx.RequestTimeout = 300000;
                        file = uploadFolder.Files.Add(flciNewFile);

                        ctx.Load(file);
                        ctx.Load(file.ListItemAllFields);
                        // The file and its list item must be loaded before SetOriginaldates can
                        // work on them. The second ExecuteQuery sends whatever SetOriginaldates
                        // queued.
                        ctx.ExecuteQuery();

                        SetOriginaldates(file, strFilePath, fileName, strComment, chkinType, spFolderNode, ctx);
                        ctx.ExecuteQuery();
                    }
                    
                }
                else
                {
                    if (nFileSize < maxUploadSize)
                    {
                        try
                        {
                            file = UploadFileToSharePoint(ctx, spFolderNode, strFilePath, fileName, strComment, chkinType, bOverwrite);
                        }
                        catch (Exception)
                        {
                            // When the library has versioning and forced check-out, the file is
                            // loaded from the server before the exception is rethrown. The upload
                            // is still reported as failed.
                            if (spFolderNode.EnableVersioning && spFolderNode.ForceCheckOut)
                            {
                                file = GetSharePointFile(spFolderNode.URL + "/" + fileName, web);
                                ctx.Load(file);
                                ctx.ExecuteQuery();
                            }
                            throw;
                        }
                    }
                    else
                    {
                        try
                        {
                            bool bResult = false;
                            if (ProjectManager.CurrentProject.IsSPOnline)
                            {
                                bResult = (UploadFileSlicePerSlice(ctx, spFolderNode, strFilePath, 7) != null);
                            }
                            else
                            {
                                // The on-premises large upload needs an absolute URL, so the
                                // server root from GetServerURL is put in front of the
                                // server-relative folder URL and the file name.
                                bResult = UploadLargeFile(GetServerURL("") + spFolderNode.URL + "/" + fileName, strFilePath);
                            }
                            if (bResult)
                            {
                                // After a large upload the file is fetched again by URL so that
                                // the original dates and check-in settings can be applied, the
                                // same as in the small on-premises path.
                                file = GetSharePointFile(spFolderNode.URL + "/" + fileName, web);
                                ctx.Load(file);
                                ctx.Load(file.ListItemAllFields);
                                ctx.ExecuteQuery();

                                SetOriginaldates(file, strFilePath, fileName, strComment, chkinType, spFolderNode, ctx);
                                ctx.ExecuteQuery();
                            }
                            else
                            {
                                // A false result from either large-upload method is turned into an
                                // exception, so it reaches the outer catch and gets the standard
                                // error message.
                                throw new Exception("The large file upload did not complete.");
                            }
                        }
                        catch (Exception ex)
                        {
                            throw (ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message records the file size, which is 0 if the failure happened before the
                // file was measured, before the exception goes up to the caller.
                strErrMsg = string.Format("Cannot upload file (size: {0}) to the target destination due to the reason: {1}", nFileSize, ex.Message);
                throw (ex);
            }
            return LogListEntry.Result.INFO;
        }
    }
}
