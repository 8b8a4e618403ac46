// Stand-in for the SharePoint client library (CSOM): public surface only, bodies follow.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security;

namespace Microsoft.SharePoint.Client
{
    public enum ClientAuthenticationMode { Default = 0, FormsAuthentication = 1, Anonymous = 2 }
    public enum BaseType { None = -1, GenericList = 0, DocumentLibrary = 1 }
    public enum ListTemplateType { DocumentLibrary = 101 }
    public enum CheckOutType { Online = 0, Offline = 1, None = 2 }
    public enum CheckinType { MinorCheckIn = 0, MajorCheckIn = 1, OverwriteCheckIn = 2 }
    public enum FileLevel { Published = 1, Draft = 2, Checkout = 255 }
    [Flags] public enum MoveOperations { None = 0, Overwrite = 1 }
    public enum FieldType { Invalid = 0, Integer = 1, Text = 2, Note = 3, DateTime = 4, Counter = 5, Choice = 6, Lookup = 7, Boolean = 8, Number = 9, Computed = 12, Guid = 14, File = 18, User = 20 }
    public enum DateTimeFieldFormatType { DateOnly = 0, DateTime = 1 }
    public enum RecycleBinItemType { None = 0, File = 1, FileVersion = 2, ListItem = 3, List = 4, Folder = 5, FolderWithLists = 6, Web = 10 }
    public enum RecycleBinItemState { None = 0, FirstStageRecycleBin = 1, SecondStageRecycleBin = 2 }
    public enum RecycleBinOrderBy { DefaultOrderBy = 0, Title = 1, ItemState = 2, Size = 3, DeletedDate = 4 }
    public enum SharingLinkKind { Uninitialized = 0, Direct = 1, OrganizationView = 2, OrganizationEdit = 3, AnonymousView = 4, AnonymousEdit = 5 }
    public enum PermissionKind { EmptyMask = 0, ViewListItems = 1, AddListItems = 2, EditListItems = 3, DeleteListItems = 4, ManagePermissions = 25, FullMask = 65 }

    public class ServerException : Exception { internal ServerException(string message) : base(message) { } }
    public class ClientRequest { internal ClientRequest() { } }
    public class ClientRequestWrapper { public ClientRequest Value { get; internal set; } }
    public class ClientResult<T> { public T Value { get; internal set; } }
    public class FormsAuthenticationLoginInfo
    {
        public FormsAuthenticationLoginInfo(string loginName, string password) { LoginName = loginName; Password = password; }
        public string LoginName { get; set; }
        public string Password { get; set; }
    }
    public class SharePointOnlineCredentials : ICredentials
    {
        public SharePointOnlineCredentials(string username, SecureString password) { UserName = username; }
        public string UserName { get; private set; }
        public NetworkCredential GetCredential(Uri uri, string authType) { return null; }
    }
    public class WebRequestExecutor { public HttpWebRequest WebRequest { get; internal set; } }
    public class WebRequestEventArgs : EventArgs { public WebRequestExecutor WebRequestExecutor { get; internal set; } }

