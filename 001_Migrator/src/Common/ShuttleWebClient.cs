/*
 * Downloads one SharePoint file to a local path in one of two ways. GetFilePerHttp fetches it over
 * HTTP with network credentials and, under browser authentication, with cookies from ClaimClient.
 * GetFilePerScom opens it through a client context and SharePoint node that SetSharePointNode must
 * have stored first. Both methods choose a direct write for files up to 25 MB and a
 * DownloadProgress window for larger ones. Both build the local file name from a fresh temp-file
 * name plus the URL's extension. The node, the context and the authentication flags are static, so
 * they are shared by every instance, and the flags set by GetInstance are read by the constructor.
 */
using Migrator.ClaimsAuth;
using Migrator.Connectors;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Utilities;
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;

namespace Migrator.Common
{
    class ShuttleWebClient
    {
        /// <summary>
        /// Filled by checkFileSize. GetFilePerHttp reads ContentLength from m_HttpWebResponse and
        /// hands its stream on to the progress download.
        /// </summary>
        private HttpWebRequest lHttpWebRequest;
        private HttpWebResponse m_HttpWebResponse;

        private static ShuttleWebClient m_Instance = null;
        private WebClient m_WebClient;
        private static SharePointNode m_spNode = null;
        private static ClientContext m_localCTX = null;
        /// <summary>
        /// Read when a client is constructed, to pick the cookie-aware WebClient, and by
        /// checkFileSize, to attach cookies.
        /// </summary>
        private static Boolean m_bBrowserAuthentication = false;
        private static bool m_bIsSharePointOnline = true;

        public static ShuttleWebClient GetInstance(bool bIsSharePointOnline)
        {
            // The flags are assigned before the client is created, so the constructor and later
            // downloads see this call's values. This overload always turns browser authentication
            // off.
            m_bBrowserAuthentication = false;
            m_bIsSharePointOnline = bIsSharePointOnline;
            if (m_Instance == null)
            {
                return new ShuttleWebClient();
            }
            else
            {
                return m_Instance;
            }
        }
        public static ShuttleWebClient GetInstance(bool bBrowserAuthentication, bool bIsSharePointOnline)
        {
            m_bBrowserAuthentication = bBrowserAuthentication;
            m_bIsSharePointOnline = bIsSharePointOnline;
            if (m_Instance == null)
            {
                return new ShuttleWebClient();
            }
            else
            {
                return m_Instance;
            }
        }

        private ShuttleWebClient()
        {
            // The WebClient type is fixed when the client is constructed. Changing
            // m_bBrowserAuthentication later does not swap it.
            if (m_bBrowserAuthentication)
            {
                m_WebClient = new CookieAwareWebClient();
            }
            else
            {
                m_WebClient = new WebClient();
            }
            m_WebClient.Credentials = SharePointConnector.NetCredential;
        }

        public void SetSharePointNode(SharePointNode spNode, ClientContext localCTX)
        {
            m_spNode = spNode;
            m_localCTX = localCTX;
            // Return-value caching is turned off for this context before GetSharePointFile or
            // OpenBinaryDirect use it.
            m_localCTX.DisableReturnValueCache = true;
        }

