using System;
using System.Collections.Generic;
using System.Net;
using log4net;
using Microsoft.SharePoint.Client;

namespace Migrator.ClaimsAuth
{
    /// <summary>
    /// Browser sign-in for claims-based sites. The cookies of a sign-in through WebView2Auth are
    /// kept per host, so each host asks the user once, until RemoveCookiesByUrl drops them.
    /// </summary>
    public static class ClaimClient
    {
        static readonly Type classType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
        static readonly ILog s_log = LogManager.GetLogger(classType);

        private static readonly Dictionary<string, CookieCollection> m_dicCookies = new Dictionary<string, CookieCollection>();
        private static readonly object m_lock = new object();

        /// <summary>
        /// A context for the site whose requests carry the sign-in cookies of its host. Throws when
        /// the sign-in gives no cookies, for example when the user closes the login window.
        /// </summary>
        public static ClientContext GetAuthenticatedContext(string targetSiteUrl)
        {
            CookieCollection cookies = GetCookiesByUrl(targetSiteUrl);
            if (cookies == null || cookies.Count == 0)
            {
                throw new ApplicationException(string.Format("The browser sign-in to {0} did not complete.", targetSiteUrl));
            }

            ClientContext ctx = new ClientContext(targetSiteUrl);
            ctx.ExecutingWebRequest += delegate (object sender, WebRequestEventArgs e)
            {
                CookieContainer container = new CookieContainer();
                container.Add(cookies);
                e.WebRequestExecutor.WebRequest.CookieContainer = container;
            };
            return ctx;
        }

        /// <summary>
        /// The cookies kept for the host of the URL; without any, the login window opens. The
        /// cookies are also kept under each cookie domain they name, so a sign-in to the tenant
        /// admin site serves the tenant root too. Null when the sign-in gives none.
        /// </summary>
        public static CookieCollection GetCookiesByUrl(string strUrl)
        {
            string strKey = GetHostKey(strUrl);
            lock (m_lock)
            {
                CookieCollection cached;
                if (m_dicCookies.TryGetValue(strKey, out cached))
                {
                    return cached;
                }
            }

            CookieCollection cookies;
            using (WebView2Auth auth = new WebView2Auth(strUrl))
            {
                cookies = auth.Show();
            }
            if (cookies == null || cookies.Count == 0)
            {
                s_log.ErrorFormat("The browser sign-in to {0} returned no cookies.", strUrl);
                return null;
            }

            lock (m_lock)
            {
                m_dicCookies[strKey] = cookies;
                foreach (Cookie cookie in cookies)
                {
                    string strDomain = cookie.Domain.TrimStart('.').ToLowerInvariant();
                    if (!m_dicCookies.ContainsKey(strDomain))
                    {
                        m_dicCookies[strDomain] = cookies;
                    }
                }
            }
            return cookies;
        }

        /// <summary>
        /// Drops the cookies kept for the host of strHost (a host name or a URL), under every
        /// domain they were kept for, so the next request signs in again.
        /// </summary>
        public static void RemoveCookiesByUrl(string strHost)
        {
            lock (m_lock)
            {
                CookieCollection cookies;
                if (m_dicCookies.TryGetValue(GetHostKey(strHost), out cookies))
                {
                    foreach (string strKey in new List<string>(m_dicCookies.Keys))
                    {
                        if (m_dicCookies[strKey] == cookies)
                        {
                            m_dicCookies.Remove(strKey);
                        }
                    }
                }
            }
        }

        private static string GetHostKey(string strUrl)
        {
            Uri uri;
            if (Uri.TryCreate(strUrl, UriKind.Absolute, out uri))
            {
                return uri.Host.ToLowerInvariant();
            }
            return strUrl.ToLowerInvariant();
        }
    }
}
