// Stand-in for the SharePoint client library (CSOM): list items, CAML queries, fields and content types,
// computed from the library folders under SP_STANDIN_ROOT and the records of the side store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.SharePoint.Client.Taxonomy;

namespace Microsoft.SharePoint.Client
{
    /// <summary>
    /// Only some of the library's FieldType members are defined here, with the same numbers the
    /// library uses for them. Kinds such as Currency or URL are absent, so nothing can be parsed
    /// into them.
    /// </summary>
    public enum FieldType { Invalid = 0, Integer = 1, Text = 2, Note = 3, DateTime = 4, Counter = 5, Choice = 6, Lookup = 7, Boolean = 8, Number = 9, Computed = 12, File = 18, User = 20 }
    public enum DateTimeFieldFormatType { DateOnly = 0, DateTime = 1 }

    public class ListItemCollectionPosition { public string PagingInfo { get; set; } }

    public class CamlQuery
    {
        public string ViewXml { get; set; }
        public bool AllowIncrementalResults { get; set; }
        public string FolderServerRelativeUrl { get; set; }
        public ResourcePath FolderServerRelativePath { get; set; }
        public ListItemCollectionPosition ListItemCollectionPosition { get; set; }
    }

    public class FieldLookupValue
    {
        public int LookupId { get; set; }
        public string LookupValue { get; internal set; }
    }

    public class FieldUserValue : FieldLookupValue { }

    public class BasePermissions
    {
        internal readonly HashSet<PermissionKind> m_set = new HashSet<PermissionKind>();

        public bool Has(PermissionKind perm) => m_set.Contains(PermissionKind.FullMask) || m_set.Contains(perm);
    }

    /// <summary>
    /// Only four of the library's PermissionKind members are defined here, with the library's
    /// numbers. Add, delete and the other permission kinds cannot be named or granted.
    /// </summary>
    public enum PermissionKind { ViewListItems = 1, EditListItems = 3, ManagePermissions = 25, FullMask = 65 }

    public class ListItem : ClientObject
    {
        private static readonly string[] s_writable = { "Title", "ContentTypeId", "Modified", "Created", "Author", "Editor", "FileLeafRef" };
        private readonly Func<string> m_url;
        internal Dictionary<string, object> m_values;
        private readonly Dictionary<string, object> m_dicPending = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private File m_file;

        internal ListItem(ClientRuntimeContext ctx, Func<string> url) : base(ctx) => m_url = url;

        internal string Url { get { return m_url(); } }

        internal override bool Present()
        {
            Loc l = Store.Locate(Url);
            return l != null && l.List != null && !string.IsNullOrEmpty(l.Rel) && (l.IsFile || l.IsDir);
        }

        internal override void Refresh() => m_values = Store.Op(() => Compute(Store.Locate(Url)));

        /// <summary>
        /// Unlike the library, reading this without a prior Load and ExecuteQuery does not throw:
        /// the values are computed from the store on first use, and a failure gives an empty set.
        /// Values set through the indexer but not yet committed are laid over the loaded ones. In
        /// the library, such values show in FieldValues straight away.
        /// </summary>
        public Dictionary<string, object> FieldValues
        {
            get
            {
                if (m_values == null)
                {
                    try
                    {
                        Refresh();
                    }
                    catch (Exception)
                    {
                        m_values = new Dictionary<string, object>();
                    }
                }
                if (m_dicPending.Count == 0)
                    return m_values;
                Dictionary<string, object> dic = new Dictionary<string, object>(m_values);
                foreach (KeyValuePair<string, object> kv in m_dicPending)
                    dic[kv.Key] = kv.Value;
                return dic;
            }
        }

        /// <summary>
        /// A field name that is not in the values gives null here rather than an exception.
        /// </summary>
        public object this[string fieldName]
        {
            get
            {
                object o;
                return FieldValues.TryGetValue(fieldName, out o) ? o : null;
            }
            set
            {
                m_dicPending[fieldName] = value;
            }
        }

        /// <summary>
        /// When no ID value is present this gives 0, where the library would throw for a property
        /// that was not loaded.
        /// </summary>
        public int Id { get { object o = this["ID"]; return o is int ? (int)o : 0; } }

        public string DisplayName
        {
            get
            {
                string strTitle = this["Title"] as string;
                string strName = this["FileLeafRef"] as string;
                return !string.IsNullOrEmpty(strTitle) ? strTitle : strName == null ? null : (this["FSObjType"] as int? == 0 ? Path.GetFileNameWithoutExtension(strName) : strName);
            }
        }