        /// <summary>
        /// Saves strHttp to a new file and returns its path. It returns "" when the probe request
        /// fails (size unknown or above 25 MB). The path is joined by plain concatenation,
        /// so strTargetLocation must end with a directory separator.
        /// </summary>
        public string GetFilePerHttp(string strHttp, string strTargetLocation, long size)
        {
            string strFileExt = FSHelper.GetExtensionSafe(strHttp);
            string targetLocation = strTargetLocation;
            // GetTempFileName creates an empty file. It is deleted right away because only its
            // unique name is reused.
            string strTempPath = System.IO.Path.GetTempFileName();
            string strEncUrl = HttpUtility.UrlPathEncode(strHttp, false);

            string strFileName = null;
            try
            {
                new ZetaLongPaths.ZlpFileInfo(strTempPath).Delete();
            }
            catch (Exception e) { }

            //Avoid HResult 0x800703E6 when Target < OV_MAX_PATH 
            try
            {
                ZetaLongPaths.ZlpIOHelper.CreateDirectory(targetLocation);
            }
            catch (Exception e)
            {
                // If the target folder cannot be created, the file goes to the temp folder
                // instead. Path.GetTempPath ends with a separator, so the concatenation below
                // still forms a valid path.
                targetLocation = System.IO.Path.GetTempPath();
            }

            int index = strTempPath.LastIndexOf(".");
            // The temp name's own extension is replaced with the URL's. For example, a temp name
            // ending in tmp5A3.tmp and a URL ending in .docx give tmp5A3.docx before
            // GetFileNameSafe is applied.
            strFileName = String.Format("{0}{1}", strTempPath.Substring(0, index), strFileExt);
            strFileName = FSHelper.GetFileNameSafe(strFileName);                //0x800700C1
            string strResultPath = String.Format("{0}{1}", targetLocation, strFileName);
            DownloadProgress lDownloadProgress = new DownloadProgress();

            Boolean lbDownload = false;
            //get size of file 

            System.IO.Stream stream = null;
            Double iMaxSize = 25;
            // A known size up to 25 MB skips the probe request. For example, 10485760 bytes is 10
            // MB, so the file goes straight to the WebClient download. A known size of 31457280
            // bytes is 30 MB, so it is probed and then streamed through DownloadProgress.
            if (size > 0)
            {
                double lSizeinMb = size / (1024d * 1024d);
                if (lSizeinMb > iMaxSize)
                {
                    lbDownload = true;
                    stream = checkFileSize(strEncUrl);
                    if (stream == null || m_HttpWebResponse == null)
                    {
                        return "";
                    }
                }
            }
            else
            {
                // With an unknown size, the probe is always sent and its ContentLength decides. A
                // server that reports -1 gives a negative size in MB, so the direct download is
                // used.
                stream = checkFileSize(strEncUrl);
                if (stream == null || m_HttpWebResponse == null)
                {
                    return "";
                }
                long lSizeX = m_HttpWebResponse.ContentLength;
                double lSizeinMb = lSizeX / (1024d * 1024d);
                if (lSizeinMb > iMaxSize)
                {
                    lbDownload = true;
                }
            }

            if (lbDownload)
            {
                lDownloadProgress.Show();
                // The probe's open response stream is reused here, so the file is not requested a
                // second time.
                return lDownloadProgress.download(strEncUrl, strResultPath, stream, m_HttpWebResponse.ContentLength);

            }
            else
            {
                try
                {
                    // Cookies are copied into the container only for the cookie-aware client,
                    // which exists only when browser authentication was on at construction.
                    if (m_WebClient is CookieAwareWebClient)
                    {
                        CookieAwareWebClient webClient = m_WebClient as CookieAwareWebClient;
                        if (webClient.CookieContainer == null)
                        {
                            webClient.CookieContainer = new CookieContainer();
                        }
                        CookieCollection cookies = ClaimClient.GetCookiesByUrl(strEncUrl);
                        if (cookies != null)
                        {
                            foreach (Cookie cz in cookies)
                            {
                                webClient.CookieContainer.Add(cz);
                            }
                        }
                    }

                    m_WebClient.Headers.Add("user-agent", "Mozilla / 5.0(compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident / 5.0)");
                    m_WebClient.Headers.Add("X-FORMS_BASED_AUTH_ACCEPTED", "f");

                    // The whole file is buffered in memory and then written out. FileMode.Create
                    // overwrites an existing file at strResultPath.
                    byte[] buffer = m_WebClient.DownloadData(strEncUrl);

                    FileStream fWriter = new FileStream(strResultPath, FileMode.Create, FileAccess.Write);

                    fWriter.Write(buffer, 0, buffer.Length);

                    fWriter.Dispose();
                    fWriter.Close();
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Releases any probe response from the unknown-size path. The progress window
                    // was never shown on this branch, so closing it only releases the form.
                    if (m_HttpWebResponse != null)
                    {
                        m_HttpWebResponse.Dispose();
                    }
                    if (lDownloadProgress != null)
                    {
                        lDownloadProgress.Close();
                    }
                }
            }
            return strResultPath;
        }

