// Stand-in for the SharePoint client library (CSOM): contexts, the Load/ExecuteQuery queue and sign-in,
// working on site folders under the root named by the environment variable SP_STANDIN_ROOT.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security;
using System.Text;

namespace Microsoft.SharePoint.Client
{
    /// <summary>
    /// Mimics the CSOM request cycle over local folders: Load, LoadQuery and Queue only add actions
    /// to the context's queue, and ExecuteQuery signs in, then takes and clears the queue under a
    /// lock and runs the actions in order. Loading checks under Store.Sync that the object exists
    /// and throws ServerException if it does not.
    /// </summary>
    public enum ClientAuthenticationMode { Default = 0, FormsAuthentication = 1 }

    public class ServerException : Exception { internal ServerException(string message) : base(message) { } }

    public class ClientRequest { internal ClientRequest() { } }

    public class ClientRequestWrapper { public ClientRequest Value { get; internal set; } }

    public class ClientResult<T> { public T Value { get; internal set; } }

    public class FormsAuthenticationLoginInfo
    {
        public FormsAuthenticationLoginInfo(string loginName, string password)
        {
            LoginName = loginName;
            Password = password;
        }
        public string LoginName { get; set; }
        public string Password { get; set; }
    }

    public class SharePointOnlineCredentials : ICredentials
    {
        private readonly SecureString m_password;

        public SharePointOnlineCredentials(string username, SecureString password)
        {
            UserName = username;
            m_password = password;
        }

        public string UserName { get; private set; }

        public NetworkCredential GetCredential(Uri uri, string authType) => new NetworkCredential(UserName, m_password);
    }

    public class WebRequestExecutor { public HttpWebRequest WebRequest { get; internal set; } }

    public class WebRequestEventArgs : EventArgs { public WebRequestExecutor WebRequestExecutor { get; internal set; } }

    public class ClientRuntimeContext : IDisposable
    {
        private readonly List<Action> m_lstQueue = new List<Action>();
        internal string m_strUser;

        internal ClientRuntimeContext(string url)
        {
            Url = url;
            RequestTimeout = 180000;
            Http.Start(url);
        }

        public string Url { get; private set; }
        public ClientAuthenticationMode AuthenticationMode { get; set; }
        public ICredentials Credentials { get; set; }
        public FormsAuthenticationLoginInfo FormsAuthenticationLoginInfo { get; set; }
        public bool DisableReturnValueCache { get; set; }
        public int RequestTimeout { get; set; }
        /// <summary>
        /// Fixed in this stub, even before any query, while CSOM reports the version the server
        /// returned.
        /// </summary>
        public Version ServerVersion { get { return new Version(16, 0, 0, 0); } }
        public event EventHandler<WebRequestEventArgs> ExecutingWebRequest;

        /// <summary>Server-relative path of the web this context addresses.</summary>
        internal string WebUrl { get { return Store.Norm(Url, true); } }
        internal bool IsAdmin { get { return Store.IsAdminHost(Url); } }

        /// <summary>
        /// The retrievals are ignored and the whole object loads, while CSOM fetches only the named
        /// properties.
        /// </summary>
        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            Enqueue(clientObject.OnLoad);
        }

        public IEnumerable<T> LoadQuery<T>(IQueryable<T> clientObjects) where T : ClientObject
        {
            List<T> lstResult = new List<T>();
            Enqueue(() => lstResult.AddRange(clientObjects.ToList()));
            return lstResult;
        }

        public T CastTo<T>(ClientObject obj) where T : ClientObject
        {
            if (obj is T)
                return (T)obj;
            T result = (T)Activator.CreateInstance(typeof(T), true);
            result.Assign(obj);
            return result;
        }

        public void ExecuteQuery()
        {
            SignIn();
            List<Action> lst;
            lock (m_lstQueue)
            {
                lst = m_lstQueue.ToList();
                m_lstQueue.Clear();
            }
            foreach (Action a in lst)
                a();
        }

        /// <summary>
        /// The request argument is ignored and the whole queue runs again, while CSOM resends that
        /// request.
        /// </summary>
        public void RetryQuery(ClientRequest request) => ExecuteQuery();

