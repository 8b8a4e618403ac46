/*
 * Runs bulk SharePoint operations over a list of selected nodes through CSOM client contexts. The
 * operations trim file version history, change library versioning settings, rename items, update
 * document attributes, and build storage and external-sharing reports. The changing loops share
 * one flow: stop when the static callback is missing or aborting, skip some nodes at random once
 * MaxCount exceeds 10, run the operation inside a retry loop that sleeps on HTTP 429 or 503, fire
 * a progress event, then write an action log entry through WriteActionLog. The report methods
 * instead collect result objects, log per-node failures at debug level and carry on.
 */
using log4net;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;
using Migrator.Common;
using Migrator.Common.Extensions;
using Migrator.Connectors.Data;
using Migrator.Connectors.Extensions;
using Migrator.Connectors.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace Migrator.Connectors
{
    public partial class SharePointConnector : AbstractConnector
    {
        /// <summary>
        /// Trims the version history of each node and returns the result of the last node that
        /// reached the delete step, not an aggregate. An abort returns true at once. When
        /// dicFileTypes2Handle has entries, the per-type keep count replaces nVersionToRemain for
        /// each node, and nodes with no match are skipped.
        /// </summary>
        public static bool BulkDeleteVersionHistory(List<object> spNodes,
            int nVersionToRemain, Dictionary<string, int> dicFileTypes2Handle = null)
        {
            if (spNodes == null || spNodes.Count <= 0)
            {
                return false;
            }
            bool bResult = true;

            try
            {
                // The notice appears once per call, before the loop, and only when random skipping
                // is active (MaxCount above 10) and the license is a trial.
                if (MaxCount > 10 && LicenseUtil.Configuration.IsTrial())
                {
                    MessageBox.Show("You are using a Trial Version of CalviTo. " +
                                        "Please note that this version can random skip some items during bulk operations.", "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // The first call is not counted against this budget, so a node can be sent up to
                // four times: one try plus three retries after throttling.
                int MAX_RETRY_ATTEMPT = 3;

                foreach (object nodeDragged in spNodes)
                {
                    // An abort ends the whole batch and reports success. Nodes not yet reached get
                    // no progress event and no log entry.
                    if (m_callback == null || m_callback.IsAborting)
                    {
                        return true;
                    }

                    if (nodeDragged == null)
                    {
                        continue;
                    }

                    // Above a MaxCount of 10, RandomSkip decides for each node. A skipped node
                    // gets no progress event and no log entry.
                    if (MaxCount > 10)
                    {
                        if (ConnectorManager.RandomSkip(MaxCount, nodeDragged))
                        {
                            continue;
                        }
                    }

                    // The as cast yields null for anything other than a SharePointNode, and the
                    // parent site is read from it below, so the list is expected to hold
                    // SharePointNode objects only.
                    SharePointNode spNodeDragged = nodeDragged as SharePointNode;

                    // Check whether in dictionary dicFileTypes2Handle
                    if (dicFileTypes2Handle != null && dicFileTypes2Handle.Count > 0)
                    {
                        // GetVersionsToKeep returns -1 when nothing matches. Both -1 and 0 leave
                        // the file alone, but progress still fires so the count keeps pace with
                        // the list.
                        int nVerToKeep = GetVersionsToKeep(spNodeDragged, dicFileTypes2Handle);
                        if (nVerToKeep <= 0)
                        {
                            FireProgressEventDeleteHistory();
                            continue;
                        }
                        nVersionToRemain = nVerToKeep;
                    }

                    // Per-node state is reset here so one node's failure does not carry into the
                    // next. Both delays start at 60 seconds.
                    bResult = true;
                    string strErrMsg = string.Empty;
                    string strInfoEx = string.Empty;
                    ClientRequestWrapper clientRequestWrapper = null;
                    bool needToRetry = false;
                    int nShortDelay = 60;
                    int nLongDelay = 60;
                    int attempt = 0;

                    // The context comes from the node's parent site, and RetryQuery below resends
                    // the throttled request on this same context.
                    ClientContext ctx = GetClientContextBySite(spNodeDragged.ParentSite);

                    // Trace with no Retry-After header: the first call is throttled and sleeps 60
                    // s, then attempt becomes 1. Throttled again it sleeps 120 s and attempt
                    // becomes 2, then 240 s and attempt 3. A fourth throttle sleeps 480 s, and
                    // then the loop ends with needToRetry still true.
                    while (attempt < MAX_RETRY_ATTEMPT)
                    {
                        try
                        {
                            if (!needToRetry)
                            {
                                // A clean first run breaks out at once, and strInfoEx then carries
                                // the deleted-count text for the log.
                                DeleteVersionOfFile(ctx, spNodeDragged, nVersionToRemain, out strInfoEx);
                                break;
                            }
                            else
                            {
                                attempt++;
                                // When the exception carried the pending request, only that
                                // request is resent, so queries that already succeeded are not
                                // repeated. Without it the whole deletion starts over and reloads
                                // the versions.
                                if (clientRequestWrapper != null && clientRequestWrapper.Value != null)
                                {
                                    // After RetryQuery, strInfoEx keeps what DeleteVersionOfFile
                                    // had set before the throw, which is an empty string, so the
                                    // log shows Ok rather than a count.
                                    ctx.RetryQuery(clientRequestWrapper.Value);
                                }
                                else
                                {
                                    DeleteVersionOfFile(ctx, spNodeDragged, nVersionToRemain, out strInfoEx);
                                }
                                // Clearing needToRetry marks success. The check after the loop
                                // uses it to tell exhausted retries apart from success.
                                needToRetry = false;
                                break;
                            }
                        }
                        catch (WebException webEx)
                        {
                            // Response is null when there was no HTTP reply, such as on a
                            // connection failure. Those cases fall through to the plain failure
                            // path below.
                            HttpWebResponse response = webEx.Response as HttpWebResponse;

                            if (response != null)
                            {
                                // 429 (too many requests) and 503 are the throttling replies. Any
                                // other status is a hard failure for this node.
                                if (response.StatusCode == (HttpStatusCode)429 ||
                                    response.StatusCode == HttpStatusCode.ServiceUnavailable)
                                {
                                    // A missing ClientRequest entry in Data gives null, and the
                                    // retry branch then reruns the whole operation instead of
                                    // RetryQuery.
                                    clientRequestWrapper = (ClientRequestWrapper)webEx.Data["ClientRequest"];
                                    needToRetry = true;

                                    // Retry-After is used only when it parses as whole seconds. An
                                    // absent, empty or non-numeric value, such as an HTTP date,
                                    // falls back to nLongDelay, the doubling backoff.
                                    string retryAfterHeader = response.GetResponseHeader("Retry-After");
                                    if (!string.IsNullOrEmpty(retryAfterHeader))
                                    {
                                        if (!int.TryParse(retryAfterHeader, out nShortDelay))
                                        {
                                            nShortDelay = nLongDelay;
                                        }
                                    }
                                    else
                                    {
                                        nShortDelay = nLongDelay;
                                    }

                                    // The wait is capped at 600 seconds, so a header of 900 sleeps
                                    // 600. Without a header the steps run 60, 120, 240, 480 and
                                    // then 960, which is capped to 600.
                                    if (nShortDelay > 600)
                                    {
                                        nShortDelay = 600;
                                    }

                                    if (nShortDelay > 45) // Write warning if wait more than 45 seconds
                                    {
                                        // The text records the actual wait, for example SharePoint
                                        // Throttling (120 sec.) for the second backoff step.
                                        // Shorter waits reach only the debug log below.
                                        string code429_503 = string.Format("SharePoint Throttling ({0} sec.)", nShortDelay);
                                        WriteActionLog(LogListEntry.Result.WARNING, "-", "-", "SP", code429_503, "Code 429, too many requests", "");
                                    }

                                    // This blocks the calling thread for the whole wait.
                                    // nLongDelay doubles after every throttle, even when
                                    // Retry-After was used, so a later reply without the header
                                    // waits longer.
                                    Thread.Sleep(nShortDelay * 1000);
                                    nLongDelay *= 2;

                                    log.DebugFormat("BulkDeleteVersionHistory, exception: {0}, retry after {1} seconds.",
                                        webEx.Message, nShortDelay);
                                    continue; // try again
                                }
                            }

                            // Non-throttling HTTP errors end this node's attempts at once, keeping
                            // the server message.
                            strErrMsg = webEx.Message;
                            bResult = false;
                            break;
                        }
                        catch (Exception e)
                        {
                            strErrMsg = e.Message;
                            bResult = false;
                            break;
                        }
                    }

                    // needToRetry still being true means the last retry was throttled as well. The
                    // generic message then replaces the last exception text.
                    if (needToRetry)
                    {
                        strErrMsg = "SharePoint Throttling, retry attempts exhausted";
                        bResult = false;
                    }

                    // Progress fires once for each node that reached the delete step, whether it
                    // succeeded or failed.
                    FireProgressEventDeleteHistory();

                    // For example, keep 3 gives Delete Version History (keep last 3 versions).
                    // Keep 1 switches to the wording for the current version only.
                    string strActionname = string.Format("Delete Version History (keep last {0} versions)", nVersionToRemain);
                    if (nVersionToRemain == 1)
                    {
                        strActionname = "Delete Version History (keep current version only)";
                    }
                    if (spNodeDragged != null)
                    {
                        WriteActionLog(bResult, spNodeDragged.FullPath, "SP", strActionname, strErrMsg, strInfoEx);
                    }
                }
            }
            catch (Exception e)
            {
                // Anything thrown outside the per-node retry loop, for example while getting the
                // client context, ends the batch and reaches the caller.
                throw e;
            }
            // Per-node failures show up only in the action log. The return value reflects the last
            // processed node.
            return bResult;
        }

        /// <summary>
        /// Finds the keep count for one node. The all-types key wins over any per-extension entry,
        /// and a node with no match gets -1.
        /// </summary>
        private static int GetVersionsToKeep(SharePointNode spNode, Dictionary<string, int> dicFileTypes2Handle)
        {
            if (spNode == null || dicFileTypes2Handle == null || dicFileTypes2Handle.Count == 0)
            {
                return -1;
            }

            try
            {
                int nValue = -1;
                // This key must match the exact text the dictionary was built with. When it is
                // present, it applies to every file regardless of extension.
                string strAll = "*.* (All file types)";

                if (dicFileTypes2Handle.TryGetValue(strAll, out nValue))
                {
                    return nValue;
                }

                // Key example: if the extension comes back as .docx, the lookup key is *.DOCX, so
                // entries must use that upper-case form unless the dictionary ignores case.
                string strExtension = FSHelper.GetExtensionSafe(spNode.FileName);
                if (!string.IsNullOrEmpty(strExtension))
                {
                    int nValue2 = -1;
                    string strExt = "*" + strExtension.ToUpper();

                    if (dicFileTypes2Handle.TryGetValue(strExt, out nValue2))
                    {
                        return nValue2;
                    }
                }

                // Files with no extension, or with an extension that has no entry, return -1 and
                // are skipped by the caller.
                return -1;
            }
            catch (Exception)
            {
                // A failed lookup also returns -1, which the caller treats as leaving the file
                // alone.
                return -1;
            }
        }

        /// <summary>
        /// Keeps the newest nVersionToRemain versions of the file, the current version included, and
        /// deletes the older ones. Errors are not caught here; the caller retries on throttling.
        /// </summary>
        private static void DeleteVersionOfFile(ClientContext ctx, SharePointNode spNode, int nVersionToRemain, out string strInfo)
        {
            // strInfo is set first so the caller sees an empty string even when a later query
            // throws.
            strInfo = string.Empty;

            // The file and its version collection are loaded in a single round trip.
            File spFile = GetSharePointFile(spNode.URL, ctx.Web);
            FileVersionCollection fileVersions = spFile.Versions;
            ctx.Load(spFile);
            ctx.Load(fileVersions);
            ctx.ExecuteQuery();

            // The collection holds the history, oldest first; the current version is the file itself.
            List<string> lstLabels = new List<string>();
            // Filtering on IsCurrentVersion keeps the current version's label out of the list
            // handed to DeleteByLabel.
            foreach (FileVersion fileVersion in fileVersions)
            {
                if (!fileVersion.IsCurrentVersion)
                {
                    lstLabels.Add(fileVersion.VersionLabel);
                }
            }
            // The current version counts toward nVersionToRemain, so the history keeps
            // nVersionToRemain - 1 entries. Example: with 5 history versions and keep 3, 5 - 2 = 3
            // are deleted, leaving two history versions plus the current one. Keep 1 deletes the
            // whole history.
            int nToDelete = lstLabels.Count - (nVersionToRemain - 1);
            if (nToDelete <= 0)
            {
                // Nothing is deleted when the history is already within the limit, for example 2
                // history versions with keep 3.
                strInfo = "No versions to delete";
                return;
            }

            // Take walks the oldest-first list, so the oldest labels are removed. Each
            // DeleteByLabel is only queued, and the single ExecuteQuery below sends them together.
            foreach (string strLabel in lstLabels.Take(nToDelete))
            {
                fileVersions.DeleteByLabel(strLabel);
            }
            // If this batch is throttled, the caller's RetryQuery resends it without reloading the
            // versions.
            ctx.ExecuteQuery();

            strInfo = string.Format("{0} versions deleted", nToDelete);
        }

        /// <summary>
        /// Applies one versioning configuration to every selected library, using the same abort,
        /// random-skip, throttling retry, progress and logging flow as the history deletion. It
        /// returns the result of the last library handled, and true on abort.
        /// </summary>
        public static bool UpdateVersioningSettings(List<object> spNodes, VersioningDetails versioningDetails)
        {
            if (spNodes == null || spNodes.Count <= 0 || versioningDetails == null)
            {
                return false;
            }

            bool bResult = true;

            try
            {
                if (MaxCount > 10 && LicenseUtil.Configuration.IsTrial())
                {
                    MessageBox.Show("You are using a Trial Version of CalviTo. " +
                                    "Please note that this version can random skip some items during bulk operations.", "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                int MAX_RETRY_ATTEMPT = 3;

                foreach (object nodeDragged in spNodes)
                {
                    if (m_callback == null || m_callback.IsAborting)
                    {
                        return true;
                    }

                    if (nodeDragged == null)
                    {
                        continue;
                    }

                    if (MaxCount > 10)
                    {
                        if (ConnectorManager.RandomSkip(MaxCount, nodeDragged))
                        {
                            continue;
                        }
                    }

                    SharePointNode spNodeDragged = nodeDragged as SharePointNode;
                    // Non-library nodes are passed over before the per-node reset, with no
                    // progress event or log entry. A null from the cast would throw here.
                    if (!spNodeDragged.IsLibrary) // Consider only libraries
                    {
                        continue;
                    }

                    bResult = true;
                    string strErrMsg = string.Empty;
                    string strInfoEx = string.Empty;
                    ClientRequestWrapper clientRequestWrapper = null;
                    bool needToRetry = false;
                    int nShortDelay = 60;
                    int nLongDelay = 60;
                    int attempt = 0;

                    // This context serves only RetryQuery. UpdateDocumentLibrary gets its own
                    // context through GetCtxForNode.
                    ClientContext ctx = GetClientContextBySite(spNodeDragged.ParentSite);

                    while (attempt < MAX_RETRY_ATTEMPT)
                    {
                        try
                        {
                            if (!needToRetry)
                            {
                                // UpdateDocumentLibrary catches its own exceptions, so its
                                // failures arrive here as a false return with strErrMsg set rather
                                // than through the catch blocks below.
                                bResult = UpdateDocumentLibrary(spNodeDragged, versioningDetails, out strErrMsg);
                                break;
                            }
                            else
                            {
                                attempt++;
                                if (clientRequestWrapper != null && clientRequestWrapper.Value != null)
                                {
                                    ctx.RetryQuery(clientRequestWrapper.Value);
                                }
                                else
                                {
                                    bResult = UpdateDocumentLibrary(spNodeDragged, versioningDetails, out strErrMsg);
                                }
                                needToRetry = false;
                                break;
                            }
                        }
                        catch (WebException webEx)
                        {
                            HttpWebResponse response = webEx.Response as HttpWebResponse;

                            if (response != null)
                            {
                                if (response.StatusCode == (HttpStatusCode)429 ||
                                    response.StatusCode == HttpStatusCode.ServiceUnavailable)
                                {
                                    clientRequestWrapper = (ClientRequestWrapper)webEx.Data["ClientRequest"];
                                    needToRetry = true;

                                    string retryAfterHeader = response.GetResponseHeader("Retry-After");
                                    if (!string.IsNullOrEmpty(retryAfterHeader))
                                    {
                                        if (!int.TryParse(retryAfterHeader, out nShortDelay))
                                        {
                                            nShortDelay = nLongDelay;
                                        }
                                    }
                                    else
                                    {
                                        nShortDelay = nLongDelay;
                                    }

                                    if (nShortDelay > 600)
                                    {
                                        nShortDelay = 600;
                                    }

                                    // Unlike the history deletion, no warning entry is written for
                                    // long waits. The wait appears only in the debug log.
                                    Thread.Sleep(nShortDelay * 1000);
                                    nLongDelay *= 2;

                                    log.DebugFormat("UpdateVersioningSettings, exception: {0}, retry after {1} seconds.",
                                        webEx.Message, nShortDelay);
                                    continue; // try again
                                }
                            }

                            strErrMsg = webEx.Message;
                            bResult = false;
                            break;
                        }
                        catch (Exception e)
                        {
                            strErrMsg = e.Message;
                            bResult = false;
                            break;
                        }
                    }

                    if (needToRetry)
                    {
                        strErrMsg = "SharePoint Throttling, retry attempts exhausted";
                        bResult = false;
                    }

                    FireProgressEventUpdateVersioningSettings();

                    string strActionname = "Update Versioning Setting of a Library";
                    // The info text describes the requested settings. On failure WriteActionLog
                    // shows the error message instead, or See log file when there is none.
                    strInfoEx = string.Format("Setting: {0}", versioningDetails.GetText());

                    if (spNodeDragged != null)
                    {
                        WriteActionLog(bResult, spNodeDragged.FullPath, "SP", strActionname, strErrMsg, strInfoEx);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return bResult;
        }

        /// <summary>
        /// Builds one storage row per library found in the internal clipboard's list. Each row
        /// holds the root folder's StorageMetrics.TotalSize plus the name, the URLs and the item
        /// count already on the node. spNodes only decides whether the report runs at all.
        /// </summary>
        public static List<StorageUsageLibrary> GetStorageUsagePerLibrary(List<object> spNodes)
        {
            List<StorageUsageLibrary> resultList = new List<StorageUsageLibrary>();

            if (spNodes == null || spNodes.Count <= 0)
            {
                return resultList;
            }

            foreach (object nodeDragged in InternalClipboard.GetList())
            {
                // Entries that are not SharePointNode objects are ignored and fire no progress
                // event.
                if (nodeDragged is SharePointNode)
                {
                    SharePointNode node = nodeDragged as SharePointNode;
                    if (!node.IsLibrary)
                    {
                        continue;
                    }

                    try
                    {
                        ClientContext ctx = GetClientContextBySite(node.ParentSite);
                        List list = ctx.Web.Lists.GetById(node.ID);

                        Folder folder = list.RootFolder;
                        // Only StorageMetrics is requested on the root folder, which keeps the
                        // query small.
                        ctx.Load(folder, f => f.StorageMetrics);

                        // Throttling here is handled inside ExecuteQueryWithRetry rather than by a
                        // local retry loop.
                        ctx.ExecuteQueryWithRetry(5, 30000, "GetStorageUsagePerLibrary", false, true);

                        StorageMetrics storageMetrics = folder.StorageMetrics;

                        StorageUsageLibrary storageLibrary =
                            new StorageUsageLibrary(node.Name, node.URL, node.ParentURL, storageMetrics.TotalSize, node.NumItemsInLibrary);

                        resultList.Add(storageLibrary);
                    }
                    catch (Exception e)
                    {
                        // A failing library is logged at debug level and left out of the result,
                        // so the list can be shorter than the number of libraries. Progress still
                        // fires for it.
                        log.DebugFormat("GetStorageUsagePerLibrary, library {0}, exception: {1}.",
                            node.Name, e.Message);
                    }
                    FireProgressEventExportStorageUsage();
                }
            }
            return resultList;
        }

        /// <summary>
        /// Collects external-sharing rows for each library in the internal clipboard's list,
        /// querying only items with unique permissions. Progress reports carry the running document
        /// count, the libraries visited and the rows found. Cancellation stops before the next
        /// clipboard entry, and the token is also passed to the item loader.
        /// </summary>
        public static List<ExternalSharingReportEntity> GetExternalSharingData(List<object> spNodes,
            IProgress<ItemCountProgress> progress, CancellationToken token)
        {
            List<ExternalSharingReportEntity> resultList = new List<ExternalSharingReportEntity>();

            // nDocCounter is passed by reference to the loader and keeps growing across libraries,
            // so each report shows the running total.
            int nDocCounter = 0;
            int nLibCounter = 0;

            if (spNodes == null || spNodes.Count <= 0)
            {
                return resultList;
            }

            if (progress != null)
            {
                // A first report with zero counts is sent before any library is loaded.
                progress.Report(new ItemCountProgress(nDocCounter, 0, resultList.Count, true, true));
            }

            foreach (object nodeDragged in InternalClipboard.GetList())
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                if (nodeDragged is SharePointNode)
                {
                    SharePointNode node = nodeDragged as SharePointNode;
                    if (!node.IsLibrary)
                    {
                        continue;
                    }

                    // The library counter rises before the load, so a library that fails still
                    // counts as visited.
                    nLibCounter++;

                    try
                    {
                        ClientContext ctx = GetClientContextBySite(node.ParentSite);

                        // All items of the library are held in memory before any sharing query
                        // runs.
                        List<ListItem> allItems =
                            SharePointListItemsQuery.LoadListItemsRecursive(ctx, node.ID, ref nDocCounter, progress, token, null);

                        foreach (ListItem listItem in allItems)
                        {
                            // Only items with their own permissions are queried, so there is one
                            // round trip per such item rather than per item. The loader must have
                            // fetched HasUniqueRoleAssignments, or reading it throws and the
                            // library is abandoned.
                            if (listItem.HasUniqueRoleAssignments)
                            {
                                // The flags keep the current user, site admins and security groups
                                // in the result, and ask for anonymous links, user details and
                                // access requests.
                                ObjectSharingInformation objInfo = ObjectSharingInformation.GetListItemSharingInformation(ctx,
                                    node.ID, listItem.Id, false, false, false, true, true, true);

                                try
                                {
                                    ctx.Load(objInfo);
                                    ctx.Load(objInfo.SharedWithUsersCollection);

                                    ctx.ExecuteQueryWithRetry(3, 30000, "GetExternalSharingData", false, true);
                                }
                                catch (Exception e)
                                {
                                    // A failed sharing query skips just this item, and the library
                                    // continues.
                                    log.DebugFormat("GetExternalSharingData, listItem {0}, exception: {1}.",
                                        listItem.DisplayName, e.Message);
                                    continue;
                                }

                                // GetExternSharedObject turns the loaded sharing data into report
                                // rows. A null or empty result adds nothing.
                                List<ExternalSharingReportEntity> resultDoc = ExternalSharingHelper.GetExternSharedObject(
                                            ctx, objInfo, listItem, node);

                                if (resultDoc != null && resultDoc.Count > 0)
                                {
                                    resultList.AddRange(resultDoc);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A library-level failure drops the rest of that library's rows but keeps
                        // any rows already added from it.
                        log.DebugFormat("GetExternalSharingData, library {0}, exception: {1}.",
                            node.Name, e.Message);
                    }

                    if (progress != null)
                    {
                        progress.Report(new ItemCountProgress(nDocCounter, nLibCounter, resultList.Count, true, true));
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Reports storage for each node flagged IsSPSite in the internal clipboard's list, using
        /// the site's Usage.Storage and its owner's name. As with the library report, spNodes only
        /// decides whether the report runs.
        /// </summary>
        public static List<StorageUsageSite> GetStorageUsagePerSite(List<object> spNodes)
        {
            List<StorageUsageSite> resultList = new List<StorageUsageSite>();

            if (spNodes == null || spNodes.Count <= 0)
            {
                return resultList;
            }

            foreach (object nodeDragged in InternalClipboard.GetList())
            {
                if (nodeDragged is SharePointNode)
                {
                    SharePointNode node = nodeDragged as SharePointNode;
                    if (!node.IsSPSite)
                    {
                        continue;
                    }

                    try
                    {
                        // The context is built from the node's own path, not its parent, so
                        // ctx.Site belongs to this node.
                        ClientContext ctx = GetClientContextBySite(node.FullPath); // get ctx of Site
                        // Usage and Owner are loaded together in one round trip.
                        ctx.Load(ctx.Site, s => s.Usage, s => s.Owner);
                        ctx.ExecuteQueryWithRetry(5, 30000, "GetStorageUsagePerSite", false, true);

                        UsageInfo usageInfo = ctx.Site.Usage;
                        StorageUsageSite storageSite =
                            new StorageUsageSite(node.Name, node.URL, usageInfo.Storage, ctx.Site.Owner.GetUserName());

                        resultList.Add(storageSite);
                    }
                    catch (Exception e)
                    {
                        // A failed site is logged and omitted, and progress still advances.
                        log.DebugFormat("GetStorageUsagePerSite, site {0}, exception: {1}.",
                            node.Name, e.Message);
                    }
                    FireProgressEventExportStorageUsageSite();
                }
            }
            return resultList;
        }

        /// <summary>
        /// Applies versioningDetails to the list behind spLibNode. It reports failure through the
        /// return value and strErrorMsg instead of throwing.
        /// </summary>
        public static bool UpdateDocumentLibrary(SharePointNode spLibNode, VersioningDetails versioningDetails, out string strErrorMsg)
        {
            strErrorMsg = string.Empty;
            if (spLibNode == null)
            {
                return false;
            }

            try
            {
                ClientContext ctx = GetCtxForNode(spLibNode);

                // A library node is its own list. For any other node the parent list id is used,
                // so passing an item changes the library that contains it.
                Guid guid = spLibNode.ParentDWSId;
                if (spLibNode.IsLibrary)
                {
                    guid = spLibNode.ID;
                }

                List list = ctx.Web.Lists.GetById(guid);
                // The list is loaded before the changes so the else branch can read its current
                // EnableVersioning and EnableMinorVersions.
                ctx.Load(list);
                ctx.ExecuteQuery();

                // When ConsiderVersioning is set, the versioning mode is written. When it is
                // cleared, only the limits change, and only on lists that already keep versions.
                if (versioningDetails.ConsiderVersioning)
                {
                    // Turning versioning off leaves the limits and the minor-version setting
                    // untouched.
                    if (versioningDetails.VersionType == VersioningDetails.VerioningType.NoVersioning)
                    {
                        list.EnableVersioning = false;
                    }
                    else
                    {
                        list.EnableVersioning = true;
                        // Limits are written only when ConsiderLimits is set, so the mode can
                        // change while the existing limits stay.
                        if (versioningDetails.ConsiderLimits)
                        {
                            list.MajorVersionLimit = versioningDetails.LimitMajorVersions;
                        }

                        if (versioningDetails.VersionType ==
                            VersioningDetails.VerioningType.MajorMinorVersions)
                        {
                            list.EnableMinorVersions = true;
                            if (versioningDetails.ConsiderLimits)
                            {
                                // The draft limit is written only for major-and-minor versioning,
                                // never for major-only lists.
                                list.MajorWithMinorVersionsLimit = versioningDetails.LimitDratfs;
                            }
                        }
                        else
                        {
                            list.EnableMinorVersions = false;
                        }
                    }
                }
                else
                {
                    // Example: with ConsiderVersioning false, ConsiderLimits true and a major-only
                    // list, only MajorVersionLimit changes. A list without versioning gets nothing
                    // new written before Update.
                    if (versioningDetails.ConsiderLimits && list.EnableVersioning)
                    {
                        list.MajorVersionLimit = versioningDetails.LimitMajorVersions;
                        if (list.EnableMinorVersions)
                        {
                            list.MajorWithMinorVersionsLimit = versioningDetails.LimitDratfs;
                        }
                    }
                }

                // Update queues the changed properties, and this second ExecuteQuery commits them.
                list.Update();
                ctx.ExecuteQuery();
            }
            catch (Exception e)
            {
                // The message goes back to the caller, which writes it to the action log.
                strErrorMsg = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Renames either documents (bDocsOnly true) or non-documents (false) through one connector
        /// instance, counting the successes. The counts reach the out parameters only when the last
        /// node handled did not throw. An abort returns true with both counts at zero.
        /// </summary>
        public static bool BulkRenameItems(List<object> spNodes, bool bDocsOnly,
            out int iRenamedDocs, out int iRenamedFolders)
        {
            iRenamedDocs = 0;
            iRenamedFolders = 0;

            if (spNodes == null || spNodes.Count <= 0)
            {
                return false;
            }

            bool bResult = true;

            int nRenamedDocs = 0;
            int nRenamedFolders = 0;

            try
            {
                // RenameFile and RenameFolder are instance methods, so one instance serves the
                // whole batch.
                SharePointConnector cSPConn = new SharePointConnector();
                foreach (object nodeDragged in spNodes)
                {
                    if (m_callback == null || m_callback.IsAborting)
                    {
                        return true;
                    }
                    if (nodeDragged == null)
                    {
                        continue;
                    }
                    // No trial notice is shown here, but the same random skip applies above a
                    // MaxCount of 10.
                    if (MaxCount > 10)
                    {
                        if (ConnectorManager.RandomSkip(MaxCount, nodeDragged))
                        {
                            continue;
                        }
                    }

                    SharePointNode spNodeDragged = nodeDragged as SharePointNode;

                    bResult = true;
                    string strErrMsg = "";
                    bool bResultRename = false;
                    bool bWriteToCounter = false;

                    try
                    {
                        // The non-short-circuit & gives the same result as && here. A document is
                        // renamed only in documents mode and a non-document only in folders mode;
                        // other nodes pass untouched and fire no progress.
                        if (spNodeDragged.IsDocument & bDocsOnly)
                        {
                            bResultRename = cSPConn.RenameFile(nodeDragged);
                            bWriteToCounter = true;
                        }
                        else if (!spNodeDragged.IsDocument & !bDocsOnly)
                        {
                            bResultRename = cSPConn.RenameFolder(nodeDragged);
                            bWriteToCounter = true;
                        }
                    }
                    catch (Exception e)
                    {
                        strErrMsg = e.Message;
                        bResult = false;
                        bResultRename = false;
                    }

                    // Progress counts only nodes of the requested kind, whether the rename
                    // succeeded or not.
                    if (bWriteToCounter)
                    {
                        FireProgressEventRename();
                    }

                    // Only successful renames are counted and logged. A rename that returned false
                    // or threw leaves no log entry, so bResult is true whenever this runs.
                    if (spNodeDragged != null && bResultRename)
                    {
                        string strActionname = "Rename file";
                        if (!bDocsOnly)
                        {
                            strActionname = "Rename foler";
                            nRenamedFolders++;
                        }
                        else
                        {
                            nRenamedDocs++;
                        }

                        WriteActionLog(bResult, spNodeDragged.FullPath, "SP", strActionname, strErrMsg);
                    }
                }
            }
            catch (Exception)
            {
                bResult = false;
            }

            // A false result leaves both counts at zero even when earlier nodes were renamed.
            if (bResult)
            {
                iRenamedDocs = nRenamedDocs;
                iRenamedFolders = nRenamedFolders;
            }

            return bResult;
        }

        /// <summary>
        /// Writes dicAttributes to each node through UpdateDocAttributes, passing the check-in type
        /// and version flag along, with the shared abort, random-skip, throttling retry, progress
        /// and logging flow. A throttled call is repeated in full, since there is no RetryQuery
        /// path. It returns the result of the last node handled.
        /// </summary>
        public static bool BulkUpdate(List<object> spNodes, Dictionary<string, object> dicAttributes,
            AbstractConnector.CheckInTypes chkType, bool bCreateNewVersions)
        {
            if (spNodes == null || spNodes.Count <= 0)
            {
                return false;
            }

            // An empty attribute set returns false before anything runs.
            if (dicAttributes == null || dicAttributes.Count <= 0)
            {
                return false;
            }

            bool bResult = true;

            try
            {
                if (MaxCount > 10 && LicenseUtil.Configuration.IsTrial())
                {
                    MessageBox.Show("You are using a Trial Version of CalviTo. " +
                                    "Please note that this version can random skip some items during bulk operations.", "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                foreach (object nodeDragged in spNodes)
                {
                    if (m_callback == null || m_callback.IsAborting)
                    {
                        return true;
                    }

                    if (nodeDragged == null)
                    {
                        continue;
                    }

                    if (MaxCount > 10)
                    {
                        if (ConnectorManager.RandomSkip(MaxCount, nodeDragged))
                        {
                            continue;
                        }
                    }

                    SharePointNode spNodeDragged = nodeDragged as SharePointNode;

                    bResult = true;
                    string strErrMsg = "";
                    bool bRetry = false;
                    int nShortDelay = 60;

                    int attempt = 0;
                    // This is declared per node, so each node gets its own budget of one try plus
                    // three retries.
                    int MAX_RETRY_ATTEMPT = 3;
                    int nLongDelay = 60;

                    while (attempt < MAX_RETRY_ATTEMPT)
                    {
                        try
                        {
                            if (!bRetry)
                            {
                                bResult = UpdateDocAttributes(nodeDragged, dicAttributes,
                                    chkType, bCreateNewVersions);
                                break;
                            }
                            else
                            {
                                attempt++;
                                // A retry reruns UpdateDocAttributes from the start with the same
                                // arguments.
                                bResult = UpdateDocAttributes(nodeDragged, dicAttributes,
                                    chkType, bCreateNewVersions);
                                bRetry = false;
                                break;
                            }
                        }
                        catch (WebException webEx)
                        {
                            HttpWebResponse response = webEx.Response as HttpWebResponse;

                            if (response != null)
                            {
                                if (response.StatusCode == (HttpStatusCode)429 ||
                                    response.StatusCode == HttpStatusCode.ServiceUnavailable)
                                {
                                    bRetry = true;

                                    string retryAfterHeader = response.GetResponseHeader("Retry-After");
                                    if (!string.IsNullOrEmpty(retryAfterHeader))
                                    {
                                        if (!int.TryParse(retryAfterHeader, out nShortDelay))
                                        {
                                            nShortDelay = nLongDelay; // 60
                                        }
                                    }
                                    else
                                    {
                                        nShortDelay = nLongDelay; // 60
                                    }

                                    if (nShortDelay > 600)
                                    {
                                        nShortDelay = 600;
                                    }

                                    Thread.Sleep(nShortDelay * 1000);
                                    // Doubling on every throttle gives 60, 120, 240 and 480
                                    // seconds when no header is sent. The last step is still under
                                    // the 600 cap.
                                    nLongDelay *= 2;

                                    log.DebugFormat("Update Document Attributes, exception: {0}, retry after {1} seconds.",
                                        webEx.Message, nShortDelay);
                                    continue; // try again
                                }
                            }

                            strErrMsg = webEx.Message;
                            bResult = false;
                            break;
                        }
                        catch (Exception e)
                        {
                            strErrMsg = e.Message;
                            bResult = false;
                            break;
                        }
                    }

                    if (bRetry)
                    {
                        strErrMsg = "SharePoint Throttling, retry attempts exhausted";
                        bResult = false;
                    }

                    // Progress uses the check-in event for every node that reached the update
                    // step.
                    FireProgressEventCheckIn();

                    if (spNodeDragged != null)
                    {
                        string strActionname = "Update Document Attributes";

                        string strInfoEx = "";
                        // A lone ContentTypeId attribute is logged as a content type change. Its
                        // value is read as a name, then >;<, then more text, so A>;<B gives New
                        // Content Type: A. Without the separator no info text is added.
                        if (dicAttributes.Count == 1 && dicAttributes.ContainsKey("ContentTypeId"))
                        {
                            strActionname = "Update Document Content Type";

                            // The cast throws when the value is not a string, and that ends the
                            // batch through the outer catch.
                            string cntTypeId = (string)dicAttributes["ContentTypeId"];
                            if (cntTypeId.Contains(">;<"))
                            {
                                string cntTypeName = cntTypeId.Substring(0, cntTypeId.IndexOf(">;<"));
                                strInfoEx = "New Content Type: " + cntTypeName;
                            }
                        }

                        WriteActionLog(bResult, spNodeDragged.FullPath, "SP", strActionname, strErrMsg, strInfoEx);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return bResult;
        }

        /// <summary>
        /// Short form for entries that have no extra info text.
        /// </summary>
        private static void WriteActionLog(bool bOk, string strPath, string strDirection, string strActionname,
            string strErrMsg)
        {
            WriteActionLog(bOk, strPath, strDirection, strActionname, strErrMsg, "");
        }

        /// <summary>
        /// Builds a LogListEntry for one node and hands it to CommonLogger. Success shows Done with
        /// strInfoEx, or Ok when that is empty. Failure sets IsError and shows Failed with the
        /// action name and strErrMsg, or See log file when no message was given.
        /// </summary>
        private static void WriteActionLog(bool bOk, string strPath, string strDirection, string strActionname,
            string strErrMsg, string strInfoEx)
        {
            string strResult = "Failed";
            string strProtocolMessage = "";

            LogListEntry le = new LogListEntry();
            if (bOk)
            {
                strResult = "Done";
                strProtocolMessage = "Ok";
                if (!string.IsNullOrEmpty(strInfoEx))
                {
                    strProtocolMessage = strInfoEx;
                }
            }
            else
            {
                le.IsError = true;
                strResult = "Failed";
                strProtocolMessage = "See log file";
            }

            // The error text is used only on failure, and strErrMsg is ignored on success.
            if (!string.IsNullOrEmpty(strErrMsg) && !bOk)
            {
                strProtocolMessage = string.Format("{0} failed due to the reason: {1}", strActionname, strErrMsg);
            }

            le.ActionName = strActionname;
            le.Direction = strDirection;
            // SourceFolder holds the node path for every action, files included.
            le.SourceFolder = strPath;
            le.Info = strProtocolMessage;
            le.StatusMessage = strResult;

            CommonLogger.Log(le);
        }

        /// <summary>
        /// Returns the editable fields of the list behind spNode: the node itself when it is a
        /// library, otherwise its parent list. Hidden, read-only, file and computed fields are
        /// dropped, and with bOnlyRequired only the required ones remain.
        /// </summary>
        public static List<Field> GetFieldsFromDWS(SharePointNode spNode, bool bOnlyRequired)
        {
            List<Field> listofFields = new List<Field>();
            if (spNode == null)
            {
                return listofFields;
            }

            try
            {
                ClientContext ctx = GetClientContextBySite(spNode.ParentSite);
                List list = null;
                if (!spNode.IsLibrary)
                {
                    list = ctx.Web.Lists.GetById(spNode.ParentDWSId);
                }
                else
                {
                    list = ctx.Web.Lists.GetById(spNode.ID);
                }

                // The list and its fields are loaded in one round trip.
                ctx.Load(list);
                ctx.Load(list.Fields);
                ctx.ExecuteQuery();

                foreach (Field field in list.Fields)
                {
                    if (field.Hidden || field.ReadOnlyField ||
                        field.FieldTypeKind == FieldType.File ||
                        field.FieldTypeKind == FieldType.Computed)
                    {
                        continue;
                    }

                    if (!field.Required && bOnlyRequired)
                    {
                        continue;
                    }

                    // Managed Metadata (taxonomy) fields require custom handling
                    if (field.FieldTypeKind == FieldType.Invalid &&
                        string.Compare(field.TypeAsString, "TaxonomyFieldType", true) == 0)
                    {
                        // Taxonomy fields report FieldTypeKind Invalid, so they are recognised by
                        // TypeAsString, compared ignoring case. CastTo returns a typed
                        // TaxonomyField over the same field so callers can read its taxonomy
                        // properties.
                        TaxonomyField taxField = ctx.CastTo<TaxonomyField>(field);
                        listofFields.Add(taxField);
                        continue;
                    }

                    listofFields.Add(field);
                }
            }
            catch (Exception)
            {
            }
            // Errors are swallowed, and the caller gets the fields gathered so far, which is an
            // empty list when loading failed.
            return listofFields;
        }
    }
}
