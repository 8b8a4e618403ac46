// Stand-in for the SharePoint client library (CSOM): recycle bin, sharing information, taxonomy, user profiles
// and tenant site list, computed from the site folders under SP_STANDIN_ROOT and their side store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;

namespace Microsoft.SharePoint.Client
{
    /// <summary>
    /// Each collection builds its items in Fetch from records read through Store, and each item
    /// object only wraps one such record or an identifier. Child collections are created on first
    /// access and kept in a field. Sharing information looks its list and item up again on every
    /// property read. The tenant site list walks the root two levels deep: a first-level folder
    /// counts as a site if it is a web, and otherwise its second-level folders that are site
    /// collections are taken.
    /// </summary>
    public enum RecycleBinItemType { None = 0, File = 1, List = 4, Folder = 5, FolderWithLists = 6, Web = 10 }
    public enum RecycleBinItemState { None = 0, FirstStageRecycleBin = 1, SecondStageRecycleBin = 2 }
    public enum RecycleBinOrderBy { DefaultOrderBy = 0 }
    public enum SharingLinkKind { Uninitialized = 0, Direct = 1, OrganizationView = 2, OrganizationEdit = 3, AnonymousView = 4, AnonymousEdit = 5 }

    public class RecycleBinItem : ClientObject
    {
        private readonly string m_strSite;
        private readonly RecycleData m_data;

        internal RecycleBinItem(ClientRuntimeContext ctx, string site, RecycleData data) : base(ctx)
        {
            m_strSite = site;
            m_data = data;
        }

        public string Title { get { return m_data.Title; } }
        public string DirName { get { return m_data.DirName; } }
        public RecycleBinItemType ItemType { get { return m_data.Type; } }

        public void Restore() => m_ctx.Enqueue(() => Store.Op(() => Store.RestoreRecycled(m_strSite, m_data.Id)));

        public void DeleteObject() => m_ctx.Enqueue(() => Store.Op(() => Store.DeleteRecycled(m_strSite, m_data.Id)));
    }

    public class RecycleBinItemCollection : ClientObjectCollection<RecycleBinItem>
    {
        private readonly Site m_site;
        private readonly int m_nLimit;
        private readonly bool m_bAscending;
        private readonly RecycleBinItemState m_state;

        internal RecycleBinItemCollection(ClientRuntimeContext ctx, Site site, int rowLimit, bool isAscending, RecycleBinItemState state) : base(ctx)
        {
            m_site = site;
            m_nLimit = rowLimit;
            m_bAscending = isAscending;
            m_state = state;
        }

        internal override IEnumerable<RecycleBinItem> Fetch()
        {
            string site = m_site.Url;
            if (site == null)
                throw new ServerException(m_site.Missing);
            // This stub always returns an empty list for the second stage, whereas SharePoint
            // returns the items in the second-stage recycle bin for that state.
            if (m_state == RecycleBinItemState.SecondStageRecycleBin)
                return new RecycleBinItem[0];
            IEnumerable<RecycleData> lst = m_bAscending ? Store.Web(site).Recycle.OrderBy(r => r.Deleted) : Store.Web(site).Recycle.OrderByDescending(r => r.Deleted);
            return lst.Take(m_nLimit > 0 ? m_nLimit : int.MaxValue).Select(r => new RecycleBinItem(m_ctx, site, r)).ToList();
        }
    }

    public class SharingLinkInfo
    {
        public string Url { get; internal set; }
        public SharingLinkKind LinkKind { get; internal set; }
        public bool IsEditLink { get; internal set; }
        public string Expiration { get; internal set; }
    }

    public class ObjectSharingInformationUser : ClientObject
    {
        private readonly ShareData m_data;

        internal ObjectSharingInformationUser(ClientRuntimeContext ctx, ShareData data) : base(ctx) => m_data = data;

        public string LoginName { get { return m_data.Login; } }
        public string Email { get { return m_data.Email; } }
        public bool IsExternalUser { get { return m_data.External; } }
    }

    public class ObjectSharingInformationUserCollection : ClientObjectCollection<ObjectSharingInformationUser>
    {
        private readonly ObjectSharingInformation m_info;

        internal ObjectSharingInformationUserCollection(ClientRuntimeContext ctx, ObjectSharingInformation info) : base(ctx) => m_info = info;

        internal override IEnumerable<ObjectSharingInformationUser> Fetch()
        {
            ItemData it = m_info.Item;
            if (it == null)
                throw Store.NotFound();
            return (it.Shared ?? new List<ShareData>()).Select(s => new ObjectSharingInformationUser(m_ctx, s)).ToList();
        }
    }