        public bool HasUniqueRoleAssignments { get { return With(it => it.Unique || (it.Links != null && it.Links.Count > 0) || (it.Shared != null && it.Shared.Count > 0), false); } }

        public File File
        {
            get
            {
                if (m_file == null)
                    m_file = new File(m_ctx, Url);
                m_file.m_bLoaded |= m_bLoaded;
                return m_file;
            }
        }

        public Folder Folder { get { return new Folder(m_ctx, Url) { m_bLoaded = m_bLoaded }; } }

        private T With<T>(Func<ItemData, T> f, T dflt)
        {
            return Store.Op(() =>
            {
                Loc l = Store.Locate(Url);
                ItemData it = l == null ? null : l.Item(true);
                return it == null ? dflt : f(it);
            });
        }

        public ClientResult<BasePermissions> GetUserEffectivePermissions(string userName)
        {
            return Queue(() => Store.Op(() =>
            {
                Loc l = Store.Locate(Url);
                ItemData it = l == null ? null : l.Item(true);
                if (it == null)
                    throw Store.NotFound();
                BasePermissions p = new BasePermissions();
                UserData u = Store.User(userName);
                ShareData s = it.Shared == null ? null : it.Shared.FirstOrDefault(x => string.Equals(x.Login, userName, StringComparison.OrdinalIgnoreCase));
                if (u != null && u.Id == Store.Web(Store.SiteOf(l.WebUrl)).Owner)
                    p.m_set.Add(PermissionKind.FullMask);
                else if (s != null || u != null)
                {
                    p.m_set.Add(PermissionKind.ViewListItems);
                    if (s == null || s.Edit)
                        p.m_set.Add(PermissionKind.EditListItems);
                }
                return p;
            }));
        }

        public void Update() => Commit(true);

        public void SystemUpdate() => Commit(false);

        private void Commit(bool bUpdate)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>(m_dicPending, StringComparer.OrdinalIgnoreCase);
            m_ctx.Enqueue(() => Store.Op(() =>
            {
                Loc l = Store.Locate(Url);
                ItemData it = l == null ? null : l.Item(true, false);
                if (it == null)
                    throw Store.NotFound();
                foreach (string key in dic.Keys.Where(k => !s_writable.Contains(k, StringComparer.OrdinalIgnoreCase) && FieldCollection.Custom(l.List, k) == null))
                    throw new ServerException(string.Format("Column '{0}' does not exist. It may have been deleted by another user.", key));
                if (bUpdate)
                    Store.BeforeChange(l, it, m_ctx.UserId);
                DateTime? modified = bUpdate ? DateTime.UtcNow : (DateTime?)null;
                string strNewName = null;
                foreach (KeyValuePair<string, object> kv in dic)
                {
                    switch (kv.Key.ToLowerInvariant())
                    {
                        case "modified": modified = ToUtc(kv.Value); break;
                        case "created": it.Created = ToUtc(kv.Value) ?? it.Created; break;
                        case "author": it.Author = Convert.ToInt32(ToRaw(null, kv.Value)); break;
                        case "editor": it.Editor = Convert.ToInt32(ToRaw(null, kv.Value)); break;
                        case "fileleafref": strNewName = Convert.ToString(kv.Value); break;
                        default:
                            FieldData f = FieldCollection.Custom(l.List, kv.Key);
                            string key = f == null ? kv.Key : f.Name;
                            string raw = ToRaw(f, kv.Value);
                            if (raw == null)
                                it.Values.Remove(key);
                            else
                                it.Values[key] = raw;
                            break;
                    }
                    m_dicPending.Remove(kv.Key);
                }
                if (modified.HasValue)
                {
                    if (l.IsFile)
                        System.IO.File.SetLastWriteTimeUtc(l.Disk, modified.Value);
                    else
                        Directory.SetLastWriteTimeUtc(l.Disk, modified.Value);
                }
                Store.Save(l.WebUrl, l.Web);
                if (!string.IsNullOrEmpty(strNewName) && strNewName != Store.Leaf(l.Url))
                    Store.Move(l.Url, Store.Join(Store.Parent(l.Url), strNewName), false);
                m_values = null;
            }));
        }

