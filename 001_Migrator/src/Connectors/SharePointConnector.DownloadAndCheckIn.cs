/*
 * Copies SharePoint documents and folder trees to the local file system, and changes check-out
 * state and field values of documents on SharePoint. A download enters the list overload of
 * DownloadFileFromSPtoFS, which sends each file node through name cleanup, a filter check, the
 * overwrite decision in StopDownload and a fetch into a temp directory, and then moves the file to
 * its target. Container nodes go to CopySPFolderToFS, which recurses through child folders and
 * calls back into DownloadFileFromSPtoFS for each document. The shared m_callback controls whether
 * these loops run on. CheckOut sets IsReserved on the node, CheckIn requires it, and
 * UpdateDocAttributes may check out first and check in after writing fields; GetFilePerScom and
 * CheckIn retry throttled requests with growing waits.
 */
using Microsoft.SharePoint.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ZetaLongPaths;
using Migrator.Common;
using Migrator.Settings;
using Migrator.DataBase;
using static Migrator.LicenseUtil.Configuration;
using Microsoft.SharePoint.Client.Taxonomy;
using Microsoft.SharePoint.Client.UserProfiles;

namespace Migrator.Connectors
{
    public partial class SharePointConnector : AbstractConnector
    {
        #region Download from SharePoint to File System

        /// <summary>
        /// Wraps a single node in a one-element list and delegates to the list overload, so both
        /// entry points share one code path; a null node or an empty root folder returns false
        /// without contacting SharePoint.
        /// </summary>
        public static bool DownloadFileFromSPtoFS(object spNode, string strFSRootFolder)
        {
            if (spNode == null || string.IsNullOrEmpty(strFSRootFolder))
            {
                return false;
            }

            List<object> lstSPNodes = new List<object> { spNode };
            return DownloadFileFromSPtoFS(lstSPNodes, strFSRootFolder);
        }

