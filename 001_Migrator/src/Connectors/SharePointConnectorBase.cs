/*
 * Reads document libraries, files and folders of a SharePoint site through the client object
 * model, turns them into SharePointNode objects, and also recycles or creates folders, files and
 * libraries there. GetLibraries builds library nodes whose ParentSite and ID later select the site
 * context and the list. The document and folder readers pass the library's ID down as ParentDWSId,
 * so a folder node built here can find its library again. Documents are read either folder by
 * folder through GetDocuments, which sleeps and retries when the server throttles, or through
 * paged CAML queries in GetDocumentsByCaml, while GetSubFoldersByCaml reads one folder level at a
 * time. The delete and create methods queue their operation on a context for the node's site and
 * send it with one query.
 */
using System;
using System.Linq;
using Microsoft.SharePoint.Client;
using Migrator.Common.Extensions;

namespace Migrator.Connectors
{
    public partial class SharePointConnector : AbstractConnector
    {
        /// <summary>
        /// Returns one node per visible document library of the site behind the given context,
        /// skipping lists of any other base type. All list properties read below, including the
        /// root folder, are requested in a single LoadQuery and fetched by one round trip, so the
        /// loop reads only loaded values and sends no further requests.
        /// </summary>
        private static System.Collections.Generic.List<SharePointNode> GetLibraries(Microsoft.SharePoint.Client.ClientContext localSiteCTX)
        {
            System.Collections.Generic.List<SharePointNode> nodes =
                new System.Collections.Generic.List<SharePointNode>() { };

            log.Debug("Get Libraries of the site: " + localSiteCTX.Url);

            Microsoft.SharePoint.Client.ClientContext cc = localSiteCTX;

            // The Include projection limits loading to the properties used in the loop, and the
            // Where clause removes hidden lists within the same query; reading any other list
            // property below would throw because it was never loaded.
            System.Collections.Generic.IEnumerable<Microsoft.SharePoint.Client.List> lists =
                cc.LoadQuery(localSiteCTX.Web.Lists.Include(
                   list => list.Id,
                   list => list.Title,
                   list => list.RootFolder,
                   list => list.BaseType,
                   list => list.ItemCount,
                   list => list.EnableMinorVersions,
                   list => list.EnableVersioning,
                   list => list.ForceCheckout,
                   list => list.LastItemModifiedDate,
                   list => list.ContentTypesEnabled,
                   list => list.ParentWebUrl)
                   .Where(l => l.Hidden == false));

            // Nothing has been fetched before this call; LoadQuery only queued the request, and
            // lists is filled when this query returns.
            cc.ExecuteQueryWithRetry(3, 60000, "GetLibraries", throwException: true);

            foreach (Microsoft.SharePoint.Client.List list in lists)
            {
                // BaseType is compared by its name, so only lists whose base type is
                // DocumentLibrary become nodes; generic lists, surveys, discussion boards and the
                // rest reach continue.
                if (list.BaseType.ToString() != "DocumentLibrary")
                {
                    continue;
                }
                Microsoft.SharePoint.Client.Folder rootFolder = list.RootFolder;
                SharePointNode node = new SharePointNode(rootFolder.ServerRelativeUrl, list.ParentWebUrl, list.Title);
                // NumChildNodes counts only the entries directly in the root folder, while
                // NumItemsInLibrary takes the list's total, which includes items inside
                // subfolders: with 3 files at the top and one folder holding 10 files, the root
                // folder reports 4 and the list 14.
                node.NumChildNodes = rootFolder.ItemCount;
                node.NumItemsInLibrary = list.ItemCount;
                // ParentSite keeps the context URL; the document readers and the delete and create
                // methods hand it to GetClientContextBySite to reach this site again.
                node.ParentSite = localSiteCTX.Url;
                node.IsLibrary = true;
                node.ContentTypesEnabled = list.ContentTypesEnabled;
                // ID keeps the list GUID, which later calls pass to Lists.GetById and which
                // documents and folders directly under the library receive as ParentDWSId.
                node.ID = list.Id;
                node.EnableVersioning = list.EnableVersioning;
                node.AllowMinorVersions = list.EnableMinorVersions;
                node.ForceCheckOut = list.ForceCheckout;

                // LastItemModifiedDate is checked before use because reading a property that did
                // not come back would throw; when it is missing, ModDate is not set here.
                if (list.IsPropertyAvailable("LastItemModifiedDate"))
                {
                    System.DateTime moddate = list.LastItemModifiedDate;
                    node.ModDate = list.LastItemModifiedDate.ToString();
                }

                node.FullPath = rootFolder.ServerRelativeUrl;

                nodes.Add(node);
            }

            return nodes;
        }

