// Stand-in for the SharePoint client library (CSOM): folders, documents and their versions, read from and
// written to the folders under SP_STANDIN_ROOT and the side store beside them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Microsoft.SharePoint.Client
{
    public enum CheckOutType { Online = 0, Offline = 1, None = 2 }
    public enum CheckinType { MinorCheckIn = 0, MajorCheckIn = 1, OverwriteCheckIn = 2 }
    public enum FileLevel { Published = 1, Draft = 2, Checkout = 255 }
    /// <summary>
    /// Only None and Overwrite exist in this stub; the library's MoveOperations defines further
    /// flags that cannot be passed here.
    /// </summary>
    [Flags] public enum MoveOperations { None = 0, Overwrite = 1 }

    /// <summary>
    /// Carries only TotalSize; the library's StorageMetrics also reports a file count and a
    /// last-modified time.
    /// </summary>
    public class StorageMetrics : ClientObject { public long TotalSize { get; internal set; } }

    public class Folder : ClientObject
    {
        private readonly Func<string> m_url;
        private string m_strMoved;
        private FileCollection m_files;
        private FolderCollection m_folders;

        internal Folder(ClientRuntimeContext ctx, string url) : this(ctx, () => url == null ? null : Store.Norm(url, false)) { }

        internal Folder(ClientRuntimeContext ctx, Func<string> url) : base(ctx) => m_url = url;

        internal string Url { get { return m_strMoved ?? m_url(); } }

        internal override bool Present()
        {
            string url = Url;
            return url != null && Directory.Exists(Store.Disk(url)) && !url.Split('/').Any(Store.Hidden) && Store.WebOf(url) != null;
        }

        public string Name { get { return Store.Leaf(Url); } }
        public string ServerRelativeUrl { get { return Url; } }
        public bool Exists { get { return SafeExists(); } }
        public int ItemCount { get { return Store.Op(() => Present() ? new DirectoryInfo(Store.Disk(Url)).GetFileSystemInfos().Count(f => !Store.Hidden(f.Name)) : 0); } }
        public DateTime TimeLastModified { get { return Store.Op(() => Present() ? Directory.GetLastWriteTimeUtc(Store.Disk(Url)) : DateTime.MinValue); } }
        public FileCollection Files { get { return m_files ?? (m_files = new FileCollection(m_ctx, this)); } }
        public FolderCollection Folders { get { return m_folders ?? (m_folders = new FolderCollection(m_ctx, this)); } }

        public StorageMetrics StorageMetrics
        {
            get
            {
                return new StorageMetrics
                {
                    TotalSize = Store.Op(() =>
                    {
                        Loc l = Present() ? Store.Locate(Url) : null;
                        if (l == null)
                            return 0L;
                        long n = Store.Size(l.Disk, false);
                        if (l.List != null)
                            n += l.List.Items.Where(it => l.Rel == "" || it.Path == l.Rel || it.Path.StartsWith(l.Rel + "/")).Sum(it => it.Versions.Sum(v => v.Size));
                        return n;
                    })
                };
            }
        }

        public Folder AddSubFolderUsingPath(ResourcePath leafPath) => Folders.Add(leafPath.DecodedUrl);

        public void MoveTo(string newUrl)
        {
            m_ctx.Enqueue(() =>
            {
                Store.Op(() => Store.Move(Url, newUrl, false));
                m_strMoved = Store.Norm(newUrl, false);
            });
        }

        public ClientResult<Guid> Recycle() => Queue(() => Store.Op(() => Store.Recycle(Url, RecycleBinItemType.Folder, m_ctx.UserId)));
    }

    public class FolderCollection : ClientObjectCollection<Folder>
    {
        private readonly Folder m_parent;

        internal FolderCollection(ClientRuntimeContext ctx, Folder parent) : base(ctx) => m_parent = parent;

        internal override IEnumerable<Folder> Fetch()
        {
            if (!m_parent.Present())
                throw Store.NotFound();
            string url = m_parent.Url;
            return new DirectoryInfo(Store.Disk(url)).GetDirectories().Where(d => !Store.Hidden(d.Name) && !Store.IsWeb(Store.Join(url, d.Name)))
                .OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase).Select(d => new Folder(m_ctx, Store.Join(url, d.Name))).ToList();
        }

        public Folder Add(string url)
        {
            string target = null;
            m_ctx.Enqueue(() => target = Store.Op(() => Store.AddFolder(m_parent.Url, url, m_ctx.UserId)));
            return new Folder(m_ctx, () => target ?? (url.StartsWith("/") ? Store.Norm(url, false) : Store.Join(m_parent.Url, url)));
        }
    }

    public class FileCreationInformation
    {
        public byte[] Content { get; set; }
        public Stream ContentStream { get; set; }
        public bool Overwrite { get; set; }
        public string Url { get; set; }
    }

    public class FileCollectionAddParameters { public bool Overwrite { get; set; } }

    public class FileInformation { public Stream Stream { get; internal set; } }

    public class FileCollection : ClientObjectCollection<File>
    {
        private readonly Folder m_parent;

        internal FileCollection(ClientRuntimeContext ctx, Folder parent) : base(ctx) => m_parent = parent;

        internal override IEnumerable<File> Fetch()
        {
            if (!m_parent.Present())
                throw Store.NotFound();
            string url = m_parent.Url;
            return new DirectoryInfo(Store.Disk(url)).GetFiles().Where(f => !Store.Hidden(f.Name))
                .OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase).Select(f => new File(m_ctx, Store.Join(url, f.Name))).ToList();
        }

        public File Add(FileCreationInformation parameters) => Add(parameters.Url, parameters.Content ?? File.ReadAll(parameters.ContentStream), parameters.Overwrite);

        public File AddUsingPath(ResourcePath path, FileCollectionAddParameters parameters, Stream contentStream)
        {
            return Add(path.DecodedUrl, File.ReadAll(contentStream), parameters.Overwrite);
        }

        private File Add(string url, byte[] content, bool bOverwrite)
        {
            File file = new File(m_ctx, url.StartsWith("/") ? url : Store.Join(m_parent.Url, url));
            m_ctx.Enqueue(() => Store.Op(() => Store.WriteFile(file.m_strUrl, new MemoryStream(content ?? new byte[0]), bOverwrite, m_ctx.UserId)));
            return file;
        }
    }

    public class File : ClientObject
    {
        internal string m_strUrl;
        private ListItem m_item;
        private FileVersionCollection m_versions;
        private User m_author;
        private User m_checkedOutBy;

        internal File(ClientRuntimeContext ctx, string url) : base(ctx) => m_strUrl = Store.Norm(url, false);

        internal override bool Present()
        {
            Loc l = Store.Locate(m_strUrl);
            return l != null && l.List != null && l.IsFile;
        }

        internal override bool Instantiated(string propertyName) => propertyName == "ListItemAllFields" && m_item != null && m_item.m_bLoaded;

        private T With<T>(Func<Loc, ItemData, T> f, T dflt)
        {
            return Store.Op(() =>
            {
                Loc l = Store.Locate(m_strUrl);
                return l == null || l.List == null || !l.IsFile ? dflt : f(l, l.Item(true));
            });
        }

        private void Do(Action<Loc, ItemData, int> a)
        {
            m_ctx.Enqueue(() => Store.Op(() =>
            {
                Loc l = Store.FileLoc(m_strUrl);
                a(l, l.Item(true, false), m_ctx.UserId);
            }));
        }

        public string Name { get { return Store.Leaf(m_strUrl); } }
        public string ServerRelativeUrl { get { return m_strUrl; } }
        public long Length { get { return With((l, it) => new FileInfo(l.Disk).Length, 0L); } }
        public DateTime TimeLastModified { get { return With((l, it) => System.IO.File.GetLastWriteTimeUtc(l.Disk), DateTime.MinValue); } }
        public User Author { get { return m_author ?? (m_author = new User(m_ctx, () => With((l, it) => Store.User(it.Author), null))); } }
        public User CheckedOutByUser { get { return m_checkedOutBy ?? (m_checkedOutBy = new User(m_ctx, () => With((l, it) => it.CheckedOutBy == 0 ? null : Store.User(it.CheckedOutBy), null))); } }
        public string CheckInComment { get { return With((l, it) => it.Comment ?? "", ""); } }
        /// <summary>
        /// Any check-out reports Online here and Offline never occurs, whereas the library can also
        /// report Offline for a local check-out.
        /// </summary>
        public CheckOutType CheckOutType { get { return With((l, it) => it.CheckedOutBy != 0 ? CheckOutType.Online : CheckOutType.None, CheckOutType.None); } }
        public FileLevel Level { get { return With((l, it) => it.CheckedOutBy != 0 ? FileLevel.Checkout : it.Minor == 0 ? FileLevel.Published : FileLevel.Draft, FileLevel.Published); } }
        public int MajorVersion { get { return With((l, it) => it.Major, 0); } }
        public int MinorVersion { get { return With((l, it) => it.Minor, 0); } }
        public string UIVersionLabel { get { return With((l, it) => it.Label, ""); } }
        public ListItem ListItemAllFields { get { return m_item ?? (m_item = new ListItem(m_ctx, () => m_strUrl)); } }
        public FileVersionCollection Versions { get { return m_versions ?? (m_versions = new FileVersionCollection(m_ctx, this)); } }

        public void CheckOut() => Do((l, it, user) => Store.CheckOut(l, it, user));

        public void CheckIn(string comment, CheckinType checkInType) => Do((l, it, user) => Store.CheckIn(l, it, comment, checkInType, user));

        public void UndoCheckOut() => Do((l, it, user) => Store.UndoCheckOut(l, it, user));

        public void MoveTo(string newUrl, MoveOperations flags)
        {
            m_ctx.Enqueue(() =>
            {
                Store.Op(() => Store.Move(m_strUrl, newUrl, (flags & MoveOperations.Overwrite) != 0));
                m_strUrl = Store.Norm(newUrl, false);
            });
        }

        public ClientResult<Guid> Recycle() => Queue(() => Store.Op(() => Store.Recycle(m_strUrl, RecycleBinItemType.File, m_ctx.UserId)));

        private string UploadPath(Guid uploadId)
        {
            Loc l = Store.FileLoc(m_strUrl);
            return Path.Combine(Store.Disk(l.WebUrl), Store.Side, "up", uploadId.ToString("N"));
        }

        private ClientResult<long> Upload(Guid uploadId, long offset, Stream stream, bool bFinish)
        {
            byte[] bytes = ReadAll(stream);
            ClientResult<long> result = new ClientResult<long>();
            m_ctx.Enqueue(() => Store.Op(() =>
            {
                string tmp = UploadPath(uploadId);
                Directory.CreateDirectory(Path.GetDirectoryName(tmp));
                if ((offset == 0) != !System.IO.File.Exists(tmp) || (offset > 0 && new FileInfo(tmp).Length != offset))
                    throw new ServerException("The upload session does not match the offset.");
                using (FileStream fs = new FileStream(tmp, FileMode.Append))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    result.Value = fs.Length;
                }
                if (bFinish)
                {
                    using (FileStream fs = System.IO.File.OpenRead(tmp))
                        Store.WriteFile(m_strUrl, fs, true, m_ctx.UserId);
                    System.IO.File.Delete(tmp);
                }
            }));
            return result;
        }

        public ClientResult<long> StartUpload(Guid uploadId, Stream stream) => Upload(uploadId, 0, stream, false);

        public ClientResult<long> ContinueUpload(Guid uploadId, long fileOffset, Stream stream) => Upload(uploadId, fileOffset, stream, false);

        public File FinishUpload(Guid uploadId, long fileOffset, Stream stream)
        {
            Upload(uploadId, fileOffset, stream, true);
            return this;
        }

        /// <summary>
        /// Reads the document from disk in this process instead of sending the HTTP GET that the
        /// library's OpenBinaryDirect makes, so the Http listener takes no part; a missing document
        /// still ends in a WebException with status 404.
        /// </summary>
        public static FileInformation OpenBinaryDirect(ClientContext context, string serverRelativeUrl)
        {
            context.SignIn();
            string path = Store.Op(() => Store.ContentPath(Store.Norm(serverRelativeUrl, true)));
            if (path == null)
                throw new WebException("The remote server returned an error: (404) Not Found.", WebExceptionStatus.ProtocolError);
            return new FileInformation { Stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete) };
        }

        /// <summary>
        /// Writes straight into the store as this context's user instead of sending the HTTP PUT
        /// that the library's SaveBinaryDirect makes.
        /// </summary>
        public static void SaveBinaryDirect(ClientContext context, string serverRelativeUrl, Stream stream, bool overwriteIfExists)
        {
            context.SignIn();
            Store.Op(() => Store.WriteFile(Store.Norm(serverRelativeUrl, true), stream, overwriteIfExists, context.UserId));
        }

        internal static byte[] ReadAll(Stream s)
        {
            if (s == null)
                return new byte[0];
            using (MemoryStream ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }

    public class FileVersion : ClientObject
    {
        private readonly VersionData m_v;
        private readonly string m_strUrl;
        private User m_createdBy;

        internal FileVersion(ClientRuntimeContext ctx, VersionData v, string url) : base(ctx)
        {
            m_v = v;
            m_strUrl = url;
        }

        public int ID { get { return m_v.Num; } }
        public string VersionLabel { get { return m_v.Label; } }
        public string Url { get { return m_strUrl; } }
        public DateTime Created { get { return m_v.Created; } }
        public User CreatedBy { get { return m_createdBy ?? (m_createdBy = new User(m_ctx, () => Store.User(m_v.By))); } }
        public string CheckInComment { get { return m_v.Comment ?? ""; } }
        public bool IsCurrentVersion { get { return false; } }
        public int Length { get { return (int)m_v.Size; } }
    }

    public class FileVersionCollection : ClientObjectCollection<FileVersion>
    {
        private readonly File m_file;

        internal FileVersionCollection(ClientRuntimeContext ctx, File file) : base(ctx) => m_file = file;

        internal override IEnumerable<FileVersion> Fetch()
        {
            Loc l = Store.FileLoc(m_file.m_strUrl);
            string rel = l.Url.Substring(l.WebUrl == "/" ? 1 : l.WebUrl.Length + 1);
            return l.Item(true).Versions.OrderBy(v => v.Num).Select(v => new FileVersion(m_ctx, v, "_vti_history/" + v.Num + "/" + rel)).ToList();
        }

        private void Do(Func<ItemData, VersionData> find)
        {
            m_ctx.Enqueue(() => Store.Op(() =>
            {
                Loc l = Store.FileLoc(m_file.m_strUrl);
                ItemData it = l.Item(true, false);
                Store.DeleteVersion(l, it, find(it));
                Store.Save(l.WebUrl, l.Web);
            }));
        }

        public void DeleteByLabel(string versionLabel) => Do(it => Store.Version(it, versionLabel));

        public void DeleteByID(int vid) => Do(it => it.Versions.FirstOrDefault(v => v.Num == vid) ?? Store.Version(it, (vid / 512) + "." + (vid % 512)));

        public void RestoreByLabel(string versionLabel)
        {
            m_ctx.Enqueue(() => Store.Op(() =>
            {
                Loc l = Store.FileLoc(m_file.m_strUrl);
                Store.RestoreVersion(l, l.Item(true, false), versionLabel, m_ctx.UserId);
            }));
        }
    }
}
