/*
 * Uploads local files into SharePoint, fills in their list-item fields and check-in state, and
 * manages file versions and bulk check-in. There are four upload routes: a batched
 * client-object-model upload of an in-memory buffer, SaveBinaryDirect over a file stream, a raw
 * HTTP PUT, and a sliced upload that sends the file in fixed-size chunks. The first two routes run
 * SetOriginaldates once the file is loaded. SetOriginaldates only queues its changes, so the
 * caller must call ExecuteQuery afterwards, and it pulls extra metadata from the static shared
 * dictionary m_dicAttributes through MassSettingAttributes. The first two routes also share a
 * throttling retry loop: on HTTP 429 or 503 they wait, honouring Retry-After, and either replay
 * the failed request or start the upload again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.UserProfiles;
using Microsoft.SharePoint.Client.Taxonomy;
using System.Net;
using Migrator.Settings;
using Migrator.Common;
using ZetaLongPaths;
using log4net;
using System.Windows.Forms;
using Microsoft.Online.SharePoint.TenantAdministration;
using Microsoft.Data.Sqlite;
using System.Threading;

namespace Migrator.Connectors
{
    public partial class SharePointConnector : AbstractConnector
    {
        /// <summary>
        /// Uploads the file by reading it fully into memory and adding it to the folder with
        /// AddUsingPath, then loads the file and its list item and applies dates, title, metadata
        /// and check-in through SetOriginaldates. Any exception other than a throttling response is
        /// rethrown at once. If throttling persists through every retry, it throws a "retry
        /// attempts exhausted" exception instead of returning.
        /// </summary>
        private static Microsoft.SharePoint.Client.File UploadSmallFileToSharePointOnline(ClientContext localCTX, SharePointNode spFolderNode, string strFilePath,
            string fileName, string strComment, CheckinType chInternalType, bool bOverwrite)
        {
            Microsoft.SharePoint.Client.File uploadedFile = null;
            // Holds the client request taken from the throttling exception, so that the exact
            // batch that failed can be replayed with RetryQuery.
            ClientRequestWrapper req = null;
            bool bNeedRetry = false;
            // Records whether the file and its list item were loaded, which happens just before
            // SetOriginaldates is queued. A replay then knows whether the field and check-in
            // changes still need to be added.
            bool bLoaded = false;
            int nSecondTowait = 60;
            int nRetryCount = 0;
            int maxRetryCount = 3;
            // Fallback wait in seconds when the server gives no usable Retry-After value; it
            // doubles after every throttled attempt.
            int delayTime = 60;

            // nRetryCount grows only in the retry branch. The result is one first attempt plus at
            // most three retries before the loop gives up with bNeedRetry still true.
            while (nRetryCount < maxRetryCount)
            {
                try
                {
                    // First attempt. On success it leaves through the break below, so the
                    // bNeedRetry reset after the try block is never reached from here.
                    if (!bNeedRetry)
                    {
                        var targetFolder = SharePointConnector.GetSharePointFolder(spFolderNode.URL, localCTX.Web);

                        // FromDecodedUrl takes the plain, unescaped folder URL joined with the
                        // file name, so names with spaces or percent signs need no manual
                        // encoding.
                        ResourcePath path = ResourcePath.FromDecodedUrl(spFolderNode.URL + "/" + fileName);

                        // The whole file is read into one byte array, so memory use grows with
                        // file size; this route is named for small files.
                        var buffer = ZlpIOHelper.ReadAllBytes(strFilePath);

                        FileCollectionAddParameters opNew = new FileCollectionAddParameters();
                        opNew.Overwrite = bOverwrite;

                        localCTX.RequestTimeout = 1000 * 60 * 5; // Increase timeout to 5 minutes

                        using (var memStream = new MemoryStream(buffer))
                        {
                            uploadedFile = targetFolder.Files.AddUsingPath(path,
                               opNew,
                               memStream);

                            // Retrieve the new file object
                            localCTX.Load(uploadedFile);
                            localCTX.Load(uploadedFile.ListItemAllFields);
                            // This first round trip sends the upload together with the load of the
                            // file and its list item. SetOriginaldates needs the loaded list item
                            // before it can set fields on it.
                            localCTX.ExecuteQuery();
                            bLoaded = true;

                            // Only queues the field, update and check-in operations; the
                            // ExecuteQuery that follows actually sends them.
                            SetOriginaldates(uploadedFile, strFilePath, fileName, strComment, chInternalType, spFolderNode, localCTX);

                            localCTX.ExecuteQuery();
                            break;
                        }
                    }
                    else
                    {
                        // Retry branch: each entry here uses up one of the three retries, whether
                        // the retry succeeds or not.
                        nRetryCount++;
                        if (req != null && req.Value != null)
                        {
                            // Replays the batch that was throttled. When the throttle came on the
                            // first round trip, uploadedFile is already set but bLoaded is still
                            // false, so the date and field changes are queued and sent afterwards.
                            // When it came on the second round trip, bLoaded is true and the
                            // replay alone completes the work.
                            localCTX.RetryQuery(req.Value);
                            if (!bLoaded && uploadedFile != null)
                            {
                                bLoaded = true;
                                SetOriginaldates(uploadedFile, strFilePath, fileName, strComment, chInternalType, spFolderNode, localCTX);
                                localCTX.ExecuteQuery();
                            }
                        }
                        else
                        {
                            // No request could be recovered from the exception, so the whole
                            // upload is repeated from the start, using the same steps as the first
                            // attempt.
                            var targetFolder = SharePointConnector.GetSharePointFolder(spFolderNode.URL, localCTX.Web);

                            ResourcePath path = ResourcePath.FromDecodedUrl(spFolderNode.URL + "/" + fileName);

                            var buffer = ZlpIOHelper.ReadAllBytes(strFilePath);

                            FileCollectionAddParameters opNew = new FileCollectionAddParameters();
                            opNew.Overwrite = bOverwrite;

                            localCTX.RequestTimeout = 1000 * 60 * 5; // Increase timeout to 5 minutes

                            // Upload the file. Return the file.
                            using (var memStream = new MemoryStream(buffer))
                            {
                                uploadedFile = targetFolder.Files.AddUsingPath(path,
                                   opNew,
                                   memStream);

                                // Retrieve the new file object
                                localCTX.Load(uploadedFile);
                                localCTX.Load(uploadedFile.ListItemAllFields);
                                localCTX.ExecuteQuery();
                                bLoaded = true;

                                SetOriginaldates(uploadedFile, strFilePath, fileName, strComment, chInternalType, spFolderNode, localCTX);

                                localCTX.ExecuteQuery();
                            }
                        }
                    }
                }
                catch (WebException webEx)
                {
                    HttpWebResponse response = webEx.Response as HttpWebResponse;
                    // Only HTTP 429 (too many requests) and 503 (service unavailable) count as
                    // throttling. A WebException without an HTTP response, or with any other
                    // status, is rethrown below.
                    if (response != null &&
                        (response.StatusCode == (HttpStatusCode)429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                    {
                        // The client object model stores the failed request in the exception's
                        // Data under "ClientRequest". It may be missing, which sends the next pass
                        // into the full re-upload.
                        req = (ClientRequestWrapper)webEx.Data["ClientRequest"];
                        bNeedRetry = true;

                        string retryAfterHeader = response.GetResponseHeader("Retry-After");
                        if (!string.IsNullOrEmpty(retryAfterHeader))
                        {
                            // Retry-After can be a number of seconds or an HTTP date. Only the
                            // number form is used; a date fails TryParse and the current fallback
                            // delay is used instead.
                            if (!int.TryParse(retryAfterHeader, out nSecondTowait))
                            {
                                nSecondTowait = delayTime;
                            }
                        }
                        else
                        {
                            nSecondTowait = delayTime;
                        }
                        // Caps the wait at ten minutes. For example, a Retry-After of 900 becomes
                        // a sleep of 600 seconds.
                        if (nSecondTowait > 600)
                        {
                            nSecondTowait = 600;
                        }
                        System.Threading.Thread.Sleep(nSecondTowait * 1000);
                        // Without Retry-After, successive waits are 60, 120, 240 and then 480
                        // seconds. The last of these comes after the third retry fails, just
                        // before the loop exits.
                        delayTime = delayTime * 2;
                        log.DebugFormat("UploadSmallFileToSharePointOnline, exception: {0}, retry after {1} seconds.", webEx.Message, nSecondTowait);
                        continue;
                    }
                    else
                    {
                        // Errors that are not throttling end the upload and reach the caller.
                        throw webEx;
                    }
                }
                catch (Exception exUpload)
                {
                    throw exUpload;
                }
                // Reached only after a retry pass completes without an exception; clearing the
                // flag stops the exhausted-retries exception below.
                bNeedRetry = false;
                break;
            } // end of while loop

            // If every attempt was throttled, the upload has failed.
            if (bNeedRetry)
                throw new Exception("SharePoint Throttling, retry attempts exhausted");
            // Returns the loaded file, with its field changes and check-in already sent to the
            // server.
            return uploadedFile;
        }

        /// <summary>
        /// Same retry scheme as UploadSmallFileToSharePointOnline, but the content is streamed from
        /// disk with SaveBinaryDirect rather than read into memory. The file is then fetched again
        /// by URL, loaded, and passed to SetOriginaldates. The request timeout is raised to 30
        /// minutes for large transfers.
        /// </summary>
        private static Microsoft.SharePoint.Client.File UploadFileToSharePoint(ClientContext localCTX, SharePointNode spFolderNode, string strFilePath,
            string fileName, string strComment, CheckinType chInternalType, bool bOverwrite)
        {
            Microsoft.SharePoint.Client.File newFile = null;
            ClientRequestWrapper req = null;
            bool bNeedRetry = false;
            bool bLoaded = false;
            int nSecondTowait = 60;
            int nRetryCount = 0;
            int maxRetryCount = 3;
            int delayTime = 60;

            while (nRetryCount < maxRetryCount)
            {
                try
                {
                    if (!bNeedRetry)
                    {
                        localCTX.RequestTimeout = 1000 * 60 * 30; // Increase timeout to 30 minutes

                        // SaveBinaryDirect takes a URL rather than a resource path, so the folder
                        // URL plus file name is URL-path-encoded here first.
                        string sPath = Microsoft.SharePoint.Client.Utilities.HttpUtility.UrlPathEncode(spFolderNode.URL + "/" + fileName, false);

                        using (System.IO.FileStream fs = new System.IO.FileStream(strFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            // Sends any operations still queued on the context before the direct
                            // upload. SaveBinaryDirect makes its own HTTP request outside the
                            // batch, so earlier queued work would otherwise be left unsent.
                            localCTX.ExecuteQuery();

                            // Writes the stream straight to the target URL and overwrites an
                            // existing file only when bOverwrite is true.
                            Microsoft.SharePoint.Client.File.SaveBinaryDirect(localCTX, sPath, fs, bOverwrite);
                        }

                        // SaveBinaryDirect returns no file object, so the new file is looked up
                        // again by its unencoded URL and loaded with its list item.
                        newFile = SharePointConnector.GetSharePointFile(spFolderNode.URL + "/" + fileName, localCTX.Web);

                        // Retrieve the new file object
                        localCTX.Load(newFile);
                        localCTX.Load(newFile.ListItemAllFields);
                        localCTX.ExecuteQuery();
                        bLoaded = true;

                        SetOriginaldates(newFile, strFilePath, fileName, strComment, chInternalType, spFolderNode, localCTX);

                        localCTX.ExecuteQuery();
                        break;
                    }
                    else
                    {
                        // Retry branch. It replays the recovered request when there is one, and
                        // otherwise repeats the whole direct upload, load and field update.
                        nRetryCount++;
                        if (req != null && req.Value != null)
                        {
                            // If the first load round trip was the one throttled, newFile is
                            // already set and bLoaded is false, so SetOriginaldates is queued and
                            // sent after the replay.
                            localCTX.RetryQuery(req.Value);
                            if (!bLoaded && newFile != null)
                            {
                                bLoaded = true;
                                SetOriginaldates(newFile, strFilePath, fileName, strComment, chInternalType, spFolderNode, localCTX);
                                localCTX.ExecuteQuery();
                            }
                        }
                        else
                        {
                            // Full repeat of the first-attempt sequence, used when the exception
                            // carried no request to replay.
                            localCTX.RequestTimeout = 1000 * 60 * 30; // Increase timeout to 30 minutes

                            string sPath = Microsoft.SharePoint.Client.Utilities.HttpUtility.UrlPathEncode(spFolderNode.URL + "/" + fileName, false);

                            using (System.IO.FileStream fs = new System.IO.FileStream(strFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            {
                                localCTX.ExecuteQuery();

                                Microsoft.SharePoint.Client.File.SaveBinaryDirect(localCTX, sPath, fs, bOverwrite);
                            }

                            newFile = SharePointConnector.GetSharePointFile(spFolderNode.URL + "/" + fileName, localCTX.Web);

                            // Retrieve the new file object
                            localCTX.Load(newFile);
                            localCTX.Load(newFile.ListItemAllFields);
                            localCTX.ExecuteQuery();
                            bLoaded = true;

                            SetOriginaldates(newFile, strFilePath, fileName, strComment, chInternalType, spFolderNode, localCTX);

                            localCTX.ExecuteQuery();
                        }
                    }
                }
                catch (WebException webEx)
                {
                    HttpWebResponse response = webEx.Response as HttpWebResponse;
                    if (response != null &&
                        (response.StatusCode == (HttpStatusCode)429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                    {
                        // Same throttling handling as the small-file route: capture the request,
                        // wait for Retry-After seconds or the doubling fallback capped at 600,
                        // then loop.
                        req = (ClientRequestWrapper)webEx.Data["ClientRequest"];
                        bNeedRetry = true;

                        string retryAfterHeader = response.GetResponseHeader("Retry-After");
                        if (!string.IsNullOrEmpty(retryAfterHeader))
                        {
                            if (!int.TryParse(retryAfterHeader, out nSecondTowait))
                            {
                                nSecondTowait = delayTime;
                            }
                        }
                        else
                        {
                            nSecondTowait = delayTime;
                        }
                        if (nSecondTowait > 600)
                        {
                            nSecondTowait = 600;
                        }
                        System.Threading.Thread.Sleep(nSecondTowait * 1000);
                        delayTime = delayTime * 2;
                        log.DebugFormat("UploadFileToSharePoint, exception: {0}, retry after {1} seconds.", webEx.Message, nSecondTowait);
                        continue;
                    }
                    else
                    {
                        throw webEx;
                    }
                }
                catch (Exception exUpload)
                {
                    throw exUpload;
                }
                bNeedRetry = false;
                break;
            } // end of while loop

            // bNeedRetry is still true only when the last pass ended in throttling, meaning all
            // three retries were used up.
            if (bNeedRetry)
                throw new Exception("SharePoint Throttling, retry attempts exhausted");
            return newFile;
        }

        /// <summary>
        /// Queues the check-out, original timestamps, title, extra metadata and check-in for a
        /// freshly uploaded file. None of it runs until the caller calls ExecuteQuery. It expects
        /// spFile.ListItemAllFields to be loaded already.
        /// </summary>
        private static void SetOriginaldates(Microsoft.SharePoint.Client.File spFile, string strFilePath, string fileName, string strComment, CheckinType chInternalType, SharePointNode spFolderNode, ClientContext localCtx)
        {
            // The file is checked out here only when the library has versioning enabled without
            // forced check-out. With forced check-out the file is taken to be checked out already
            // after upload, so only the check-in below is needed.
            if (!spFolderNode.ForceCheckOut && spFolderNode.EnableVersioning)
            {
                spFile.CheckOut();
            }

            ListItem oListItem = spFile.ListItemAllFields;

            // When the setting is on, the item's Modified and Created fields are set from the
            // source file's UTC timestamps instead of the upload time.
            if (SettingsReader.GetKeepOriginalDates())
            {
                DateTime originalTime = DateTime.Now;
                // The out parameter always assigns originalTime, so the DateTime.Now starting
                // value is never what gets used.
                FSHelper.GetModifiedUtc(strFilePath, out originalTime);
                // Converts the UTC time into the site's time zone, because the field is written
                // below as a plain string with no offset.
                originalTime = GlobalTimeManager.GetDateTimeForSharePointSiteTimeZone(localCtx, originalTime);
                // Written in the form yyyy-MM-ddTHH:mm:ss, for example 2020-03-05T14:07:09, with
                // no time-zone suffix.
                oListItem["Modified"] = originalTime.ToString("yyyy-MM-ddTHH:mm:ss");
                FSHelper.GetCreatedUtc(strFilePath, out originalTime);
                originalTime = GlobalTimeManager.GetDateTimeForSharePointSiteTimeZone(localCtx, originalTime);
                oListItem["Created"] = originalTime.ToString("yyyy-MM-ddTHH:mm:ss");
            }

            // The Title field always takes the uploaded file name.
            oListItem["Title"] = fileName;

            // Passed by reference, so the attribute setter works on this same list item before
            // Update is queued.
            MassSettingAttributes(ref oListItem, spFolderNode, localCtx);

            // Update must be queued after every field assignment and before the check-in, so that
            // the field values are saved with the checked-out file.
            oListItem.Update();

            // Under forced check-out the caller's check-in type is used. Under versioning without
            // forced check-out the file is always overwrite-checked-in, which keeps the check-out
            // above from adding a new version. With neither setting no check-in is done.
            if (spFolderNode.ForceCheckOut)
            {
                spFile.CheckIn(strComment, chInternalType);
            }
            else if (!spFolderNode.ForceCheckOut && spFolderNode.EnableVersioning)
            {
                spFile.CheckIn(strComment, CheckinType.OverwriteCheckIn);
            }
        }

        /// <summary>
        /// Copies every entry of the static m_dicAttributes dictionary onto the list item. Strings
        /// and dates are assigned directly; Term or List&lt;Term&gt; values go through the target
        /// list's taxonomy field. Only client operations are queued here, so they are sent with the
        /// caller's next ExecuteQuery. An entry that fails to set is skipped without stopping the
        /// others.
        /// </summary>
        private static void MassSettingAttributes(ref ListItem item, SharePointNode spFolderNode, ClientContext localCTX)
        {
            // Nothing is done when no attributes are held in the shared dictionary.
            if (SharePointConnector.m_dicAttributes == null || SharePointConnector.m_dicAttributes.Count == 0)
                return;

            // Metadata on upload can be turned off by setting, even when attributes are present.
            if (!SettingsReader.GetEnableMetadataOnUpload())
                return;

            foreach (KeyValuePair<string, object> pair in SharePointConnector.m_dicAttributes)
            {
                try
                {
                    if (pair.Value is string)
                    {
                        object oValue = pair.Value;
                        // A content type value of the form prefix>;<id keeps only the part after
                        // the first ">;<". For example, "Document>;<0x0101" becomes "0x0101",
                        // because IndexOf gives 8 and the substring starts at 8 + 3 = 11.
                        if (pair.Key == "ContentTypeId")
                        {
                            string scontent = oValue as string;
                            if (scontent.Contains(">;<"))
                                oValue = scontent.Substring(scontent.IndexOf(">;<") + 3);
                        }

                        item[pair.Key] = oValue as string;
                    }
                    else if (pair.Value is DateTime)
                    {
                        // The DateTime value is round-tripped through its string form; if parsing
                        // fails, the field is silently left unset.
                        DateTime dTime = DateTime.Now;
                        if (DateTime.TryParse(pair.Value.ToString(), out dTime))
                            item[pair.Key] = dTime as DateTime?;
                    }
                    else
                    {
                        #region Get Target Site And List Info
                        // Any other value type is treated as taxonomy data. A library node is
                        // itself the target list, so its own ID is used; for any other node the
                        // parent ID is used.
                        Guid dwsGuid = spFolderNode.ParentDWSId;
                        if (spFolderNode.IsLibrary)
                            dwsGuid = spFolderNode.ID;

                        // The list, its fields and the field are only queued for loading here, so
                        // CastTo works on an unloaded field reference whose data arrives with the
                        // caller's batch.
                        List target_list = localCTX.Web.Lists.GetById(dwsGuid);

                        localCTX.Load(target_list);
                        localCTX.Load(target_list.Fields);

                        Term newTerm = null;
                        if (pair.Value is Term)
                            newTerm = pair.Value as Term;

                        // The dictionary key is used as either the internal name or the display
                        // title of the target field.
                        Field f = target_list.Fields.GetByInternalNameOrTitle(pair.Key);

                        localCTX.Load(f);

                        TaxonomyField targetField = localCTX.CastTo<TaxonomyField>(f);

                        #endregion

                        if (newTerm != null)
                        {
                            // A WssId of -1 asks SharePoint to look up or create the term's entry
                            // in the site's hidden taxonomy list, since its local ID is not known
                            // here.
                            TaxonomyFieldValue newTag = new TaxonomyFieldValue();
                            newTag.Label = newTerm.Name;
                            newTag.TermGuid = newTerm.Id.ToString();
                            newTag.WssId = -1;
                            targetField.SetFieldValueByValue(item, newTag);
                        }
                        else if (pair.Value is List<Term>)
                        {
                            // Converts the term list to the collection form the multi-value
                            // taxonomy field expects, bound to this context and field.
                            TaxonomyFieldValueCollection termVals = new TaxonomyFieldValueCollection(localCTX,
                                GetFieldValueByValueCollection(pair.Value as List<Term>), targetField);

                            targetField.SetFieldValueByValueCollection(item, termVals);
                        }

                        // Queues an update of the field itself after the item value is set; a
                        // value of any other type reaches this line without setting anything on
                        // the item.
                        targetField.Update();
                    }
                }
                catch (Exception)
                {
                    // Skip attributes that cannot be set on the target list.
                }
            }
        }

        /// <summary>
        /// Streams a file to destDoc with a plain HTTP PUT, using the shared network credentials
        /// instead of the client context. It returns true when the server answers successfully and
        /// false when the response carries an HTTP error status. When no response is received at
        /// all, the exception is logged and rethrown.
        /// </summary>
        private static bool UploadLargeFile(string destDoc, string sourceFileUrl)
        {
            bool res = true;

            try
            {
                ZlpFileInfo sourceFile = new ZlpFileInfo(sourceFileUrl);
                string msg = string.Format("DOCUMENT path {0}, file size {1}, \nTarget URL {2}", sourceFileUrl, sourceFile.Length, destDoc);
                log.Info(msg);

                bool bAllowBuffering = true;
                // Files up to 104,857,600 bytes are always buffered in memory by HttpWebRequest.
                // Above that, a setting decides, so a very large upload can stream without holding
                // its whole body in memory.
                if (sourceFile.Length > 104857600) // 100 MB
                    bAllowBuffering = SettingsReader.GetAllowClientSideBuffering();

                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(destDoc);
                wr.Method = "PUT";
                wr.Timeout = 1000 * 60 * 30; // Increase timeout to 30 mins
                wr.UserAgent = "Mozilla / 5.0(compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident / 5.0)";
                wr.Headers.Add("X-FORMS_BASED_AUTH_ACCEPTED", "f");
                // When buffering is off, HttpWebRequest needs the exact length in advance, which
                // is why ContentLength is set from the file size on the next lines.
                wr.AllowWriteStreamBuffering = bAllowBuffering;
                wr.Credentials = m_netCredential;
                wr.ContentLength = sourceFile.Length;

                using (Stream wrStream = wr.GetRequestStream())
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(sourceFileUrl, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        byte[] writebuffer = new byte[32758];
                        int lread = 0;
                        // Copies the file to the request stream in fixed-size blocks until Read
                        // returns 0. The final block writes only the lread bytes actually read.
                        while ((lread = fs.Read(writebuffer, 0, writebuffer.Length)) > 0)
                        {
                            wrStream.Write(writebuffer, 0, lread);
                        }
                    }
                }

                try
                {
                    // The body of the response is not used; getting it confirms the status and
                    // closes the connection when the using block ends.
                    using (HttpWebResponse webResponse = (HttpWebResponse)wr.GetResponse())
                    {
                    }
                }
                catch (System.Net.WebException webEx)
                {
                    // Any HTTP error, including 304 Not Modified, makes the method return false
                    // without throwing. A 304 is closed quietly, while other statuses are logged
                    // first.
                    res = false;
                    if (webEx.Response == null)
                    {
                        log.Error("Error accessing Url " + destDoc);
                        throw webEx;
                    }
                    else
                    {
                        if (((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.NotModified)
                        {
                            webEx.Response.Close();
                        }
                        else
                        {
                            log.ErrorFormat("ERROR ACCESSING URL {0}, EXCEPTION: {1}", destDoc, webEx.Message);
                            webEx.Response.Close();
                        }
                    }
                }
                log.Info("END UPLOAD FILE, " + sourceFileUrl);
                // Waits three seconds after files larger than 1,000,000,000 bytes before returning
                // to the caller.
                if (sourceFile.Length > 1000000000)
                {
                    Thread.Sleep(3000);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw ex;
            }

            return res;
        }

        /// <summary>
        /// Uploads a file into the node's folder and returns the SharePoint file object. Files no
        /// larger than one chunk, 7 MB by default (7 × 1024 × 1024 = 7,340,032 bytes), are sent in
        /// a single Files.Add call. Larger files are sent as a sliced upload: StartUpload for the
        /// first chunk, ContinueUpload for middle chunks and FinishUpload for the last, all tied
        /// together by one upload GUID.
        /// </summary>
        private static Microsoft.SharePoint.Client.File UploadFileSlicePerSlice(ClientContext ctx, SharePointNode spFolderNode, string fileName, int fileChunkSizeInMB = 7)
        {
            // Each sliced upload requires a unique ID.
            Guid uploadId = Guid.NewGuid();

            // Get the name of the file.
            string uniqueFileName = FSHelper.GetFileNameSafe(fileName);

            // The folder's server-relative URL is loaded because later chunks rebuild the file's
            // address from it.
            Microsoft.SharePoint.Client.Folder targetFolder = SharePointConnector.GetSharePointFolder(spFolderNode.URL, ctx.Web);

            // Get the folder to upload into. 
            ctx.Load(targetFolder);

            // Get the information about the folder that will hold the file.
            ctx.Load(targetFolder, f => f.ServerRelativeUrl);
            ctx.ExecuteQuery();

            // Get the chunk size in bytes.
            int fileChunkSize = fileChunkSizeInMB * 1024 * 1024;

            // Get the information about the folder that will hold the file.
            ctx.Load(targetFolder, f => f.ServerRelativeUrl);
            ctx.ExecuteQuery();

            Microsoft.SharePoint.Client.File uploadFile;

            // fileName is a full local path here; its length decides between the single-call
            // upload and the sliced upload.
            long fileSize = new ZlpFileInfo(fileName).Length;

            // Use regular upload approach for files up to the chunk size.
            if (fileSize <= fileChunkSize)
            {
                // Single-call path: the file stream goes straight into FileCreationInformation and
                // replaces any file of the same name.
                try
                {
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        FileCreationInformation fileInfo = new FileCreationInformation();
                        fileInfo.ContentStream = fileStream;
                        fileInfo.Url = uniqueFileName;
                        fileInfo.Overwrite = true;
                        uploadFile = targetFolder.Files.Add(fileInfo);
                        ctx.Load(uploadFile);
                        ctx.ExecuteQuery();
                        return uploadFile;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                // Sliced path. For a 20 MB file with 7 MB chunks, the reads return 7, 7 and 6 MB:
                // the first goes to StartUpload, the second to ContinueUpload and the last to
                // FinishUpload.
                uploadFile = null;
                using (System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        // One reusable chunk buffer. Only the final, possibly shorter read is
                        // copied into a buffer of exact size.
                        byte[] buffer = new byte[fileChunkSize];
                        byte[] lastBuffer = null;

                        long bytesUploaded = 0;
                        long totalBytesRead = 0;
                        int bytesRead;
                        bool first = true;
                        bool last = false;

                        while ((bytesRead = br.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            totalBytesRead += bytesRead;

                            // You've reached the end of the file.
                            if (totalBytesRead == fileSize)
                            {
                                // The last chunk is detected by the running byte total reaching
                                // the file size measured before the loop.
                                last = true;
                                // Copy to a new buffer that has the correct size.
                                lastBuffer = new byte[bytesRead];
                                Array.Copy(buffer, 0, lastBuffer, 0, bytesRead);
                            }

                            // Because this path runs only for files larger than one chunk, the
                            // first chunk is never also the last one.
                            if (first)
                            {
                                using (MemoryStream contentStream = new MemoryStream())
                                {
                                    // Add an empty file.
                                    FileCreationInformation fileInfo = new FileCreationInformation();
                                    fileInfo.ContentStream = contentStream;
                                    fileInfo.Url = uniqueFileName;
                                    fileInfo.Overwrite = true;
                                    // An empty file is created first, and the sliced upload then
                                    // fills its content under uploadId.
                                    uploadFile = targetFolder.Files.Add(fileInfo);

                                    // Start upload by uploading the first slice. 
                                    using (MemoryStream s = new MemoryStream(buffer))
                                    {
                                        // Call the start upload method on the first slice.
                                        ClientResult<long> bytesUploadedResult = uploadFile.StartUpload(uploadId, s);
                                        // StartUpload returns the offset for the next slice, which
                                        // equals the bytes the server has received so far.
                                        ctx.ExecuteQuery();
                                        // fragment is uploaded, get the offset that indicates next fragment to start.
                                        bytesUploaded = bytesUploadedResult.Value;
                                    }
                                    // fragment's upload is complete
                                    // update the Boolean variable to denote that no longer first fragment
                                    first = false;
                                }
                            }
                            else
                            {
                                // Get a reference to your file.
                                uploadFile = SharePointConnector.GetSharePointFile(targetFolder.ServerRelativeUrl + System.IO.Path.AltDirectorySeparatorChar + uniqueFileName, ctx.Web);

                                // For every later chunk the file reference is looked up again from
                                // the folder URL, '/' and the name, and is passed the last offset
                                // returned by the server.
                                if (last)
                                {
                                    // Is this the last slice of data?
                                    using (MemoryStream s = new MemoryStream(lastBuffer))
                                    {
                                        // End sliced upload by calling FinishUpload.
                                        uploadFile = uploadFile.FinishUpload(uploadId, bytesUploaded, s);

                                        // FinishUpload commits the upload and returns the
                                        // completed file, which ends the method here.
                                        ctx.ExecuteQuery();
                                        return uploadFile;
                                    }
                                }
                                else
                                {
                                    using (MemoryStream s = new MemoryStream(buffer))
                                    {
                                        // Continue sliced upload.
                                        ClientResult<long> bytesUploadedResult = uploadFile.ContinueUpload(uploadId, bytesUploaded, s);
                                        // ContinueUpload returns the new offset, and the next
                                        // slice must start from it.
                                        ctx.ExecuteQuery();
                                        // Update fragment's offset.
                                        bytesUploaded = bytesUploadedResult.Value;
                                    }
                                }
                            }
                        } // end of while
                    }
                }
            }
            // Reached only if the read loop ends before the byte total matches the measured file
            // size, in which case no file is returned.
            return null;
        } // End of UploadFileSlicePerSlice

        /// <summary>
        /// Deletes one version of a file, found by the version node's parent URL and version label.
        /// It returns false without doing anything for a null node or one that is not a version
        /// item, and true once the deletion succeeds. Failures are logged and rethrown.
        /// </summary>
        public static bool DeleteVersion(SharePointVersionNode spVersionNode)
        {
            if (spVersionNode == null || !spVersionNode.IsVersionItem)
                return false;

            try
            {
                using (ClientContext clientContext = GetClientContextBySite(spVersionNode.ParentSite))
                {
                    var web = clientContext.Web;
                    var delFile = GetSharePointFile(spVersionNode.ParentURL, web);
                    clientContext.Load(delFile);

                    // The deletion is only queued on the file's version collection and runs on the
                    // ExecuteQuery that follows.
                    delFile.Versions.DeleteByLabel(spVersionNode.VersionLabel);
                    clientContext.ExecuteQuery();
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("Cannot delete the selected version due to the reason: {0}", ex.Message);
                log.Error(msg);
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Restores the labelled version as the file's current version and follows the same rules
        /// as DeleteVersion: false for a null or non-version node, true on success, and errors
        /// logged and rethrown.
        /// </summary>
        public static bool RestoreVersion(SharePointVersionNode spVersionNode)
        {
            if (spVersionNode == null || !spVersionNode.IsVersionItem)
                return false;

            try
            {
                using (ClientContext clientContext = GetClientContextBySite(spVersionNode.ParentSite))
                {
                    var web = clientContext.Web;
                    var newFile = SharePointConnector.GetSharePointFile(spVersionNode.ParentURL, web);
                    clientContext.Load(newFile);

                    newFile.Versions.RestoreByLabel(spVersionNode.VersionLabel);
                    clientContext.ExecuteQuery();
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("Cannot restore the selected version  due to the reason: {0}", ex.Message);
                log.Error(msg);
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// Checks in each node in the list and writes a success or failure entry to the action log
        /// for each one. A failure on one node does not stop the rest. It returns false for a null
        /// or empty list, and true early if no callback is set or the operation is being aborted.
        /// </summary>
        public static bool BulkCheckIn(List<Object> spNodes, string strComment, bool bSetDefaultForRequiredAttrs, CheckInTypes checkInType)
        {
            if (spNodes == null || spNodes.Count <= 0)
                return false;

            bool isSuccess = true;
            try
            {
                // Under a trial license with more than ten items, shows an informational message
                // box first. This blocks until the user closes it.
                if (AbstractConnector.MaxCount > 10 && LicenseUtil.Configuration.IsTrial()) System.Windows.Forms.MessageBox.Show("You are using a Trial Version of CalviTo. Please note that this version can random skip some items during bulk operations.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                foreach (var spNode in spNodes)
                {
                    // Abort is checked before each node, so nodes already processed stay checked
                    // in.
                    if (m_callback == null || m_callback.IsAborting)
                        return true;

                    if (spNode != null)
                    {
                        // With more than ten items, ConnectorManager.RandomSkip decides per node
                        // whether it is skipped; skipped nodes get no progress event and no log
                        // entry.
                        if (MaxCount <= 10 || !ConnectorManager.RandomSkip(MaxCount, spNode))
                        {
                            SharePointNode oNode = spNode as SharePointNode;
                            // The flag is reset for every node, so the returned value reflects
                            // only the last node processed. Earlier failures appear only in the
                            // action log.
                            isSuccess = true;
                            string strError = "";

                            // When requested, required fields are filled with defaults before the
                            // check-in is attempted.
                            if (bSetDefaultForRequiredAttrs)
                                UpdateRequiredAttributes(oNode, true);

                            try
                            {
                                // Errors are caught per node and kept as the log message, so one
                                // failed check-in does not end the loop.
                                CheckIn(oNode, strComment, checkInType);
                            }
                            catch (Exception ex)
                            {
                                strError = ex.Message;
                                isSuccess = false;
                            }
                            // Progress fires once per processed node, whether its check-in
                            // succeeded or failed.
                            FireProgressEventCheckIn();

                            if (oNode != null)
                                WriteActionLog(isSuccess, oNode.FullPath, "SP", "Check in document", strError);
                        } // end of if, not skip
                    } // end of if spNode != null
                } // end of foreach (var spNode in spNodes)
            }
            catch (Exception exBulkCheckIn)
            {
                isSuccess = false;
                throw exBulkCheckIn;
            }

            // True when the list was processed and the last processed node checked in without
            // error.
            return isSuccess;
        }
    }
}
