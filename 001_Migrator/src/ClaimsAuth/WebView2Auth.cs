using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Drawing;
using Microsoft.SharePoint.Client;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System.Windows.Forms.VisualStyles;
using log4net;
using Microsoft.SharePoint.Client.Taxonomy;
using System.Collections.Generic;
using System.Management;
using Migrator.Connectors;
using ZetaLongPaths;

namespace Migrator.ClaimsAuth
{
    /// <summary>
    /// This class assists in logging into claims enabled sites through the utilisation of the web form login provider.
    /// The class is run and then placed in an infinite sequenced navigation loop until the correct claims navigation
    /// completed URL is finally navigated to.
    /// 
    /// The resulting cookie collection is available via the method Show() and contains FedAuth & rtFa cookies that can
    /// be directly applied to a HttpWebRequest object.
    /// </summary>
    public class WebView2Auth : IDisposable
    {
        // static log entry
        static readonly Type classType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
        static readonly ILog s_log = LogManager.GetLogger(classType);


        #region Members & Constructor
        /// <summary>
        /// This class assists in logging into claims enabled sites 
        /// through the utilization of the web form login provider.
        /// </summary>
        private WebView2 webBrowser;
        private CookieCollection fldCookies;
        private Form DisplayLoginForm;
        private string fldLoginPageUrl;
        private Uri fldNavigationEndUrl;
        private string fldTargetSiteUrl;
        private string m_strTargetSiteRoot;
        public WebView2Auth(string targetSiteUrl)
        {
            m_strTargetSiteRoot = string.Empty;

            // A null or empty URL is rejected before any network probe or window is created.
            if (string.IsNullOrEmpty(targetSiteUrl))
            {
                throw new ArgumentException("The Site URL is required.");
            }

            fldTargetSiteUrl = targetSiteUrl;

            // calculate the TargetSiteRootUrl
            // from the supplied targetSiteUrl
            CalculateRootUrl();

            //Lets now make a probing web request to the site we want to navigate,
            //which should hopefully return a 302 Response with a relative Location
            //Header pointing to the login page.
            GetClaimParams(fldTargetSiteUrl, out fldLoginPageUrl, out fldNavigationEndUrl);

            this.webBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webBrowser)).BeginInit();
            this.DisplayLoginForm = new System.Windows.Forms.Form();
            this.DisplayLoginForm.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.CreationProperties = null;
            this.webBrowser.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(700, 600);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.ZoomFactor = 1;
            // 
            // DisplayLoginForm
            // 
            this.DisplayLoginForm.SuspendLayout();
            // TopMost keeps the login dialog above other windows while ShowDialog blocks the
            // caller.
            this.DisplayLoginForm.TopMost = true;
            this.DisplayLoginForm.StartPosition = FormStartPosition.CenterParent;
            this.DisplayLoginForm.MaximizeBox = false;
            this.DisplayLoginForm.MinimizeBox = false;
            this.DisplayLoginForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.DisplayLoginForm.Width = 700;
            this.DisplayLoginForm.Height = 600;
            this.DisplayLoginForm.Text = fldTargetSiteUrl;
            this.DisplayLoginForm.Controls.Add(this.webBrowser);
            ((System.ComponentModel.ISupportInitialize)(this.webBrowser)).EndInit();
            this.DisplayLoginForm.ResumeLayout(false);

            // Configure WebView2 on first initialization
            InitializeWebView2();

            // webBrowser controller
            this.webBrowser.SourceChanged += new EventHandler<CoreWebView2SourceChangedEventArgs>(WebView2_NavigationCompleted);