        #region Get documents

        /// <summary>
        /// Lists the files of a folder or library without copying every list item field; the
        /// three-argument overload does the work.
        /// </summary>
        public static System.Collections.Generic.List<SharePointNode> GetDocuments(SharePointNode spCurrentNode, 
            bool bAllVersions)
        {
            return GetDocuments(spCurrentNode, bAllVersions, false);
        }

        /// <summary>
        /// Wraps GetDocumentsInternal with throttling handling: a WebException whose HTTP status is
        /// 429 or 503 makes the thread sleep and try again, while any other error ends the loop. A
        /// failure and an empty folder therefore both give an empty list. Nodes that are neither
        /// folder nor library give an empty list without any request.
        /// </summary>
        public static System.Collections.Generic.List<SharePointNode> GetDocuments(SharePointNode spCurrentNode, 
            bool bAllVersions, bool bGetAllFields)
        {
            if (!spCurrentNode.IsFolder && !spCurrentNode.IsLibrary)
            {
                return new System.Collections.Generic.List<SharePointNode>();
            }
            Microsoft.SharePoint.Client.ClientContext localCTX = GetClientContextBySite(spCurrentNode.ParentSite);

            
                        // retryCount grows only on attempts that follow a throttled one, so under
                        // continuous throttling the loop makes four calls, the first and three
                        // retries, each followed by a sleep; after the fourth sleep retryCount is
                        // 3, the loop ends and the empty list is returned.
                        int retryCount = 0;
            const int maxRetries = 3;
                        
                        // backoffTime doubles after every throttled attempt and is used only when
                        // Retry-After is missing or not an integer, so without the header the four
                        // sleeps last 60, 120, 240 and 480 seconds.
                        int backoffTime = 60; // Initial backoff time in seconds
            // Recomputed on every throttled attempt before it is used, so its starting value is
            // never slept on by itself.
            int sleepDurationSecs = 60; // Default sleep duration if header is missing
            bool wasThrottled = false;

            // currentList is assigned only right before a return, so when the loop ends by break
            // or by running out of retries this is still the empty list created here.
            System.Collections.Generic.List<SharePointNode> currentList = new System.Collections.Generic.List<SharePointNode>();

            while (retryCount < maxRetries)
            {
                try
                {
                    // Both branches run the same query and return at once on success; the
                    // throttled branch first counts the attempt as a retry and clears the flag.
                    if (!wasThrottled)
                    {
                        currentList = GetDocumentsInternal(localCTX, spCurrentNode, bAllVersions, bGetAllFields);
                        return currentList;
                    }
                    else // Previous try was throttled
                    {
                        retryCount++;
                        currentList = GetDocumentsInternal(localCTX, spCurrentNode, bAllVersions, bGetAllFields);
                        wasThrottled = false;
                        return currentList;
                    }
                }
                                catch (System.Net.WebException webEx)
                {
                    // The response is cast to HttpWebResponse to read the status code and the
                    // Retry-After header.
                    var response = webEx.Response as System.Net.HttpWebResponse;
                    if (response != null)
                    {
                        // Check for throttling/service unavailable
                        if (response.StatusCode == (System.Net.HttpStatusCode)429 || 
                            response.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                        {
                            wasThrottled = true; 
                                                        // Retry-After is read as whole seconds: "30" sleeps
                                                        // 30 seconds, "1200" is cut to 600 by the cap below,
                                                        // and a value TryParse rejects uses the current
                                                        // backoffTime.
                                                        string retryAfterHeader = response.GetResponseHeader("Retry-After");
                            if (!string.IsNullOrEmpty(retryAfterHeader))
                            {
                                if (!int.TryParse(retryAfterHeader, out sleepDurationSecs))
                                {
                                    sleepDurationSecs = backoffTime; // Fallback to backoffTime if parsing fails
                                }
                            }
                            else
                            {
                                sleepDurationSecs = backoffTime; // Default to current backoff if no header
                            }
                            if (sleepDurationSecs > 600) sleepDurationSecs = 600; // Max 10 min sleep per retry

                            // Sleep blocks the calling thread for the whole wait, up to 600
                            // seconds per attempt, and the log line is written only after it.
                            System.Threading.Thread.Sleep(sleepDurationSecs * 1000); // Convert to ms
                            backoffTime = backoffTime * 2; // Prepare for next potential exponential backoff component
                            log.DebugFormat("GetDocuments, exception: {0}, retry after {1} seconds.", webEx.Message, sleepDurationSecs);
                            // The loop will continue, respecting the maxRetries limit.
                        }
                        else
                        {
                            // Not a throttling error, break and return empty list
                            break;
                        }
                    }
                    else
                    {
                        // Not an HttpWebResponse related error, break and return empty list
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    // Any error that is not a WebException is logged at debug level only and ends
                    // the loop with the empty list.
                    log.DebugFormat("GetDocuments(), exception: {0}", ex.Message);
                    break; // For any other exception, break and return empty list
                }
            }
            return currentList;
        }

        /// <summary>
        /// Lists the files directly in the folder or library of the node. Errors from the queries
        /// are not caught here; GetDocuments retries on throttling. With bAllVersions and the
        /// download-all-versions setting, a versioned document is replaced by its version nodes.
        /// </summary>
        private static System.Collections.Generic.List<SharePointNode> GetDocumentsInternal(Microsoft.SharePoint.Client.ClientContext ctx, SharePointNode spCurrentNode,
            bool bAllVersions, bool bGetAllFields)
        {
            System.Collections.Generic.List<SharePointNode> docs = new System.Collections.Generic.List<SharePointNode>();

            // The folder's Files collection costs one round trip and the list items of all files a
            // second, batched one, rather than one request per file.
            Microsoft.SharePoint.Client.Folder folder = GetSharePointFolder(spCurrentNode.URL, ctx.Web);
            Microsoft.SharePoint.Client.FileCollection files = folder.Files;
            ctx.Load(files);
            ctx.ExecuteQuery();
            foreach (Microsoft.SharePoint.Client.File file in files)
            {
                // Each file's ListItemAllFields is queued here and fetched together by the next
                // ExecuteQuery; the fields read below come from these items.
                ctx.Load(file.ListItemAllFields);
            }
            ctx.ExecuteQuery();

            foreach (Microsoft.SharePoint.Client.File file in files)
            {
                Microsoft.SharePoint.Client.ListItem item = file.ListItemAllFields;
                SharePointNode doc = new SharePointNode(file.ServerRelativeUrl, spCurrentNode.URL, file.Name);
                doc.IsDocument = true;
                doc.ParentSite = spCurrentNode.ParentSite;
                // All field values are copied when the caller asks for them or when
                // GetFilterContainsCustomField returns true.
                if (bGetAllFields || GetFilterContainsCustomField())
                    doc.SpNodeFieldValues = item.FieldValues;

                doc.Title = GetStringValueFromListItem(item, "Title");
                doc.FileType = GetStringValueFromListItem(item, "File_x0020_Type");
                doc.FileName = file.Name;
                // A Title of "-" is replaced by the file name before Name copies it: Title "-"
                // with file name "a.docx" gives Name "a.docx".
                if (doc.Title == "-")
                    doc.Title = doc.FileName;
                doc.Name = doc.Title;
                doc.ModDate = GetStringValueFromListItem(item, "Modified");
                doc.CreatedDateListItem = GetStringValueFromListItem(item, "Created");
                // Here CreatedDate always repeats the list item's Created value, whereas
                // GetDocumentsByCaml prefers TimeCreated when that was loaded.
                doc.CreatedDate = doc.CreatedDateListItem;
                // ModDateUtc is filled only on SharePoint Online and only if TimeLastModified came
                // back with the Files load.
                if (IsSPOnline && file.IsPropertyAvailable("TimeLastModified"))
                {
                    doc.ModDateUtc = file.TimeLastModified.ToString();
                }
                doc.Author = GetLookUpValue(item, "Author");
                doc.Editor = GetLookUpValue(item, "Editor");
                doc.CheckedOutByUser = GetLookUpValue(item, "CheckoutUser");
                doc.Size = file.Length;
                doc.VersionLabel = file.UIVersionLabel;
                doc.FullPath = file.ServerRelativeUrl;
                // Version numbers, checkout state and publish level come from the File object
                // loaded with the Files collection, not from the list item.
                doc.MINOR = file.MinorVersion;
                doc.MAJOR = file.MajorVersion;
                doc.IsReserved = (file.CheckOutType != Microsoft.SharePoint.Client.CheckOutType.None);
                doc.Published = (file.Level == Microsoft.SharePoint.Client.FileLevel.Published);

                // As in GetDocumentsByCaml, a folder passes on its ParentDWSId and a library its
                // own ID.
                if (spCurrentNode.IsFolder)
                {
                    doc.ParentDWSId = spCurrentNode.ParentDWSId;
                }
                else if (spCurrentNode.IsLibrary)
                {
                    doc.ParentDWSId = spCurrentNode.ID;
                }

                doc.EnableVersioning = spCurrentNode.EnableVersioning;
                doc.AllowMinorVersions = spCurrentNode.AllowMinorVersions;
                doc.ForceCheckOut = spCurrentNode.ForceCheckOut;
                doc.ContentTypesEnabled = spCurrentNode.ContentTypesEnabled;

                // Versions are expanded only when the caller asks for them, the library has
                // versioning on and the download-all-versions setting is on; otherwise only the
                // current document is added.
                if (bAllVersions && doc.EnableVersioning && Migrator.Settings.SettingsReader.GetDownloadAllVersions())
                {
                    docs.AddRange(GetVersions(ref doc, false));
                }
                else
                {
                    docs.Add(doc);
                }
            }

            return docs;
        }

        /// <summary>
        /// Uses the CAML path with only the standard fields and the Transfer query type, through
        /// the two-argument overload.
        /// </summary>
        public static System.Collections.Generic.List<SharePointNode> GetDocumentsByCaml(SharePointNode spCurrentNode)
        {
            return GetDocumentsByCaml(spCurrentNode, false);
        }
        
        /// <summary>
        /// Get documents by CAML
        /// </summary>
        public static System.Collections.Generic.List<SharePointNode> GetDocumentsByCaml(SharePointNode spCurrentNode, bool bGetAllFields)
        {
            return GetDocumentsByCaml(spCurrentNode, bGetAllFields, Common.Extensions.QueryTypes.QueryType.Transfer);
        }

        /// <summary>
        /// Finds the list that holds the node: a library is its own list, and a folder reaches its
        /// library through ParentDWSId, which the readers here set to the library's ID. Anything
        /// other than a library or folder gives an empty list without a request.
        /// </summary>
        public static System.Collections.Generic.List<SharePointNode> GetDocumentsByCaml(SharePointNode spCurrentNode, bool bGetAllFields, Common.Extensions.QueryTypes.QueryType queryType)
        {
            System.Collections.Generic.List<SharePointNode> docs = new System.Collections.Generic.List<SharePointNode>();
            if (!spCurrentNode.IsLibrary && !spCurrentNode.IsFolder)
            {
                return docs;
            }

            Microsoft.SharePoint.Client.ClientContext localCTX = GetClientContextBySite(spCurrentNode.ParentSite);

            Microsoft.SharePoint.Client.List list = null;
            if (spCurrentNode.IsLibrary)
            {
                list = localCTX.Web.Lists.GetById(spCurrentNode.ID);
            }
            else
            {
                list = localCTX.Web.Lists.GetById(spCurrentNode.ParentDWSId);
            }
            if (list == null)
            {
                return docs;
            }

            return GetDocumentsByCaml(localCTX, list, spCurrentNode, bGetAllFields, queryType);
        }

        /// <summary>
        /// Query document list by CAML
        /// </summary>
        private static System.Collections.Generic.List<SharePointNode> GetDocumentsByCaml(Microsoft.SharePoint.Client.ClientContext localCTX, Microsoft.SharePoint.Client.List list, SharePointNode spCurrentNode, 
            bool bGetAllFields, Common.Extensions.QueryTypes.QueryType queryType, Microsoft.SharePoint.Client.ListItemCollectionPosition position = null)
        {
            // Reads one page of files under the node's folder, builds a document node for each
            // item and then appends the following pages; position is null for the first page and
            // carries the server's paging token afterward.
            System.Collections.Generic.List<SharePointNode> docs = new System.Collections.Generic.List<SharePointNode>();
            try
            {
                // Without AbstractConnector.m_callback only View queries run; Transfer and Preview
                // queries get an empty list at once.
                if (AbstractConnector.m_callback == null && queryType != Common.Extensions.QueryTypes.QueryType.View)
                    return docs;
                
                Microsoft.SharePoint.Client.CamlQuery queryItems = new Microsoft.SharePoint.Client.CamlQuery();
                queryItems.AllowIncrementalResults = true;
                // A page holds up to 750 rows, or 500 for Preview queries; RowLimit sets the page
                // size that ListItemCollectionPosition paging steps through.
                int iRowLimit = 750;
                if (queryType == Common.Extensions.QueryTypes.QueryType.Preview)
                    iRowLimit = 500;
                // Scope='Recursive' returns files from every subfolder of the start folder in one
                // result, and FSObjType 0 keeps file items and drops folders.
                queryItems.ViewXml = string.Format("<View Scope='Recursive'><Query>\r\n                                         <Where><Eq><FieldRef Name='FSObjType' /><Value Type='Integer'>0</Value></Eq></Where></Query><RowLimit>{0}</RowLimit></View>", iRowLimit);
                // For a folder whose IsOwnThresholdCase is true the Scope attribute is left out,
                // so only files directly inside that folder are returned.
                if (spCurrentNode.IsFolder && spCurrentNode.IsOwnThresholdCase())
                {
                    queryItems.ViewXml = string.Format("<View><Query><Where><Eq><FieldRef Name='FSObjType'/><Value Type='Integer'>0</Value></Eq></Where></Query><RowLimit>{0}</RowLimit></View>", iRowLimit);
                }

                queryItems.ListItemCollectionPosition = position;

                // SharePoint Online gets the start folder as a decoded ResourcePath, other servers
                // as a plain server-relative URL string.
                if (IsSPOnline)
                {
                    queryItems.FolderServerRelativePath = Microsoft.SharePoint.Client.ResourcePath.FromDecodedUrl(spCurrentNode.URL);
                }
                else // NOT Online
                {
                    queryItems.FolderServerRelativeUrl = spCurrentNode.URL;
                }

                Microsoft.SharePoint.Client.ListItemCollection items = list.GetItems(queryItems);
                // The items are loaded through the LoadSelectedProps extension, which receives the
                // query type; nothing is sent until the next line.
                localCTX.LoadSelectedProps(items, queryType);
                localCTX.ExecuteQueryWithRetry(3, 60000, "GetDocumentsByCaml", throwException: true);

                foreach (Microsoft.SharePoint.Client.ListItem item in items)
                {
                    SharePointNode doc = new SharePointNode();
                    doc.IsDocument = true;
                    doc.ParentSite = spCurrentNode.ParentSite;
                    // Field values are copied when the caller asks for all fields or, failing
                    // that, when GetFilterContainsCustomField returns true; at most one of the two
                    // copies runs.
                    if (bGetAllFields) // retrieve all fields
                        doc.SpNodeFieldValues = item.FieldValues;
                    if (!bGetAllFields && GetFilterContainsCustomField()) // retrieve all fields
                        doc.SpNodeFieldValues = item.FieldValues;

                    doc.Title = GetStringValueFromListItem(item, "Title");
                    doc.FileType = GetStringValueFromListItem(item, "File_x0020_Type");
                    doc.FileName = GetStringValueFromListItem(item, "FileLeafRef");
                    // URL comes from the FileRef field and FileName from FileLeafRef; FileName is
                    // taken again from the file's URL further down when the File object exists.
                    doc.URL = GetStringValueFromListItem(item, "FileRef");
                    
                    if (doc.Title == "-" && !string.IsNullOrEmpty(doc.FileName))
                        doc.Title = doc.FileName;
                    doc.Name = doc.Title;
                    doc.ModDate = GetStringValueFromListItem(item, "Modified");
                    doc.CreatedDateListItem = GetStringValueFromListItem(item, "Created");
                    //because of some properties can not be received from CSOM if use GetItems, 
                    //e.g. TimeLastModified : Gets a value that specifies the CLR local time when the file was last modified. 
                    //set the ModifiedDateUTC only for SPOnline
                    if (IsSPOnline && item.File != null && item.File.IsPropertyAvailable("TimeLastModified"))
                    {
                        doc.ModDateUtc = item.File.TimeLastModified.ToString();
                    }
                    doc.Author = GetLookUpValue(item, "Author");
                    doc.Editor = GetLookUpValue(item, "Editor");
                    doc.CheckedOutByUser = GetLookUpValue(item, "CheckoutUser");
                    // Size is taken from File_x0020_Size only when that field was returned; a
                    // value that does not convert to a long is ignored and Size is not set.
                    if (item.FieldValues.Keys.Contains("File_x0020_Size"))
                    {
                        try
                        {
                            doc.Size = Convert.ToInt64(item.FieldValues["File_x0020_Size"].ToString());
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    // VersionLabel comes from the _UIVersionString field, as this path reads no
                    // version label from the File object.
                    doc.VersionLabel = GetStringValueFromListItem(item, "_UIVersionString");

                    // TimeCreated is used only when IsPropertyAvailable reports it; otherwise
                    // CreatedDate falls back to the Created value read above.
                    if (item.IsPropertyAvailable("TimeCreated"))
                    {
                        doc.CreatedDate = item.FieldValues["TimeCreated"].ToString();
                    }
                    else
                    {
                        //Issue for __ChangePassword.aspx file under Forms library site root
                        doc.CreatedDate = doc.CreatedDateListItem;
                    }

                    //file is null in some situations e.g. a file from a non indexed library -> __agsItemForm.aspx
                    if (item.File.ServerObjectIsNull != null && !item.File.ServerObjectIsNull.Value)
                    {
                        // When the server returned a File object, path, version numbers, checkout
                        // and publish state come from it, and FileName is worked out again from
                        // its URL.
                        doc.FullPath = item.File.ServerRelativeUrl;
                        doc.MINOR = item.File.MinorVersion;
                        doc.MAJOR = item.File.MajorVersion;
                        doc.FileName = Common.FSHelper.GetFileNameSafe(item.File.ServerRelativeUrl);
                        doc.IsReserved = (item.File.CheckOutType != Microsoft.SharePoint.Client.CheckOutType.None);
                        doc.Published = (item.File.Level == Microsoft.SharePoint.Client.FileLevel.Published);
                    }
                    else if (doc.Size == 0 && doc.FileType == "-")
                    {
                        // An item without a File object whose size is 0 and whose type reads as
                        // "-" is skipped; other items without one are still added, with FullPath,
                        // versions and checkout state not set.
                        continue;
                    }

                    // As in GetDocumentsInternal, each document gets the library ID, whether the
                    // start node is the library itself or one of its folders.
                    if (spCurrentNode.IsFolder)
                    {
                        doc.ParentDWSId = spCurrentNode.ParentDWSId;
                    }
                    else if (spCurrentNode.IsLibrary)
                    {
                        doc.ParentDWSId = spCurrentNode.ID;
                    }

                    // Versioning, checkout and content type flags are taken from the start node
                    // rather than read per item.
                    doc.EnableVersioning = spCurrentNode.EnableVersioning;
                    doc.AllowMinorVersions = spCurrentNode.AllowMinorVersions;
                    doc.ForceCheckOut = spCurrentNode.ForceCheckOut;
                    doc.ContentTypesEnabled = spCurrentNode.ContentTypesEnabled;
                    docs.Add(doc);
                }

                if (items.ListItemCollectionPosition != null)
                {
                    // Each page is fetched by a recursive call, so the stack depth grows with the
                    // page count. For example, 7,500 documents at 750 rows make 10 nested calls.
                    // If a later page throws, that call logs the error and passes it on to the
                    // caller.
                    docs.AddRange(GetDocumentsByCaml(localCTX, list, spCurrentNode, bGetAllFields, queryType, items.ListItemCollectionPosition));
                }
            }
            catch (System.Exception ex)
            {
                log.DebugFormat("GetDocumentsByCaml, exception: {0}", ex.Message);
                // The exception is rethrown after logging, so unlike GetSubFoldersByCaml this
                // returns no partial list; pages read before the failure are dropped and the
                // caller sees the error.
                throw;
            }
            return docs;
        }

        /// <summary>
        /// Lists the folders directly under a library or folder, finding the list as
        /// GetDocumentsByCaml does: by the node's ID for a library, by ParentDWSId for a folder.
        /// </summary>
        public static System.Collections.Generic.List<SharePointNode> GetSubFoldersByCaml(SharePointNode spCurrentNode)
        {
            System.Collections.Generic.List<SharePointNode> docs = new System.Collections.Generic.List<SharePointNode>();
            if (!spCurrentNode.IsLibrary && !spCurrentNode.IsFolder)
            {
                return docs;
            }

            Microsoft.SharePoint.Client.ClientContext localCTX = GetClientContextBySite(spCurrentNode.ParentSite);

            Microsoft.SharePoint.Client.List list = null;
            if (spCurrentNode.IsLibrary)
            {
                list = localCTX.Web.Lists.GetById(spCurrentNode.ID);
            }
            else
            {
                list = localCTX.Web.Lists.GetById(spCurrentNode.ParentDWSId);
            }
            if (list == null)
            {
                return docs;
            }

            return GetSubFoldersByCaml(localCTX, list, spCurrentNode);
        }

        /// <summary>
        /// Query the folders directly below the node by CAML, page by page. On an error the folders
        /// read so far are returned.
        /// </summary>
        private static System.Collections.Generic.List<SharePointNode> GetSubFoldersByCaml(Microsoft.SharePoint.Client.ClientContext localCTX, Microsoft.SharePoint.Client.List list, SharePointNode spCurrentNode)
        {
            System.Collections.Generic.List<SharePointNode> folders = new System.Collections.Generic.List<SharePointNode>();
            try
            {
                Microsoft.SharePoint.Client.CamlQuery queryItems = new Microsoft.SharePoint.Client.CamlQuery();
                // FSObjType 1 keeps folder items; without Scope only the direct children are returned.
                queryItems.ViewXml = "<View><Query><Where><Eq><FieldRef Name='FSObjType'/><Value Type='Integer'>1</Value></Eq></Where></Query><RowLimit>750</RowLimit></View>";
                if (IsSPOnline)
                {
                    queryItems.FolderServerRelativePath = Microsoft.SharePoint.Client.ResourcePath.FromDecodedUrl(spCurrentNode.URL);
                }
                else
                {
                    queryItems.FolderServerRelativeUrl = spCurrentNode.URL;
                }

                // Each pass sends one request for up to 750 folders and stores the returned
                // ListItemCollectionPosition in the query; the loop stops when no position comes
                // back, so 1,600 folders take three requests.
                do
                {
                    Microsoft.SharePoint.Client.ListItemCollection items = list.GetItems(queryItems);
                    // Only the paging position and each item's Folder are loaded; the name, URL,
                    // ItemCount and, when present, TimeLastModified are read from that included
                    // Folder.
                    localCTX.Load(items, c => c.ListItemCollectionPosition, c => c.Include(i => i.Folder));
                    localCTX.ExecuteQueryWithRetry(3, 60000, "GetSubFoldersByCaml", throwException: true);

                    foreach (Microsoft.SharePoint.Client.ListItem item in items)
                    {
                        Microsoft.SharePoint.Client.Folder fl = item.Folder;
                        SharePointNode spn = new SharePointNode(fl.ServerRelativeUrl, spCurrentNode.URL, fl.Name);
                        // NumChildNodes is the folder's own direct item count, whereas
                        // NumItemsInLibrary is copied unchanged from the start node, so every
                        // folder carries the total of its library.
                        spn.NumChildNodes = fl.ItemCount;
                        spn.NumItemsInLibrary = spCurrentNode.NumItemsInLibrary;
                        spn.ParentSite = spCurrentNode.ParentSite;
                        // A library passes its own ID, a folder its ParentDWSId.
                        spn.ParentDWSId = spCurrentNode.IsLibrary ? spCurrentNode.ID : spCurrentNode.ParentDWSId;
                        spn.EnableVersioning = spCurrentNode.EnableVersioning;
                        spn.ContentTypesEnabled = spCurrentNode.ContentTypesEnabled;
                        spn.AllowMinorVersions = spCurrentNode.AllowMinorVersions;
                        spn.ForceCheckOut = spCurrentNode.ForceCheckOut;
                        spn.IsFolder = true;
                        spn.FullPath = fl.ServerRelativeUrl;
                        // ModDate starts as "-" and is replaced only when TimeLastModified was
                        // loaded with the folder.
                        spn.ModDate = "-";
                        if (fl.IsPropertyAvailable("TimeLastModified"))
                        {
                            spn.ModDate = fl.TimeLastModified.ToString();
                        }
                        folders.Add(spn);
                    }

                    queryItems.ListItemCollectionPosition = items.ListItemCollectionPosition;
                } while (queryItems.ListItemCollectionPosition != null);
            }
            catch (System.Exception ex)
            {
                // Logged at debug level only and not rethrown; a failure on the first page gives
                // an empty list.
                log.DebugFormat("GetSubFoldersByCaml, exception: {0}", ex.Message);
            }
            return folders;
        }
        #endregion

        /// <summary>
        /// Recycles a node through the matching method, checked in the order folder, library,
        /// document. Null gives false, and a node with none of the three flags gives true without
        /// any request. The results of the delete methods are not used; any exception is shown in
        /// an error message box and turns into false.
        /// </summary>
        public static bool DeleteObject(SharePointNode spNode)
        {
            if (spNode == null)
            {
                return false;
            }
            try
            {
                if (spNode.IsFolder)
                {
                    DeleteFolder(spNode);
                }
                else if (spNode.IsLibrary)
                {
                    DeleteDWS(spNode);
                }
                else if (spNode.IsDocument)
                {
                    DeleteFile(spNode);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The object cannot be deleted due to the reason:\n\n{0}", (object)ex.Message), "", 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves the library with the node's ID to the site's recycle bin; Recycle is only queued
        /// until ExecuteQuery sends it, errors reach the caller, and the context is disposed when
        /// the using block ends.
        /// </summary>
        public static bool DeleteDWS(SharePointNode spNode)
        {
            if (!spNode.IsLibrary)
            {
                return false;
            }

            using (Microsoft.SharePoint.Client.ClientContext localCTX = GetClientContextBySite(spNode.ParentSite))
            {
                Microsoft.SharePoint.Client.Web w = localCTX.Web;
                Microsoft.SharePoint.Client.List list = w.Lists.GetById(spNode.ID);
                list.Recycle();
                localCTX.ExecuteQuery();
            }

            return true;
        }

        /// <summary>
        /// Recycles the folder at the node's URL, found through GetSharePointFolder; any error from
        /// ExecuteQuery reaches the caller.
        /// </summary>
        public static bool DeleteFolder(SharePointNode spNode)
        {
            if (!spNode.IsFolder)
            {
                return false;
            }
            using (Microsoft.SharePoint.Client.ClientContext localCTX = GetClientContextBySite(spNode.ParentSite))
            {
                Microsoft.SharePoint.Client.Web w = localCTX.Web;
                Microsoft.SharePoint.Client.Folder folder = GetSharePointFolder(spNode.URL, w);
                folder.Recycle();
                localCTX.ExecuteQuery();
            }

            return true;
        }

        /// <summary>
        /// Recycles the file at the node's URL, found through GetSharePointFile; any error from
        /// ExecuteQuery reaches the caller.
        /// </summary>
        public static bool DeleteFile(SharePointNode spNode)
        {
            if (!spNode.IsDocument)
            {
                return false;
            }
            using (Microsoft.SharePoint.Client.ClientContext localCTX = GetClientContextBySite(spNode.ParentSite))
            {
                Microsoft.SharePoint.Client.Web w = localCTX.Web;
                Microsoft.SharePoint.Client.File file = GetSharePointFile(spNode.URL, w);
                file.Recycle();
                localCTX.ExecuteQuery();
            }
            return true;
        }

        /// <summary>
        /// Creates strFolderName under a library's root folder or under a folder node. Every step
        /// is queued and sent in one request at the end, and true is returned only after that
        /// request finishes without throwing.
        /// </summary>
        public static bool CreateFolder(SharePointNode spNode, string strFolderName)
        {
            if (!spNode.IsLibrary && !spNode.IsFolder)
            {
                return false;
            }

            Microsoft.SharePoint.Client.ClientContext localCTX = GetClientContextBySite(spNode.ParentSite);

            if (spNode.IsLibrary)
            {
                Microsoft.SharePoint.Client.List list = localCTX.Web.Lists.GetById(spNode.ID);
                Microsoft.SharePoint.Client.Folder rootFolder = list.RootFolder;
                localCTX.Load(list.RootFolder);
                // On SharePoint Online the name is passed as a decoded ResourcePath to
                // AddSubFolderUsingPath; elsewhere the bare name is added to the root folder's
                // Folders collection.
                if (IsSPOnline)
                {
                    rootFolder.AddSubFolderUsingPath(Microsoft.SharePoint.Client.ResourcePath.FromDecodedUrl(strFolderName));
                }
                else
                {
                    localCTX.Load(rootFolder.Folders);
                    rootFolder.Folders.Add(strFolderName);
                } 
            }
            else if (spNode.IsFolder)
            {
                Microsoft.SharePoint.Client.Folder childfolder = GetSharePointFolder(spNode.URL, localCTX.Web);
                localCTX.Load(childfolder);

                if (IsSPOnline)
                {
                    childfolder.AddSubFolderUsingPath(Microsoft.SharePoint.Client.ResourcePath.FromDecodedUrl(strFolderName));
                }
                else
                {
                    localCTX.Load(childfolder.Folders);
                    // On servers other than SharePoint Online the new folder is given by the
                    // parent's URL plus the name: node URL "/sites/a/Docs/Sub" and name "New" give
                    // "/sites/a/Docs/Sub/New".
                    childfolder.Folders.Add(spNode.URL + "/" + strFolderName);
                }
            }

            // Nothing has been sent before this call; the folder creation and the loads queued
            // above go to the server together.
            localCTX.ExecuteQueryWithRetry(3, 60000, "CreateFolder", throwException: true);

            return true;
        }

    }
}
