// Stand-in for the SharePoint client library (CSOM): maps a site URL's path to a folder under the root named
// by SP_STANDIN_ROOT and keeps what folders can't hold in a side store (.spstore, JSON) beside them.
#pragma warning disable 0649
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

namespace Microsoft.SharePoint.Client
{
    [DataContract]
    internal class UserData
    {
        [DataMember] public int Id;
        [DataMember] public string Login;
        [DataMember] public string Title;
        [DataMember(EmitDefaultValue = false)] public string Email;
        [DataMember(EmitDefaultValue = false)] public int Type;
    }

    [DataContract]
    internal class DirData
    {
        [DataMember] public List<UserData> Users;
        [DataMember] public int NextId;
        public DirData() { Init(default(StreamingContext)); }
        [OnDeserializing] private void Init(StreamingContext c) { Users = new List<UserData>(); NextId = 1; }
    }

    [DataContract]
    internal class VersionData
    {
        [DataMember] public int Major;
        [DataMember] public int Minor;
        [DataMember] public DateTime Created;
        [DataMember] public int By;
        [DataMember(EmitDefaultValue = false)] public string Comment;
        [DataMember] public long Size;
        public string Label { get { return Major + "." + Minor; } }
        public int Num { get { return 512 * Major + Minor; } }
    }

    [DataContract]
    internal class LinkData
    {
        [DataMember] public string Url;
        [DataMember] public SharingLinkKind Kind;
        [DataMember(EmitDefaultValue = false)] public bool Edit;
        [DataMember(EmitDefaultValue = false)] public string Expiration;
    }

    [DataContract]
    internal class ShareData
    {
        [DataMember] public string Login;
        [DataMember(EmitDefaultValue = false)] public string Email;
        [DataMember(EmitDefaultValue = false)] public bool External;
        [DataMember(EmitDefaultValue = false)] public bool Edit;
    }