    /// <summary>Sharing of a list item: its links and the users it is shared with, from the item's record.</summary>
    public class ObjectSharingInformation : ClientObject
    {
        private readonly Guid m_listId;
        private readonly int m_itemId;
        private ObjectSharingInformationUserCollection m_users;

        private ObjectSharingInformation(ClientRuntimeContext ctx, Guid listId, int itemId) : base(ctx)
        {
            m_listId = listId;
            m_itemId = itemId;
        }

        /// <summary>
        /// All six exclude and retrieve flags are ignored in this stub, so the result always covers
        /// every stored link and user of the item, whereas SharePoint filters the result by these
        /// flags.
        /// </summary>
        public static ObjectSharingInformation GetListItemSharingInformation(ClientRuntimeContext context, Guid listID, int itemID, bool excludeCurrentUser, bool excludeSiteAdmin, bool excludeSecurityGroups, bool retrieveAnonymousLinks, bool retrieveUserInfoDetails, bool checkForAccessRequests)
        {
            return new ObjectSharingInformation(context, listID, itemID);
        }

        private KeyValuePair<ListData, ItemData> Find()
        {
            return Store.Op(() =>
            {
                string web = m_ctx.WebUrl;
                ListData l = Store.IsWeb(web) ? Store.Lists(web, Store.Web(web)).FirstOrDefault(x => x.Id == m_listId) : null;
                return new KeyValuePair<ListData, ItemData>(l, l == null ? null : l.Items.FirstOrDefault(x => x.Id == m_itemId));
            });
        }

        internal ItemData Item { get { return Find().Value; } }
        internal override bool Present() { return Item != null; }
        private List<LinkData> Links { get { ItemData it = Item; return it == null || it.Links == null ? new List<LinkData>() : it.Links; } }
        private string Link(SharingLinkKind kind) { LinkData l = Links.FirstOrDefault(x => x.Kind == kind); return l == null ? null : l.Url; }

        public bool IsFolder
        {
            get
            {
                KeyValuePair<ListData, ItemData> kv = Find();
                return kv.Value != null && Directory.Exists(Store.Disk(Store.Join(Store.Join(m_ctx.WebUrl, kv.Key.Folder), kv.Value.Path)));
            }
        }

        public bool IsSharedWithGuest { get { ItemData it = Item; return Link(SharingLinkKind.AnonymousView) != null || Link(SharingLinkKind.AnonymousEdit) != null || (it != null && it.Shared != null && it.Shared.Any(s => s.External)); } }
        public string AnonymousEditLink { get { return Link(SharingLinkKind.AnonymousEdit); } }
        public string AnonymousViewLink { get { return Link(SharingLinkKind.AnonymousView); } }
        public IEnumerable<SharingLinkInfo> SharingLinks { get { return Links.Select(l => new SharingLinkInfo { Url = l.Url, LinkKind = l.Kind, IsEditLink = l.Edit, Expiration = l.Expiration }).ToList(); } }
        public ObjectSharingInformationUserCollection SharedWithUsersCollection { get { return m_users ?? (m_users = new ObjectSharingInformationUserCollection(m_ctx, this)); } }
    }
}

namespace Microsoft.SharePoint.Client.Taxonomy
{
    /// <summary>Term stores of the site collection, kept in its side store (web.json, "TermStores").</summary>
    public class TaxonomySession : ClientObject
    {
        private TermStoreCollection m_stores;

        private TaxonomySession(ClientRuntimeContext ctx) : base(ctx) { }

        public static TaxonomySession GetTaxonomySession(ClientRuntimeContext context) => new TaxonomySession(context);

        internal List<TermStoreData> Data { get { return Store.Op(() => Store.IsWeb(m_ctx.WebUrl) ? Store.Web(Store.SiteOf(m_ctx.WebUrl)).TermStores : null); } }
        internal override bool Present() { return Data != null; }
        public TermStoreCollection TermStores { get { return m_stores ?? (m_stores = new TermStoreCollection(m_ctx, this)); } }
    }

    public class TermStoreCollection : ClientObjectCollection<TermStore>
    {
        private readonly TaxonomySession m_session;

        internal TermStoreCollection(ClientRuntimeContext ctx, TaxonomySession session) : base(ctx) => m_session = session;

        internal override IEnumerable<TermStore> Fetch()
        {
            List<TermStoreData> lst = m_session.Data;
            if (lst == null)
                throw new ServerException("The site does not exist.");
            return lst.Select(s => new TermStore(m_ctx, s)).ToList();
        }
    }

    public class TermStore : ClientObject
    {
        private readonly TermStoreData m_data;