        public void Dispose() { }

        internal void Enqueue(Action a)
        {
            lock (m_lstQueue)
                m_lstQueue.Add(a);
        }

        /// <summary>Id of the signed-in user in the user directory (valid after ExecuteQuery).</summary>
        internal int UserId { get { return Store.UserId(m_strUser); } }

        /// <summary>Accepts credentials, forms sign-in or cookies given by the ExecutingWebRequest handler; the web must exist.</summary>
        internal void SignIn()
        {
            // Any non-empty name and password pass unchecked, and cookies set by the handler count
            // as the local user, while a real server verifies the sign-in. The request handed to
            // the handler is never sent.
            string strUser = null;
            HttpWebRequest request = null;
            if (ExecutingWebRequest != null && Url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                request = (HttpWebRequest)WebRequest.Create(Url.TrimEnd('/') + "/_vti_bin/client.svc/ProcessQuery");
                ExecutingWebRequest(this, new WebRequestEventArgs { WebRequestExecutor = new WebRequestExecutor { WebRequest = request } });
            }
            if (AuthenticationMode == ClientAuthenticationMode.FormsAuthentication)
            {
                FormsAuthenticationLoginInfo info = FormsAuthenticationLoginInfo;
                if (info != null && !string.IsNullOrEmpty(info.LoginName) && !string.IsNullOrEmpty(info.Password))
                    strUser = info.LoginName;
            }
            else if (Credentials != null)
            {
                NetworkCredential nc = Credentials.GetCredential(new Uri(Url), "NTLM");
                if (nc != null && !string.IsNullOrEmpty(nc.UserName) && !string.IsNullOrEmpty(nc.Password))
                    strUser = nc.UserName;
            }
            if (strUser == null && request != null && request.CookieContainer != null && request.CookieContainer.Count > 0)
                strUser = Environment.UserName;
            if (strUser == null)
                throw new WebException("The remote server returned an error: (401) Unauthorized.", WebExceptionStatus.ProtocolError);
            lock (Store.Sync)
            {
                if (!(IsAdmin ? Store.Root != null : Store.IsWeb(WebUrl)))
                    throw new WebException(string.Format("The remote server returned an error: (404) Not Found. (no site folder for '{0}' under {1})", WebUrl, Store.Env), WebExceptionStatus.ProtocolError);
                Store.SignedIn(strUser, IsAdmin ? null : WebUrl);
            }
            m_strUser = strUser;
        }
    }

    public class ClientContext : ClientRuntimeContext
    {
        private Web m_web;
        private Site m_site;

        public ClientContext(string webFullUrl) : base(webFullUrl) { }

        public Web Web { get { return m_web ?? (m_web = new Web(this, WebUrl, IsAdmin)); } }

        public Site Site { get { return m_site ?? (m_site = new Site(this)); } }
    }

    public class ClientObject
    {
        internal ClientRuntimeContext m_ctx;
        internal bool m_bLoaded;

        internal ClientObject() { }

        internal ClientObject(ClientRuntimeContext ctx) => m_ctx = ctx;

        public ClientRuntimeContext Context { get { return m_ctx; } }

        public bool? ServerObjectIsNull { get { return m_bLoaded ? !SafeExists() : (bool?)null; } }

        /// <summary>
        /// True for every property except a ListItem's TimeCreated, while CSOM answers true only
        /// for properties that were retrieved.
        /// </summary>
        public bool IsPropertyAvailable(string propertyName) => !(this is ListItem && propertyName == "TimeCreated");

        public bool IsObjectPropertyInstantiated(string propertyName) => Instantiated(propertyName);

        internal ClientResult<T> Queue<T>(Func<T> f)
        {
            ClientResult<T> result = new ClientResult<T>();
            m_ctx.Enqueue(() => result.Value = f());
            return result;
        }

        internal virtual bool Instantiated(string propertyName) => false;

        internal virtual bool Present() => true;

        internal virtual string Missing { get { return "File Not Found."; } }

        internal bool SafeExists()
        {
            try
            {
                lock (Store.Sync)
                    return Present();
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal virtual void OnLoad()
        {
            if (!SafeExists())
                throw new ServerException(Missing);
            m_bLoaded = true;
            Refresh();
        }

        internal virtual void Refresh() { }

        internal virtual void Assign(ClientObject src)
        {
            m_ctx = src.m_ctx;
            m_bLoaded = src.m_bLoaded;
        }
    }

    public class ClientObjectCollection<T> : ClientObject, IQueryable<T> where T : ClientObject
    {
        private List<T> m_lst;
        private IQueryable<T> m_query;

        internal ClientObjectCollection(ClientRuntimeContext ctx) : base(ctx) { }

        /// <summary>Computes the members from the store; throws ServerException when the owner is missing.</summary>
        internal virtual IEnumerable<T> Fetch() => Enumerable.Empty<T>();

        /// <summary>
        /// An unloaded collection fetches its members on first use, and a failed fetch gives an
        /// empty list, while CSOM throws when an unloaded collection is read.
        /// </summary>
        internal List<T> Items
        {
            get
            {
                if (m_lst == null)
                {
                    try
                    {
                        m_lst = FetchLocked();
                    }
                    catch (Exception)
                    {
                        return new List<T>();
                    }
                }
                return m_lst;
            }
        }

        private List<T> FetchLocked()
        {
            lock (Store.Sync)
            {
                List<T> lst = Fetch().ToList();
                lst.ForEach(t => t.m_bLoaded = true);
                return lst;
            }
        }

        internal override void OnLoad()
        {
            m_lst = FetchLocked();
            m_bLoaded = true;
        }

        public int Count { get { return Items.Count; } }

        public T this[int index] { get { return Items[index]; } }

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<T> Deferred()
        {
            foreach (T t in Items)
                yield return t;
        }

        private IQueryable<T> Query { get { return m_query ?? (m_query = new EnumerableQuery<T>(Deferred())); } }
        Type IQueryable.ElementType { get { return typeof(T); } }
        Expression IQueryable.Expression { get { return Query.Expression; } }
        IQueryProvider IQueryable.Provider { get { return Query.Provider; } }
    }

    public static class ClientObjectQueryableExtension
    {
        /// <summary>
        /// Returns the query unchanged, so the retrievals have no effect, while CSOM adds them to
        /// the query.
        /// </summary>
        public static IQueryable<T> Include<T>(this IQueryable<T> clientObjects, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            return clientObjects;
        }

        public static IQueryable<T> IncludeWithDefaultProperties<T>(this IQueryable<T> clientObjects, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            return clientObjects;
        }
    }

    public sealed class ResourcePath
    {
        private ResourcePath() { }

        public static ResourcePath FromDecodedUrl(string decodedUrl) => new ResourcePath { DecodedUrl = decodedUrl };

        public string DecodedUrl { get; private set; }
    }
}

namespace Microsoft.SharePoint.Client.Utilities
{
    public enum PrincipalType { None = 0, User = 1, DistributionList = 2, SecurityGroup = 4, SharePointGroup = 8, All = 15 }

    public static class HttpUtility
    {
        public static string HtmlEncode(string s) => WebUtility.HtmlEncode(s);

        /// <summary>Percent-encodes what a URL path can't carry (space, %, #, ?, non-ASCII ...); keeps '/' and ':'.</summary>
        public static string UrlPathEncode(string str, bool fUsedInHtmlAttribute)
        {
            if (str == null)
                return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(str))
            {
                if (b <= 0x20 || b >= 0x7F || "\"#%<>?[\\]^`{|}".IndexOf((char)b) >= 0 || (fUsedInHtmlAttribute && b == '\''))
                    sb.AppendFormat("%{0:X2}", b);
                else
                    sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}

namespace Microsoft.SharePoint.Client.Workflow { internal class NamespaceMarker { } }
namespace Microsoft.SharePoint.Client.WebParts { internal class NamespaceMarker { } }
namespace Microsoft.SharePoint.Client.Sharing { internal class NamespaceMarker { } }