    [DataContract]
    internal class ItemData
    {
        [DataMember] public int Id;
        [DataMember] public string Path;
        [DataMember] public Dictionary<string, string> Values;
        [DataMember] public int Author;
        [DataMember] public int Editor;
        [DataMember] public DateTime Created;
        [DataMember] public DateTime VTime;
        [DataMember] public int Major;
        [DataMember] public int Minor;
        [DataMember(EmitDefaultValue = false)] public bool Draft0;
        [DataMember(EmitDefaultValue = false)] public string Comment;
        [DataMember(EmitDefaultValue = false)] public int CheckedOutBy;
        [DataMember(EmitDefaultValue = false)] public Dictionary<string, string> CheckoutValues;
        [DataMember] public List<VersionData> Versions;
        [DataMember(EmitDefaultValue = false)] public bool Unique;
        [DataMember(EmitDefaultValue = false)] public List<LinkData> Links;
        [DataMember(EmitDefaultValue = false)] public List<ShareData> Shared;
        public ItemData() { Init(default(StreamingContext)); }
        [OnDeserializing] private void Init(StreamingContext c) { Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); Versions = new List<VersionData>(); Major = 1; }
        public string Label { get { return Major + "." + Minor; } }
        public int Num { get { return 512 * Major + Minor; } }
    }

    [DataContract]
    internal class FieldData
    {
        [DataMember] public string Name;
        [DataMember(EmitDefaultValue = false)] public string Title;
        [DataMember] public string Type;
        [DataMember(EmitDefaultValue = false)] public bool Required;
        [DataMember(EmitDefaultValue = false)] public bool Hidden;
        [DataMember(EmitDefaultValue = false)] public bool ReadOnly;
        [DataMember(EmitDefaultValue = false)] public string Default;
        [DataMember(EmitDefaultValue = false)] public string[] Choices;
        [DataMember(EmitDefaultValue = false)] public string LookupList;
        [DataMember(EmitDefaultValue = false)] public string LookupField;
        [DataMember(EmitDefaultValue = false)] public bool DateOnly;
        [DataMember(EmitDefaultValue = false)] public Guid SspId;
        [DataMember(EmitDefaultValue = false)] public Guid TermSetId;
    }

    [DataContract]
    internal class CTData
    {
        [DataMember] public string Id;
        [DataMember] public string Name;
        [DataMember(EmitDefaultValue = false)] public string Group;
        [DataMember(EmitDefaultValue = false)] public bool Hidden;
    }

    [DataContract]
    internal class ListData
    {
        [DataMember] public string Folder;
        [DataMember] public Guid Id;
        [DataMember] public string Title;
        [DataMember(EmitDefaultValue = false)] public string Description;
        [DataMember(EmitDefaultValue = false)] public bool Hidden;
        [DataMember] public bool Versioning;
        [DataMember] public bool Minor;
        [DataMember] public bool ForceCheckout;
        [DataMember] public bool ContentTypesEnabled;
        [DataMember] public int MajorLimit;
        [DataMember] public int MinorLimit;
        [DataMember] public List<FieldData> Fields;
        [DataMember] public List<CTData> ContentTypes;
        [DataMember] public List<ItemData> Items;
        [DataMember] public int NextId;
        private Dictionary<string, ItemData> m_index;
        public ListData() { Init(default(StreamingContext)); }
        [OnDeserializing] private void Init(StreamingContext c)
        {
            Versioning = true;
            MajorLimit = 500;
            NextId = 1;
            Fields = new List<FieldData>();
            ContentTypes = new List<CTData> { new CTData { Id = "0x0101", Name = "Document", Group = "Document Content Types" }, new CTData { Id = "0x0120", Name = "Folder", Group = "Folder Content Types", Hidden = true } };
            Items = new List<ItemData>();
        }

        public ItemData Find(string rel)
        {
            if (m_index == null || m_index.Count != Items.Count)
            {
                m_index = new Dictionary<string, ItemData>(StringComparer.OrdinalIgnoreCase);
                Items.ForEach(i => m_index[i.Path] = i);
            }
            ItemData it;
            return m_index.TryGetValue(rel, out it) ? it : null;
        }

        public void Reindex() => m_index = null;
    }

    [DataContract]
    internal class RecycleData
    {
        [DataMember] public Guid Id;
        [DataMember] public string Title;
        [DataMember] public string DirName;
        [DataMember] public RecycleBinItemType Type;
        [DataMember] public DateTime Deleted;
        [DataMember] public int By;
        [DataMember] public long Size;
        [DataMember] public Guid ListId;
        [DataMember(EmitDefaultValue = false)] public ListData List;
        [DataMember(EmitDefaultValue = false)] public List<ItemData> Items;
    }

    [DataContract]
    internal class TermData
    {
        [DataMember] public Guid Id;
        [DataMember] public string Name;
        [DataMember(EmitDefaultValue = false)] public List<TermData> Terms;
    }

    [DataContract]
    internal class TermStoreData
    {
        [DataMember] public Guid Id;
        [DataMember] public string Name;
        [DataMember] public List<TermData> TermSets;
    }

    [DataContract]
    internal class WebData
    {
        [DataMember] public Guid Id;
        [DataMember] public int Owner;
        [DataMember] public List<ListData> Lists;
        [DataMember] public List<RecycleData> Recycle;
        [DataMember(EmitDefaultValue = false)] public List<TermStoreData> TermStores;
        public WebData() { Init(default(StreamingContext)); }
        [OnDeserializing] private void Init(StreamingContext c) { Lists = new List<ListData>(); Recycle = new List<RecycleData>(); TermStores = new List<TermStoreData>(); }
    }

    /// <summary>A path resolved to its web, library and record.</summary>
    internal class Loc
    {
        public string Url;
        public string WebUrl;
        public WebData Web;
        public ListData List;
        public string Rel;
        public string Disk;

        public bool IsFile { get { return System.IO.File.Exists(Disk); } }
        public bool IsDir { get { return Directory.Exists(Disk); } }

        public ItemData Item(bool bCreate, bool bSave = true)
        {
            if (List == null || string.IsNullOrEmpty(Rel))
                return null;
            ItemData it = List.Find(Rel);
            if (it == null && bCreate && (IsFile || IsDir))
            {
                DateTime dt = IsFile ? System.IO.File.GetLastWriteTimeUtc(Disk) : Directory.GetLastWriteTimeUtc(Disk);
                it = new ItemData { Id = List.NextId++, Path = Rel, Created = dt, VTime = dt };
                if (List.Versioning && List.Minor && IsFile)
                {
                    it.Major = 0;
                    it.Minor = 1;
                }
                List.Items.Add(it);
                if (bSave)
                    Store.Save(WebUrl, Web);
            }
            return it;
        }
    }

    internal static partial class Store
    {
        internal const string Env = "SP_STANDIN_ROOT";
        internal const string Marker = ".spweb";
        internal const string Side = ".spstore";
        internal static readonly object Sync = new object();
        internal static string LastUser;
        private static readonly Dictionary<string, KeyValuePair<DateTime, object>> s_cache = new Dictionary<string, KeyValuePair<DateTime, object>>();
        private static readonly string[] s_managed = { "sites", "teams", "personal" };

        internal static string Root
        {
            get
            {
                string r = Environment.GetEnvironmentVariable(Env);
                return string.IsNullOrEmpty(r) || !Directory.Exists(r) ? null : Path.GetFullPath(r);
            }
        }

        internal static bool IsAdminHost(string url)
        {
            Uri u;
            return Uri.TryCreate(url, UriKind.Absolute, out u) && u.Host.IndexOf("-admin.", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>Server-relative, decoded path: "/a/b", root "/". Absolute URLs lose scheme and host.</summary>
        internal static string Norm(string url, bool bDecode)
        {
            if (string.IsNullOrEmpty(url))
                return "/";
            Uri u;
            if (url.Contains("://") && Uri.TryCreate(url, UriKind.Absolute, out u))
            {
                url = u.AbsolutePath;
                bDecode = true;
            }
            if (bDecode)
                url = Uri.UnescapeDataString(url);
            return "/" + string.Join("/", url.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Where(p => p != "." && p != ".."));
        }

        internal static string Disk(string url)
        {
            string root = Root;
            if (root == null || url == null)
                return null;
            return url == "/" ? root : Path.Combine(root, url.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        internal static string Parent(string url)
        {
            if (url == null || url == "/")
                return null;
            int i = url.LastIndexOf('/');
            return i <= 0 ? "/" : url.Substring(0, i);
        }

        internal static string Leaf(string url) => url == null ? null : url.Substring(url.LastIndexOf('/') + 1);

        internal static string Join(string a, string b) => Norm(a + "/" + b, false);

        internal static bool Hidden(string name) => name.StartsWith(".");

        internal static bool IsWeb(string url)
        {
            string d = Disk(url);
            return d != null && System.IO.File.Exists(Path.Combine(d, Marker));
        }

        internal static string WebOf(string url)
        {
            for (string p = url; p != null; p = Parent(p))
            {
                if (IsWeb(p))
                    return p;
            }
            return null;
        }

        internal static bool IsSiteCollection(string web)
        {
            string parent = Parent(web);
            return web == "/" || WebOf(parent) == null || (Parent(parent) == "/" && s_managed.Contains(Leaf(parent), StringComparer.OrdinalIgnoreCase));
        }

        internal static string SiteOf(string web)
        {
            while (web != null && !IsSiteCollection(web))
                web = WebOf(Parent(web));
            return web;
        }

        internal static string WebTitle(string web)
        {
            string strTitle = null;
            try
            {
                strTitle = System.IO.File.ReadAllLines(Path.Combine(Disk(web), Marker)).FirstOrDefault();
            }
            catch (Exception)
            {
            }
            return string.IsNullOrWhiteSpace(strTitle) ? (web == "/" ? "Home" : Leaf(web)) : strTitle.Trim();
        }

        /// <summary>Library folders of a web: its non-hidden subfolders that are not webs (nor managed paths of the root).</summary>
        internal static List<ListData> Lists(string web, WebData d)
        {
            List<ListData> result = new List<ListData>();
            bool bChanged = false;
            foreach (string dir in Directory.GetDirectories(Disk(web)).OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                string name = Path.GetFileName(dir);
                if (Hidden(name) || System.IO.File.Exists(Path.Combine(dir, Marker)) || (web == "/" && s_managed.Contains(name, StringComparer.OrdinalIgnoreCase)))
                    continue;
                ListData l = d.Lists.FirstOrDefault(x => string.Equals(x.Folder, name, StringComparison.OrdinalIgnoreCase));
                if (l == null)
                {
                    l = new ListData { Folder = name, Id = Guid.NewGuid(), Title = name };
                    d.Lists.Add(l);
                    bChanged = true;
                }
                result.Add(l);
            }
            if (bChanged)
                Save(web, d);
            return result;
        }

        internal static Loc Locate(string url)
        {
            url = Norm(url, false);
            string web = WebOf(url);
            if (web == null)
                return null;
            Loc l = new Loc { Url = url, WebUrl = web, Web = Web(web), Disk = Disk(url) };
            if (url != web)
            {
                string rest = url.Substring(web == "/" ? 1 : web.Length + 1);
                int i = rest.IndexOf('/');
                string lib = i < 0 ? rest : rest.Substring(0, i);
                l.List = Lists(web, l.Web).FirstOrDefault(x => string.Equals(x.Folder, lib, StringComparison.OrdinalIgnoreCase));
                l.Rel = i < 0 ? "" : rest.Substring(i + 1);
                if (rest.Split('/').Any(Hidden))
                    l.List = null;
            }
            return l;
        }

        internal static string ItemUrl(Loc l, string rel) => Join(Join(l.WebUrl, l.List.Folder), rel);

        internal static WebData Web(string web)
        {
            string file = Path.Combine(Disk(web), Side, "web.json");
            WebData d = Read<WebData>(file);
            if (d.Id == Guid.Empty)
            {
                d.Id = Guid.NewGuid();
                Write(file, d);
            }
            return d;
        }

        internal static void Save(string web, WebData d) => Write(Path.Combine(Disk(web), Side, "web.json"), d);

        internal static DirData Dir() => Read<DirData>(Path.Combine(Root, Side, "users.json"));

        internal static UserData User(int id)
        {
            if (id == 0)
                return new UserData { Id = 0, Login = "SHAREPOINT\\system", Title = "System Account", Type = 1 };
            return Root == null ? null : Dir().Users.FirstOrDefault(u => u.Id == id);
        }

        internal static UserData User(string login)
        {
            if (string.IsNullOrEmpty(login) || Root == null)
                return null;
            string bare = login.Substring(Math.Max(login.LastIndexOf('|'), login.LastIndexOf('\\')) + 1);
            return Dir().Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase) || string.Equals(u.Login, bare, StringComparison.OrdinalIgnoreCase) || string.Equals(u.Title, login, StringComparison.OrdinalIgnoreCase));
        }

        internal static int UserId(string login)
        {
            lock (Sync)
            {
                UserData u = User(login);
                return u == null ? 0 : u.Id;
            }
        }

        /// <summary>Records a signed-in user in the user directory and as owner of a site that has none.</summary>
        internal static void SignedIn(string login, string web)
        {
            LastUser = login;
            DirData dir = Dir();
            UserData u = User(login);
            if (u == null)
            {
                u = new UserData { Id = dir.NextId++, Login = login, Title = login, Email = login.Contains("@") ? login : null, Type = 1 };
                dir.Users.Add(u);
                Write(Path.Combine(Root, Side, "users.json"), dir);
            }
            string site = web == null ? null : SiteOf(web);
            if (site != null)
            {
                WebData d = Web(site);
                if (d.Owner == 0)
                {
                    d.Owner = u.Id;
                    Save(site, d);
                }
            }
        }

        /// <summary>Runs a store operation under the lock; a failed one drops cached data that it may have changed.</summary>
        internal static T Op<T>(Func<T> f)
        {
            lock (Sync)
            {
                try
                {
                    return f();
                }
                catch (Exception)
                {
                    s_cache.Clear();
                    throw;
                }
            }
        }

        internal static void Op(Action a) => Op<bool>(() => { a(); return true; });

        internal static T Read<T>(string file) where T : class, new()
        {
            KeyValuePair<DateTime, object> kv;
            DateTime stamp = System.IO.File.Exists(file) ? System.IO.File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
            if (s_cache.TryGetValue(file, out kv) && kv.Key == stamp && stamp != DateTime.MinValue)
                return (T)kv.Value;
            T data = new T();
            if (stamp != DateTime.MinValue)
            {
                using (FileStream fs = System.IO.File.OpenRead(file))
                    data = (T)Serializer(typeof(T)).ReadObject(fs);
                s_cache[file] = new KeyValuePair<DateTime, object>(stamp, data);
            }
            return data;
        }

        internal static void Write<T>(string file, T data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string tmp = file + ".tmp";
            using (FileStream fs = System.IO.File.Create(tmp))
            using (XmlDictionaryWriter w = JsonReaderWriterFactory.CreateJsonWriter(fs, Encoding.UTF8, false, true))
                Serializer(typeof(T)).WriteObject(w, data);
            if (System.IO.File.Exists(file))
                System.IO.File.Delete(file);
            System.IO.File.Move(tmp, file);
            s_cache[file] = new KeyValuePair<DateTime, object>(System.IO.File.GetLastWriteTimeUtc(file), data);
        }

        private static DataContractJsonSerializer Serializer(Type t)
        {
            return new DataContractJsonSerializer(t, new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true, DateTimeFormat = new DateTimeFormat("yyyy-MM-ddTHH:mm:ss.fffK") });
        }
    }
}