        internal TermStore(ClientRuntimeContext ctx, TermStoreData data) : base(ctx) => m_data = data;

        public Guid Id { get { return m_data.Id; } }

        public TermSet GetTermSet(Guid termSetId) => new TermSet(m_ctx, (m_data.TermSets ?? new List<TermData>()).FirstOrDefault(t => t.Id == termSetId));
    }

    public class TermSet : ClientObject
    {
        private readonly TermData m_data;
        private TermCollection m_terms;

        internal TermSet(ClientRuntimeContext ctx, TermData data) : base(ctx) => m_data = data;

        internal override bool Present() { return m_data != null; }
        internal override string Missing { get { return "Specified argument was out of the range of valid values.\r\nParameter name: termSetId"; } }
        public TermCollection Terms { get { return m_terms ?? (m_terms = new TermCollection(m_ctx, m_data)); } }
    }

    public class Term : ClientObject
    {
        private readonly TermData m_data;
        private TermCollection m_terms;

        internal Term(ClientRuntimeContext ctx, TermData data) : base(ctx) => m_data = data;

        public Guid Id { get { return m_data.Id; } }
        public string Name { get { return m_data.Name; } }
        public TermCollection Terms { get { return m_terms ?? (m_terms = new TermCollection(m_ctx, m_data)); } }
    }

    public class TermCollection : ClientObjectCollection<Term>
    {
        private readonly TermData m_parent;

        internal TermCollection(ClientRuntimeContext ctx, TermData parent) : base(ctx) => m_parent = parent;

        internal override IEnumerable<Term> Fetch()
        {
            if (m_parent == null)
                throw new ServerException("Specified argument was out of the range of valid values.");
            return (m_parent.Terms ?? new List<TermData>()).Select(t => new Term(m_ctx, t)).ToList();
        }
    }

    public class TaxonomyField : Field
    {
        internal TaxonomyField() { }

        public Guid SspId { get { return D.SspId; } }
        public Guid TermSetId { get { return D.TermSetId; } }

        public void SetFieldValueByValue(ListItem item, TaxonomyFieldValue taxValue) => item[StaticName] = taxValue;

        public void SetFieldValueByValueCollection(ListItem item, TaxonomyFieldValueCollection taxValueCollection) => item[StaticName] = taxValueCollection;
    }

    public class TaxonomyFieldValue
    {
        public string Label { get; set; }
        public string TermGuid { get; set; }
        public int WssId { get; set; }
    }

    /// <summary>Parses the text form "WssId;#Label|TermGuid;#WssId;#Label|TermGuid...".</summary>
    public class TaxonomyFieldValueCollection : IEnumerable<TaxonomyFieldValue>
    {
        private readonly List<TaxonomyFieldValue> m_lst = new List<TaxonomyFieldValue>();

        public TaxonomyFieldValueCollection(ClientRuntimeContext context, string fieldValue, Field creatingField)
        {
            string[] parts = (fieldValue ?? "").Split(new[] { ";#" }, StringSplitOptions.None);
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                string[] lt = parts[i + 1].Split('|');
                int wss;
                m_lst.Add(new TaxonomyFieldValue { WssId = int.TryParse(parts[i], out wss) ? wss : -1, Label = lt[0], TermGuid = lt.Length > 1 ? lt[1] : null });
            }
        }