    public class ClientRuntimeContext : IDisposable
    {
        internal ClientRuntimeContext(string url) { Url = url; }
        public string Url { get; private set; }
        public ClientAuthenticationMode AuthenticationMode { get; set; }
        public ICredentials Credentials { get; set; }
        public FormsAuthenticationLoginInfo FormsAuthenticationLoginInfo { get; set; }
        public bool DisableReturnValueCache { get; set; }
        public int RequestTimeout { get; set; }
        public Version ServerVersion { get { return new Version(16, 0, 0, 0); } }
        public event EventHandler<WebRequestEventArgs> ExecutingWebRequest;
        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject { }
        public IEnumerable<T> LoadQuery<T>(IQueryable<T> clientObjects) where T : ClientObject { return new List<T>(); }
        public T CastTo<T>(ClientObject obj) where T : ClientObject { return obj as T; }
        public void ExecuteQuery() { ExecutingWebRequest?.Invoke(this, null); }
        public void RetryQuery(ClientRequest request) { }
        public void Dispose() { }
    }
    public class ClientContext : ClientRuntimeContext
    {
        public ClientContext(string webFullUrl) : base(webFullUrl) { }
        public Web Web { get { return null; } }
        public Site Site { get { return null; } }
    }
    public class ClientObject
    {
        internal ClientObject() { }
        public ClientRuntimeContext Context { get { return null; } }
        public bool? ServerObjectIsNull { get { return null; } }
        public bool IsPropertyAvailable(string propertyName) { return true; }
        public bool IsObjectPropertyInstantiated(string propertyName) { return false; }
    }
    public class ClientObjectCollection<T> : ClientObject, IQueryable<T> where T : ClientObject
    {
        internal List<T> m_lst = new List<T>();
        public int Count { get { return m_lst.Count; } }
        public T this[int index] { get { return m_lst[index]; } }
        public IEnumerator<T> GetEnumerator() { return m_lst.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        Type IQueryable.ElementType { get { return typeof(T); } }
        Expression IQueryable.Expression { get { return m_lst.AsQueryable().Expression; } }
        IQueryProvider IQueryable.Provider { get { return m_lst.AsQueryable().Provider; } }
    }
    public static class ClientObjectQueryableExtension
    {
        public static IQueryable<T> Include<T>(this IQueryable<T> clientObjects, params Expression<Func<T, object>>[] retrievals) where T : ClientObject { return clientObjects; }
    }
    public sealed class ResourcePath
    {
        public static ResourcePath FromDecodedUrl(string decodedUrl) { return new ResourcePath { DecodedUrl = decodedUrl }; }
        public string DecodedUrl { get; private set; }
    }

