// Stand-in for the SharePoint client library (CSOM): what the server does to files under SP_STANDIN_ROOT -
// writes, check-out/check-in and version history, moves and the recycle bin, with records in the side store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint.Client
{
    internal static partial class Store
    {
        internal static ServerException NotFound() => new ServerException("File Not Found.");

        internal static Loc FileLoc(string url)
        {
            Loc l = Locate(url);
            if (l == null || l.List == null || !l.IsFile)
                throw NotFound();
            return l;
        }

        private static string BlobDir(string web, Guid list, int id) => Path.Combine(Disk(web), Side, "v", list.ToString("N"), id.ToString());

        internal static string Blob(Loc l, ItemData it, string name) => Path.Combine(BlobDir(l.WebUrl, l.List.Id, it.Id), name);

        private static void MoveBlobs(string web, Guid fromList, int fromId, Guid toList, int toId)
        {
            string src = BlobDir(web, fromList, fromId);
            string dst = BlobDir(web, toList, toId);
            if (Directory.Exists(src) && src != dst)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dst));
                Directory.Move(src, dst);
            }
        }

        private static ServerException Locked(Loc l, ItemData it)
        {
            UserData u = User(it.CheckedOutBy);
            return new ServerException(string.Format("The file \"{0}\" is checked out for editing by {1}.", l.Url, u == null ? "another user" : u.Title));
        }

        private static void Push(Loc l, ItemData it, string src)
        {
            string blob = Blob(l, it, it.Num.ToString());
            Directory.CreateDirectory(Path.GetDirectoryName(blob));
            System.IO.File.Copy(src, blob, true);
            it.Versions.RemoveAll(v => v.Num == it.Num);
            it.Versions.Add(new VersionData { Major = it.Major, Minor = it.Minor, Created = it.VTime, By = it.Editor, Comment = it.Comment, Size = new FileInfo(blob).Length });
            // Only the major version limit trims history here; a SharePoint library can also limit
            // how many major versions keep their drafts, and this stub does not apply that limit.
            while (l.List.MajorLimit > 0 && it.Versions.Count(v => v.Minor == 0) + (it.Minor == 0 ? 1 : 0) > l.List.MajorLimit)
                DeleteVersion(l, it, it.Versions[0]);
        }

        private static void Bump(ListData list, ItemData it, bool bMajor)
        {
            if (bMajor || !list.Minor)
            {
                it.Major++;
                it.Minor = 0;
            }
            else
                it.Minor++;
        }

        /// <summary>Before a change outside a check-out: the current version goes to the history and the next is numbered.</summary>
        internal static void BeforeChange(Loc l, ItemData it, int user)
        {
            if (it.CheckedOutBy != 0)
            {
                if (it.CheckedOutBy != user)
                    throw Locked(l, it);
                return;
            }
            if (l.List.ForceCheckout && l.IsFile)
                throw new ServerException(string.Format("The file \"{0}\" is not checked out. You must first check out this document before making changes.", l.Url));
            if (l.List.Versioning && l.IsFile)
            {
                Push(l, it, l.Disk);
                Bump(l.List, it, false);
            }
            it.Editor = user;
            it.VTime = DateTime.UtcNow;
        }

        private static void Created(Loc l, ItemData it, int user)
        {
            it.Author = it.Editor = user;
            it.Created = it.VTime = DateTime.UtcNow;
            it.Major = 1;
            it.Minor = 0;
            if (l.List.ForceCheckout)
            {
                it.CheckedOutBy = user;
                it.Draft0 = true;
                it.Major = 0;
                it.Minor = 1;
            }
            else if (l.List.Versioning && l.List.Minor)
            {
                it.Major = 0;
                it.Minor = 1;
            }
        }

        private static void Forget(Loc l, ItemData it)
        {
            l.List.Items.Remove(it);
            l.List.Reindex();
            string dir = BlobDir(l.WebUrl, l.List.Id, it.Id);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        /// <summary>Creates or overwrites a document from a stream; a new one starts its version history.</summary>
        internal static Loc WriteFile(string url, Stream content, bool bOverwrite, int user)
        {
            Loc l = Locate(url);
            if (l == null || l.List == null || string.IsNullOrEmpty(l.Rel) || l.IsDir || !Directory.Exists(Path.GetDirectoryName(l.Disk)))
                throw new ServerException(string.Format("The folder of \"{0}\" does not exist.", Norm(url, false)));
            bool bExists = l.IsFile;
            if (bExists && !bOverwrite)
                throw new ServerException(string.Format("A file with the name {0} already exists.", l.Url));
            ItemData it = l.Item(true, false);
            if (!bExists && it != null)
                Forget(l, it);
            if (bExists)
                BeforeChange(l, it, user);
            using (FileStream fs = System.IO.File.Create(l.Disk))
            {
                if (content != null)
                    content.CopyTo(fs);
            }
            if (!bExists)
                Created(l, l.Item(true, false), user);
            Save(l.WebUrl, l.Web);
            return l;
        }

        internal static string AddFolder(string parent, string url, int user)
        {
            string target = url.StartsWith("/") ? Norm(url, false) : Join(parent, url);
            Loc l = Locate(target);
            if (l == null || l.List == null || string.IsNullOrEmpty(l.Rel) || l.IsFile)
                throw new ServerException(string.Format("Cannot create folder \"{0}\".", target));
            if (!l.IsDir)
            {
                Directory.CreateDirectory(l.Disk);
                ItemData it = l.Item(true, false);
                it.Author = it.Editor = user;
                it.Created = it.VTime = DateTime.UtcNow;
                Save(l.WebUrl, l.Web);
            }
            return target;
        }

        internal static void CheckOut(Loc l, ItemData it, int user)
        {
            if (it.CheckedOutBy == user)
                return;
            if (it.CheckedOutBy != 0)
                throw Locked(l, it);
            string co = Blob(l, it, "co");
            Directory.CreateDirectory(Path.GetDirectoryName(co));
            System.IO.File.Copy(l.Disk, co, true);
            System.IO.File.SetLastWriteTimeUtc(co, System.IO.File.GetLastWriteTimeUtc(l.Disk));
            it.CheckoutValues = new Dictionary<string, string>(it.Values, StringComparer.OrdinalIgnoreCase);
            it.CheckedOutBy = user;
            Save(l.WebUrl, l.Web);
        }

        internal static void UndoCheckOut(Loc l, ItemData it, int user)
        {
            if (it.CheckedOutBy == 0)
                throw new ServerException(string.Format("The file \"{0}\" is not checked out.", l.Url));
            if (it.Draft0)
                throw new ServerException("You cannot discard check out because there is no checked in version of the document. Please delete the document instead.");
            string co = Blob(l, it, "co");
            if (System.IO.File.Exists(co))
            {
                System.IO.File.Copy(co, l.Disk, true);
                System.IO.File.SetLastWriteTimeUtc(l.Disk, System.IO.File.GetLastWriteTimeUtc(co));
                System.IO.File.Delete(co);
            }
            it.Values = it.CheckoutValues ?? it.Values;
            it.CheckoutValues = null;
            it.CheckedOutBy = 0;
            Save(l.WebUrl, l.Web);
        }

        internal static void CheckIn(Loc l, ItemData it, string comment, CheckinType type, int user)
        {
            if (it.CheckedOutBy == 0)
                throw new ServerException(string.Format("The file \"{0}\" is not checked out.", l.Url));
            if (it.CheckedOutBy != user)
                throw Locked(l, it);
            string co = Blob(l, it, "co");
            if (it.Draft0)
            {
                bool bMajor = type == CheckinType.MajorCheckIn || !(l.List.Versioning && l.List.Minor);
                it.Major = bMajor ? 1 : 0;
                it.Minor = bMajor ? 0 : 1;
                it.Draft0 = false;
            }
            else if (type != CheckinType.OverwriteCheckIn && l.List.Versioning)
            {
                Push(l, it, System.IO.File.Exists(co) ? co : l.Disk);
                Bump(l.List, it, type == CheckinType.MajorCheckIn);
            }
            if (System.IO.File.Exists(co))
                System.IO.File.Delete(co);
            it.CheckedOutBy = 0;
            it.CheckoutValues = null;
            it.Comment = comment;
            it.Editor = user;
            it.VTime = DateTime.UtcNow;
            Save(l.WebUrl, l.Web);
        }

        internal static VersionData Version(ItemData it, string label)
        {
            VersionData v = it.Versions.FirstOrDefault(x => x.Label == label);
            if (v == null)
                throw new ServerException(string.Format("Version {0} of the file does not exist.", label));
            return v;
        }

        internal static void RestoreVersion(Loc l, ItemData it, string label, int user)
        {
            string blob = Blob(l, it, Version(it, label).Num.ToString());
            BeforeChange(l, it, user);
            System.IO.File.Copy(blob, l.Disk, true);
            System.IO.File.SetLastWriteTimeUtc(l.Disk, DateTime.UtcNow);
            Save(l.WebUrl, l.Web);
        }

        internal static void DeleteVersion(Loc l, ItemData it, VersionData v)
        {
            string blob = Blob(l, it, v.Num.ToString());
            if (System.IO.File.Exists(blob))
                System.IO.File.Delete(blob);
            it.Versions.Remove(v);
        }

        /// <summary>Disk file holding a document or one of its versions (_vti_history/&lt;512*major+minor&gt;/...); null if none.</summary>
        internal static string ContentPath(string url)
        {
            url = Norm(url, false);
            int i = url.IndexOf("/_vti_history/", StringComparison.OrdinalIgnoreCase);
            if (i < 0)
            {
                Loc f = Locate(url);
                return f != null && f.List != null && f.IsFile ? f.Disk : null;
            }
            string[] rest = url.Substring(i + 14).Split(new[] { '/' }, 2);
            int num;
            Loc l = rest.Length == 2 && int.TryParse(rest[0], out num) ? Locate(Join(i == 0 ? "/" : url.Substring(0, i), rest[1])) : null;
            ItemData it = l == null || l.List == null || !l.IsFile ? null : l.Item(false);
            if (it == null)
                return null;
            num = int.Parse(rest[0]);
            if (num == it.Num)
                return l.Disk;
            string blob = Blob(l, it, num.ToString());
            return it.Versions.Any(v => v.Num == num) && System.IO.File.Exists(blob) ? blob : null;
        }

        internal static long Size(string path, bool bHidden)
        {
            if (System.IO.File.Exists(path))
                return new FileInfo(path).Length;
            if (!Directory.Exists(path))
                return 0;
            DirectoryInfo di = new DirectoryInfo(path);
            return di.GetFiles().Where(f => bHidden || !Hidden(f.Name)).Sum(f => f.Length) + di.GetDirectories().Where(d => bHidden || !Hidden(d.Name)).Sum(d => Size(d.FullName, bHidden));
        }

        private static List<ItemData> Below(Loc l)
        {
            return l.List.Items.Where(x => string.Equals(x.Path, l.Rel, StringComparison.OrdinalIgnoreCase) || x.Path.StartsWith(l.Rel + "/", StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>Moves a document or folder (with its records and versions) within one web.</summary>
        internal static void Move(string src, string dst, bool bOverwrite)
        {
            Loc s = Locate(src);
            if (s == null || s.List == null || string.IsNullOrEmpty(s.Rel) || !(s.IsFile || s.IsDir))
                throw NotFound();
            Loc d = Locate(dst);
            if (d == null || d.List == null || string.IsNullOrEmpty(d.Rel) || d.WebUrl != s.WebUrl || !Directory.Exists(Path.GetDirectoryName(d.Disk)))
                throw new ServerException(string.Format("The destination \"{0}\" is not valid.", Norm(dst, false)));
            if (string.Equals(s.Url, d.Url, StringComparison.Ordinal))
                return;
            if (d.IsFile || d.IsDir)
            {
                if (!bOverwrite || s.IsDir || d.IsDir)
                    throw new ServerException(string.Format("A file or folder with the name {0} already exists.", d.Url));
                ItemData old = d.Item(false);
                if (old != null)
                    Forget(d, old);
                System.IO.File.Delete(d.Disk);
            }
            if (s.IsFile)
                System.IO.File.Move(s.Disk, d.Disk);
            else
                Directory.Move(s.Disk, d.Disk);
            foreach (ItemData it in Below(s))
            {
                it.Path = d.Rel + it.Path.Substring(s.Rel.Length);
                if (s.List != d.List)
                {
                    s.List.Items.Remove(it);
                    int old = it.Id;
                    it.Id = d.List.NextId++;
                    d.List.Items.Add(it);
                    MoveBlobs(s.WebUrl, s.List.Id, old, d.List.Id, it.Id);
                }
            }
            s.List.Reindex();
            d.List.Reindex();
            Save(s.WebUrl, s.Web);
        }

        /// <summary>Moves a document, folder or library into the recycle area of its site collection.</summary>
        internal static Guid Recycle(string url, RecycleBinItemType type, int user)
        {
            Loc l = Locate(url);
            if (l == null || l.List == null || !(l.IsFile || l.IsDir) || (type == RecycleBinItemType.List) != string.IsNullOrEmpty(l.Rel))
                throw type == RecycleBinItemType.List ? new ServerException("List does not exist.") : NotFound();
            string site = SiteOf(l.WebUrl);
            WebData sd = Web(site);
            RecycleData r = new RecycleData { Id = Guid.NewGuid(), Title = Leaf(l.Url), DirName = Parent(l.Url).TrimStart('/'), Type = type, Deleted = DateTime.UtcNow, By = user, Size = Size(l.Disk, false), ListId = l.List.Id };
            string bin = Path.Combine(Disk(site), Side, "bin", r.Id.ToString("N"));
            Directory.CreateDirectory(bin);
            if (type == RecycleBinItemType.List)
            {
                r.List = l.List;
                l.Web.Lists.Remove(l.List);
            }
            else
            {
                r.Items = Below(l);
                r.Items.ForEach(it => l.List.Items.Remove(it));
                l.List.Reindex();
            }
            if (l.IsFile)
                System.IO.File.Move(l.Disk, Path.Combine(bin, r.Title));
            else
                Directory.Move(l.Disk, Path.Combine(bin, r.Title));
            sd.Recycle.Add(r);
            Save(l.WebUrl, l.Web);
            Save(site, sd);
            return r.Id;
        }

        internal static RecycleData Recycled(string site, Guid id)
        {
            RecycleData r = Web(site).Recycle.FirstOrDefault(x => x.Id == id);
            if (r == null)
                throw new ServerException("The item does not exist in the recycle bin. It may have been restored or deleted.");
            return r;
        }

        internal static void RestoreRecycled(string site, Guid id)
        {
            WebData sd = Web(site);
            RecycleData r = Recycled(site, id);
            string target = Join("/" + r.DirName, r.Title);
            string disk = Disk(target);
            string web = WebOf(Parent(target));
            if (System.IO.File.Exists(disk) || Directory.Exists(disk) || web == null)
                throw new ServerException(string.Format("A file or folder with the name {0} already exists, or its site is gone.", target));
            Directory.CreateDirectory(Path.GetDirectoryName(disk));
            string src = Path.Combine(Disk(site), Side, "bin", r.Id.ToString("N"), r.Title);
            if (System.IO.File.Exists(src))
                System.IO.File.Move(src, disk);
            else
                Directory.Move(src, disk);
            if (r.List != null)
            {
                WebData wd = Web(web);
                wd.Lists.Add(r.List);
                Save(web, wd);
            }
            else
            {
                Loc l = Locate(target);
                if (l.List != null)
                {
                    foreach (ItemData it in r.Items)
                    {
                        if (l.List.Id != r.ListId || l.List.Items.Any(x => x.Id == it.Id))
                        {
                            int old = it.Id;
                            it.Id = l.List.NextId++;
                            MoveBlobs(l.WebUrl, r.ListId, old, l.List.Id, it.Id);
                        }
                        l.List.Items.Add(it);
                    }
                    l.List.Reindex();
                    Save(l.WebUrl, l.Web);
                }
            }
            sd = Web(site);
            sd.Recycle.RemoveAll(x => x.Id == id);
            Directory.Delete(Path.Combine(Disk(site), Side, "bin", r.Id.ToString("N")), true);
            Save(site, sd);
        }

        internal static void DeleteRecycled(string site, Guid id)
        {
            WebData sd = Web(site);
            RecycleData r = Recycled(site, id);
            string web = WebOf("/" + r.DirName);
            if (web != null)
            {
                string dir = Path.Combine(Disk(web), Side, "v", r.ListId.ToString("N"));
                foreach (string d in r.List != null ? new[] { dir } : r.Items.Select(it => Path.Combine(dir, it.Id.ToString())))
                {
                    if (Directory.Exists(d))
                        Directory.Delete(d, true);
                }
            }
            string bin = Path.Combine(Disk(site), Side, "bin", r.Id.ToString("N"));
            if (Directory.Exists(bin))
                Directory.Delete(bin, true);
            sd.Recycle.Remove(r);
            Save(site, sd);
        }
    }
}