        public IEnumerator<TaxonomyFieldValue> GetEnumerator() => m_lst.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Microsoft.SharePoint.Client.UserProfiles
{
    public class PeopleManager : ClientObject
    {
        public PeopleManager(ClientRuntimeContext context) : base(context) { }

        public PersonProperties GetPropertiesFor(string accountName) => new PersonProperties(m_ctx, accountName);
    }

    /// <summary>Profile of a user from the user directory; PersonalUrl names the folder /personal/&lt;account&gt; when it is a site.</summary>
    public class PersonProperties : ClientObject
    {
        private readonly string m_strAccount;

        internal PersonProperties(ClientRuntimeContext ctx, string account) : base(ctx) => m_strAccount = account;

        private string PersonalPath
        {
            get
            {
                string bare = (m_strAccount ?? "").Substring(Math.Max((m_strAccount ?? "").LastIndexOf('|'), (m_strAccount ?? "").LastIndexOf('\\')) + 1);
                return "/personal/" + new string(bare.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            }
        }

        public string AccountName { get { return m_strAccount; } }

        public string PersonalUrl
        {
            get
            {
                return Store.Op(() => Store.IsWeb(PersonalPath) ? Microsoft.Online.SharePoint.TenantAdministration.Tenant.HostUrl(m_ctx, "-my.") + PersonalPath + "/" : "");
            }
        }

        public Dictionary<string, string> UserProfileProperties
        {
            get
            {
                UserData u = Store.Op(() => Store.User(m_strAccount)) ?? new UserData();
                return new Dictionary<string, string> { { "AccountName", m_strAccount }, { "PreferredName", u.Title ?? m_strAccount }, { "WorkEmail", u.Email ?? "" }, { "PersonalSpace", PersonalPath + "/" } };
            }
        }
    }
}

namespace Microsoft.Online.SharePoint.TenantAdministration
{
    public enum PersonalSiteFilter { UseServerDefault = 0, Include = 1, Exclude = 2 }

    public class SPOSitePropertiesEnumerableFilter
    {
        public PersonalSiteFilter IncludePersonalSite { get; set; }
        public bool IncludeDetail { get; set; }
        public string StartIndex { get; set; }
        public string Template { get; set; }
    }

    public class SiteProperties : ClientObject
    {
        internal SiteProperties(ClientRuntimeContext ctx, string url) : base(ctx) => Path = url;

        internal string Path { get; private set; }
        public string Url { get { return Tenant.HostUrl(m_ctx, Path.StartsWith("/personal/", StringComparison.OrdinalIgnoreCase) ? "-my." : ".") + (Path == "/" ? "" : Path); } }
        public string Title { get { return Store.Op(() => Store.WebTitle(Path)); } }
        public DateTime LastContentModifiedDate { get { return new Web(m_ctx, Path, false).LastItemModifiedDate; } }
    }

    /// <summary>All site collections under the root, in one page.</summary>
    public class SPOSitePropertiesEnumerable : ClientObjectCollection<SiteProperties>
    {
        private readonly SPOSitePropertiesEnumerableFilter m_filter;

        internal SPOSitePropertiesEnumerable(ClientRuntimeContext ctx, SPOSitePropertiesEnumerableFilter filter) : base(ctx) => m_filter = filter;

        /// <summary>
        /// This stub always returns null, so callers always see a single page, whereas SharePoint
        /// returns an index for fetching the next page when more sites remain.
        /// </summary>
        public string NextStartIndexFromSharePoint { get { return null; } }

        internal override IEnumerable<SiteProperties> Fetch()
        {
            if (!m_ctx.IsAdmin || Store.Root == null)
                throw new ServerException("Access denied. You do not have permission to perform this action or access this resource.");
            List<string> lst = new List<string>();
            if (Store.IsWeb("/"))
                lst.Add("/");
            foreach (string dir in Directory.GetDirectories(Store.Root).Where(d => !Store.Hidden(System.IO.Path.GetFileName(d))))
            {
                string url = "/" + System.IO.Path.GetFileName(dir);
                lst.AddRange(Store.IsWeb(url) ? new[] { url } : Directory.GetDirectories(dir).Select(d => Store.Join(url, System.IO.Path.GetFileName(d))).Where(u => Store.IsWeb(u) && Store.IsSiteCollection(u)));
            }
            // Template is honoured here only for "SPSPERS", and StartIndex and IncludeDetail are
            // never read, whereas SharePoint limits the list to sites of the given template.
            bool bPersonalOnly = m_filter.Template == "SPSPERS";
            bool bPersonal = bPersonalOnly || m_filter.IncludePersonalSite == PersonalSiteFilter.Include;
            return lst.Where(u => u.StartsWith("/personal/", StringComparison.OrdinalIgnoreCase) ? bPersonal : !bPersonalOnly).OrderBy(u => u).Select(u => new SiteProperties(m_ctx, u)).ToList();
        }
    }

    public class Tenant : ClientObject
    {
        public Tenant(ClientRuntimeContext context) : base(context) { }

        public SPOSitePropertiesEnumerable GetSitePropertiesFromSharePointByFilters(SPOSitePropertiesEnumerableFilter speFilter)
        {
            return new SPOSitePropertiesEnumerable(m_ctx, speFilter);
        }

        /// <summary>Scheme and host of the context with its "-admin." part replaced (by "." for sites, "-my." for personal sites).</summary>
        internal static string HostUrl(ClientRuntimeContext ctx, string replacement)
        {
            Uri u;
            if (!Uri.TryCreate(ctx.Url, UriKind.Absolute, out u))
                return "";
            string host = u.GetLeftPart(UriPartial.Authority);
            int i = host.IndexOf("-admin.", StringComparison.OrdinalIgnoreCase);
            return i < 0 ? host : host.Substring(0, i) + replacement + host.Substring(i + 7);
        }
    }
}