    public class Principal : ClientObject
    {
        public int Id { get { return 0; } }
        public string LoginName { get { return null; } }
        public string Title { get { return null; } }
        public Utilities.PrincipalType PrincipalType { get { return Utilities.PrincipalType.User; } }
    }
    public class User : Principal { public string Email { get { return null; } } }
    public class Web : ClientObject
    {
        public Guid Id { get { return Guid.Empty; } }
        public string Title { get { return null; } }
        public string Url { get { return null; } }
        public string ServerRelativeUrl { get { return null; } }
        public DateTime LastItemModifiedDate { get { return DateTime.MinValue; } }
        public ListCollection Lists { get { return null; } }
        public WebCollection Webs { get { return null; } }
        public User CurrentUser { get { return null; } }
        public RegionalSettings RegionalSettings { get { return null; } }
        public User EnsureUser(string logonName) { return null; }
        public File GetFileByServerRelativeUrl(string serverRelativeUrl) { return null; }
        public File GetFileByServerRelativePath(ResourcePath serverRelativePath) { return null; }
        public Folder GetFolderByServerRelativeUrl(string serverRelativeUrl) { return null; }
        public Folder GetFolderByServerRelativePath(ResourcePath serverRelativePath) { return null; }
    }
    public class WebCollection : ClientObjectCollection<Web> { }
    public class Site : ClientObject
    {
        public UsageInfo Usage { get { return null; } }
        public User Owner { get { return null; } }
        public RecycleBinItemCollection GetRecycleBinItems(string pagingInfo, int rowLimit, bool isAscending, RecycleBinOrderBy orderBy, RecycleBinItemState itemState) { return null; }
    }
    public class UsageInfo { public long Storage { get { return 0; } } }
    public class RegionalSettings : ClientObject { public TimeZone TimeZone { get { return null; } } }
    public class TimeZone : ClientObject
    {
        public ClientResult<DateTime> LocalTimeToUTC(DateTime date) { return null; }
        public ClientResult<DateTime> UTCToLocalTime(DateTime date) { return null; }
    }
    public class ListCreationInformation
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public int TemplateType { get; set; }
    }
    public class ListCollection : ClientObjectCollection<List>
    {
        public List Add(ListCreationInformation parameters) { return null; }
        public List GetById(Guid id) { return null; }
        public List GetByTitle(string title) { return null; }
    }
    public class List : ClientObject
    {
        public Guid Id { get { return Guid.Empty; } }
        public string Title { get { return null; } }
        public BaseType BaseType { get { return BaseType.DocumentLibrary; } }
        public bool Hidden { get { return false; } }
        public int ItemCount { get { return 0; } }
        public DateTime LastItemModifiedDate { get { return DateTime.MinValue; } }
        public string ParentWebUrl { get { return null; } }
        public bool ContentTypesEnabled { get { return false; } }
        public bool EnableVersioning { get; set; }
        public bool EnableMinorVersions { get; set; }
        public bool ForceCheckout { get; set; }
        public int MajorVersionLimit { get; set; }
        public int MajorWithMinorVersionsLimit { get; set; }
        public Folder RootFolder { get { return null; } }
        public FieldCollection Fields { get { return null; } }
        public ContentTypeCollection ContentTypes { get { return null; } }
        public ListItemCollection GetItems(CamlQuery query) { return null; }
        public ClientResult<Guid> Recycle() { return null; }
        public void Update() { }
    }
    public class StorageMetrics : ClientObject { public long TotalSize { get { return 0; } } }
    public class Folder : ClientObject
    {
        public string Name { get { return null; } }
        public string ServerRelativeUrl { get { return null; } }
        public bool Exists { get { return false; } }
        public int ItemCount { get { return 0; } }
        public DateTime TimeLastModified { get { return DateTime.MinValue; } }
        public FileCollection Files { get { return null; } }
        public FolderCollection Folders { get { return null; } }
        public StorageMetrics StorageMetrics { get { return null; } }
        public Folder AddSubFolderUsingPath(ResourcePath leafPath) { return null; }
        public void MoveTo(string newUrl) { }
        public ClientResult<Guid> Recycle() { return null; }
    }
    public class FolderCollection : ClientObjectCollection<Folder> { public Folder Add(string url) { return null; } }
    public class FileCreationInformation
    {
        public byte[] Content { get; set; }
        public Stream ContentStream { get; set; }
        public bool Overwrite { get; set; }
        public string Url { get; set; }
    }
    public class FileCollectionAddParameters { public bool Overwrite { get; set; } }
    public class FileInformation { public Stream Stream { get { return null; } } }
    public class FileCollection : ClientObjectCollection<File>
    {
        public File Add(FileCreationInformation parameters) { return null; }
        public File AddUsingPath(ResourcePath path, FileCollectionAddParameters parameters, Stream contentStream) { return null; }
    }
    public class File : ClientObject
    {
        public string Name { get { return null; } }
        public string ServerRelativeUrl { get { return null; } }
        public long Length { get { return 0; } }
        public DateTime TimeLastModified { get { return DateTime.MinValue; } }
        public User Author { get { return null; } }
        public User CheckedOutByUser { get { return null; } }
        public string CheckInComment { get { return null; } }
        public CheckOutType CheckOutType { get { return CheckOutType.None; } }
        public FileLevel Level { get { return FileLevel.Published; } }
        public int MajorVersion { get { return 0; } }
        public int MinorVersion { get { return 0; } }
        public string UIVersionLabel { get { return null; } }
        public ListItem ListItemAllFields { get { return null; } }
        public FileVersionCollection Versions { get { return null; } }
        public void CheckOut() { }
        public void CheckIn(string comment, CheckinType checkInType) { }
        public void UndoCheckOut() { }
        public void MoveTo(string newUrl, MoveOperations flags) { }
        public ClientResult<Guid> Recycle() { return null; }
        public ClientResult<long> StartUpload(Guid uploadId, Stream stream) { return null; }
        public ClientResult<long> ContinueUpload(Guid uploadId, long fileOffset, Stream stream) { return null; }
        public File FinishUpload(Guid uploadId, long fileOffset, Stream stream) { return null; }
        public static FileInformation OpenBinaryDirect(ClientContext context, string serverRelativeUrl) { return null; }
        public static void SaveBinaryDirect(ClientContext context, string serverRelativeUrl, Stream stream, bool overwriteIfExists) { }
    }
    public class FileVersion : ClientObject
    {
        public int ID { get { return 0; } }
        public string VersionLabel { get { return null; } }
        public string Url { get { return null; } }
        public DateTime Created { get { return DateTime.MinValue; } }
        public User CreatedBy { get { return null; } }
        public string CheckInComment { get { return null; } }
        public bool IsCurrentVersion { get { return false; } }
        public int Length { get { return 0; } }
    }
    public class FileVersionCollection : ClientObjectCollection<FileVersion>
    {
        public void DeleteByLabel(string versionLabel) { }
        public void DeleteByID(int vid) { }
        public void RestoreByLabel(string versionLabel) { }
    }
    public class ListItemCollectionPosition { public string PagingInfo { get; set; } }
    public class CamlQuery
    {
        public string ViewXml { get; set; }
        public bool AllowIncrementalResults { get; set; }
        public string FolderServerRelativeUrl { get; set; }
        public ResourcePath FolderServerRelativePath { get; set; }
        public ListItemCollectionPosition ListItemCollectionPosition { get; set; }
    }
    public class ListItem : ClientObject
    {
        public int Id { get { return 0; } }
        public string DisplayName { get { return null; } }
        public bool HasUniqueRoleAssignments { get { return false; } }
        public Dictionary<string, object> FieldValues { get { return null; } }
        public object this[string fieldName] { get { return null; } set { } }
        public File File { get { return null; } }
        public ClientResult<BasePermissions> GetUserEffectivePermissions(string userName) { return null; }
        public void Update() { }
        public void SystemUpdate() { }
    }
    public class ListItemCollection : ClientObjectCollection<ListItem> { public ListItemCollectionPosition ListItemCollectionPosition { get { return null; } } }
    public class Field : ClientObject
    {
        public string Title { get { return null; } }
        public string StaticName { get { return null; } }
        public string InternalName { get { return null; } }
        public string TypeAsString { get { return null; } }
        public FieldType FieldTypeKind { get { return FieldType.Invalid; } }
        public bool Hidden { get { return false; } }
        public bool ReadOnlyField { get { return false; } }
        public bool Required { get { return false; } }
        public string DefaultValue { get { return null; } }
        public void Update() { }
    }
    public class FieldChoice : Field { public string[] Choices { get { return null; } } }
    public class FieldLookup : Field
    {
        public string LookupList { get { return null; } }
        public string LookupField { get { return null; } }
    }
    public class FieldDateTime : Field { public DateTimeFieldFormatType DisplayFormat { get { return DateTimeFieldFormatType.DateOnly; } } }
    public class FieldCollection : ClientObjectCollection<Field>
    {
        public Field GetByInternalNameOrTitle(string strName) { return null; }
        public Field GetByTitle(string title) { return null; }
    }
    public class FieldLookupValue
    {
        public int LookupId { get; set; }
        public string LookupValue { get; internal set; }
    }
    public class FieldUserValue : FieldLookupValue { public string Email { get; internal set; } }
    public class ContentTypeId { public string StringValue { get; internal set; } }
    public class ContentType : ClientObject
    {
        public ContentTypeId Id { get { return null; } }
        public string Name { get { return null; } }
        public string Group { get { return null; } }
        public bool Hidden { get { return false; } }
    }
    public class ContentTypeCollection : ClientObjectCollection<ContentType> { }
    public class RecycleBinItem : ClientObject
    {
        public Guid Id { get { return Guid.Empty; } }
        public string Title { get { return null; } }
        public string DirName { get { return null; } }
        public RecycleBinItemType ItemType { get { return RecycleBinItemType.None; } }
        public void Restore() { }
        public void DeleteObject() { }
    }
    public class RecycleBinItemCollection : ClientObjectCollection<RecycleBinItem> { }
    public class BasePermissions { public bool Has(PermissionKind perm) { return false; } }
    public class SharingLinkInfo
    {
        public string Url { get; internal set; }
        public SharingLinkKind LinkKind { get; internal set; }
        public bool IsEditLink { get; internal set; }
        public string Expiration { get; internal set; }
    }
    public class ObjectSharingInformationUser : ClientObject
    {
        public string LoginName { get { return null; } }
        public string Email { get { return null; } }
        public bool IsExternalUser { get { return false; } }
    }
    public class ObjectSharingInformationUserCollection : ClientObjectCollection<ObjectSharingInformationUser> { }
    public class ObjectSharingInformation : ClientObject
    {
        public static ObjectSharingInformation GetListItemSharingInformation(ClientRuntimeContext context, Guid listID, int itemID, bool excludeCurrentUser, bool excludeSiteAdmin, bool excludeSecurityGroups, bool retrieveAnonymousLinks, bool retrieveUserInfoDetails, bool checkForAccessRequests) { return null; }
        public bool IsFolder { get { return false; } }
        public bool IsSharedWithGuest { get { return false; } }
        public string AnonymousEditLink { get { return null; } }
        public string AnonymousViewLink { get { return null; } }
        public IEnumerable<SharingLinkInfo> SharingLinks { get { return null; } }
        public ObjectSharingInformationUserCollection SharedWithUsersCollection { get { return null; } }
    }
}

