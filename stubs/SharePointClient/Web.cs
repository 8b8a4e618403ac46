// Stand-in for the SharePoint client library (CSOM): webs, site collections, users and libraries,
// computed from the site folders under SP_STANDIN_ROOT and their side store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint.Client
{
    /// <summary>
    /// Only DocumentLibrary is defined here, with the same value 1 as in the library, whose
    /// BaseType also has GenericList (0) and other members.
    /// </summary>
    public enum BaseType { DocumentLibrary = 1 }
    public enum ListTemplateType { DocumentLibrary = 101 }

    public class Principal : ClientObject
    {
        private readonly Func<UserData> m_resolve;

        internal Principal() { }

        internal Principal(ClientRuntimeContext ctx, Func<UserData> resolve) : base(ctx) => m_resolve = resolve;

        internal UserData Data { get { return Store.Op(() => m_resolve == null ? null : m_resolve()) ?? new UserData(); } }
        internal override bool Present() { return m_resolve != null && m_resolve() != null; }
        internal override string Missing { get { return "The specified user could not be found."; } }
        /// <summary>
        /// Reads the side store on every access, without a Load and ExecuteQuery first, and gives
        /// default values when the user is missing, whereas the library throws
        /// PropertyOrFieldNotInitializedException for a property that was not loaded.
        /// </summary>
        public int Id { get { return Data.Id; } }
        public string LoginName { get { return Data.Login; } }
        public string Title { get { return Data.Title; } }
        public Utilities.PrincipalType PrincipalType { get { return Data.Type == 0 ? Utilities.PrincipalType.User : (Utilities.PrincipalType)Data.Type; } }
    }

    public class User : Principal
    {
        internal User() { }

        internal User(ClientRuntimeContext ctx, Func<UserData> resolve) : base(ctx, resolve) { }
    }

    public class Web : ClientObject
    {
        internal readonly string m_strUrl;
        private readonly bool m_bAdmin;
        private WebCollection m_webs;
        private User m_currentUser;

        internal Web(ClientRuntimeContext ctx, string url, bool bAdmin) : base(ctx)
        {
            m_strUrl = url;
            m_bAdmin = bAdmin;
        }

        internal override bool Present() { return m_bAdmin ? Store.Root != null : Store.IsWeb(m_strUrl); }
        internal override string Missing { get { return "The site does not exist."; } }
        internal override bool Instantiated(string propertyName) { return propertyName == "Webs" && m_webs != null && m_webs.m_bLoaded; }

        public Guid Id { get { return m_bAdmin ? Guid.Empty : Store.Op(() => Present() ? Store.Web(m_strUrl).Id : Guid.Empty); } }
        public string Title { get { return m_bAdmin ? "SharePoint admin center" : Store.Op(() => Store.WebTitle(m_strUrl)); } }
        public string ServerRelativeUrl { get { return m_strUrl; } }
        public string Url { get { return Absolute(m_ctx, m_strUrl); } }

        public DateTime LastItemModifiedDate
        {
            get
            {
                return Store.Op(() => Present() && !m_bAdmin ? Store.Lists(m_strUrl, Store.Web(m_strUrl)).Select(l => List.LastModified(Store.Join(m_strUrl, l.Folder))).DefaultIfEmpty(Directory.GetLastWriteTimeUtc(Store.Disk(m_strUrl))).Max() : DateTime.MinValue);
            }
        }

        public ListCollection Lists { get { return new ListCollection(m_ctx, this); } }
        public WebCollection Webs { get { return m_webs ?? (m_webs = new WebCollection(m_ctx, this)); } }
        public User CurrentUser { get { return m_currentUser ?? (m_currentUser = new User(m_ctx, () => Store.User(m_ctx.m_strUser))); } }
        public RegionalSettings RegionalSettings { get { return new RegionalSettings(m_ctx); } }
        internal bool IsAdmin { get { return m_bAdmin; } }

        /// <summary>
        /// Only looks the login up in the side store, whereas the library's EnsureUser also adds a
        /// user who is not yet on the site.
        /// </summary>
        public User EnsureUser(string logonName) => new User(m_ctx, () => Store.User(logonName));

        public File GetFileByServerRelativeUrl(string serverRelativeUrl) => new File(m_ctx, serverRelativeUrl);

        public File GetFileByServerRelativePath(ResourcePath serverRelativePath) => new File(m_ctx, serverRelativePath.DecodedUrl);

        public Folder GetFolderByServerRelativeUrl(string serverRelativeUrl) => new Folder(m_ctx, serverRelativeUrl);

        public Folder GetFolderByServerRelativePath(ResourcePath serverRelativePath) => new Folder(m_ctx, serverRelativePath.DecodedUrl);

        /// <summary>Absolute URL on the context's scheme and host for a server-relative path.</summary>
        internal static string Absolute(ClientRuntimeContext ctx, string url)
        {
            Uri u;
            string strBase = Uri.TryCreate(ctx.Url, UriKind.Absolute, out u) ? u.GetLeftPart(UriPartial.Authority) : "";
            return strBase + (url == "/" ? "" : url);
        }
    }

    public class WebCollection : ClientObjectCollection<Web>
    {
        private readonly Web m_parent;

        internal WebCollection(ClientRuntimeContext ctx, Web parent) : base(ctx) => m_parent = parent;

        internal override IEnumerable<Web> Fetch()
        {
            if (!m_parent.Present())
                throw new ServerException(m_parent.Missing);
            if (m_parent.IsAdmin)
                return new Web[0];
            return Directory.GetDirectories(Store.Disk(m_parent.m_strUrl)).Select(d => Store.Join(m_parent.m_strUrl, Path.GetFileName(d)))
                .Where(u => Store.IsWeb(u) && !Store.IsSiteCollection(u)).OrderBy(u => u).Select(u => new Web(m_ctx, u, false));
        }
    }

    public class Site : ClientObject
    {
        private User m_owner;

        internal Site(ClientRuntimeContext ctx) : base(ctx) { }

        internal string Url { get { return Store.Op(() => Store.IsWeb(m_ctx.WebUrl) ? Store.SiteOf(m_ctx.WebUrl) : null); } }
        internal override bool Present() { return Store.IsWeb(m_ctx.WebUrl); }
        internal override string Missing { get { return "The site does not exist."; } }
        public UsageInfo Usage { get { return new UsageInfo { Storage = Store.Op(() => Url == null ? 0 : Store.Size(Store.Disk(Url), true)) }; } }
        public User Owner { get { return m_owner ?? (m_owner = new User(m_ctx, () => Url == null ? null : Store.User(Store.Web(Url).Owner))); } }

        public RecycleBinItemCollection GetRecycleBinItems(string pagingInfo, int rowLimit, bool isAscending, RecycleBinOrderBy orderBy, RecycleBinItemState itemState)
        {
            // The pagingInfo and orderBy arguments are ignored here, whereas the library pages and
            // sorts the recycle bin items by them.
            return new RecycleBinItemCollection(m_ctx, this, rowLimit, isAscending, itemState);
        }
    }

    public class UsageInfo { public long Storage { get; internal set; } }

    public class RegionalSettings : ClientObject
    {
        internal RegionalSettings(ClientRuntimeContext ctx) : base(ctx) { }

        public TimeZone TimeZone { get { return new TimeZone(m_ctx); } }
    }

    /// <summary>The site's time zone is the time zone of this machine.</summary>
    public class TimeZone : ClientObject
    {
        internal TimeZone(ClientRuntimeContext ctx) : base(ctx) { }

        public ClientResult<DateTime> LocalTimeToUTC(DateTime date)
        {
            return Queue(() => TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(date, DateTimeKind.Unspecified), TimeZoneInfo.Local));
        }

        public ClientResult<DateTime> UTCToLocalTime(DateTime date)
        {
            return Queue(() => DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(date, DateTimeKind.Utc), TimeZoneInfo.Local), DateTimeKind.Unspecified));
        }
    }

    public class ListCreationInformation
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public int TemplateType { get; set; }
    }

    public class ListCollection : ClientObjectCollection<List>
    {
        private readonly Web m_web;

        internal ListCollection(ClientRuntimeContext ctx, Web web) : base(ctx) => m_web = web;

        internal override IEnumerable<List> Fetch()
        {
            if (!m_web.Present())
                throw new ServerException(m_web.Missing);
            return m_web.IsAdmin ? new List[0] : Store.Lists(m_web.m_strUrl, Store.Web(m_web.m_strUrl)).Select(l => new List(m_ctx, m_web, l.Id, null)).ToList();
        }

        public List Add(ListCreationInformation parameters)
        {
            // TemplateType is never read, so every list added here becomes a folder-backed
            // library, whereas the library creates a list of the requested template.
            string strFolder = string.Concat(parameters.Title.Split(Path.GetInvalidFileNameChars().Concat(new[] { '#', '%', '"' }).ToArray())).Trim().TrimStart('.');
            List list = new List(m_ctx, m_web, Guid.Empty, parameters.Title) { m_strFolder = strFolder };
            m_ctx.Enqueue(() => Store.Op(() =>
            {
                string dir = Path.Combine(Store.Disk(m_web.m_strUrl), strFolder);
                WebData d = Store.Web(m_web.m_strUrl);
                if (strFolder.Length == 0 || Directory.Exists(dir) || Store.Lists(m_web.m_strUrl, d).Any(l => string.Equals(l.Title, parameters.Title, StringComparison.OrdinalIgnoreCase)))
                    throw new ServerException("A list, survey, discussion board, or document library with the specified title already exists in this Web site.  Please choose another title.");
                Directory.CreateDirectory(dir);
                ListData l = Store.Lists(m_web.m_strUrl, d).First(x => x.Folder == strFolder);
                l.Title = parameters.Title;
                l.Description = parameters.Description;
                Store.Save(m_web.m_strUrl, d);
                list.m_id = l.Id;
            }));
            return list;
        }

        public List GetById(Guid id) => new List(m_ctx, m_web, id, null);

        public List GetByTitle(string title) => new List(m_ctx, m_web, Guid.Empty, title);
    }

    public class List : ClientObject
    {
        private readonly Web m_web;
        internal Guid m_id;
        private readonly string m_strTitle;
        internal string m_strFolder;
        private readonly Dictionary<string, object> m_dicPending = new Dictionary<string, object>();
        private Folder m_root;
        private FieldCollection m_fields;
        private ContentTypeCollection m_cts;

        internal List(ClientRuntimeContext ctx, Web web, Guid id, string title) : base(ctx)
        {
            m_web = web;
            m_id = id;
            m_strTitle = title;
        }

        /// <summary>The library's record, found by id or title; null when it does not exist.</summary>
        internal ListData Data
        {
            get
            {
                return Store.Op(() =>
                {
                    if (m_web.IsAdmin || !Store.IsWeb(m_web.m_strUrl))
                        return null;
                    List<ListData> lst = Store.Lists(m_web.m_strUrl, Store.Web(m_web.m_strUrl));
                    // Without an id, a title also matches the library's folder name,
                    // case-insensitively, whereas the library's GetByTitle matches the title only.
                    return m_id != Guid.Empty ? lst.FirstOrDefault(l => l.Id == m_id) : lst.FirstOrDefault(l => string.Equals(l.Title, m_strTitle, StringComparison.OrdinalIgnoreCase) || string.Equals(l.Folder, m_strTitle, StringComparison.OrdinalIgnoreCase));
                });
            }
        }

        private ListData D { get { return Data ?? new ListData(); } }
        internal string WebUrl { get { return m_web.m_strUrl; } }
        internal string RootUrl { get { ListData d = Data; return d == null ? (m_strFolder == null ? null : Store.Join(WebUrl, m_strFolder)) : Store.Join(WebUrl, d.Folder); } }
        internal override bool Present() { return Data != null; }
        internal override string Missing { get { return "List does not exist. The page you selected contains a list that does not exist.  It may have been deleted by another user."; } }

        private T Get<T>(string name, T value)
        {
            object o;
            return m_dicPending.TryGetValue(name, out o) ? (T)o : value;
        }

        public Guid Id { get { return D.Id; } }
        public string Title { get { return D.Title; } }
        /// <summary>
        /// Fixed at DocumentLibrary for every list, whereas the library reports each list's real
        /// base type.
        /// </summary>
        public BaseType BaseType { get { return BaseType.DocumentLibrary; } }
        public bool Hidden { get { return D.Hidden; } }
        public bool ContentTypesEnabled { get { return D.ContentTypesEnabled; } }
        public string ParentWebUrl { get { return WebUrl; } }
        public int ItemCount { get { return Store.Op(() => RootUrl == null ? 0 : Count(Store.Disk(RootUrl))); } }
        public DateTime LastItemModifiedDate { get { return Store.Op(() => RootUrl == null ? DateTime.MinValue : LastModified(RootUrl)); } }
        public bool EnableVersioning { get { return Get("EnableVersioning", D.Versioning); } set { m_dicPending["EnableVersioning"] = value; } }
        public bool EnableMinorVersions { get { return Get("EnableMinorVersions", D.Minor); } set { m_dicPending["EnableMinorVersions"] = value; } }
        public bool ForceCheckout { get { return Get("ForceCheckout", D.ForceCheckout); } set { m_dicPending["ForceCheckout"] = value; } }
        public int MajorVersionLimit { get { return Get("MajorVersionLimit", D.MajorLimit); } set { m_dicPending["MajorVersionLimit"] = value; } }
        public int MajorWithMinorVersionsLimit { get { return Get("MajorWithMinorVersionsLimit", D.MinorLimit); } set { m_dicPending["MajorWithMinorVersionsLimit"] = value; } }
        public Folder RootFolder { get { return m_root ?? (m_root = new Folder(m_ctx, () => RootUrl)); } }
        public FieldCollection Fields { get { return m_fields ?? (m_fields = new FieldCollection(m_ctx, this)); } }
        public ContentTypeCollection ContentTypes { get { return m_cts ?? (m_cts = new ContentTypeCollection(m_ctx, this)); } }

        public ListItemCollection GetItems(CamlQuery query) => new ListItemCollection(m_ctx, this, query);

        public ClientResult<Guid> Recycle() => Queue(() => Store.Op(() => Store.Recycle(RootUrl, RecycleBinItemType.List, m_ctx.UserId)));

        public void Update()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>(m_dicPending);
            m_ctx.Enqueue(() => Store.Op(() =>
            {
                ListData d = Data;
                if (d == null)
                    throw new ServerException(Missing);
                foreach (KeyValuePair<string, object> kv in dic)
                {
                    switch (kv.Key)
                    {
                        case "EnableVersioning": d.Versioning = (bool)kv.Value; break;
                        case "EnableMinorVersions": d.Minor = (bool)kv.Value; break;
                        case "ForceCheckout": d.ForceCheckout = (bool)kv.Value; break;
                        case "MajorVersionLimit": d.MajorLimit = (int)kv.Value; break;
                        case "MajorWithMinorVersionsLimit": d.MinorLimit = (int)kv.Value; break;
                    }
                    m_dicPending.Remove(kv.Key);
                }
                Store.Save(WebUrl, Store.Web(WebUrl));
            }));
        }

        internal static int Count(string dir)
        {
            return Directory.Exists(dir) ? new DirectoryInfo(dir).GetFileSystemInfos().Where(f => !Store.Hidden(f.Name)).Sum(f => 1 + (f is DirectoryInfo ? Count(f.FullName) : 0)) : 0;
        }

        internal static DateTime LastModified(string url)
        {
            string dir = Store.Disk(url);
            DateTime dt = Directory.Exists(dir) ? Directory.GetLastWriteTimeUtc(dir) : DateTime.MinValue;
            if (Directory.Exists(dir))
            {
                foreach (FileSystemInfo fi in new DirectoryInfo(dir).GetFileSystemInfos().Where(f => !Store.Hidden(f.Name)))
                {
                    DateTime t = fi is DirectoryInfo ? LastModified(Store.Join(url, fi.Name)) : fi.LastWriteTimeUtc;
                    dt = t > dt ? t : dt;
                }
            }
            return dt;
        }
    }
}