            // Navigate to the login page
            this.webBrowser.Source = new Uri(targetSiteUrl);
        }

        /// <summary>
        /// This is not awaited: the constructor goes on to set Source while initialization may
        /// still be pending. Failures are only logged.
        /// </summary>
        private async void InitializeWebView2()
        {
            try
            {
                // Set user data folder to avoid permission issues
                string userDataFolder = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "CalviTo",
                    "WebView2UserData"
                    );

                // A null browser folder makes WebView2 use the installed runtime. The fixed user
                // data folder keeps the browser profile, including cookies, between runs.
                var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
                await this.webBrowser.EnsureCoreWebView2Async(env);
            }
            catch (Exception ex)
            {
                s_log.ErrorFormat("An error occurred when initializing WebView2, exception {0}", ex.Message);
            }
        }

        public string LoginPageUrl
        {
            get { return fldLoginPageUrl; }
            set { fldLoginPageUrl = value; }
        }

        private string TargetSiteRootUrl
        {
            get { return m_strTargetSiteRoot; }
            set { m_strTargetSiteRoot = value; }
        }

        /// <summary>
        /// Calculates the "root" url of the site so we can build a valid url to
        /// the _vti_bin/authentication.asmx web service if need be
        /// </summary>
        private void CalculateRootUrl()
        {
            if (string.IsNullOrEmpty(fldTargetSiteUrl))
            {
                return;
            }
            try
            {
                string strTargetSiteURL = fldTargetSiteUrl;
                strTargetSiteURL = strTargetSiteURL.ToLower();
                var nComDotPosition = strTargetSiteURL.IndexOf(".com");
                m_strTargetSiteRoot = nComDotPosition < 0
                    ? new Uri(strTargetSiteURL).GetLeftPart(UriPartial.Authority)
                    : strTargetSiteURL.Substring(0, nComDotPosition + 4);
            }
            catch (Exception)
            {
                // catchallall
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Displays a winform webbrowser control pointing to the target site login url.
        /// At login completion a fedauth cookie (hopefully) has been returned and the 
        /// code redirects back to the navigation URL.
        /// This step returns the two cookies needed to communicate with the site and 
        /// can be applied to the HttpWebRequest object via the CookieCollection object.
        /// </summary>
        /// <returns>A cookie collection with two claims cookies - FedAuth & rtFa.</returns>
        public System.Net.CookieCollection Show()
        {
            // The constructor always assigns at least the fallback login URL, so this only throws
            // if LoginPageUrl was cleared afterwards.
            if (string.IsNullOrEmpty(LoginPageUrl))
            {
                throw new ApplicationException("The requested site does not appear to have claims enabled or the Login Url has not been set.");
            }
            DisplayLoginForm.ShowDialog();
            // This is null if the user closed the window before a non-empty FedAuth cookie
            // appeared.
            return fldCookies;
        }

        private void GetClaimParams(string targetUrl, out string loginUrl, out Uri navigationEndUrl)
        {
            var r = (HttpWebRequest)WebRequest.Create(targetUrl);
            // This is a probe for the forms-auth headers. A non-success status raises a
            // WebException whose Response still carries those headers.
            r.Method = "OPTIONS";
            r.UserAgent = "ISV|CalviTo.com|CalviTo/1.4.0";
            try
            {
                var Response = r.GetResponse();
                ExtraHeadersFromResponse(Response, out loginUrl, out navigationEndUrl);
            }
            catch (WebException wex)
            {
                ExtraHeadersFromResponse(wex.Response, out loginUrl, out navigationEndUrl);
            }
            catch (Exception)
            {
                // This is reached when no response arrived at all, for example on a DNS or
                // connection failure. Both values fall back to the root-based defaults.
                loginUrl = $"{this.TargetSiteRootUrl}/{"_forms/default.aspx?ReturnUrl=/_layouts/15/error.aspx&Source=/"}";
                navigationEndUrl = new Uri($"{this.TargetSiteRootUrl}/{"_layouts/15/error.aspx"}");
            }
        }

        private bool ExtraHeadersFromResponse(WebResponse response, out string loginUrl, out Uri navigationEndUrl)
        {
            // The defaults are assigned before the try so both out values are set even when
            // response is null and the header read throws.
            loginUrl = $"{this.TargetSiteRootUrl}/{"_forms/default.aspx?ReturnUrl=/_layouts/15/error.aspx&Source=/"}";
            navigationEndUrl = new Uri($"{this.TargetSiteRootUrl}/{"_layouts/15/error.aspx"}");
            try
            {
                if (response.Headers["X-Forms_Based_Auth_Return_Url"] != null)
                    navigationEndUrl = new Uri(response.Headers["X-Forms_Based_Auth_Return_Url"]);
                else
                    navigationEndUrl = new Uri($"{this.TargetSiteRootUrl}/{"_layouts/15/error.aspx"}");

                if (response.Headers["X-FORMS_BASED_AUTH_REQUIRED"] != null)
                    loginUrl = response.Headers["X-FORMS_BASED_AUTH_REQUIRED"];
                else
                    loginUrl = $"{this.TargetSiteRootUrl}/{"_forms/default.aspx?ReturnUrl=/_layouts/15/error.aspx&Source=/"}";

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Event driven operation to check when the login has completed, verify that is has been successful by
        /// checking for the FedAuth cookie and if so we close the display window so the login cookies can 
        /// be retrieved by the caller to Show().
        /// </summary>
        private async void WebView2_NavigationCompleted(object sender, CoreWebView2SourceChangedEventArgs e)
        {
            try
            {
                // SourceChanged fires on every URL change in the sign-in redirect chain. Reading
                // the source throws until CoreWebView2 exists, and the catch below ignores that,
                // so early events pass silently.
                Uri url = new Uri(this.webBrowser.CoreWebView2.Source);
                var cookieManager = webBrowser.CoreWebView2.CookieManager;
                // Only cookies that apply to the current page URL are read. The FedAuth check
                // fails until the browser lands on a page of the site that holds that cookie.
                var cookies = await cookieManager.GetCookiesAsync(url.ToString());

                if (this.CookiesContainFedAuth(cookies))
                {
                    CookieContainer CC = new CookieContainer();

                    foreach (var cookie in cookies)
                    {
                        // Only name, value, path and domain are copied, so expiry, Secure and
                        // HttpOnly flags do not reach the returned collection.
                        CC.Add(new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain));
                    }

                    if (TenantAdminHelper.IsTenantAdminMode(this.fldTargetSiteUrl))
                    {
                        // need to add the base tenant URL as a target, as user could connect to i.e. /sites/xx on tenant: xx-admin.sharepoint.com
                        string tenant_domain = Claims.DomainHelper.GetCookieDomain(TenantAdminHelper.GetTenantUrl(this.fldTargetSiteUrl));

                        foreach (var cookie in cookies)
                        {
                            // The same cookies are added again under the tenant cookie domain, so
                            // requests to the tenant root send them as well as requests to the
                            // admin host.
                            CC.Add(new Cookie(cookie.Name, cookie.Value, cookie.Path, tenant_domain));
                        }
                    }

                    // GetCookies filters by the page URL's domain and path, so cookies whose path
                    // does not cover the landing page are dropped here.
                    fldCookies = CC.GetCookies(url);

                    if (TenantAdminHelper.IsTenantAdminMode(this.fldTargetSiteUrl))
                    {
                        // need to add the base tenant URL as a target, as user could connect to i.e. /sites/xx on tenant: xx-admin.sharepoint.com

                        string sTenantUrl = TenantAdminHelper.GetTenantUrl(this.fldTargetSiteUrl);
                        var url2Cookies = CC.GetCookies(new Uri(sTenantUrl));
                        // The tenant-domain copies are merged in. A cookie with the same name,
                        // domain and path as one already present replaces it.
                        fldCookies.Add(url2Cookies);
                    }

                    // Closing the form ends ShowDialog, so Show returns with the cookies just
                    // stored.
                    DisplayLoginForm.Close();
                }
                url = null;
            }
            catch (Exception)
            {
                //An exception will be thrown when a claims authentication form
                //does not exist on the page that was loaded. This is most likely a 
                //sequential navigation not ready yet, push on to the next one.
            }
        }

        private bool CookiesContainFedAuth(System.Collections.Generic.List<CoreWebView2Cookie> collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return false;
            }
            foreach (var cookie in collection)
            {
                // The cookie name is matched case-insensitively. A FedAuth cookie with an empty
                // value does not count as signed in.
                if (cookie.Name.CompareNoCase("FedAuth") == 0 && !string.IsNullOrEmpty(cookie.Value))
                {
                    return true;
                }
            }
            return false;
        }

        private bool CookiesContainFedAuth(System.Net.CookieCollection collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return false;
            }
            foreach (Cookie cookie in collection)
            {
                if (cookie.Name.CompareNoCase("FedAuth") == 0 && !string.IsNullOrEmpty(cookie.Value))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This releases the browser control and the hosting form. With disposing false nothing is
        /// done, since only managed objects are held.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Explicitly set root references to null to expressly tell the GarbageCollector
                // that the resources have been disposed of and its ok to release the memory allocated for them.
                if (webBrowser != null)
                {
                    webBrowser.Dispose();
                }
                if (DisplayLoginForm != null)
                {
                    DisplayLoginForm.Dispose();
                }
            }
        }
        #endregion
    }
}
