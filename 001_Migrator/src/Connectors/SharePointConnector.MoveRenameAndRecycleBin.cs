/*
 * Moves, renames and inspects SharePoint files, folders, lists and recycle bin items through the
 * SharePoint client object model, and decides whether an upload should be skipped. Most operations
 * open a fresh ClientContext for the node's site with GetClientContextBySite, queue loads or
 * changes, and send them with ExecuteQuery; the recycle bin and user methods use the shared
 * ClientCTX instead. MoveItems sends each selected node to MoveFolder or MoveFile. The static
 * flags m_bStDoNotAskAgainMove and m_bStSkipExistingFileMove carry the user's file-conflict answer
 * from one MoveFile call to the next within a batch. The object-taking rename helpers replace
 * configured invalid characters and then call the public RenameFile or RenameFolder overloads.
 * StopUploadTargetExists combines the upload merge-mode setting with server and local timestamps
 * to choose between skipping and overwriting, and checks the target out first when the library
 * requires it.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Settings;
using ZetaLongPaths;
using Migrator.DataBase;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.UserProfiles;
using System.Linq;
using Microsoft.SharePoint.Client.Taxonomy;
using Microsoft.Win32;

namespace Migrator.Connectors
{
    public partial class SharePointConnector : AbstractConnector
    {
        #region Sync methodes

        /// <remarks>The current implementation does not support moving the different object types like web, sites or lists.</remarks>
        public static bool MoveItems(SharePointNode destinationFolder, List<SharePointNode> lstItems)
        {
            // Only these argument checks produce false. Once they pass, the method returns true
            // whether or not the items moved; each item's outcome is written to the action log by
            // MoveFile or MoveFolder.
            if ((destinationFolder == null) || (!destinationFolder.IsLibrary && !destinationFolder.IsFolder) || (lstItems == null))
                return false;

            try
            {
                // Both conflict flags are cleared so that each batch starts by asking the user
                // again. MoveFile reads and sets them while the loop runs.
                m_bStDoNotAskAgainMove = false;
                m_bStSkipExistingFileMove = false;

                foreach (SharePointNode cNode in lstItems)
                {
                    // An abort stops the loop before the next item. Items that were already moved
                    // stay where they are.
                    if (m_callback == null || m_callback.IsAborting)
                        return true;

                    // Containers are moved as a whole by MoveFolder and documents by MoveFile. A
                    // node that is neither is skipped, but it still fires a progress event.
                    if (cNode.IsContainer)
                        MoveFolder(cNode, destinationFolder);
                    else if (cNode.IsDocument)
                        MoveFile(cNode, destinationFolder);

                    FireProgressEventMoveNodes();
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        public static List<Field> GetAllFieldsFromDWS(SharePointNode spNode)
        {
            // Callers get an empty list for a null node or a failed query, and never null.
            List<Field> lstResult = new List<Field>();
            
            if(spNode == null)
            {
                return lstResult;
            }
            try
            {
                // For a library node, the node's own ID is the list. For any other node,
                // ParentDWSId names the list that contains it.
                ClientContext localCTX = GetClientContextBySite(spNode.ParentSite);
                List dwsList = null;
                if(!spNode.IsLibrary)
                {
                    dwsList = localCTX.Web.Lists.GetById(spNode.ParentDWSId);
                }
                else
                {
                    dwsList = localCTX.Web.Lists.GetById(spNode.ID);
                }
                localCTX.Load(dwsList);
                localCTX.Load(dwsList.Fields);
                localCTX.ExecuteQuery();
                // Hidden, read-only, File and Computed fields are dropped, so the result holds
                // only fields a user could set. Fields whose kind is Invalid are kept as well.
                foreach (Field field in dwsList.Fields)
                {
                    if (field.Hidden)
                    {
                        continue;
                    }
                    if (field.ReadOnlyField)
                    {
                        continue;
                    }
                    if (field.FieldTypeKind == FieldType.File)
                    {
                        continue;
                    }
                    if(field.FieldTypeKind == FieldType.Computed)
                    {
                        continue;
                    }
                    if (field.FieldTypeKind == FieldType.Invalid)
                    {
                        // Managed metadata columns report FieldTypeKind Invalid, so they are
                        // recognised by TypeAsString. CastTo hands them back as TaxonomyField so
                        // callers can reach taxonomy-specific members. Other Invalid-kind fields
                        // are added unchanged.
                        if (string.Compare(field.TypeAsString, "TaxonomyFieldType", true) == 0)
                        {
                            TaxonomyField taxField = localCTX.CastTo<TaxonomyField>(field);
                            lstResult.Add(taxField);
                        }
                        else
                        {
                            lstResult.Add(field);
                        }
                        continue;
                    }
                    lstResult.Add(field);
                }
            }
            catch(Exception exc)
            {
                return lstResult;
            }
            return lstResult;
        }

        public static int GetLookupIDFromList(ClientContext localCTX, Guid strListId, string strLookupColumnName, string strLookupValue)
        {
            try
            {
                // The list, its fields and the column are queued together and fetched by one
                // ExecuteQuery, because the CAML below needs the column's real internal name and
                // type.
                List dwsList = localCTX.Web.Lists.GetById(strListId);
                localCTX.Load(dwsList);
                localCTX.Load(dwsList.Fields);
    
                // The column can be given by internal name or by display title. Only the resolved
                // InternalName goes into FieldRef, because CAML matches on internal names.
                Field oField = dwsList.Fields.GetByInternalNameOrTitle(strLookupColumnName);
                localCTX.Load(oField);
                localCTX.ExecuteQuery();
                // Column name and value are HTML-encoded so quotes and angle brackets cannot break
                // the XML. For example, a Text column with value "A&B" yields <Value
                // Type='Text'>A&amp;B</Value>. RowLimit 1 returns at most one item.
                string query = "<View><Query><Where><Eq><FieldRef Name='" + Microsoft.SharePoint.Client.Utilities.HttpUtility.HtmlEncode(oField.InternalName) + "' /><Value Type='" 
                    + oField.FieldTypeKind.ToString() 
                    + "'>" + Microsoft.SharePoint.Client.Utilities.HttpUtility.HtmlEncode(strLookupValue) + "</Value></Eq></Where></Query><RowLimit>1</RowLimit></View>";
                CamlQuery camlQueryOfDuplicatedAuthors = new CamlQuery();
                camlQueryOfDuplicatedAuthors.ViewXml = query;
                ListItemCollection listItems = dwsList.GetItems(camlQueryOfDuplicatedAuthors);
                localCTX.Load(listItems);
                localCTX.ExecuteQuery();
                localCTX.ExecuteQuery();
                if (listItems.Count > 0)
                    return listItems[0].Id;
                // A result of 0 means either that no item matched or, through the catch below,
                // that the list, the column or the query failed. Callers cannot tell these cases
                // apart.
                return 0;
            }catch(Exception exc)
            {
                return 0;
            }
        }

        public static Dictionary<string, string> GetContentTypesFromDWS(SharePointNode spNode)
        {
            // Maps each visible content type's ID string to a label for display. The result is
            // empty for a null node, for a list with content types disabled, or when the query
            // fails.
            Dictionary<string, string> dicResult = new Dictionary<string, string>();

            if (spNode == null)
            {
                return dicResult;
            }
            if(!spNode.ContentTypesEnabled)
            {
                return dicResult;
            }
            try
            {
                ClientContext localCTX = GetClientContextBySite(spNode.ParentSite);
                List dwsList = null;
                if (!spNode.IsLibrary)
                {
                    dwsList = localCTX.Web.Lists.GetById(spNode.ParentDWSId);
                }
                else
                {
                    dwsList = localCTX.Web.Lists.GetById(spNode.ID);
                }
                localCTX.Load(dwsList);
                localCTX.Load(dwsList.ContentTypes);
                localCTX.ExecuteQuery();
                foreach (ContentType ct in dwsList.ContentTypes)
                {
                    if (ct.Hidden)
                    {
                        continue;
                    }
                    // A content type named "Document" in the group "Document Content Types" gets
                    // the label "Document (Document Content Types)".
                    string strTemp = string.Format("{0} ({1})", ct.Name, ct.Group);
                    dicResult.Add(ct.Id.StringValue, strTemp);
                }
                
            }
            catch (Exception exc)
            {
                return dicResult;
            }
            return dicResult;
        }

        public static ClientContext GetCtxForNode(SharePointNode spNode)
        {
            // Every call builds a new context through GetClientContextBySite. Nothing is cached
            // per node.
            return GetClientContextBySite(spNode.ParentSite);
        }
        public static bool UpdateDocumentLibraryFromNode(SharePointNode spNode, bool bVersioning, bool bForceCheckOut)
        {
            if (spNode == null)
            {
                return false;
            }
            try
            {
                ClientContext localCTX = GetCtxForNode(spNode);
                // The target list is the library itself when the node is a library; otherwise it
                // is the list that contains the node.
                Guid dwsGUID = spNode.ParentDWSId;
                if(spNode.IsLibrary)
                {
                    dwsGUID = spNode.ID;
                }
                List dwsList = localCTX.Web.Lists.GetById(dwsGUID);
                localCTX.Load(dwsList);
                localCTX.ExecuteQuery();
                // When both settings already match, the update round trip is skipped and the
                // result still counts as success.
                if (dwsList.EnableVersioning == bVersioning && dwsList.ForceCheckout == bForceCheckOut)
                {
                    return true;
                }
                dwsList.EnableVersioning = bVersioning;
                dwsList.ForceCheckout = bForceCheckOut;
                dwsList.Update();
                localCTX.ExecuteQuery();
            }catch(Exception exc)
            {
                // Any failure, whether loading the list or updating it, is reported as false.
                return false;
            }
            return true;
        }

        private bool RenameFile(object obj)
        {
            if(obj == null)
            {
                return false;
            }
            // The parameter is an object, so any value that is not a SharePointNode document is
            // rejected with false.
            SharePointNode spNode = obj as SharePointNode;
            if (spNode == null)
            {
                return false;
            }
            if (!spNode.IsDocument)
            {
                return false;
            }

            // Worked case: the URL "/sites/a/Docs/report#1.docx" gives strName "report#1.docx", so
            // iExtensionPos is 8, the base is "report#1" and the extension is ".docx". If "#" is
            // configured as invalid and the replacement is "_", the new name becomes
            // "report_1.docx".
            string strName = spNode.URL.Substring(spNode.URL.LastIndexOf("/") + 1);
            int iExtensionPos = strName.LastIndexOf(".");
            // A name with no dot, such as "README", gets an empty extension and the whole name as
            // its base. A name starting with a dot, such as ".config", gets an empty base instead.
            if (iExtensionPos < 0)
            {
                iExtensionPos = strName.Length;
            }
            string strNewNAme = strName.Substring(0, iExtensionPos);
            string strExtension = strName.Substring(iExtensionPos);
            bool bChanged = false;
            string strReplace = strNewNAme;
            List<string> lstInvalidChars = null;
            // The set of characters to replace depends on whether the current project targets
            // SharePoint Online; the other list comes from SettingsReader otherwise.
            if(ProjectManager.CurrentProject.IsSPOnline)
            {
                lstInvalidChars = SettingsReader.GetSPOnlineInvalidCharacters();
            }else
            {
                lstInvalidChars = SettingsReader.GetSP20102013InvalidCharacters();
            }
                       
            // Entries are strings and are replaced one after another, in list order. Only the base
            // name is cleaned, so the extension is kept exactly as it was.
            foreach (string strInvalidChar in lstInvalidChars)
            {
                strReplace = strReplace.Replace(strInvalidChar, SettingsReader.GetSPReplacementCharacter());
            }
            if (strReplace != strNewNAme)
            {
                bChanged = true;
            }
            // The server is contacted only when a character was actually replaced. False therefore
            // means either that nothing needed renaming or that the rename failed.
            if (bChanged)
            {
                bChanged = RenameFile(spNode, strReplace + strExtension);
            }

            return bChanged;
        }

        /// <summary>
        /// Renames a document within its folder. An existing file of the new name is overwritten.
        /// </summary>
        public static bool RenameFile(SharePointNode spNode, string newName)
        {
            if (spNode == null || !spNode.IsDocument)
            {
                return false;
            }

            // The file and its list item are fetched in one round trip because FileDirRef is read
            // from the list item below. This query runs outside any try, so its exceptions reach
            // the caller.
            ClientContext localCTX = GetClientContextBySite(spNode.ParentSite);
            Web localWeb = localCTX.Web;
            File sfItem = GetSharePointFile(spNode.URL, localWeb);
            localCTX.Load(sfItem);
            localCTX.Load(sfItem.ListItemAllFields);
            localCTX.ExecuteQuery();

            bool bChanged = true;
            try
            {
                // The file is checked out before the move only when versioning is on and the file
                // is not already reserved. A failed checkout is ignored, and the move is attempted
                // anyway.
                if (spNode.EnableVersioning && !spNode.IsReserved)
                {
                    CheckOut(spNode);
                }
            }catch(Exception ex)
            {

            }
            try
            {
                // FileDirRef is the file's folder URL, so the renamed file stays in the same
                // folder. MoveTo is only queued here and is sent by the ExecuteQuery further
                // down.
                sfItem.MoveTo(sfItem.ListItemAllFields["FileDirRef"] + "/" + newName, MoveOperations.Overwrite);
            }catch(Exception exc)
            {
                bChanged = false;
            }
            try
            {
                // CheckIn runs whenever versioning is on, not only when this method did the
                // checkout itself.
                if (spNode.EnableVersioning)
                {
                    CheckIn(spNode);
                }
            }catch(Exception exc)
            {

            }
            // This sends the MoveTo queued above.
            localCTX.ExecuteQuery();

            return bChanged;
        }
       

        private bool RenameFolder(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Only folder nodes are handled. Documents go through the other object-taking helper,
            // RenameFile.
            SharePointNode spNode = obj as SharePointNode;
            if(spNode == null)
            {
                return false;
            }
            if(!spNode.IsFolder)
            {
                return false;
            }
            

            bool bChanged = false;
            // The folder's current name is the last segment of FullPath, for example "Plans#A"
            // from "/sites/a/Docs/Plans#A".
            string strTemp = spNode.FullPath.Substring(spNode.FullPath.LastIndexOf("/") + 1);

            string strReplace = strTemp;
            List<string> lstInvalidChars = null;
            if (ProjectManager.CurrentProject.IsSPOnline)
            {
                lstInvalidChars = SettingsReader.GetSPOnlineInvalidCharacters();
            }
            else
            {
                lstInvalidChars = SettingsReader.GetSP20102013InvalidCharacters();
            }

            foreach (string strInvalidChar in lstInvalidChars)
            {
                strReplace = strReplace.Replace(strInvalidChar, SettingsReader.GetSPReplacementCharacter());
            }
            if (strReplace != strTemp)
            {
                bChanged = true;
            }
            if (bChanged)
            {
                // After a successful rename, the node is updated so later operations use the new
                // location. With ParentURL "/sites/a/Docs" and new name "Plans_A", both URL and
                // FullPath become "/sites/a/Docs/Plans_A".
                bChanged = RenameFolder(spNode, strReplace);
                if (bChanged)
                {
                    spNode.URL = spNode.ParentURL + "/" + strReplace;
                    spNode.FullPath = spNode.URL;
                    spNode.Name = strReplace;
                }
            }
            return bChanged;
        }
        /// <summary>
        /// Renames a folder within its parent folder.
        /// </summary>
        public static bool RenameFolder(SharePointNode spNode, string newName)
        {
            // Null, non-folder and empty-name input are rejected. Server errors from either
            // ExecuteQuery propagate, so true means the move was sent and accepted.
            if (spNode == null || !spNode.IsFolder || string.IsNullOrEmpty(newName))
            {
                return false;
            }

            ClientContext localCTX = GetClientContextBySite(spNode.ParentSite);
            Folder sfItem = GetSharePointFolder(spNode.URL, localCTX.Web);
            localCTX.Load(sfItem);
            localCTX.ExecuteQuery();

            // The parent path comes from the server's ServerRelativeUrl, not from the node. For
            // example, "/sites/a/Docs/Old" gives "/sites/a/Docs", so the target is
            // "/sites/a/Docs/New".
            string strParentUrl = sfItem.ServerRelativeUrl.Substring(0, sfItem.ServerRelativeUrl.LastIndexOf("/"));
            sfItem.MoveTo(strParentUrl + "/" + newName);
            localCTX.ExecuteQuery();

            return true;
        }

        private User GetCurrentUser()
        {
            // The user is cached after the first success. After a failure m_stUser is set back to
            // null, so the next call tries again.
            if (m_stUser == null)
            {
                try
                {
                    // The stored credential is cast to the type that matches the project. A
                    // credential of the other type throws here, and the catch below turns that
                    // into a null result.
                    if (ProjectManager.CurrentProject.IsSPOnline)
                    {
                        m_stUser = ClientCTX.Web.EnsureUser(((Microsoft.SharePoint.Client.SharePointOnlineCredentials)m_netCredential).UserName);
                    }
                    else
                    {
                        m_stUser = ClientCTX.Web.EnsureUser(((System.Net.NetworkCredential)m_netCredential).UserName);
                    }                  
                    ClientCTX.Load(m_stUser);
                    ClientCTX.ExecuteQuery();
                }
                catch(Exception exc)
                {
                    m_stUser = null;
                }
            }
            return m_stUser;
        }

        public User GetSPUserIDbyName(string strName)
        {
            // Returns the User object resolved by EnsureUser, not a numeric ID. The result is null
            // for an empty name or any failure.
            if (string.IsNullOrEmpty(strName))
            {
                return null;
            }
            try
            {
                // EnsureUser resolves the login name and adds the user to the site if the user is
                // not there yet, so this call can change the site.
                User usr = ClientCTX.Web.EnsureUser(strName);
                ClientCTX.Load(usr);
                ClientCTX.ExecuteQuery();
                if (usr != null)
                {
                    return usr;
                }
            }catch(Exception exc)
            {
                return null;
            }
            return null;
        }

       

        /// <summary>
        /// Restores selected recyle bin item using sp client api.
        /// </summary>
        /// <returns><c>true</c>, if rec bin item was restored, <c>false</c> otherwise.</returns>
        public bool RestoreRecBinItem(RecycleBinItem item)
        {
            try
            {
                // The item should belong to ClientCTX, as items from LoadRecycleBin do, because
                // only requests queued on ClientCTX are sent below.
                if (item == null)
                    return false;

                item.Restore();
                ClientCTX.ExecuteQuery();
            }
            catch (Exception exc)
            {
                // Failures are passed on to the caller rather than turned into false. False is
                // returned only for a null item.
                throw exc;
            }
            return true;
        }

        /// <summary>
        /// Deletes selected recyle bin item using sp client api.
        /// </summary>
        /// <returns><c>true</c>, if rec bin item was deleted, <c>false</c> otherwise.</returns>
        public bool RemoveRecBinItem(RecycleBinItem item)
        {
            try
            {
                if (item == null)
                    return false;

                // DeleteObject removes the item from the recycle bin. The removal is queued and
                // only takes effect with the ExecuteQuery on ClientCTX that follows.
                item.DeleteObject();
                ClientCTX.ExecuteQuery();
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return true;

        }

        /// <summary>
        /// Loads the recyle bin items using sp client api.
        /// </summary>
        /// <returns>RecycleBinItemCollection containing RecBinItems with Guid, row limit by config</returns>
        private static RecycleBinItemCollection LoadRecycleBin()
        {

            try
            {
                // The number of items fetched comes from settings. A null paging argument asks for
                // the first page, and only first-stage items are returned, in default order.
                int itemCount = SettingsReader.GetRecycleBinQueryLimit();
                RecycleBinItemCollection rcItemColl = ClientCTX.Site.GetRecycleBinItems(null, itemCount, false, RecycleBinOrderBy.DefaultOrderBy, RecycleBinItemState.FirstStageRecycleBin);
                ClientCTX.Load(ClientCTX.Site);
                ClientCTX.Load(rcItemColl);
                ClientCTX.ExecuteQuery();
                return rcItemColl;
            }
            catch (Exception exc)
            {
                log.Error("Method LoadRecycleBin() failed, exception: " + exc.Message);
                // On failure the error is logged and null is returned, so callers must check for
                // null before enumerating.
                return null;
            }
        }

        /// <summary>
        /// Returns true if the upload of the given file should be skipped because the target file already exists
        /// </summary>
        /// <param name="fileInfo">Has to be a file on the hard-drive</param>
        /// <param name="strSourceFileName">Name of the source file name.</param>
        /// <param name="parentFolder">HAS to be a folder or Ducment Library. Where the file should be uploaded on the server</param>
        private static bool StopUploadTargetExists(ZlpFileInfo fileInfo, string strSourceFileName, SharePointNode parentFolder, Microsoft.SharePoint.Client.Web web)
        {
            // True means "skip this upload". Missing arguments and any exception give false, so
            // the upload then goes ahead.
            if (web == null || parentFolder == null || string.IsNullOrEmpty(strSourceFileName) || fileInfo == null)
                return false;


            try
            {
                string strServerURLToUpload = parentFolder.URL;
                if (!strServerURLToUpload.EndsWith("/"))
                    strServerURLToUpload += "/";

                // The mode is lower-cased and matched by substring, in this order: never, always,
                // onlynewer. A mode that matches none leaves both flags false, which behaves like
                // "never": an existing target is skipped.
                string strMergeMode = SettingsReader.GetUploadMergeMode().ToLower();

                bool doOverwrite = false;
                bool doMergeIfSourceIsNewer = false;

                if (strMergeMode.Contains("never"))
                {
                    doMergeIfSourceIsNewer = false;
                    doOverwrite = false;
                }
                else if (strMergeMode.Contains("always"))
                {
                    // In "always" mode without forced checkout, the upload proceeds without even
                    // looking for the target. With forced checkout, the lookup runs so the
                    // existing file can be checked out before it is overwritten.
                    if (!parentFolder.ForceCheckOut)
                        return false;

                    doOverwrite = true;
                    doMergeIfSourceIsNewer = false;
                }
                else if (strMergeMode.Contains("onlynewer"))
                {
                    doOverwrite = false;
                    doMergeIfSourceIsNewer = true;
                }

                Microsoft.SharePoint.Client.File fileToCheck;

                // The target URL is the parent URL plus the source name. For example,
                // "/sites/a/Docs" and "x.pdf" give "/sites/a/Docs/x.pdf".
                if (TryGetFileByServerRelativeUrl(web, strServerURLToUpload + strSourceFileName, out fileToCheck))
                {
                    if (!doOverwrite && !doMergeIfSourceIsNewer)
                    {
                        return true;
                    }

                    if (doOverwrite && !doMergeIfSourceIsNewer)
                    {
                        CheckOutIfNeeded(parentFolder, fileToCheck, web);
                        return false;
                    }

                    // These are fallbacks. If no Modified value is found, the target counts as
                    // modified now, so a local file written earlier is skipped.
                    string dateString = DateTime.Now.ToString();
                    DateTime targetDateTime = DateTime.Now;

                    // On Online, TimeLastModified is used directly. In every other case the
                    // Modified list field is parsed from its string form.
                    if (IsSPOnline && fileToCheck.IsPropertyAvailable("TimeLastModified"))
                    {
                        targetDateTime = fileToCheck.TimeLastModified;
                    }
                    else
                    {
                        if (fileToCheck.IsObjectPropertyInstantiated("ListItemAllFields") && fileToCheck.ListItemAllFields["Modified"] != null)
                        {
                            dateString = fileToCheck.ListItemAllFields["Modified"].ToString();
                        }
                        // The parsed string is first converted using this machine's time zone. For
                        // SharePoint Online and for on-premises servers with major version 15 or
                        // 16, that result is then replaced by a conversion using the web's
                        // regional time zone.
                        targetDateTime = DateTime.Parse(dateString).ToUniversalTime();

                        ClientContext localContext = web.Context as ClientContext;
                        bool bIsOnPrem2013 = false;
                        bool bIsOnPrem2016 = false;
                        if (!IsSPOnline && localContext != null && localContext.ServerVersion != null && localContext.ServerVersion.Major == 15)
                        {
                            bIsOnPrem2013 = true;
                        }
                        if (!IsSPOnline && localContext != null && localContext.ServerVersion != null && localContext.ServerVersion.Major == 16)
                        {
                            bIsOnPrem2016 = true;
                        }
                        // 2010 on prem time stamps in UTC, but returns datetime without timezone information
                        if (IsSPOnline || bIsOnPrem2013 || bIsOnPrem2016)
                        {
                            // LocalTimeToUTC is only queued, so clientResult.Value can be read
                            // only after this extra ExecuteQuery.
                            var clientResult = web.RegionalSettings.TimeZone.LocalTimeToUTC(DateTime.Parse(dateString));
                            web.Context.ExecuteQuery();
                            targetDateTime = clientResult.Value;
                        }
                    }

                    log.Debug(string.Format("Dates: local {0}, target {1}", FSHelper.GetLastWriteTimeUtc(fileInfo), targetDateTime));

                    // to get dates to the same accuracy, copy the dates, and clear the mills
                    var localLastWrite = FSHelper.GetLastWriteTimeUtc(fileInfo);
                    // Worked case: a local time of 10:15:30.750 becomes 10:15:30. Against a target
                    // of 10:15:30 it is not greater, so the upload is skipped.
                    localLastWrite = new DateTime(localLastWrite.Year, localLastWrite.Month, localLastWrite.Day, localLastWrite.Hour, localLastWrite.Minute, localLastWrite.Second);
                    var targetLastWrite = targetDateTime;
                    // Only a strictly newer local file is uploaded, after a checkout if the
                    // library needs one. Equal or older local files are skipped.
                    if (localLastWrite > targetLastWrite)
                    {
                        CheckOutIfNeeded(parentFolder, fileToCheck, web);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                return false;
            }
        }

        private static void CheckOutIfNeeded(SharePointNode spNode, File file, Microsoft.SharePoint.Client.Web web)
        {
            // The checkout happens only when the library forces it and the file is not already
            // checked out, and it is sent to the server at once.
            if (spNode.ForceCheckOut && file.CheckOutType == CheckOutType.None)
            {
                file.CheckOut();
                web.Context.ExecuteQuery();
            }
        }

        private static string GetStringValueFromListItem(ListItem item, string strKey)
        {
            try
            {
                // Every failure path returns "-", whether the item is missing, the key is missing,
                // the value is null or ToString throws. A numeric value of 5 yields "5".
                if ((item == null) || (item.FieldValues == null))
                {
                    return "-";
                }
                if (!item.FieldValues.ContainsKey(strKey))
                {
                    return "-";
                }
                if (item.FieldValues[strKey] == null)
                {
                    return "-";
                }
                return item.FieldValues[strKey].ToString();
            }
            catch (Exception exc)
            {
                return "-";
            }
        }

        private static string GetLookUpValue(ListItem item, string strKey)
        {
            if ((item == null) || (item.FieldValues == null))
            {
                return "-";
            }
            if (!item.FieldValues.ContainsKey(strKey))
            {
                return "-";
            }
            try
            {
                if (item.FieldValues[strKey] != null)
                {
                    // A value that is not a FieldUserValue makes the "as" cast yield null. The
                    // property access then throws, and the empty catch below turns that into "-".
                    return (item.FieldValues[strKey] as FieldUserValue).LookupValue;
                }
            }
            catch (Exception exc)
            {

            }
            return "-";
        }

        private static bool GetFilterContainsCustomField()
        {
            return SharePointSystemMapper.GetInstance().GetProjectFilterContainsCustomFields();
        }

        private static ClientContext GetClientContextBySite(string siteUrl)
        {
            // A new context is created on each call. It is passed by ref, so ReconnectClient may
            // replace the instance that is returned.
            ClientContext ctx = new ClientContext(siteUrl);
            ReconnectClient(ref ctx);
            return ctx;
        }

        /// <summary>
        /// Moves a file into the destination folder. Asks the user how to proceed if the target file already exists.
        /// </summary>
        /// <param name="sourceNode"></param>
        /// <param name="destFolder"></param>
        private static bool MoveFile(SharePointNode sourceNode, SharePointNode destFolder)
        {
            string strCurDest = "";
            // The server URL is used only as a prefix for the paths written to the action log.
            string strServerUrl = GetServerURL("");
            try
            {
                ClientContext localCTX = GetClientContextBySite(sourceNode.ParentSite);
                ResourcePath resPath = ResourcePath.FromDecodedUrl(sourceNode.URL);
                File sfItem = localCTX.Web.GetFileByServerRelativePath(resPath);
                localCTX.Load(sfItem);
                localCTX.ExecuteQuery();

                // The file keeps its name in the new folder. For example, destination
                // "/sites/a/Dest" and file "x.docx" give "/sites/a/Dest/x.docx".
                string strNewLocation = string.Format("{0}/{1}", destFolder.URL, sfItem.Name);

                // The existence check is skipped only when the user chose "do not ask again"
                // without choosing to skip. In that case every later file overwrites its target
                // silently.
                if ((m_bStDoNotAskAgainMove == false) || m_bStSkipExistingFileMove)
                {
                    ResourcePath resPathTarget = ResourcePath.FromDecodedUrl(strNewLocation);
                    File sfItemTarget = localCTX.Web.GetFileByServerRelativePath(resPathTarget);
                    bool exists = false;
                    try
                    {
                        // The target is loaded as a probe. Any exception, not just "not found", is
                        // treated as the target being absent.
                        localCTX.Load(sfItemTarget);
                        localCTX.ExecuteQuery();
                        exists = true;
                    }
                    catch (Exception exc)
                    {
                        exists = false;
                    }

                    if (exists)
                    {
                        DialogResult res = DialogResult.OK;
                        // The dialog appears only while the user has not ticked "do not ask
                        // again". In the skip state, res stays OK and the skip flag alone decides.
                        if (m_bStDoNotAskAgainMove == false)
                        {
                            DlgFileConflict dlgConflict = new DlgFileConflict(strNewLocation);
                            res = dlgConflict.ShowDialog();
                            m_bStDoNotAskAgainMove = dlgConflict.GetDoNotAskAgain();
                        }
                        if (res != DialogResult.OK || m_bStSkipExistingFileMove)
                        {
                            string strMessage = "Another file with the same name exists in the target folder.";
                            WriteActionLog(LogListEntry.Result.WARNING, strServerUrl + sourceNode.FullPath, strServerUrl + strNewLocation, "SP", "Move file", strMessage, "Move file");
                            // Cancelling together with "do not ask again" sets the skip flag.
                            // Every later conflict in the batch is then logged as a warning and
                            // skipped without a dialog.
                            if (m_bStDoNotAskAgainMove)
                            {
                                m_bStSkipExistingFileMove = true;
                            }
                            return true;
                        }
                    }
                }
                // Overwrite is passed because any conflict has either been confirmed by the user
                // or deliberately left unchecked.
                sfItem.MoveTo(strNewLocation, MoveOperations.Overwrite);
                localCTX.ExecuteQuery();
                strCurDest = strNewLocation;
                WriteActionLog(LogListEntry.Result.INFO, strServerUrl + sourceNode.FullPath, strServerUrl + strNewLocation, "SP", "Move file", "", "Move file");

            }
            catch (Exception exc)
            {
                // strCurDest is set only after the move succeeded, so a failed move logs the
                // destination folder as the target.
                if (string.IsNullOrEmpty(strCurDest))
                {
                    strCurDest = destFolder.URL;
                }
                WriteActionLog(LogListEntry.Result.ERROR, strServerUrl + sourceNode.FullPath, strServerUrl + strCurDest, "SP", "Move File", exc.Message, "Move File");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves the given folder into the destination folder.
        /// </summary>
        /// <param name="sourceFolder">Source folder.</param>
        /// <param name="destFolder">Destination folder.</param>
        private static bool MoveFolder(SharePointNode sourceFolder, SharePointNode destFolder)
        {
            string strServerUrl = GetServerURL("");
            try
            {
                ClientContext localCTX = GetClientContextBySite(sourceFolder.ParentSite);                
                Folder sfItem = GetSharePointFolder(sourceFolder.URL, localCTX.Web);
                localCTX.Load(sfItem);
                localCTX.ExecuteQuery();
                // Folders are moved without any conflict check or prompt. A failure is logged
                // against the destination folder's FullPath.
                string strNewLocation = string.Format("{0}/{1}", destFolder.URL, sfItem.Name);
                sfItem.MoveTo(strNewLocation);
                localCTX.ExecuteQuery();

                WriteActionLog(LogListEntry.Result.INFO, strServerUrl + sourceFolder.FullPath, strServerUrl + strNewLocation, "SP", "Move folder", "", "Move folder");
            }
            catch (Exception exc)
            {
                WriteActionLog(LogListEntry.Result.ERROR, strServerUrl + sourceFolder.FullPath, strServerUrl + destFolder.FullPath, "SP", "Move Folder", exc.Message, "Move Folder");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Get a sharepoint file from a web by a given server relative url
        /// </summary>
        /// <param name="urlPath"></param>
        /// <param name="web"></param>
        /// <returns></returns>
        static private File GetSharePointFile(string urlPath, Web web)
        {
            if (web == null)
            {
                return null;
            }           
            // Online uses the path-based API, which takes decoded URLs and so handles names
            // containing "%" or "#". Other projects use the URL-based call. A null web gives null.
            if (IsSPOnline)
            {
                return web.GetFileByServerRelativePath(ResourcePath.FromDecodedUrl(urlPath));
            }
            else
            {
                return web.GetFileByServerRelativeUrl(urlPath);
            }
        }

        /// <summary>
        /// Get a sharepoint folder from a web by a given server relative url
        /// </summary>
        /// <param name="urlPath"></param>
        /// <param name="web"></param>
        /// <returns></returns>
        static private Folder GetSharePointFolder(string urlPath, Web web)
        {
            if (web == null)
            {
                return null;
            }

            if (IsSPOnline)
            {
                return web.GetFolderByServerRelativePath(ResourcePath.FromDecodedUrl(urlPath));
            }
            else
            {
                return web.GetFolderByServerRelativeUrl(urlPath);
            }
        }

        /// <summary>
        /// Try to get a file from a web by using a server relative url
        /// </summary>
        /// <param name="web"></param>
        /// <param name="serverRelativeUrl"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        static private bool TryGetFileByServerRelativeUrl(Web web, string serverRelativeUrl, out File file)
        {
            // Only a ServerException, such as a missing file, yields false. Other exceptions reach
            // the caller.
            ClientRuntimeContext context = web.Context;
            try
            {
                file = GetSharePointFile(serverRelativeUrl, web);
                context.Load(file);
                if (!IsSPOnline)
                {
                    // On-premises also loads the list item so that StopUploadTargetExists can read
                    // its Modified field.
                    context.Load(file.ListItemAllFields);
                }
                context.ExecuteQuery();
                return true;
            }
            catch (ServerException)
            {
                file = null;
                return false;
            }
        }
        #endregion
    }
}
