/*
 * Extends WebClient so that each HTTP request it creates uses one shared CookieContainer, so
 * cookies set by a response go out with later requests from the same instance.
 */
using System;
using System.Net;

namespace Migrator.Common
{
    public class CookieAwareWebClient : WebClient
    {
        private CookieContainer m_CookieContainer;

        public CookieContainer CookieContainer
        {
            set { m_CookieContainer = value; }
            get { return m_CookieContainer; }
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            // Requests that are not HTTP get no container and are returned unchanged.
            if (request is HttpWebRequest)
            {
                (request as HttpWebRequest).CookieContainer = this.CookieContainer;
            }
            return request;
        }

        public CookieAwareWebClient()
        {
            m_CookieContainer = new CookieContainer();
        }
    }
}