        /// <summary>
        /// SetSharePointNode must be called first. The bytes come from the stored node's URL
        /// through the stored context. strHttp only supplies the file extension and is passed to
        /// downloadScom.
        /// </summary>
        public string GetFilePerScom(string strHttp, string strTargetLocation, long size)
        {
            string strFileExt = FSHelper.GetExtensionSafe(strHttp);
            string targetLocation = strTargetLocation;
            string strTempPath = System.IO.Path.GetTempFileName();

            string strFileName = null;
            try
            {
                new ZetaLongPaths.ZlpFileInfo(strTempPath).Delete();
            }
            catch (Exception e) { }

            //Avoid HResult 0x800703E6 when Target < OV_MAX_PATH 
            try
            {
                ZetaLongPaths.ZlpIOHelper.CreateDirectory(targetLocation);
            }
            catch (Exception e)
            {
                targetLocation = System.IO.Path.GetTempPath();
            }

            int index = strTempPath.LastIndexOf(".");
            strFileName = String.Format("{0}{1}", strTempPath.Substring(0, index), strFileExt);
            strFileName = FSHelper.GetFileNameSafe(strFileName);                //0x800700C1
            // Unlike GetFilePerHttp, the path is joined with Combine, so strTargetLocation does
            // not need a trailing separator.
            string strResultPath = ZetaLongPaths.ZlpPathHelper.Combine(targetLocation, strFileName);

            DownloadProgress lDownloadProgress = new DownloadProgress();
            Boolean lbDownload = false;
            //2x check the file size 
            if (size == 0)
            {
                // A size of 0 is looked up through the client object model. A negative size is not
                // looked up and falls to the direct branch.
                size = GetSharePointFile().Length;
            }
            double lSizeinMb = size / (1024d * 1024d);
            if (lSizeinMb > 25)
            {
                lbDownload = true;
            }

            if (lbDownload)
            {
                try
                {
                    lDownloadProgress.Show();
                    // OpenBinaryDirect is called with the node's encoded URL. The progress window
                    // then copies from the returned FileInformation.
                    FileInformation info = Microsoft.SharePoint.Client.File.OpenBinaryDirect(m_localCTX, HttpUtility.UrlPathEncode(m_spNode.URL, false));
                    return lDownloadProgress.downloadScom(strHttp, strResultPath, info, size);
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                finally
                {
                    if (lDownloadProgress != null)
                    {
                        lDownloadProgress.Close();
                    }
                }
            }
            else
            {
                try
                {
                    string downloadUrl = HttpUtility.UrlPathEncode(m_spNode.URL, false);
                    FileInformation info = Microsoft.SharePoint.Client.File.OpenBinaryDirect(m_localCTX, downloadUrl);

                    using (System.IO.FileStream file = System.IO.File.Create(strResultPath))
                    {
                        info.Stream.CopyTo(file);
                    }
                    // The stream was already read to its end by CopyTo, so here it is only
                    // released.
                    if (info.Stream != null)
                    {
                        info.Stream.Dispose();
                        info.Stream.Close();
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                finally
                {
                    // On the direct branch the node and context are cleared and the context is
                    // disposed, so SetSharePointNode must run again before the next
                    // GetFilePerScom. The progress branch leaves both in place.
                    m_spNode = null;
                    m_localCTX.Dispose();
                    m_localCTX = null;
                }
            }
            return strResultPath;
        }

        /// <summary>
        /// Sends the GET request that GetFilePerHttp uses both to learn the size and to stream
        /// large files. It returns the open response stream and keeps the response in
        /// m_HttpWebResponse. On any exception it aborts the request, disposes any response held in
        /// the field and returns null.
        /// </summary>
        private Stream checkFileSize(string path_download)
        {
            try
            {
                lHttpWebRequest = (HttpWebRequest)WebRequest.Create(path_download);
                lHttpWebRequest.Credentials = SharePointConnector.NetCredential;
                lHttpWebRequest.UserAgent = "Mozilla / 5.0(compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident / 5.0)";
                lHttpWebRequest.Headers.Add("X-FORMS_BASED_AUTH_ACCEPTED", "f");

                //Get Cookies for HttpWebRequest
                if (m_bBrowserAuthentication)
                {
                    // Browser-authenticated sessions need the cookies ClaimClient holds for this
                    // URL. Without them, only the network credentials are sent.
                    System.Net.CookieCollection lCollection = ClaimClient.GetCookiesByUrl(path_download);
                    if (lCollection != null)
                    {
                        if (lHttpWebRequest.CookieContainer == null)
                        {
                            lHttpWebRequest.CookieContainer = new CookieContainer();
                        }
                        foreach (Cookie cz in lCollection)
                        {
                            lHttpWebRequest.CookieContainer.Add(cz);
                        }
                    }
                }

                m_HttpWebResponse = (HttpWebResponse)lHttpWebRequest.GetResponse();
                return m_HttpWebResponse.GetResponseStream();
            }
            catch (Exception e)
            {
                if (lHttpWebRequest != null)
                {
                    lHttpWebRequest.Abort();
                }
                if (m_HttpWebResponse != null)
                {
                    m_HttpWebResponse.Dispose();
                }
                return null;
            }
        }

        private Microsoft.SharePoint.Client.File GetSharePointFile()
        {
            try
            {
                string lUrl = m_spNode.URL;
                // A version item is looked up by its parent's URL, so the size returned is that of
                // the current file.
                if (m_spNode.IsVersionItem)
                {
                    lUrl = m_spNode.ParentURL;
                }
                Web web = m_localCTX.Web;
                Microsoft.SharePoint.Client.File file = null;
                // SharePoint Online uses the decoded-path API. Other servers use the
                // server-relative URL overload.
                if (m_bIsSharePointOnline)
                {
                    file = web.GetFileByServerRelativePath(ResourcePath.FromDecodedUrl(lUrl));
                }
                else
                {
                    file = web.GetFileByServerRelativeUrl(lUrl);
                }
                // Load and ExecuteQuery make one server round trip, so Length is filled before the
                // file is returned. Any failure returns null.
                m_localCTX.Load(file);
                m_localCTX.ExecuteQuery();
                return file;
            }
            catch (Exception e) { }
            return null;
        }
    }
}