        /// <summary>
        /// Download documents from SharePoint server to local file system.
        /// </summary>
        /// <param name="spNodes">List<SharePointNode></param>
        /// <param name="strFSRootFolder">local file system root folder</param>
        public static bool DownloadFileFromSPtoFS(List<object> spNodes, string strFSRootFolder)
        {
            // One temporary directory serves every file in this call. Each download lands here
            // first and is only moved into the target folder once the temp file exists, so a
            // failed transfer does not leave a partial file in the target.
            string strTmpFileLocation = FSHelper.GetTempDirectory(nameof(DownloadFileFromSPtoFS));

            // The mapper resolves the SP_FILE_NAME attribute inside the loop, so its mapping is
            // initialised once per call before any node is read.
            var mapper = SharePointSystemMapper.GetInstance();
            mapper.InitMapping();

            SharePointNode spNode = null;

            // An aborting callback ends the call before any node is processed; true is still
            // returned, so an abort cannot be told apart from success by the result.
            if (m_callback != null && m_callback.IsAborting == true)
                return true;
            foreach (object oNode in spNodes)
            {
                spNode = oNode as SharePointNode;
                // Non-container nodes are files or document versions and are downloaded here;
                // sites, libraries and folders go to the recursive folder copy in the else branch.
                if (spNode.IsContainer == false) // is a file
                {
                    // With more than one node and no callback to report progress, the method
                    // returns true when it reaches the first file node, and the remaining nodes
                    // are not processed.
                    if (spNodes.Count > 1 && m_callback == null)
                        return true; // do not loop with progress, without a null callback (toooo slow ...)
                    // The name and action text live outside the try so the catch can log them; an
                    // exception before the name is resolved logs the root folder with an empty
                    // name.
                    string strSrcSPFilePathName = "";
                    string strActionDesc = "Download a file";
                    // When MaxCount is above 10, ConnectorManager.RandomSkip may exclude this
                    // node; a skipped node gets neither a log entry nor a progress event.
                    if (oNode != null && (MaxCount <= 10 || !ConnectorManager.RandomSkip(MaxCount, oNode)))
                    {
                        // Held outside the try so the catch can delete a temp file left behind by
                        // a failed move.
                        string strTmpFilePathName = "";
                        try
                        {
                            // The version flag changes the log wording, the target file name and
                            // the download route further down.
                            bool isVersion = spNode is SharePointVersionNode;
                            string fileOrVersion = "file";
                            if (isVersion)
                                fileOrVersion = "document version";
                            strActionDesc = string.Format("Download a {0}", fileOrVersion);

                            // get file name
                            strSrcSPFilePathName = mapper.GetAttributeValueByAttributeName(spNode, AbstractFilterProvider.FilterAttributes.SP_FILE_NAME, "");
                            if (isVersion && !string.IsNullOrEmpty(strSrcSPFilePathName))
                            {
                                // Version downloads get a target name built from the file name,
                                // the node's version label and the SharePoint type.
                                strSrcSPFilePathName = Utilities.GetGestinationFileName(strSrcSPFilePathName, spNode.VersionLabel, SOLRIFENType.SharePoint);
                            }
                            if (strSrcSPFilePathName.Length > 0)
                            {
                                if (strSrcSPFilePathName.IndexOfAny(Path.GetInvalidFileNameChars()) > 0) // still contains invalid characters
                                {
                                    // Each invalid file-name character is replaced by an
                                    // underscore, and the loop stops early once none is left; for
                                    // example "a:b?.txt" becomes "a_b_.txt".
                                    foreach (char c in Path.GetInvalidFileNameChars())
                                    {
                                        strSrcSPFilePathName = strSrcSPFilePathName.Replace(c, '_');
                                        if (strSrcSPFilePathName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0) // all invalid characters have been replaced
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            // copy document content to file system
                            if (ProjectManager.CurrentProject != null && CheckFilterSettings(spNode, SOLRIFENType.SharePoint))
                            {
                                // Only applies while a project is loaded: a node matched by the
                                // project's filter settings is logged as a warning, counted in
                                // progress and skipped without download.
                                string strResultMessage = "the document has been filtered";
                                WriteActionLog(LogListEntry.Result.WARNING, spNode.FullPath, "", "SP => FS", strActionDesc, strResultMessage, "Download");
                                FireProgressEvent(false);
                                continue;
                            }

                            // decide the target path
                            string strTargetFSFile = ZlpPathHelper.Combine(strFSRootFolder, strSrcSPFilePathName);
                            // An existing target file is handed to StopDownload, which applies the
                            // configured merge mode and may delete the existing file so the
                            // download can take its place.
                            if ((new ZlpFileInfo(strTargetFSFile)).Exists)
                            {
                                if (StopDownload(strTargetFSFile, spNode))
                                {
                                    string strResultMessage = "There is already a document with the same filename in the target folder. Skipped download this file due to the settings.";
                                    WriteActionLog(LogListEntry.Result.WARNING, spNode.FullPath, strFSRootFolder + "\\" + strSrcSPFilePathName, "SP => FS", strActionDesc, strResultMessage, "Download");
                                    FireProgressEvent(false);
                                    continue;
                                }
                            }

                            ClientContext cctx = GetClientContextBySite(spNode.ParentSite);

                            // RequestTimeout is in milliseconds, so 180000 allows three minutes
                            // per request on this context.
                            cctx.RequestTimeout = 180000;
                            // The node and its context are registered on the shared
                            // ShuttleWebClient instance before either download route is used.
                            ShuttleWebClient.GetInstance(IsSPOnline).SetSharePointNode(spNode, cctx);

                            // Versions whose URL starts with "_vti_history/" are fetched by plain
                            // HTTP from the site URL joined with the relative URL; current files
                            // and other versions go through GetFilePerScom and its throttling
                            // retries.
                            if (isVersion && spNode.URL.ToLower().StartsWith("_vti_history/"))
                            {
                                // update webclient credentials
                                string strSourceVersionUrl = spNode.ParentSite + "/" + spNode.URL;

                                // Browser-authenticated sessions use the ShuttleWebClient obtained
                                // with the browser flag; otherwise the default instance for the
                                // online or on-premises mode is used.
                                if (m_bBrowserAuthentication == true)
                                {
                                    strTmpFilePathName = ShuttleWebClient.GetInstance(m_bBrowserAuthentication, IsSPOnline).GetFilePerHttp(strSourceVersionUrl, strTmpFileLocation, spNode.Size);
                                }
                                else
                                {
                                    strTmpFilePathName = ShuttleWebClient.GetInstance(IsSPOnline).GetFilePerHttp(strSourceVersionUrl, strTmpFileLocation, spNode.Size);
                                }
                            }
                            else
                            {
                                strTmpFilePathName = GetFilePerScom(cctx, spNode, strTmpFileLocation);
                            }

                            // The move and the date stamping only happen when the temp file
                            // exists; when it does not, no success entry is written but the
                            // progress event below still fires.
                            if ((new ZlpFileInfo(strTmpFilePathName)).Exists)
                            {
                                ZlpIOHelper.MoveFile(strTmpFilePathName, strTargetFSFile, false);
                                WriteActionLog(LogListEntry.Result.INFO, spNode.FullPath, strTargetFSFile,
                                "SP => FS", strActionDesc, "", "Download");

                                // The created date is copied from SharePoint. Online nodes with a
                                // UTC modification string use it with the UTC flag; all others
                                // fall back to ModDate with the flag false.
                                FSHelper.SetCreatedDateToFile(strTargetFSFile, spNode.CreatedDate);
                                if (IsSPOnline && !string.IsNullOrEmpty(spNode.ModDateUtc))
                                {
                                    FSHelper.SetLastModDateToFile(strTargetFSFile, spNode.ModDateUtc, true);
                                }
                                else
                                {
                                    FSHelper.SetLastModDateToFile(strTargetFSFile, spNode.ModDate, false);
                                }
                            }
                        }
                        catch (Exception eX)
                        {
                            // A failure in name resolution, filtering, download or move is logged
                            // as an error with the intended target path, the temp file is removed,
                            // and the loop continues with the next node.
                            WriteActionLog(LogListEntry.Result.ERROR, spNode.FullPath, strFSRootFolder + "\\" + strSrcSPFilePathName, "SP => FS", strActionDesc, eX.Message, "Download");
                            FSHelper.DeleteFile(strTmpFilePathName, false);
                        }
                        FireProgressEvent(false);
                    }
                }
                else // is a folder/site/library
                {
                    // Containers are copied recursively under the root folder, using the node's
                    // own name as the new sub-folder.
                    CopySPFolderToFS(spNode, strFSRootFolder, spNode.Name);
                }
            }

            // Reaching the end returns true whatever happened to single files; per-file failures
            // are reported only through the action log.
            return true;
        }

        private static string GetFilePerScom(ClientContext ctx, SharePointNode spNode, string strTmpFileLocation)
        {
            // Downloads the node's file into the temp location via ShuttleWebClient using the
            // server URL plus the node's full path. Throttled responses are retried up to
            // maxretries times after the first attempt, so at most four attempts are made; a
            // non-throttling failure is not retried.
            string strTmpFilePathName = string.Empty;
            bool success = false;
            string errorMsg = string.Empty;
            int maxretries = 3;
            ClientRequestWrapper requestWrapper = null;
            bool retry = false;
            int retryAfterSeconds = 60;
            int retryAfterSecondsDefault = 60;
            int retries = 0;

            // Each pass either makes the first attempt or, after a throttled one, increments
            // retries and tries again; the break after the try ends the loop after a success or a
            // non-web error.
            while (retries < maxretries)
            {
                try
                {
                    if (retry == false)
                    {
                        // First attempt; success is set only when the call returns without
                        // throwing.
                        strTmpFilePathName = ShuttleWebClient.GetInstance(IsSPOnline).GetFilePerScom(GetServerURL("") + spNode.FullPath, strTmpFileLocation, spNode.Size);
                        success = true;
                        break;
                    }
                    retry = false;
                    retries++;

                    // When the exception carried the failed CSOM request in its Data under
                    // "ClientRequest", that request is replayed through ctx.RetryQuery; otherwise
                    // the HTTP download is repeated.
                    if (requestWrapper != null && requestWrapper.Value != null)
                    {
                        ctx.RetryQuery(requestWrapper.Value);
                    }
                    else
                    {
                        strTmpFilePathName = ShuttleWebClient.GetInstance(IsSPOnline).GetFilePerScom(GetServerURL("") + spNode.FullPath, strTmpFileLocation, spNode.Size);
                        success = true;
                    }
                }
                catch (System.Net.WebException e)
                {
                    var response = e.Response as System.Net.HttpWebResponse;
                    // Check if request was throttled - http status code 429. Check responseHeader for Retry-After to know then long to wait.
                    if (response != null && (response.StatusCode == (HttpStatusCode)429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                    {
                        requestWrapper = e.Data["ClientRequest"] as ClientRequestWrapper;
                        retry = true;
                        var retryAfterHeader = response.GetResponseHeader("Retry-After");                        
                        if (!string.IsNullOrEmpty(retryAfterHeader))
                        {
                            // A Retry-After value that is not a whole number of seconds, such as
                            // an HTTP date, falls back to the current default wait.
                            if (!int.TryParse(retryAfterHeader, out retryAfterSeconds))
                            {
                                retryAfterSeconds = retryAfterSecondsDefault;
                            }
                        }
                        else
                        {
                            retryAfterSeconds = retryAfterSecondsDefault;
                        }
                        
                        // Waits are capped at 720 seconds, twelve minutes, so a large Retry-After
                        // cannot block the thread longer than that.
                        if (retryAfterSeconds > 720)
                        {
                            retryAfterSeconds = 720;
                        }
                        System.Threading.Thread.Sleep(retryAfterSeconds * 1000);
                        // The default doubles after every throttled response, whether or not the
                        // header was used: without headers the waits run 60, 120, 240 and 480
                        // seconds.
                        retryAfterSecondsDefault = retryAfterSecondsDefault * 2;
                        log.DebugFormat("GetFilePerScom, exception: {0}, retry after {1} seconds.", e.Message, retryAfterSeconds);
                        continue;
                    }
                    else
                    {
                        errorMsg = e.Message;
                        success = false;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Errors other than WebException are not retried: the message is kept and the
                    // break after the catch leaves the loop.
                    errorMsg = e.Message;
                    success = false;
                }
                break;
            }
            // Every unsuccessful outcome surfaces as a plain Exception carrying the last recorded
            // message; the download loop logs it and deletes the temp file.
            if (success == false)
            {
                throw new Exception(errorMsg);
            }

            return strTmpFilePathName;
        }

        /// <summary>
        /// Check whether the target file on file system should be stopped to override.
        /// </summary>
        /// <returns></returns>
        private static bool StopDownload(string strFilePath, SharePointNode spNode)
        {
            // Returns true when the existing target file must be kept and the download skipped,
            // and false when the download may go ahead, after deleting the existing file in the
            // overwrite modes. A null node, an empty path, an unrecognised mode or any exception
            // all return false, so the download proceeds.
            if (spNode == null || string.IsNullOrEmpty(strFilePath))
            {
                return false;
            }

            try
            {
                // The mode is matched by substring after lowercasing, so the order never, always,
                // onlynewer decides which wins if a setting contains more than one word.
                string mode = SettingsReader.GetDownloadMergeMode().ToLower();

                if (mode.Contains("never")) // never override a file in filesystem 
                {
                    return true;
                }
                else if (mode.Contains("always")) // always override a file in filesystem
                {
                    ZlpFileInfo file = new ZlpFileInfo(strFilePath);
                    if (file.Exists)
                        file.Delete();
                    return false;
                }
                else if (mode.Contains("onlynewer")) // override only newer files in filesystem
                {
                    ZlpFileInfo file = new ZlpFileInfo(strFilePath);
                    // The SharePoint date is ModDate converted to UTC, or for online nodes the
                    // ModDateUtc string as parsed; a parse failure lands in the catch and lets the
                    // download proceed.
                    DateTime spfileModDate = DateTime.Parse(spNode.ModDate).ToUniversalTime();
                    if (IsSPOnline && !string.IsNullOrEmpty(spNode.ModDateUtc))
                    {
                        spfileModDate = DateTime.Parse(spNode.ModDateUtc);
                    }
                    DateTime fileModDate = FSHelper.GetLastWriteTimeUtc(file);
                    // Both dates are cut to whole seconds before comparing, so sub-second
                    // timestamp differences do not count; for example local 10:00:05.900 and
                    // SharePoint 10:00:05.100 compare equal and the local file is kept.
                    DateTime fileDate = new DateTime(fileModDate.Year, fileModDate.Month, fileModDate.Day,
                        fileModDate.Hour, fileModDate.Minute, fileModDate.Second);
                    DateTime spDate = new DateTime(spfileModDate.Year, spfileModDate.Month, spfileModDate.Day,
                        spfileModDate.Hour, spfileModDate.Minute, spfileModDate.Second);
                    log.Debug(string.Format("Dates: local {0}, target {1}", FSHelper.GetLastWriteTimeUtc(file), fileDate));
                    // Only a strictly newer SharePoint date replaces the local file; an equal or
                    // older date keeps it and skips the download.
                    if (spDate > fileDate) // the document is newer
                    {
                        if (file.Exists)
                            file.Delete();
                        return false;
                    }
                    else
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
        /// Copy a folder to local file system.
        /// </summary>
        /// <param name="spSrcFolder">SharePointNode</param>
        /// <param name="ExtFolder">root folder</param>
        /// <param name="NewFolder"></param>
        /// <returns></returns>
        private static bool CopySPFolderToFS(SharePointNode spSrcFolder, string ExtFolder, string NewFolder)
        {
            // Copies a SharePoint container into a sub-folder named NewFolder under ExtFolder,
            // then walks its children: containers recurse into this method and documents go one at
            // a time through DownloadFileFromSPtoFS. Returns false when the parent folder is
            // missing, the name is empty or the sub-folder cannot be created; returns true on
            // completion or when the callback is missing or aborting.
            if (ZlpIOHelper.DirectoryExists(ExtFolder) == false || string.IsNullOrEmpty(NewFolder))
                return false;
            // The folder walk requires a callback: without one nothing is copied at all.
            if (m_callback == null || m_callback.IsAborting == true)
                return true;

            ZlpDirectoryInfo createdDir = null; // current folder

            // This path is also used at the end to stamp the folder dates, so it must name the
            // folder actually created.
            string exFullSubFolder = ZlpPathHelper.CombineDirectory(ExtFolder, NewFolder).FullName; // ext sub folder

            if (ZlpIOHelper.DirectoryExists(exFullSubFolder) == false) // not exist, create it
            {
                try
                {
                    // remove illeagal characters from folder name => win32 path, different from Uri path
                    exFullSubFolder = FSHelper.GetValidFolderPath(exFullSubFolder);
                    // The name is made valid for Win32 first, so the created folder's name can
                    // differ from the SharePoint folder's name.
                    ZlpIOHelper.CreateDirectory(exFullSubFolder);
                    if (ZlpIOHelper.DirectoryExists(exFullSubFolder))
                        createdDir = new ZlpDirectoryInfo(exFullSubFolder);
                }
                catch (PathTooLongException ex)
                {
                    throw ex;
                }
                catch
                {
                    // not catch exception
                }
                // Path-too-long errors propagate to the caller; any other creation failure leaves
                // createdDir null and the folder is skipped with false.
                if (createdDir != null) // update ext path
                {
                    ExtFolder = createdDir.FullName;
                }
                else // use the origianl ext folder
                {
                    return false;
                }
            }
            else // using existing sub folder
            {
                // An existing sub-folder is reused as is; its files are overwritten or kept
                // according to StopDownload.
                ExtFolder = ZlpPathHelper.CombineDirectory(ExtFolder, NewFolder).FullName;
            }

            // Get corresponding child items in SharePoint Server (not from database)
            List<SharePointNode> SPChildFolders = null;
            // foldersOnly means the first query returned folders only, so the documents of this
            // folder must still be added below; the CAML branch already returns documents and
            // clears it.
            bool foldersOnly = true;
            // for root folder, we have to get site/site/Shared Documents/Forms, 
            // because these sub folders or site collections are not contained in AllItems.aspx.
            if (spSrcFolder.IsRoot)
            {
                SPChildFolders = GetContentInRoot();
            }
            // for sites/weibs, site collections and first-level sub folders, we will get them from root folder 
            else if (spSrcFolder.IsSPSite || (spSrcFolder.IsFolder && spSrcFolder.IsThresholdCase())
                || SettingsReader.FastDownloadDocumentsfromSPMode() == false)
            {
                // Sites, folders over the list view threshold, and every folder when fast download
                // mode is off, take their sub-folders from GetSubFolders.
                SPChildFolders = GetSubFolders(spSrcFolder);
            }
            // for 2nd-level or more sub folders (or everything in Microsoft mode),
            // we will get them from URL according the source folder's URL
            else
            {
                SPChildFolders = GetDocumentsByCaml(spSrcFolder);
                foldersOnly = false;
            }

            if (m_callback == null || m_callback.IsAborting == true)
                return true;

            if (foldersOnly == true) // no need to process non-folder items
            {
                // Documents from GetDocuments are appended to the folder list, leaving out
                // recycle-bin containers, so one loop below handles both kinds.
                List<SharePointNode> SPChildDocs = GetDocuments(spSrcFolder, true);
                // Combine folders (from AllItems) and docs in Microsoft mode (from database)
                if (SPChildFolders == null) // must retrieve folders
                    SPChildFolders = GetSubFolders(spSrcFolder);
                foreach (SharePointNode node in SPChildDocs)
                {
                    if (node.IsRecycleBinContainer) // skip from add
                        continue;
                    SPChildFolders.Add(node);
                }

                // If the combined list is empty although the folder reports more children than the
                // list view threshold and CAML is enabled, the children are fetched again with a
                // CAML query.
                if (SPChildFolders.Count == 0 && spSrcFolder.NumChildNodes > SharePointNode.ListViewThreshold && SettingsReader.GetUseCaml())
                {
                    SPChildFolders = GetDocumentsByCaml(spSrcFolder);
                }
            }

            // Get each child item and copy its content and attributes to file system
            foreach (SharePointNode spItem in SPChildFolders)
            {
                // A callback cleared during the walk ends this level at once with true; aborting
                // is only checked before and after the child query.
                if (m_callback == null)
                    return true;
                // For sub folders
                if (spItem.IsContainer)
                {
                    // Recycle-bin containers are not copied; other containers recurse with this
                    // folder's target path as their parent.
                    if (spItem.IsRecycleBinContainer == false)
                        CopySPFolderToFS(spItem, ExtFolder, spItem.Name);
                }
                // For item
                else
                {
                    // Each document is passed as a one-element list, so the list overload applies
                    // filtering, the overwrite check and logging per file.
                    List<object> tempList = new List<object>();
                    tempList.Add(spItem);
                    // In fast download mode a document's relative URL may contain sub-folders,
                    // which are created under ExtFolder; a null result means that failed and was
                    // already logged, so the document is skipped.
                    string strNewDir = CreateTargetFSDirectoryFromPath(ExtFolder, spSrcFolder, spItem);
                    if (!string.IsNullOrEmpty(strNewDir) || strNewDir == ExtFolder)
                        DownloadFileFromSPtoFS(tempList, strNewDir);
                }
            }

            // Set attributes for item
            if (spSrcFolder.IsContainer)
            {
                // Folder dates are set after the children are written, since adding files to a
                // directory changes its last-write time.
                FSHelper.SetCreationDateToDirectory(exFullSubFolder, spSrcFolder.CreatedDate);
                FSHelper.SetLastModDateToDirectory(exFullSubFolder, spSrcFolder.ModDate);
            }

            return true;
        }

        /// <summary>
        /// Create a new path, the child folders here must be the sub-document of SPSourceFolder
        /// </summary>
        /// <param name="rootPath">existing</param>
        /// <param name="spSrcFolder"></param>
        /// <param name="spDocNode"></param>
        /// <returns></returns>
        private static string CreateTargetFSDirectoryFromPath(string rootPath, SharePointNode spSrcFolder, SharePointNode spDocNode)
        {
            // Returns the local folder a document should land in. In fast download mode the folder
            // URL is cut from the front of the document URL and the rest is combined with
            // rootPath; for folder "Docs/A" and document "Docs/A/B/c.txt" the rest is "/B/c.txt",
            // and the folder part of the combined path is created and returned. Otherwise rootPath
            // is returned unchanged.
            if (spSrcFolder == null || spDocNode == null)
                return rootPath;
            string strTargetPath = string.Empty;

            if (SettingsReader.FastDownloadDocumentsfromSPMode())
            {
                try
                {
                    string strSrcURL = spSrcFolder.URL;
                    string sourceURL = spDocNode.URL;
                    // If the document URL is shorter than the folder URL, Substring throws and the
                    // catch logs the error and returns null.
                    sourceURL = sourceURL.Substring(strSrcURL.Length);
                    strTargetPath = ZlpPathHelper.Combine(rootPath, sourceURL);
                    // strip the file name part, keep the folder structure only
                    string strFolder = ZlpPathHelper.GetDirectoryPathNameFromFilePath(strTargetPath);
                    ZlpIOHelper.CreateDirectory(strFolder); // create directories by need
                    ZlpDirectoryInfo rfiFolder = new ZlpDirectoryInfo(strFolder);
                    string tempPath = rfiFolder.FullName;
                    // A long-path result starting with a backslash and ending in a slash loses
                    // that trailing slash, so callers get a folder path without a trailing
                    // separator.
                    if (tempPath.StartsWith(@"\") && tempPath.EndsWith(@"/")) //extendedPath with long-path support
                        tempPath = tempPath.Substring(0, tempPath.Length - 1);
                    string newPath = tempPath;
                    return newPath;
                }
                catch (Exception err)
                {
                    // write action log
                    string strActionDesc = "Download document";
                    WriteActionLog(LogListEntry.Result.ERROR, spDocNode.FullPath, strTargetPath, "SP => FS", strActionDesc, err.Message, "Download");
                    // Null tells CopySPFolderToFS to skip this document.
                    return null;
                }
            }
            else
            {
                return rootPath;
            }
        }
        #endregion

        #region Update Attributes and Key Information


        public static bool CheckOut(object objDoc)
        {
            // Checks out the document in its own context and records the result in IsReserved,
            // which CheckIn and UpdateDocAttributes rely on. Errors are logged, clear IsReserved
            // and return false; input that is not a SharePointNode returns false without a log
            // entry.
            if (objDoc == null)
                return false;
            if (!(objDoc is SharePointNode))
                return false;

            SharePointNode spNode = objDoc as SharePointNode;
            bool returnValue = true;
            try
            {
                using (ClientContext ctx = GetClientContextBySite((spNode).ParentSite))
                {
                    Web oWeb = ctx.Web;
                    var file = GetSharePointFile(spNode.URL, oWeb);
                    file.CheckOut();
                    ctx.Load(file);
                    ctx.ExecuteQuery();
                    spNode.IsReserved = true;
                }
            }
            catch (System.Exception e)
            {
                WriteActionLog(LogListEntry.Result.ERROR, spNode.FullPath, "", "SP", "Check Out Document", e.Message, "Check Out");
                returnValue = false;
                spNode.IsReserved = false;
            }

            return returnValue;
        }

        public static bool CheckIn(object objDoc)
        {
            // Check-in with an empty comment and CheckInTypes.None, which maps to a minor check-in
            // below.
            return CheckIn(objDoc, string.Empty, CheckInTypes.None);
        }

        /// <summary>
        /// Check In a docuemnt on SharePoint
        /// </summary>
        /// <returns>success of falure</returns>
        public static bool CheckIn(object objDoc, string strCheckInComment, CheckInTypes chType)
        {
            // Checks a reserved document back in, choosing MajorCheckIn or OverwriteCheckIn from
            // chType and MinorCheckIn for any other value. Nodes not marked IsReserved return
            // false without a request; throttled responses are retried as in GetFilePerScom but
            // with a 600-second cap, and other errors reach the caller.
            if (objDoc == null)
                return false;
            if (!(objDoc is SharePointNode))
                return false;

            SharePointNode spNode = objDoc as SharePointNode;
            if (spNode == null || !spNode.IsReserved)
                return false;

            bool returnValue = true;

            ClientRequestWrapper requestWrapper = null;
            bool retry = false;
            int retryAfterSeconds = 60;
            int retries = 0;
            int maxRetries = 3;
            int retryAfterSecondsDefault = 60;

            // One context serves all attempts, so RetryQuery can replay the failed request on it.
            ClientContext ctx = GetClientContextBySite(spNode.ParentSite);
            while (retries < maxRetries)
            {
                try
                {
                    if (retry == false)
                    {
                        Web oWeb = ctx.Web;
                        var file = GetSharePointFile(spNode.URL, oWeb);
                        // check in
                        CheckinType checkInType = CheckinType.MinorCheckIn;
                        if (chType == CheckInTypes.Major)
                            checkInType = CheckinType.MajorCheckIn;
                        else if (chType == CheckInTypes.Overwrite)
                            checkInType = CheckinType.OverwriteCheckIn;
                        ctx.Load(file);
                        file.CheckIn(strCheckInComment, checkInType);
                        ctx.ExecuteQuery();
                        // A successful first attempt leaves the loop with returnValue still true.
                        break; // finish without retry
                    }
                    retry = false;
                    retries++;

                    // retry with Backoff
                    if (requestWrapper != null && requestWrapper.Value != null)
                    {
                        // A replayed request or a repeated check-in that succeeds leaves retry
                        // false, so the loop ends at the break below and true is returned.
                        ctx.RetryQuery(requestWrapper.Value);
                    }
                    else
                    {
                        Web oWeb = ctx.Web;
                        var file = GetSharePointFile(spNode.URL, oWeb);
                        // check in
                        CheckinType checkInType = CheckinType.MinorCheckIn;
                        if (chType == CheckInTypes.Major)
                            checkInType = CheckinType.MajorCheckIn;
                        else if (chType == CheckInTypes.Overwrite)
                            checkInType = CheckinType.OverwriteCheckIn;
                        ctx.Load(file);
                        file.CheckIn(strCheckInComment, checkInType);
                        ctx.ExecuteQuery();

                    }
                }
                // Check response codes for throttling response
                catch (System.Net.WebException e)
                {
                    var httpWebResponse = e.Response as System.Net.HttpWebResponse;
                    if (httpWebResponse != null && (httpWebResponse.StatusCode == (HttpStatusCode)429 || httpWebResponse.StatusCode == HttpStatusCode.ServiceUnavailable))
                    {
                        requestWrapper = e.Data["ClientRequest"] as ClientRequestWrapper;
                        retry = true;
                        var retryAfterHeader = httpWebResponse.GetResponseHeader("Retry-After");
                        if (!string.IsNullOrEmpty(retryAfterHeader))
                        {
                            if (!int.TryParse(retryAfterHeader, out retryAfterSeconds))
                            {
                                retryAfterSeconds = retryAfterSecondsDefault;
                            }
                        }
                        else
                        {
                            retryAfterSeconds = retryAfterSecondsDefault;
                        }
                        // The cap here is 600 seconds, lower than the 720 used for downloads.
                        if (retryAfterSeconds > 600)
                        {
                            retryAfterSeconds = 600;
                        }
                        System.Threading.Thread.Sleep(retryAfterSeconds * 1000);
                        retryAfterSecondsDefault = retryAfterSecondsDefault * 2;
                        log.DebugFormat("CheckIn, exception: {0}, retry after {1} seconds.", e.Message, retryAfterSeconds);
                        continue;
                    }
                    else
                    {
                        // Non-throttling web errors, like all other exceptions, propagate to the
                        // caller rather than returning false.
                        throw e;
                    }
                }
                catch (Exception e)
                {
                    returnValue = false;
                    throw e;
                }
                break;
            }
            // retry is still true only when the last attempt was throttled and the budget ran out,
            // for example four throttled attempts in a row; the check-in is then reported as
            // failed.
            if (retry)
                returnValue = false;
            return returnValue;
        }

        private static bool UpdateDocAttributes(object objDoc, Dictionary<string, object> dicAttributes,
            CheckInTypes chType, bool bCreateNewVersions)
        {
            // Writes the given values to the document's list item and saves them in one
            // ExecuteQuery. With bCreateNewVersions on a versioned library it checks out, saves
            // with Update and checks in; otherwise versioned items are saved with SystemUpdate.
            // Errors on single fields are skipped, while load and save errors are rethrown.
            if (objDoc == null)
                return false;
            if (!(objDoc is SharePointNode))
                return false;

            SharePointNode spNode = objDoc as SharePointNode;
            if (spNode == null)
                return false;

            bool returnValue = true;
            try
            {
                ClientContext ctx = GetClientContextBySite(spNode.ParentSite);

                // if document is not checked out from our tool and new versions are to be created ==> checkout.
                if (spNode.IsReserved == false && spNode.EnableVersioning && bCreateNewVersions)
                {
                    try
                    {
                        // CheckOut handles its own errors by clearing IsReserved, so a failed
                        // checkout still saves through Update but skips the check-in at the end.
                        CheckOut(spNode);
                    }
                    catch (Exception)
                    {
                        //Do nothing
                    }
                }
                Web oWeb = ctx.Web;
                var file = GetSharePointFile(spNode.URL, oWeb);
                // Nothing is executed yet: the file, its list item and the list are only queued on
                // the context, and every field assignment below is sent with the final
                // ExecuteQuery.
                ctx.Load(file);
                ctx.Load(file.ListItemAllFields);
                List list = ctx.Web.Lists.GetById(spNode.ParentDWSId);
                ListItem li = file.ListItemAllFields;
                foreach (var att in dicAttributes)
                {
                    try
                    {
                        if (att.Value is string)
                        {
                            object field = att.Value;
                            // Content type ids of the form "x>;<y" keep only the part after the
                            // first ">;<", so the example becomes "y".
                            if (att.Key == "ContentTypeId")
                            {
                                string ctStr = field as string;
                                if (ctStr.Contains(">;<"))
                                {
                                    field = ctStr.Substring(ctStr.IndexOf(">;<") + 3);
                                }
                            }
                            li[att.Key] = field as string;
                        }
                        else if (att.Value is DateTime)
                        {
                            DateTime dt;
                            // DateTime values are round-tripped through ToString and TryParse
                            // before assignment.
                            if (DateTime.TryParse(att.Value.ToString(), out dt))
                                li[att.Key] = dt;
                        }
                        else if (att.Value is FieldLookupValue)
                        {
                            FieldLookupValue lookupValue = att.Value as FieldLookupValue;
                            // A single lookup is written as its LookupId only.
                            li[att.Key] = lookupValue.LookupId;
                        }
                        else if (att.Value is FieldLookupValue[])
                        {
                            // skipped too many values for now
                        }
                        else if (att.Value is Term || att.Value is List<Term>)
                        {
                            // Taxonomy values need the field cast to TaxonomyField: a single Term
                            // becomes a TaxonomyFieldValue with its name and id, and a term list
                            // is serialised by GetFieldValueByValueCollection.
                            ctx.Load(list);
                            ctx.Load(list.Fields);
                            Term spTerm = null;
                            if (att.Value is Term)
                                spTerm = att.Value as Term;
                            Field field = list.Fields.GetByInternalNameOrTitle(att.Key);
                            ctx.Load(field);
                            TaxonomyField spTaxonomyField = ctx.CastTo<TaxonomyField>(field);

                            if (spTerm != null)
                            {
                                TaxonomyFieldValue spTaxonomyFieldValue = new TaxonomyFieldValue();
                                spTaxonomyFieldValue.Label = spTerm.Name;
                                spTaxonomyFieldValue.TermGuid = spTerm.Id.ToString();
                                spTaxonomyFieldValue.WssId = -1;
                                spTaxonomyField.SetFieldValueByValue(li, spTaxonomyFieldValue);
                            }
                            else if (att.Value is List<Term>)
                            {
                                TaxonomyFieldValueCollection spTFVC = new TaxonomyFieldValueCollection(ctx,
                                    GetFieldValueByValueCollection(att.Value as List<Term>), spTaxonomyField);
                                spTaxonomyField.SetFieldValueByValueCollection(li, spTFVC);
                            }
                            // Queues an update of the taxonomy field definition next to the item
                            // change.
                            spTaxonomyField.Update();
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }

                // Update records a normal change, including a new version where versioning
                // applies, while SystemUpdate saves without a new version or changed modification
                // data; SystemUpdate is used only for versioned libraries when no new versions are
                // wanted.
                if (bCreateNewVersions || !spNode.EnableVersioning)
                {
                    li.Update();
                }
                else
                {
                    li.SystemUpdate();
                }

                // Check-in runs only for versioned documents reserved by this tool, with the
                // comment "Bulk Update" and the same chType mapping as CheckIn, in the same
                // ExecuteQuery as the field changes.
                if (spNode.EnableVersioning && spNode.IsReserved && bCreateNewVersions)
                {
                    CheckinType checkInType = CheckinType.MinorCheckIn;
                    if (chType == CheckInTypes.Major)
                        checkInType = CheckinType.MajorCheckIn;
                    else if (chType == CheckInTypes.Overwrite)
                        checkInType = CheckinType.OverwriteCheckIn;
                    file.CheckIn("Bulk Update", checkInType);
                }
                ctx.ExecuteQuery();
            }
            catch (Exception eX)
            {
                returnValue = false;
                throw eX;
            }

            return returnValue;
        }

        private static bool UpdateRequiredAttributes(object objDoc, bool bExecute)
        {
            // Fills empty required fields of the document's list item with their DefaultValue or a
            // typed placeholder, so the item can be saved. Versioned documents not reserved by
            // this tool, an empty field list from GetFieldsFromDWS or any outer error return
            // false; changes are sent only when bExecute is true.
            if (objDoc == null)
                return false;
            if (!(objDoc is SharePointNode))
                return false;

            SharePointNode spNode = objDoc as SharePointNode;
            if (spNode == null)
                return false;

            bool returnValue = true;
            try
            {
                ClientContext ctx = GetClientContextBySite(spNode.ParentSite);

                // if document is not checked out from our tool
                if (spNode.IsReserved == false && spNode.EnableVersioning)
                    return false;

                // get required fields from DWS
                List<Field> lstRequiredFields = GetFieldsFromDWS(spNode, true);

                if (lstRequiredFields == null || lstRequiredFields.Count <= 0)
                    return false;

                Web oWeb = ctx.Web;
                var file = GetSharePointFile(spNode.URL, oWeb);
                ctx.Load(file);
                ctx.Load(file.ListItemAllFields);
                // The item is loaded immediately, since its current values must be read to decide
                // which required fields are empty.
                ctx.ExecuteQuery();
                ListItem li = file.ListItemAllFields;
                foreach (Field field in lstRequiredFields)
                {
                    if (field.Required == false)
                        continue;
                    object fieldValue = li[field.StaticName];
                    if (fieldValue != null)
                        continue;
                    try
                    {
                        // DefaultValue takes precedence over the typed placeholders: the
                        // configured string for Text and Note, "1" for numbers, "False" for
                        // Boolean, the local time for DateTime; other field kinds without a
                        // default stay empty.
                        if (field.DefaultValue != null)
                        {
                            li[field.StaticName] = field.DefaultValue;
                        }
                        else
                        {
                            if (field.FieldTypeKind == FieldType.Text || field.FieldTypeKind == FieldType.Note)
                            {
                                li[field.StaticName] = SettingsReader.GetSPDefaultValueForMandatoryStringFields();
                            }
                            if (field.FieldTypeKind == FieldType.Number || field.FieldTypeKind == FieldType.Integer)
                            {
                                li[field.StaticName] = "1";
                            }
                            if (field.FieldTypeKind == FieldType.Boolean)
                            {
                                li[field.StaticName] = "False";
                            }
                            if (field.FieldTypeKind == FieldType.DateTime)
                            {
                                li[field.StaticName] = DateTime.Now.ToString();
                            }
                            if (field.FieldTypeKind == FieldType.User)
                            {
                                // A connector instance is created only to read the current user's
                                // id for User fields.
                                SharePointConnector staticConnector = new SharePointConnector();
                                li[field.StaticName] = staticConnector.GetCurrentUser().Id;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // unhandle for required fields
                    }
                }
                li.Update();
                // With bExecute false the update stays queued on this context until a later
                // ExecuteQuery sends it.
                if (bExecute)
                    ctx.ExecuteQuery();
            }
            catch (Exception)
            {
                returnValue = false;
            }

            return returnValue;

        }


        private static string GetFieldValueByValueCollection(List<Term> selectedTerms)
        {
            // Builds the text passed to TaxonomyFieldValueCollection: each term is written as
            // -1;#Name|Id and terms are joined by ;#, so two terms give "-1;#A|idA;#-1;#B|idB"; a
            // null or empty list gives an empty string.
            if (selectedTerms == null || selectedTerms.Count == 0)
                return "";
            string newValue = "";
            foreach (Term newTerm in selectedTerms)
            {
                if (string.IsNullOrEmpty(newValue))
                    newValue = string.Format("-1;#{0}|{1}", newTerm.Name, newTerm.Id);
                else newValue += string.Format(";#-1;#{0}|{1}", newTerm.Name, newTerm.Id);
            }
            return newValue;
        }
        #endregion
    }
}