        private static DateTime? ToUtc(object v)
        {
            if (v is DateTime)
            {
                DateTime dt = (DateTime)v;
                return dt.Kind == DateTimeKind.Utc ? dt : DateTime.SpecifyKind(dt, DateTimeKind.Local).ToUniversalTime();
            }
            DateTime parsed;
            if (v is string && DateTime.TryParse((string)v, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal, out parsed))
                return parsed;
            return null;
        }

        /// <summary>The stored text form of a value written to a field.</summary>
        internal static string ToRaw(FieldData f, object v)
        {
            string strType = f == null ? null : f.Type;
            if (v == null)
                return null;
            if (v is DateTime || (strType == "DateTime" && v is string && ToUtc(v).HasValue))
                return ToUtc(v).Value.ToString("o", CultureInfo.InvariantCulture);
            if (v is TaxonomyFieldValue)
                return ((TaxonomyFieldValue)v).Label + "|" + ((TaxonomyFieldValue)v).TermGuid;
            if (v is TaxonomyFieldValueCollection)
                return string.Join(";#", ((TaxonomyFieldValueCollection)v).Select(t => "-1;#" + t.Label + "|" + t.TermGuid));
            if (v is FieldLookupValue)
                return ((FieldLookupValue)v).LookupId.ToString();
            if (v is bool || strType == "Boolean")
            {
                string s = Convert.ToString(v, CultureInfo.InvariantCulture);
                return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
            }
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        internal static FieldUserValue UserValue(int id)
        {
            UserData u = Store.User(id) ?? new UserData();
            return new FieldUserValue { LookupId = id, LookupValue = u.Title };
        }

        /// <summary>All field values of a document or folder: the built-in columns and the library's own.</summary>
        internal static Dictionary<string, object> Compute(Loc l)
        {
            ItemData it = l == null || l.List == null ? null : l.Item(true);
            if (it == null)
                return new Dictionary<string, object>();
            bool bFile = l.IsFile;
            string strName = Store.Leaf(l.Url);
            string raw;
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["ID"] = it.Id;
            d["FileLeafRef"] = strName;
            d["FileRef"] = l.Url;
            d["FileDirRef"] = Store.Parent(l.Url);
            d["FSObjType"] = bFile ? 0 : 1;
            d["Title"] = it.Values.TryGetValue("Title", out raw) ? raw : null;
            d["Modified"] = (bFile ? System.IO.File.GetLastWriteTimeUtc(l.Disk) : Directory.GetLastWriteTimeUtc(l.Disk)).ToLocalTime();
            d["Created"] = DateTime.SpecifyKind(it.Created, DateTimeKind.Utc).ToLocalTime();
            d["Author"] = UserValue(it.Author);
            d["Editor"] = UserValue(it.Editor);
            d["CheckoutUser"] = it.CheckedOutBy == 0 ? null : UserValue(it.CheckedOutBy);
            // The value here is the id as a plain string. The library gives a ContentTypeId object
            // for this field.
            d["ContentTypeId"] = it.Values.TryGetValue("ContentTypeId", out raw) ? raw : (bFile ? "0x0101" : "0x0120");
            d["_UIVersionString"] = it.Label;
            d["_UIVersion"] = it.Num;
            d["_CheckinComment"] = it.Comment;
            if (bFile)
            {
                d["File_x0020_Type"] = Path.GetExtension(strName).TrimStart('.');
                d["File_x0020_Size"] = new FileInfo(l.Disk).Length;
            }
            foreach (FieldData f in l.List.Fields)
                d[f.Name] = it.Values.TryGetValue(f.Name, out raw) ? FromRaw(l, f, raw) : null;
            return d;
        }

        private static object FromRaw(Loc l, FieldData f, string raw)
        {
            try
            {
                switch (f.Type)
                {
                    case "Number": case "Currency": return double.Parse(raw, CultureInfo.InvariantCulture);
                    case "Integer": case "Counter": return int.Parse(raw, CultureInfo.InvariantCulture);
                    case "Boolean": return raw == "1" || string.Equals(raw, "true", StringComparison.OrdinalIgnoreCase);
                    case "DateTime": return DateTime.Parse(raw, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime();
                    case "User": return UserValue(int.Parse(raw));
                    case "Lookup":
                        int id = int.Parse(raw);
                        Guid gList;
                        ListData target = Guid.TryParse(f.LookupList, out gList) ? l.Web.Lists.FirstOrDefault(x => x.Id == gList) : null;
                        ItemData ti = target == null ? null : target.Items.FirstOrDefault(x => x.Id == id);
                        string strValue = null;
                        if (ti != null && !(ti.Values.TryGetValue(f.LookupField ?? "Title", out strValue)) && f.LookupField == "FileLeafRef")
                            strValue = Store.Leaf("/" + ti.Path);
                        return new FieldLookupValue { LookupId = id, LookupValue = strValue };
                    case "TaxonomyFieldType":
                        string[] parts = raw.Split('|');
                        return new TaxonomyFieldValue { Label = parts[0], TermGuid = parts.Length > 1 ? parts[1] : null, WssId = -1 };
                    case "TaxonomyFieldTypeMulti": return new TaxonomyFieldValueCollection(null, raw, null);
                    default: return raw;
                }
            }
            catch (Exception)
            {
                return raw;
            }
        }
    }

    public class ListItemCollection : ClientObjectCollection<ListItem>
    {
        private readonly List m_list;
        private readonly CamlQuery m_query;
        private ListItemCollectionPosition m_next;

        internal ListItemCollection(ClientRuntimeContext ctx, List list, CamlQuery query) : base(ctx)
        {
            m_list = list;
            m_query = query;
        }

        public ListItemCollectionPosition ListItemCollectionPosition { get { return m_next; } }

        /// <summary>Runs the two query shapes the program sends: FSObjType or one field Eq a value, (Recursive) scope, RowLimit, ID paging.</summary>
        internal override IEnumerable<ListItem> Fetch()
        {
            ListData d = m_list.Data;
            if (d == null)
                throw new ServerException(m_list.Missing);
            string folder = m_query.FolderServerRelativePath != null ? m_query.FolderServerRelativePath.DecodedUrl : m_query.FolderServerRelativeUrl ?? m_list.RootUrl;
            Loc fl = Store.Locate(folder);
            if (fl == null || fl.List == null || fl.List.Id != d.Id || !fl.IsDir)
                throw Store.NotFound();
            // Only a small part of the CAML is read: a Scope attribute, one Eq comparison,
            // RowLimit, and a p_ID paging position. Other operators, And/Or nesting, OrderBy and
            // ViewFields are ignored, and rows always come back in ID order. The library evaluates
            // the whole query.
            string xml = m_query.ViewXml ?? "";
            Match scope = Regex.Match(xml, "Scope=['\"](\\w+)['\"]");
            Match eq = Regex.Match(xml, "<Eq>\\s*<FieldRef\\s+Name=['\"]([^'\"]+)['\"]\\s*/>\\s*<Value[^>]*>(.*?)</Value>\\s*</Eq>", RegexOptions.Singleline);
            Match limit = Regex.Match(xml, "<RowLimit[^>]*>\\s*(\\d+)\\s*</RowLimit>");
            Match paged = m_query.ListItemCollectionPosition == null ? Match.Empty : Regex.Match(m_query.ListItemCollectionPosition.PagingInfo ?? "", "p_ID=(\\d+)");
            int nLimit = limit.Success ? int.Parse(limit.Groups[1].Value) : int.MaxValue;
            int nAfter = paged.Success ? int.Parse(paged.Groups[1].Value) : 0;
            bool bRecursive = scope.Success && scope.Groups[1].Value.StartsWith("Recursive");
            List<string> entries = new List<string>();
            Collect(fl.Disk, fl.Rel, bRecursive, scope.Success && scope.Groups[1].Value == "RecursiveAll", entries);
            List<KeyValuePair<ItemData, Loc>> found = new List<KeyValuePair<ItemData, Loc>>();
            foreach (string rel in entries)
            {
                Loc l = new Loc { Url = Store.ItemUrl(fl, rel), WebUrl = fl.WebUrl, Web = fl.Web, List = fl.List, Rel = rel };
                l.Disk = Store.Disk(l.Url);
                found.Add(new KeyValuePair<ItemData, Loc>(l.Item(true, false), l));
            }
            Store.Save(fl.WebUrl, fl.Web);
            List<ListItem> result = new List<ListItem>();
            m_next = null;
            foreach (KeyValuePair<ItemData, Loc> kv in found.Where(x => x.Key.Id > nAfter).OrderBy(x => x.Key.Id))
            {
                Dictionary<string, object> values = ListItem.Compute(kv.Value);
                if (eq.Success && !Matches(values, (FieldCollection.Find(d, WebUtility.HtmlDecode(eq.Groups[1].Value)) ?? new FieldData { Name = eq.Groups[1].Value }).Name, WebUtility.HtmlDecode(eq.Groups[2].Value)))
                    continue;
                if (result.Count == nLimit)
                {
                    m_next = new ListItemCollectionPosition { PagingInfo = "Paged=TRUE&p_ID=" + result[result.Count - 1].Id };
                    break;
                }
                string url = kv.Value.Url;
                result.Add(new ListItem(m_ctx, () => url) { m_values = values });
            }
            return result;
        }

        private static bool Matches(Dictionary<string, object> values, string field, string value)
        {
            object o;
            if (!values.TryGetValue(field, out o) || o == null)
                return string.IsNullOrEmpty(value);
            FieldLookupValue lv = o as FieldLookupValue;
            string s = lv != null ? lv.LookupValue : o is bool ? ((bool)o ? "1" : "0") : Convert.ToString(o, CultureInfo.InvariantCulture);
            return string.Equals(s, value, StringComparison.OrdinalIgnoreCase) || (lv != null && lv.LookupId.ToString() == value);
        }

        private static void Collect(string dir, string rel, bool bRecursive, bool bFolders, List<string> entries)
        {
            foreach (FileSystemInfo fi in new DirectoryInfo(dir).GetFileSystemInfos().Where(f => !Store.Hidden(f.Name)))
            {
                string child = rel == "" ? fi.Name : rel + "/" + fi.Name;
                bool bDir = fi is DirectoryInfo;
                if (!bDir || !bRecursive || bFolders)
                    entries.Add(child);
                if (bDir && bRecursive)
                    Collect(fi.FullName, child, true, bFolders, entries);
            }
        }
    }

    public class Field : ClientObject
    {
        internal List m_list;
        internal string m_strName;
        /// <summary>Found by GetByTitle, which SharePoint matches against the display title alone.</summary>
        internal bool m_bByTitle;

        internal Field() { }

        internal Field(ClientRuntimeContext ctx, List list, string name) : base(ctx)
        {
            m_list = list;
            m_strName = name;
        }

        internal FieldData Data { get { return Store.Op(() => FieldCollection.Find(m_list.Data, m_strName)); } }
        internal FieldData D { get { return Data ?? new FieldData { Name = m_strName, Type = "Text" }; } }
        internal override bool Present() { return Data != null && (!m_bByTitle || string.Equals(Title, m_strName, StringComparison.OrdinalIgnoreCase)); }
        internal override string Missing { get { return string.Format("Column '{0}' does not exist. It may have been deleted by another user.", m_strName); } }

        internal override void Assign(ClientObject src)
        {
            base.Assign(src);
            m_list = ((Field)src).m_list;
            m_strName = ((Field)src).m_strName;
        }

        public string Title { get { return D.Title ?? D.Name; } }
        public string StaticName { get { return D.Name; } }
        public string InternalName { get { return D.Name; } }
        public string TypeAsString { get { return D.Type; } }
        /// <summary>
        /// Type names that are missing from the FieldType enum here give Invalid. This includes
        /// Currency, MultiChoice and ContentTypeId. The library reports their own kind.
        /// </summary>
        public FieldType FieldTypeKind { get { FieldType k; return Enum.TryParse(D.Type, out k) ? k : FieldType.Invalid; } }
        public bool Hidden { get { return D.Hidden; } }
        public bool ReadOnlyField { get { return D.ReadOnly; } }
        public bool Required { get { return D.Required; } }
        public string DefaultValue { get { return D.Default; } }

        /// <summary>
        /// Field.Update only queues a reload here and writes nothing back. The library's Update
        /// saves the field's changed properties.
        /// </summary>
        public void Update() => m_ctx.Enqueue(OnLoad);
    }

    public class FieldChoice : Field
    {
        internal FieldChoice() { }

        public string[] Choices { get { return D.Choices ?? new string[0]; } }
    }

    public class FieldLookup : Field
    {
        internal FieldLookup() { }

        public string LookupList { get { return D.LookupList; } }
        public string LookupField { get { return D.LookupField; } }
    }

    public class FieldDateTime : Field
    {
        internal FieldDateTime() { }

        public DateTimeFieldFormatType DisplayFormat { get { return D.DateOnly ? DateTimeFieldFormatType.DateOnly : DateTimeFieldFormatType.DateTime; } }
    }

    public class FieldCollection : ClientObjectCollection<Field>
    {
        /// <summary>
        /// Only this fixed, short set of built-in columns is listed, ahead of the library's own
        /// fields. A real document library exposes many more built-in fields, and lookups by any
        /// other built-in name find nothing here.
        /// </summary>
        private static readonly FieldData[] s_builtIn =
        {
            new FieldData { Name = "Title", Type = "Text" },
            new FieldData { Name = "FileLeafRef", Title = "Name", Type = "File", Required = true },
            new FieldData { Name = "Modified", Type = "DateTime", ReadOnly = true },
            new FieldData { Name = "Created", Type = "DateTime", ReadOnly = true },
            new FieldData { Name = "Author", Title = "Created By", Type = "User", ReadOnly = true },
            new FieldData { Name = "Editor", Title = "Modified By", Type = "User", ReadOnly = true },
            new FieldData { Name = "CheckoutUser", Title = "Checked Out To", Type = "User", ReadOnly = true },
            new FieldData { Name = "ContentType", Title = "Content Type", Type = "Computed" },
            new FieldData { Name = "ContentTypeId", Title = "Content Type ID", Type = "ContentTypeId", Hidden = true },
            new FieldData { Name = "ID", Type = "Counter", ReadOnly = true },
            new FieldData { Name = "FileRef", Title = "URL Path", Type = "Lookup", Hidden = true, ReadOnly = true },
            new FieldData { Name = "FileDirRef", Title = "Path", Type = "Lookup", Hidden = true, ReadOnly = true },
            new FieldData { Name = "FSObjType", Title = "Item Type", Type = "Lookup", Hidden = true, ReadOnly = true },
            new FieldData { Name = "File_x0020_Type", Title = "File Type", Type = "Text", Hidden = true, ReadOnly = true },
            new FieldData { Name = "File_x0020_Size", Title = "File Size", Type = "Lookup", Hidden = true, ReadOnly = true },
            new FieldData { Name = "_UIVersionString", Title = "Version", Type = "Text", Hidden = true, ReadOnly = true },
        };

        private readonly List m_list;

        internal FieldCollection(ClientRuntimeContext ctx, List list) : base(ctx) => m_list = list;

        internal static FieldData Custom(ListData list, string name)
        {
            return list == null ? null : list.Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal static FieldData Find(ListData list, string name)
        {
            if (list == null)
                return null;
            IEnumerable<FieldData> all = s_builtIn.Concat(list.Fields);
            return all.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) ?? all.FirstOrDefault(f => string.Equals(f.Title, name, StringComparison.OrdinalIgnoreCase));
        }

        internal override IEnumerable<Field> Fetch()
        {
            ListData d = m_list.Data;
            if (d == null)
                throw new ServerException(m_list.Missing);
            return s_builtIn.Concat(d.Fields).Select(f => Create(f)).ToList();
        }

        private Field Create(FieldData f)
        {
            Field field;
            switch (f.Type)
            {
                case "Choice": case "MultiChoice": field = new FieldChoice(); break;
                case "Lookup": field = new FieldLookup(); break;
                case "DateTime": field = new FieldDateTime(); break;
                case "TaxonomyFieldType": case "TaxonomyFieldTypeMulti": field = new TaxonomyField(); break;
                default: field = new Field(); break;
            }
            field.m_ctx = m_ctx;
            field.m_list = m_list;
            field.m_strName = f.Name;
            return field;
        }

        public Field GetByInternalNameOrTitle(string strName) => new Field(m_ctx, m_list, strName);

        public Field GetByTitle(string title) => new Field(m_ctx, m_list, title) { m_bByTitle = true };
    }

    public class ContentTypeId { public string StringValue { get; internal set; } }

    public class ContentType : ClientObject
    {
        private readonly CTData m_data;

        internal ContentType(ClientRuntimeContext ctx, CTData data) : base(ctx) => m_data = data;

        public ContentTypeId Id { get { return new ContentTypeId { StringValue = m_data.Id }; } }
        public string Name { get { return m_data.Name; } }
        public string Group { get { return m_data.Group; } }
        public bool Hidden { get { return m_data.Hidden; } }
    }

    public class ContentTypeCollection : ClientObjectCollection<ContentType>
    {
        private readonly List m_list;

        internal ContentTypeCollection(ClientRuntimeContext ctx, List list) : base(ctx) => m_list = list;

        internal override IEnumerable<ContentType> Fetch()
        {
            ListData d = m_list.Data;
            if (d == null)
                throw new ServerException(m_list.Missing);
            return d.ContentTypes.Select(c => new ContentType(m_ctx, c)).ToList();
        }
    }
}
