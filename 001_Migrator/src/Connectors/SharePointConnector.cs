/*
 * Connects the migrator to a SharePoint target and lists what lies below a node so the migrator
 * can walk sites, document libraries, folders and the recycle bin. Login tries several
 * authentication methods in a fixed order and stops at the first one that succeeds. It stores the
 * working ClientContext, the credentials and the authentication mode in static fields.
 * ReconnectClient and the browsing methods reuse those fields, so a successful non-test Login must
 * come first. The browsing methods open a context per site, load children in batched queries, and
 * retry when SharePoint throttles with HTTP 429 or 503.
 */
using log4net;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.UserProfiles;
using Microsoft.SharePoint.Client.Utilities;
using Migrator.ClaimsAuth;
using Migrator.Common;
using Migrator.Common.Extensions;
using Migrator.DataBase;
using Migrator.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security;
using System.Xml.Linq;

namespace Migrator.Connectors
{
    public partial class SharePointConnector : AbstractConnector
    {
        /// <summary>
        /// Static logger shared by every member; all connection state below is static too, so one
        /// process holds only one active SharePoint connection at a time.
        /// </summary>
        private static readonly Type classType = typeof(SharePointConnector);
        private static readonly ILog log = LogManager.GetLogger(classType);
        /// <summary>
        /// Credentials from the last successful non-test login; ReconnectClient reapplies them, and
        /// Login's ExecutingWebRequest attempt reuses them.
        /// </summary>
        private static ICredentials m_netCredential = null;
        private static User m_stUser = null;
        /// <summary>
        /// Set to FormsAuthentication only by a successful non-test forms login; ReconnectClient
        /// branches on it to rebuild the matching authentication.
        /// </summary>
        private static ClientAuthenticationMode m_ClientAuthMode;
        private static FormsAuthenticationLoginInfo m_formsAuthInfo;
        /// <summary>
        /// True once a non-test login has succeeded with the header-adding ExecutingWebRequest
        /// handler, so that ReconnectClient attaches the handler again.
        /// </summary>
        private static bool m_bExeWebRequest = false;
        /// <summary>
        /// Set on every Login call; while true, GetSitesAndLibraries may list tenant site
        /// collections and ReconnectClient gets a new context from ClaimClient instead of
        /// reapplying credentials.
        /// </summary>
        private static bool m_bBrowserAuthentication = false;
        private static Dictionary<string, DocumentLibraryNode> m_dicLastCreatedDocumentLibrary;
        private static bool m_bStDoNotAskAgainMove = false;
        private static bool m_bStSkipExistingFileMove = false;

        private static bool m_bUploadIntoEmptyFolder = false;

        /// <summary>
        /// Shared recycle-bin tree, cleared and refilled each time GetSubFolders is called for a
        /// recycle-bin node, so it only reflects the latest load.
        /// </summary>
        private static NodeEntryCollection m_collection = new NodeEntryCollection();


        /// <summary>
        /// Context of the root site, set by a successful non-test login; GetContentInRoot
        /// dereferences it, so it must not be null there.
        /// </summary>
        private static ClientContext ClientCTX { get; set; }
        public static string RootTitle { get; set; }
        /// <summary>
        /// Id of the root web as a string, refreshed by every successful login query, test logins
        /// included.
        /// </summary>
        private static string RootID { get; set; }

        /// <summary>
        /// Copied from the project at the end of Login, whether or not the connection succeeded.
        /// </summary>
        public static bool IsSPOnline { get; set; }

        public static bool RootSiteIsSubsite { get; set; }

        /// <summary>
        /// Exposes the same instance that the last non-test login stored, or null before any.
        /// </summary>
        public static ICredentials NetCredential => SharePointConnector.m_netCredential;

        /// <summary>
        /// Returns the shared dictionary as is, with no copy, so callers see later changes and may
        /// get null after a reset.
        /// </summary>
        public static Dictionary<string, DocumentLibraryNode> GetLastCreatedDocumentLibrary()
        {
            return m_dicLastCreatedDocumentLibrary;
        }

        public static void ResetLastCreatedDocumentLibrary()
        {
            // Dropping the reference lets the next consumer start from an empty state instead of
            // the previous run's libraries.
            m_dicLastCreatedDocumentLibrary = null;
        }


        private static Dictionary<string, object> m_dicAttributes;

        /// <summary>
        /// Keeps the caller's dictionary by reference; later changes made by the caller stay
        /// visible here.
        /// </summary>
        public static void SetAttributeDictionary(Dictionary<string, object> dicAttributes)
        {
            SharePointConnector.m_dicAttributes = dicAttributes;
        }