namespace Microsoft.SharePoint.Client.Utilities
{
    public enum PrincipalType { None = 0, User = 1, DistributionList = 2, SecurityGroup = 4, SharePointGroup = 8, All = 15 }
    public static class HttpUtility
    {
        public static string HtmlEncode(string s) { return s; }
        public static string UrlPathEncode(string str, bool fUsedInHtmlAttribute) { return str; }
    }
}

namespace Microsoft.SharePoint.Client.Taxonomy
{
    public class TaxonomySession : ClientObject
    {
        public static TaxonomySession GetTaxonomySession(ClientRuntimeContext context) { return null; }
        public TermStoreCollection TermStores { get { return null; } }
    }
    public class TermStore : ClientObject
    {
        public Guid Id { get { return Guid.Empty; } }
        public TermSet GetTermSet(Guid termSetId) { return null; }
    }
    public class TermStoreCollection : ClientObjectCollection<TermStore> { }
    public class TermSet : ClientObject { public TermCollection Terms { get { return null; } } }
    public class Term : ClientObject
    {
        public Guid Id { get { return Guid.Empty; } }
        public string Name { get { return null; } }
        public TermCollection Terms { get { return null; } }
    }
    public class TermCollection : ClientObjectCollection<Term> { }
    public class TaxonomyField : Field
    {
        public Guid SspId { get { return Guid.Empty; } }
        public Guid TermSetId { get { return Guid.Empty; } }
        public void SetFieldValueByValue(ListItem item, TaxonomyFieldValue taxValue) { }
        public void SetFieldValueByValueCollection(ListItem item, TaxonomyFieldValueCollection taxValueCollection) { }
    }
    public class TaxonomyFieldValue
    {
        public string Label { get; set; }
        public string TermGuid { get; set; }
        public int WssId { get; set; }
    }
    public class TaxonomyFieldValueCollection : IEnumerable<TaxonomyFieldValue>
    {
        private readonly List<TaxonomyFieldValue> m_lst = new List<TaxonomyFieldValue>();
        public TaxonomyFieldValueCollection(ClientRuntimeContext context, string fieldValue, Field creatingField) { }
        public IEnumerator<TaxonomyFieldValue> GetEnumerator() { return m_lst.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Microsoft.SharePoint.Client.UserProfiles
{
    public class PeopleManager : ClientObject
    {
        public PeopleManager(ClientRuntimeContext context) { }
        public PersonProperties GetPropertiesFor(string accountName) { return null; }
    }
    public class PersonProperties : ClientObject
    {
        public string AccountName { get { return null; } }
        public string PersonalUrl { get { return null; } }
        public Dictionary<string, string> UserProfileProperties { get { return null; } }
    }
}

namespace Microsoft.Online.SharePoint.TenantAdministration
{
    using Microsoft.SharePoint.Client;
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
        public string Url { get { return null; } }
        public string Title { get { return null; } }
        public DateTime LastContentModifiedDate { get { return DateTime.MinValue; } }
    }
    public class SPOSitePropertiesEnumerable : ClientObjectCollection<SiteProperties>
    {
        public int NextStartIndex { get { return -1; } }
        public string NextStartIndexFromSharePoint { get { return null; } }
    }
    public class Tenant : ClientObject
    {
        public Tenant(ClientRuntimeContext context) { }
        public SPOSitePropertiesEnumerable GetSitePropertiesFromSharePointByFilters(SPOSitePropertiesEnumerableFilter speFilter) { return null; }
    }
}
namespace Microsoft.SharePoint.Client.Workflow { internal class NamespaceMarker { } }
namespace Microsoft.SharePoint.Client.WebParts { internal class NamespaceMarker { } }
namespace Microsoft.SharePoint.Client.Sharing { internal class NamespaceMarker { } }