        /// <summary>
        /// Login to the SharePoint target server of the project.
        /// </summary>
        public static bool Login(Project pProject, bool bTest)
        {
            // Each attempt below runs only while bConnection is still false, so the order of the
            // blocks sets the priority of the methods.
            ICredentials spCredentials = null;
            bool bConnection = false;

            // TLS1.2 usage support.
            if (SettingsReader.UseSecurityProtocolTls2Ssl3Tls())
            {
                // The compound OR adds TLS 1.2 to the protocols already enabled instead of
                // replacing them.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }

            // Policy for certificate validation, accept self-signed certificates
            if (SettingsReader.UseIgnoreCertificateWarnings() && !pProject.IsSPOnline)
            {
                ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => errors == SslPolicyErrors.None || errors == SslPolicyErrors.RemoteCertificateChainErrors;
            }

            // Login via Browser Authentication (ADFS 3.0 Endpoint) for Office 365
            if (pProject.UserBrowserAuthentication && pProject.IsSPOnline)
            {
                // Browser authentication applies only to SharePoint Online projects with the flag
                // set; otherwise the credential path below is used.
                bConnection = LoginWebBrowser(pProject.TargetServer);
                m_bBrowserAuthentication = true;
            }
            else
            {
                m_bBrowserAuthentication = false;
                // In test mode GetCredentials returns the credentials without storing them in
                // m_netCredential.
                spCredentials = GetCredentials(pProject.User, pProject.Password, pProject.IsSPOnline, bTest);
                if (spCredentials == null || pProject == null)
                {
                    // A null result, for example from a null password in online mode, ends the
                    // whole login here, so none of the fallbacks below are tried.
                    return false;
                }

                // Passing false means no ExecutingWebRequest handler is attached on this first
                // credential attempt.
                bConnection = Login(pProject.TargetServer, bTest, spCredentials, false);
            }

            // Windows Authentication for NTLM or Kerberos (on-premise with ADFS for example, Windows User credentials)
            if (!bConnection)
            {
                // Retries as the Windows identity of the running process, the NTLM or Kerberos
                // case; its credentials are kept only outside test mode.
                bConnection = Login(pProject.TargetServer, bTest, CredentialCache.DefaultCredentials, false);
                if (bConnection && !bTest)
                {
                    m_netCredential = CredentialCache.DefaultCredentials;
                }
            }

            // ExecutingWebRequest for form-based authentication
            if (!bConnection && SettingsReader.GetAuthMethod().ToLower().Contains("tryall"))
            {
                // m_netCredential holds whatever the last non-test call stored; if it is null,
                // this overload takes its forms branch with m_formsAuthInfo instead.
                bConnection = Login(pProject.TargetServer, bTest, m_netCredential, true);
                if (bConnection && !bTest)
                {
                    m_bExeWebRequest = true;
                }
                else
                {
                    m_bExeWebRequest = false;
                }
            }

            // Form-based authentication (membership provider) 
            if (!bConnection && (SettingsReader.GetAuthMethod().ToLower().Contains("tryall") || SettingsReader.GetAuthMethod().ToLower().Contains("formbased")))
            {
                // Stored before the call because the Login overload reads m_formsAuthInfo when
                // creds is null, and ReconnectClient reuses it later.
                m_formsAuthInfo = new FormsAuthenticationLoginInfo(pProject.User, pProject.Password);
                bConnection = Login(pProject.TargetServer, bTest, null, false);
                if (bConnection && !bTest)
                {
                    m_ClientAuthMode = ClientAuthenticationMode.FormsAuthentication;
                }
            }

            // Recorded after all attempts so that later browsing, such as the tenant admin check,
            // knows the target type even after a failed login.
            IsSPOnline = pProject.IsSPOnline;

            return bConnection;
        }


        /// <summary>
        /// Get authentication via login user credentials for online account.
        /// </summary>
        /// <param name="strUser"></param>
        /// <param name="strPwd"></param>
        /// <returns></returns>
        private static SharePointOnlineCredentials GetSPOnlineCredentials(string strUser, string strPwd)
        {
            try
            {
                // Builds the SecureString one character at a time; a null strPwd throws on
                // ToCharArray, which the catch turns into a null result.
                SecureString securePassword = new SecureString();
                foreach (char c in strPwd.ToCharArray()) securePassword.AppendChar(c);

                SharePointOnlineCredentials credentials = new SharePointOnlineCredentials(strUser, securePassword);
                return credentials;
            }
            catch (Exception e)
            {
                // Only the message is logged; the caller sees null and treats it as a failed
                // login.
                log.Error(e.Message);
                return null;
            }
        }



        /// <summary>
        /// Refresh cookies.
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        private static bool ReconnectClient(ref ClientContext ctx)
        {
            // Nothing to reconnect without a context; the caller gets false.
            if (ctx == null)
            {
                return false;
            }
            if (m_bBrowserAuthentication)
            {
                try
                {
                    // Login Browser
                    ctx = ClaimClient.GetAuthenticatedContext(ctx.Url);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                try
                {
                    // Reapplies the authentication stored by the last login to the existing
                    // context, so the same object can be used again.
                    if (m_ClientAuthMode == ClientAuthenticationMode.Default)
                    {
                        ctx.Credentials = m_netCredential;   // network
                        ctx.AuthenticationMode = ClientAuthenticationMode.Default;
                        if (m_bExeWebRequest)
                        {
                            // Attaches the handler to this context when the stored login needed
                            // it.
                            ctx.ExecutingWebRequest += new EventHandler<WebRequestEventArgs>(clientContext_ExecutingWebRequest);
                        }
                    }
                    else if (m_ClientAuthMode == ClientAuthenticationMode.FormsAuthentication)
                    {
                        ctx.AuthenticationMode = ClientAuthenticationMode.FormsAuthentication;
                        ctx.FormsAuthenticationLoginInfo = m_formsAuthInfo;
                    }

                    // Both the success path and the catch path of this branch return true, so the
                    // non-browser reconnect never reports failure.
                    return true;
                }
                catch (Exception)
                {
                    // do nothing
                }
                return true;
            }
        }

        /// <summary>
        /// Event handler attached to a context's ExecutingWebRequest; it changes each outgoing
        /// request before it is sent.
        /// </summary>
        private static void clientContext_ExecutingWebRequest(object sender, WebRequestEventArgs e)
        {
            //Add header value for SAML authentication
            e.WebRequestExecutor.WebRequest.Headers.Add("X-FORMS_BASED_AUTH_ACCEPTED", "f");
            // Sets a fixed user-agent string on each request.
            e.WebRequestExecutor.WebRequest.UserAgent = "ISV|CalviTo.example|CalviTo/1.4.0";
        }

        /// <summary>
        /// Connection, Login to the sharepoint, via Browser (without explicit set credentials).
        /// </summary>
        /// <param name="strHost"></param>
        /// <returns></returns>
        private static bool LoginWebBrowser(string strHost)
        {
            // Connect to the host url through browser authentication
            try
            {
                // ClaimClient supplies an already authenticated context for the host, so no
                // credentials are set here.
                ClientContext ctx = ClaimClient.GetAuthenticatedContext(strHost);
                if (ctx != null)
                {
                    ctx.Load(ctx.Web);
                    // Loading the root web is what proves the login works; the title and id below
                    // are read only after this query.
                    ctx.ExecuteQueryWithRetry(3, 60000, "LoginWebBrowser", false, true);

                    // Unlike the credential Login, this path has no test mode and always stores
                    // the context.
                    ClientCTX = ctx;
                    RootTitle = ctx.Web.Title;
                    RootID = ctx.Web.Id.ToString();

                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                string strError = string.Format("Cannot login to the SharePoint server via Browser authentication: {0}", e.Message);
                log.Error(strError);
                // Clears the stored cookies for the host after a failed browser login.
                ClaimClient.RemoveCookiesByUrl(strHost);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Authentication via Network Credentials or Forms-based.
        /// </summary>
        /// <param name="strHost"></param>
        /// <param name="bTest"></param>
        /// <param name="creds"></param>
        /// <param name="bExeWebRequest"></param>
        /// <returns></returns>
        private static bool Login(string strHost, bool bTest, ICredentials creds, bool bExeWebRequest)
        {
            // The target host is logged before any attempt, so each try in Login's fallback chain
            // leaves its own entry.
            log.Info("START LOGIN, target host: " + strHost);
            ClientContext ctx = null;
            try
            {
                // Connect to sharepoint server
                ctx = new ClientContext(strHost);
                // A null creds selects forms-based authentication with the shared m_formsAuthInfo,
                // which Login(Project) sets just before such a call.
                if (creds != null)
                {

                    ctx.Credentials = creds;
                    ctx.AuthenticationMode = ClientAuthenticationMode.Default;
                    if (bExeWebRequest)
                    {
                        // Only the ExecutingWebRequest attempt passes true; the handler then runs
                        // on every request of this context.
                        ctx.ExecutingWebRequest += new EventHandler<WebRequestEventArgs>(clientContext_ExecutingWebRequest);
                    }
                }
                else
                {
                    ctx.AuthenticationMode = ClientAuthenticationMode.FormsAuthentication;
                    ctx.FormsAuthenticationLoginInfo = m_formsAuthInfo;
                }

                Web site = ctx.Web;
                ctx.Load(site);
                // This first round trip is the real authentication check; any failure lands in the
                // catch and returns false.
                ctx.ExecuteQuery();

                // Root title and id are set even in test mode, because they are assigned before
                // the bTest check.
                RootTitle = site.Title;
                RootID = site.Id.ToString();
            }
            catch (Exception e)
            {
                string strError = string.Format("Cannot login to the SharePoint server: {0}", e.Message);
                log.Error(strError);
                return false;
            }

            // A test login only verifies access and returns before the context is stored, so
            // ClientCTX keeps its previous value.
            if (bTest)
            {
                return true;
            }

            ClientCTX = ctx;

            return true;
        }


        /// <summary>
        /// Get credentials via user and pass, simple and SPO.
        /// </summary>
        /// <param name="strUser"></param>
        /// <param name="strPwd"></param>
        /// <param name="bSPOnline"></param>
        /// <returns></returns>
        private static ICredentials GetCredentials(string strUser, string strPwd, bool bSPOnline, bool bTest)
        {
            ICredentials netCredential = null;
            // Online projects get SharePoint Online credentials; on-premises ones get a
            // NetworkCredential.
            if (bSPOnline)
            {
                //passing in online credentials
                netCredential = GetSPOnlineCredentials(strUser, strPwd);
            }
            else
            {
                if (strUser.IndexOf("\\") > 0)
                {
                    // for NTML or Kerberos, support domain\username
                    string domain = strUser.Substring(0, strUser.IndexOf("\\"));
                    strUser = strUser.Substring(strUser.IndexOf("\\") + 1);
                    netCredential = new NetworkCredential(strUser, strPwd, domain);
                }
                else
                {
                    netCredential = new NetworkCredential(strUser, strPwd);
                }
            }
            // Test logins leave the stored credentials untouched, so a test cannot replace the
            // working connection's credentials.
            if (!bTest)
            {
                m_netCredential = netCredential;
            }
            return netCredential;
        }


        /// <summary>
        /// Login for forms-based (claims) authentication. 
        /// </summary>
        /// <param name="strHost"></param>
        /// <param name="strUser"></param>
        /// <param name="strPwd"></param> 
        /// <param name="bSPOnline"></param>
        /// <param name="bTest"></param>
        /// <returns></returns>
        private static bool LoginFB(string strHost, string strUser, string strPwd, bool bSPOnline, bool bTest)
        {
            try
            {
                // Connect to sharepoint server
                ClientCTX = new ClientContext(strHost);
                ClientCTX.AuthenticationMode = ClientAuthenticationMode.FormsAuthentication;

                // Builds its own forms login info from the arguments instead of using
                // m_formsAuthInfo.
                FormsAuthenticationLoginInfo formsAuthInfo = new FormsAuthenticationLoginInfo(strUser, strPwd);
                ClientCTX.FormsAuthenticationLoginInfo = formsAuthInfo;

                Web site = ClientCTX.Web;
                ClientCTX.Load(site);
                ClientCTX.ExecuteQuery();

                RootTitle = site.Title;
                RootID = site.Id.ToString();
            }
            catch (Exception e)
            {
                // cannot login, wrong username and/or password
                string strError = string.Format("Cannot login to the SharePoint server: {0}", e.Message);
                log.Error(strError);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Load sharepoint web.
        /// </summary>
        /// <param name="root"></param>
        private static void LoadWebs(Web root)
        {
            try
            {
                // Skips the round trip when the Webs collection of this web was already loaded.
                if (!root.IsObjectPropertyInstantiated("Webs"))
                {
                    // Uses the shared root context, so root must belong to ClientCTX; errors are
                    // swallowed and Webs may stay unloaded.
                    ClientCTX.Load(root.Webs);
                    ClientCTX.ExecuteQuery();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Get a list of subfolders.
        /// </summary>
        /// <param name="spCurrentNode"></param>
        /// <returns></returns>
        public static List<SharePointNode> GetSubFolders(SharePointNode spCurrentNode)
        {
            List<SharePointNode> folders = new List<SharePointNode>();
            // A null node yields an empty list, never null.
            if (spCurrentNode == null)
            {
                return folders;
            }

            // Site Node.
            if (spCurrentNode.IsSPSite)
            {
                // A site node's URL is appended to the server URL from GetServerURL to form the
                // absolute site address.
                string site = GetServerURL("") + spCurrentNode.URL;
                log.Debug("Get Sub-Sites of the site: " + site);
                try
                {
                    using (ClientContext ctx = GetClientContextBySite(site))
                    {
                        // Throttling retry: the first try does not count, and each later try
                        // raises iThixd, so there are at most four tries. After the fourth
                        // throttled try the loop ends without an error and the list holds no
                        // subsites.
                        int iThixd = 0;
                        int iThines = 3;
                        bool bThrottled = false;
                        // Fallback wait used when Retry-After is missing or not an integer; it
                        // doubles after every sleep.
                        int iDefaultRetryAfterSeconds = 60;
                        int iRetryAfterSeconds = 60;
                        while (iThixd < iThines)
                        {
                            try
                            {
                                if (bThrottled)
                                {
                                    iThixd++;
                                }

                                folders.AddRange(GetSubSites(ctx));
                                break;
                            }
                            catch (WebException wex)
                            {
                                HttpWebResponse response = wex.Response as HttpWebResponse;
                                // Only 429 and 503 responses are retried; any other WebException
                                // is rethrown to the outer catch and logged.
                                if (response != null && ((int)response.StatusCode == 429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                                {
                                    bThrottled = true;
                                    var value = response.GetResponseHeader("Retry-After");
                                    if (!String.IsNullOrEmpty(value))
                                    {
                                        // Retry-After given as an HTTP date does not parse as an
                                        // integer, so the doubling default is used instead.
                                        if (!Int32.TryParse(value, out iRetryAfterSeconds))
                                        {
                                            iRetryAfterSeconds = iDefaultRetryAfterSeconds;
                                        }
                                    }
                                    else
                                    {
                                        iRetryAfterSeconds = iDefaultRetryAfterSeconds;
                                    }

                                    // you may change the max secons
                                    if (iRetryAfterSeconds > 600)
                                    {
                                        iRetryAfterSeconds = 600;
                                    }

                                    // With no Retry-After header the waits are 60, 120, 240 and
                                    // 480 seconds, 900 seconds in all before the loop gives up.
                                    System.Threading.Thread.Sleep(iRetryAfterSeconds * 1000);
                                    iDefaultRetryAfterSeconds *= 2;
                                    log.DebugFormat("Get Sub-Sites, exception: {0}, retry after {1} seconds.", wex.Message, iRetryAfterSeconds);
                                }
                                else
                                {
                                    throw wex;
                                }
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    string strError = string.Format("Get Subordinated Sites for site: {0}, exception: {1}", site, e.Message);
                    log.Error(strError);
                }

                // Libraries are fetched in a separate context and try block, so a failure listing
                // subsites does not prevent listing libraries.
                try
                {
                    using (ClientContext ctx = GetClientContextBySite(site))
                    {
                        folders.AddRange(GetLibraries(ctx));
                    }
                }
                catch (Exception e)
                {
                    string strError = string.Format("Get list of Document Libraries for the Site: {0}, exception: {1}", site, e.Message);
                    log.Error(strError);
                }
            }
            // Document Library or Folder
            else if (spCurrentNode.IsLibrary || spCurrentNode.IsFolder)
            {
                if (spCurrentNode.IsLibrary)
                {
                    // Threshold cases skip the folder enumeration below and list children through
                    // GetSubFoldersByCaml.
                    if (spCurrentNode.IsOwnThresholdCase())
                    {
                        // No folder enumeration for own threshold cases.
                        return GetSubFoldersByCaml(spCurrentNode);
                    }
                    // Document Libraries
                    try
                    {
                        using (ClientContext ctx = GetClientContextBySite(spCurrentNode.ParentSite))
                        {
                            // The library is looked up by its list id within the parent site, so
                            // spCurrentNode.ID must be a list GUID.
                            List spList = ctx.Web.Lists.GetById(spCurrentNode.ID);

                            // The four loads are sent in one ExecuteQuery round trip.
                            ctx.Load(spList);
                            ctx.Load(spList.Fields);       // need to set single line fields
                            ctx.Load(spList.RootFolder);
                            ctx.Load(spList.RootFolder.Folders);

                            ctx.ExecuteQuery();

                            foreach (Folder fl in spList.RootFolder.Folders)
                            {
                                // Skips the library's "Forms" folder, which holds the list form
                                // pages rather than documents.
                                if (fl.Name == "Forms")
                                    continue;

                                // Versioning, minor version, checkout and content type settings
                                // are copied from the library to each top-level folder, and
                                // ParentDWSId takes the library id.
                                SharePointNode spn = new SharePointNode(fl.ServerRelativeUrl, spList.RootFolder.ServerRelativeUrl, fl.Name)
                                {
                                    NumChildNodes = fl.ItemCount,

                                    ParentSite = spCurrentNode.ParentSite,

                                    ParentDWSId = spCurrentNode.ID,

                                    NumItemsInLibrary = spCurrentNode.NumItemsInLibrary,
                                    EnableVersioning = spList.EnableVersioning,
                                    AllowMinorVersions = spList.EnableMinorVersions,
                                    ForceCheckOut = spList.ForceCheckout,
                                    ContentTypesEnabled = spList.ContentTypesEnabled,

                                    IsFolder = true,

                                    FullPath = fl.ServerRelativeUrl,

                                    ModDate = "-"
                                };

                                try
                                {
                                    // ModDate stays "-" when the modification time was not loaded
                                    // or reading it fails.
                                    if (fl.IsPropertyAvailable("TimeLastModified"))
                                    {
                                        DateTime timlas = fl.TimeLastModified;
                                        spn.ModDate = fl.TimeLastModified.ToString();
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                folders.Add(spn);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        string strError = string.Format("Get List of Subfolders in the Document Library: {0}, Exception {1}", spCurrentNode.URL, e.Message);
                        log.Error(strError);
                    }
                }
                else
                {
                    // Subfolders
                    try
                    {
                        // Threshold folders are handled by the same CAML path as threshold
                        // libraries.
                        if (spCurrentNode.IsOwnThresholdCase())
                        {
                            // No folder enumeration for own threshold cases.
                            return GetSubFoldersByCaml(spCurrentNode);
                        }
                        using (ClientContext ctx = GetClientContextBySite(spCurrentNode.ParentSite))
                        {
                            int iThixd = 0;
                            int iThines = 3;
                            int iDefaultRetryAfterSeconds = 60;
                            int iRetryAfterSeconds = 60;
                            bool bThrottled = false;
                            ClientRequestWrapper wrapper = null;
                            // Resolves the folder by its URL in the parent site's web before the
                            // retry loop, so retries reuse the same folder object.
                            Folder folder = GetSharePointFolder(spCurrentNode.URL, ctx.Web);
                            while (iThixd < iThines)
                            {
                                try
                                {
                                    // A retry does not queue the load again: it replays the
                                    // request captured from the last throttling exception through
                                    // RetryQuery, or calls ExecuteQuery again when none was
                                    // captured.
                                    if (bThrottled)
                                    {
                                        iThixd++;
                                        if (wrapper != null && wrapper.Value != null)
                                        {
                                            ctx.RetryQuery(wrapper.Value);
                                        }
                                        else
                                            ctx.ExecuteQuery();
                                    }
                                    else
                                    {
                                        ctx.Load(folder.Folders);
                                        ctx.ExecuteQuery();
                                    }

                                    break;
                                }
                                catch (WebException wex)
                                {
                                    HttpWebResponse response = wex.Response as HttpWebResponse;
                                    if (response != null && ((int)response.StatusCode == 429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                                    {
                                        // Keeps the failed client request that the exception
                                        // carries in its Data, so the next try can replay it.
                                        wrapper = wex.Data["ClientRequest"] as ClientRequestWrapper;
                                        bThrottled = true;
                                        var iValue = response.GetResponseHeader("Retry-After");
                                        if (!String.IsNullOrEmpty(iValue))
                                        {
                                            if (!Int32.TryParse(iValue, out iRetryAfterSeconds))
                                            {
                                                iRetryAfterSeconds = iDefaultRetryAfterSeconds;
                                            }
                                        }
                                        else
                                        {
                                            iRetryAfterSeconds = iDefaultRetryAfterSeconds;
                                        }

                                        // you may change the max secons
                                        if (iRetryAfterSeconds > 600)
                                        {
                                            iRetryAfterSeconds = 600;
                                        }

                                        System.Threading.Thread.Sleep(iRetryAfterSeconds * 1000);
                                        iDefaultRetryAfterSeconds *= 2;
                                        log.DebugFormat("GetSubFolders, exception: {0}, retry after {1} seconds.", wex.Message, iRetryAfterSeconds);
                                    }
                                    else
                                    {
                                        throw wex;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            // Get Folders
                            foreach (Folder fl in folder.Folders)
                            {
                                // Nested folders inherit the library settings and ParentDWSId from
                                // the current node rather than reading the list again, so every
                                // level points at the same library.
                                SharePointNode spn = new SharePointNode(fl.ServerRelativeUrl, spCurrentNode.URL, fl.Name)
                                {
                                    NumChildNodes = fl.ItemCount,

                                    NumItemsInLibrary = spCurrentNode.NumItemsInLibrary,
                                    ParentSite = spCurrentNode.ParentSite,
                                    ParentDWSId = spCurrentNode.ParentDWSId,

                                    EnableVersioning = spCurrentNode.EnableVersioning,
                                    ContentTypesEnabled = spCurrentNode.ContentTypesEnabled,
                                    AllowMinorVersions = spCurrentNode.AllowMinorVersions,
                                    ForceCheckOut = spCurrentNode.ForceCheckOut,

                                    IsFolder = true,

                                    FullPath = fl.ServerRelativeUrl,

                                    ModDate = "-"
                                };

                                try
                                {
                                    if (fl.IsPropertyAvailable("TimeLastModified"))
                                    {
                                        DateTime timlas = fl.TimeLastModified;
                                        spn.ModDate = fl.TimeLastModified.ToString();
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                folders.Add(spn);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        string strError = string.Format("Get List of Subfolders in the Folder {0}, Exception: {1}", spCurrentNode.URL, e.Message);
                        log.Error(strError);
                    }
                }
            }
            else if (spCurrentNode.IsRecycleBin)
            {
                try
                {
                    // The shared collection is rebuilt on each call, so children listed earlier
                    // are dropped before the new load.
                    m_collection.Clear();
                    Microsoft.SharePoint.Client.RecycleBinItemCollection p_Collection = LoadRecycleBin();
                    foreach (var item in p_Collection)
                    {
                        // Every recycle bin item is added with 0 as the second argument;
                        // m_collection then supplies the nodes returned below.
                        m_collection.AddEntry(item, 0);
                    }

                    // The collection's values become the child nodes of the recycle bin node.
                    foreach(var child in m_collection)
                    {
                        folders.Add(child.Value);
                    }
                }
                catch(Exception)
                {

                }
            }
            else if(spCurrentNode is SharePointRecycleBinItem )
            {
                // Below a recycle bin item, only children flagged IsRecycleBinContainer count as
                // subfolders.
                foreach (var child in (spCurrentNode as SharePointRecycleBinItem).Children) 
                {
                    if (child.Value.IsRecycleBinContainer)
                    {
                        folders.Add(child.Value);
                    }
                }
            }

            return folders;
        }


        /// <summary>
        /// Get list of sites, for onprem subsites and for sp online tenant admin filter.
        /// </summary>
        /// <param name="spCurrentNode"></param>
        /// <returns></returns>
        public static List<SharePointNode> GetSitesAndLibraries(SharePointNode spCurrentNode)
        {
            List<SharePointNode> folders = new List<SharePointNode>();
            // Only site nodes have sites and libraries; any other node gets an empty list.
            if (spCurrentNode == null || !spCurrentNode.IsSPSite)
            {
                return folders;
            }

            string site;
            // The root node already carries an absolute URL; other sites are rebuilt from the
            // server part of their FullPath plus their URL.
            if (spCurrentNode.IsRoot)
            {
                site = spCurrentNode.URL;
            }
            else
            {
                site = GetServerURL(spCurrentNode.FullPath) + spCurrentNode.URL;
            }

            log.Debug("Get Sub-Sites of the site: " + site);
            try
            {
                // In tenant admin mode on SharePoint Online, site collections are listed only
                // under browser authentication; with other logins no sites are added, but the
                // libraries below are still fetched.
                if (IsSPOnline && TenantAdminHelper.IsTenantAdminMode(site))
                {
                    if (m_bBrowserAuthentication)
                    {
                        using (ClientContext ctx = GetClientContextBySite(site))
                        {
                            List<SharePointNode> siteCollectionList = TenantAdminHelper.GetTenantSitesByFilter(ctx);
                            // A null or empty tenant result adds nothing.
                            if (siteCollectionList != null && siteCollectionList.Count > 0)
                            {
                                folders.AddRange(siteCollectionList);
                            }
                        }
                    }
                }
                else
                {

                    using (ClientContext ctx = GetClientContextBySite(site))
                    {
                        // Same throttling retry as in GetSubFolders: at most four tries, with
                        // waits doubling from 60 seconds and capped at 600.
                        int iThixd = 0;
                        int iThines = 3;
                        bool bThrottled = false;
                        int iDefaultRetryAfterSeconds = 60;
                        int iRetryAfterSeconds = 60;
                        while (iThixd < iThines)
                        {
                            try
                            {
                                if (bThrottled)
                                {
                                    iThixd++;
                                }
                                folders.AddRange(GetSubSites(ctx));
                                break;
                            }
                            catch (WebException wex)
                            {
                                HttpWebResponse response = wex.Response as HttpWebResponse;
                                if (response != null && ((int)response.StatusCode == 429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                                {
                                    bThrottled = true;
                                    var value = response.GetResponseHeader("Retry-After");
                                    if (!String.IsNullOrEmpty(value))
                                    {
                                        if (!Int32.TryParse(value, out iRetryAfterSeconds))
                                        {
                                            iRetryAfterSeconds = iDefaultRetryAfterSeconds;
                                        }
                                    }
                                    else
                                    {
                                        iRetryAfterSeconds = iDefaultRetryAfterSeconds;
                                    }

                                    // you may change the max secons
                                    if (iRetryAfterSeconds > 600)
                                    {
                                        iRetryAfterSeconds = 600;
                                    }

                                    System.Threading.Thread.Sleep(iRetryAfterSeconds * 1000);
                                    iDefaultRetryAfterSeconds *= 2;
                                    log.DebugFormat("GetSites, exception: {0}, retry after {1} seconds.", wex.Message, iRetryAfterSeconds);
                                }
                                else
                                {
                                    throw wex;
                                }
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                string strError = string.Format("Get Subordinated Sites for site: {0}, exception: {1}", site, e.Message);
                log.Error(strError);
            }

            try
            {
                // Libraries are listed in their own context even after a failure above, so a site
                // still shows its libraries when listing subsites fails.
                using (ClientContext ctx = GetClientContextBySite(site))
                {
                    folders.AddRange(GetLibraries(ctx));
                }
            }
            catch (Exception e)
            {
                string strError = string.Format("Get list of Document Libraries for the Site: {0}, exception: {1}", site, e.Message);
                log.Error(strError);
            }

            return folders;
        }


        /// <summary>
        /// Get the content of the root: the site collections of the tenant for a tenant admin root,
        /// otherwise the sub-sites and document libraries of the root site.
        /// </summary>
        /// <returns></returns>
        public static List<SharePointNode> GetContentInRoot()
        {
            // Builds a root site node from the stored context; it needs a prior non-test login, or
            // ClientCTX is null here.
            SharePointNode spRootNode = new SharePointNode(ClientCTX.Url, "", RootTitle)
            {
                IsSPSite = true,
                IsRoot = true,
                FullPath = ClientCTX.Url
            };
            // The root node has IsRoot set, so GetSitesAndLibraries uses its absolute URL
            // directly.
            return GetSitesAndLibraries(spRootNode);
        }


        /// <summary>
        /// Get the sub-sites of the site of the context as site nodes. Errors from the query are not
        /// caught here, the callers retry on throttling.
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        private static List<SharePointNode> GetSubSites(ClientContext ctx)
        {
            List<SharePointNode> sites = new List<SharePointNode>();

            // Web and its Webs collection load in a single round trip; throttling exceptions reach
            // the callers' retry loops.
            Web web = ctx.Web;
            ctx.Load(web);
            ctx.Load(web.Webs);
            ctx.ExecuteQuery();

            foreach (Web subWeb in web.Webs)
            {
                // Each child is keyed by its server-relative URL under the parent web's
                // server-relative URL, with the absolute URL kept in FullPath.
                SharePointNode spn = new SharePointNode(subWeb.ServerRelativeUrl, web.ServerRelativeUrl, subWeb.Title)
                {
                    IsSPSite = true,
                    ParentSite = ctx.Url,
                    NumChildNodes = 1,
                    ModDate = subWeb.LastItemModifiedDate.ToString(),
                    FullPath = subWeb.Url
                };
                sites.Add(spn);
            }

            return sites;
        }
    }
}
