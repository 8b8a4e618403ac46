using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.DataBase;
using Migrator.Dialogs;
using Xunit;

namespace Migrator.Tests
{
    /// <summary>
    /// A connection to a stand-in site opened as MainFrame.OpenProject opens it, then the connector
    /// calls the pane commands make. Each test opens its own site; the program's connection before
    /// the test is opened again afterwards.
    /// </summary>
    public class SharePointConnectionTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run when the instance is built, before the test changes the current
        /// connection.
        /// </summary>
        private readonly Project m_previous = ProjectManager.CurrentProject;
        private readonly string m_strLocal = Places.NewFolder();
        private string m_strSite;
        private SharePointNode m_library;

        public void Dispose()
        {
            ProjectManager.CurrentProject = m_previous;
            // Only a connection that existed before is logged in again; with none, the current
            // project is simply left null.
            if (m_previous != null)
                Ui.Run(() => ConnectorManager.Login((int)SOLRIFENTypeConstants.SHAREPOINT, m_previous));
        }

        [Theory]
        [InlineData(true, "Connection test was successful")]
        [InlineData(false, "Connection to SharePoint Server failed.")]
        public void ConnectionToASiteLogsInAndToAUrlWithoutSiteFails(bool bSite, string strMessage)
        {
            // Deleting the site's folder leaves a URL with no site behind it, so Login is expected
            // to return false.
            string site = Places.NewSite("Documents");
            if (!bSite)
                Directory.Delete(Places.SiteFolder(site), true);
            Project project = Places.Connection(m_strLocal, site);

            Assert.Equal(bSite, Ui.Run(() => ConnectorManager.Login((int)SOLRIFENTypeConstants.SHAREPOINT, project)));
            using (Dialogs dialogs = new Dialogs(form =>
            {
                // Message boxes are answered OK and collected in Seen; the edit dialog is
                // cancelled after one test.
                if (!(form is DlgEditSharePointProject))
                    return DialogResult.OK;
                Dialogs.Click(form, "Test Connection");
                return DialogResult.Cancel;
            }))
            {
                Ui.Run(() => new DlgEditSharePointProject(project).ShowDialog());
                Assert.Contains(strMessage, dialogs.Seen);
            }
        }

        [Fact]
        public void LibrariesAndFoldersList()
        {
            Connect("Documents", "Archive");
            // A nested folder made straight on disk shows through the connector, one level per
            // GetSubFolders call.
            Directory.CreateDirectory(Path.Combine(Places.SiteFolder(m_strSite), "Documents", "Reports", "2024"));

            List<SharePointNode> root = Ui.Run(() => SharePointConnector.GetContentInRoot());
            // Only library nodes are compared, sorted by name, because the root may list other
            // entries as well.
            Assert.Equal(new[] { "Archive", "Documents" }, root.Where(n => n.IsLibrary).Select(n => n.Name).OrderBy(n => n));
            SharePointNode reports = Ui.Run(() => SharePointConnector.GetSubFolders(m_library)).Single();
            Assert.Equal("Reports", reports.Name);
            Assert.Equal("2024", Ui.Run(() => SharePointConnector.GetSubFolders(reports)).Single().Name);
        }

        [Fact]
        public void FileUploadsAndDownloadsByteForByte()
        {
            Connect("Documents");
            byte[] content = Bytes(7);
            SharePointNode doc = Upload("data.bin", content);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(Places.SiteFolder(m_strSite), "Documents", "data.bin")));

            string target = Places.NewFolder();
            // The download goes into a new empty folder and keeps the document's name.
            Assert.True(Ui.Run(() => SharePointConnector.DownloadFileFromSPtoFS(doc, target)));
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(target, "data.bin")));
        }

        [Fact]
        public void CheckInMakesANewVersionThatLists()
        {
            Connect("Documents");
            SharePointNode doc = Upload("plan.bin", Bytes(1));
            Assert.True(Ui.Run(() => SharePointConnector.CheckOut(doc)));
            Assert.True(Ui.Run(() => SharePointConnector.CheckIn(doc, "reviewed", AbstractConnector.CheckInTypes.Major)));

            // The upload lists as 1.0, and the major check-in adds 2.0, which carries the check-in
            // comment.
            List<SharePointVersionNode> versions = Versions(doc);
            Assert.Equal(new[] { "1.0", "2.0" }, versions.Select(v => v.VersionLabel));
            Assert.Equal("reviewed", versions.Last().Description);
        }

        [Fact]
        public void OldVersionDownloadsOverHttpByteForByte()
        {
            byte[] first = Bytes(2);
            SharePointNode doc = CheckedInAndChanged(first, Bytes(3));
            SharePointVersionNode old = Versions(doc).Single(v => v.VersionLabel == "1.0");
            // The download below must fetch this _vti_history/ URL. Only the bytes of the single
            // file that arrives are checked, not its name.
            Assert.StartsWith("_vti_history/", old.URL);

            string target = Places.NewFolder();
            Assert.True(Ui.Run(() => SharePointConnector.DownloadFileFromSPtoFS(old, target)));
            Assert.Equal(first, File.ReadAllBytes(Directory.GetFiles(target).Single()));
        }

        [Fact]
        public void RestoredVersionBecomesTheCurrentContent()
        {
            byte[] first = Bytes(4);
            SharePointNode doc = CheckedInAndChanged(first, Bytes(5));
            SharePointVersionNode old = Versions(doc).Single(v => v.VersionLabel == "1.0");

            // Versions are 1.0 and 2.0 (first content) and 3.0 (second). Restoring 1.0 adds 4.0
            // with the first content instead of rolling back.
            Assert.True(Ui.Run(() => SharePointConnector.RestoreVersion(old)));
            Assert.Equal(first, File.ReadAllBytes(Path.Combine(Places.SiteFolder(m_strSite), "Documents", doc.Name)));
            Assert.Equal("4.0", Versions(doc).Last().VersionLabel);
        }

        [Fact]
        public void DeletedVersionNoLongerLists()
        {
            SharePointNode doc = CheckedInAndChanged(Bytes(6), Bytes(8));
            SharePointVersionNode second = Versions(doc).Single(v => v.VersionLabel == "2.0");

            // Deleting 2.0 leaves the other labels unchanged, with no renumbering.
            Assert.True(Ui.Run(() => SharePointConnector.DeleteVersion(second)));
            Assert.Equal(new[] { "1.0", "3.0" }, Versions(doc).Select(v => v.VersionLabel));
        }

        [Fact]
        public void DeletedFileShowsInTheRecycleBinAndRestores()
        {
            Connect("Documents");
            byte[] content = Bytes(9);
            SharePointNode doc = Upload("old.bin", content);
            string disk = Path.Combine(Places.SiteFolder(m_strSite), "Documents", "old.bin");
            Assert.True(Ui.Run(() => SharePointConnector.DeleteObject(doc)));
            Assert.False(File.Exists(disk));

            // The recycle bin node is built by hand from the site's path, as the tree lists it.
            SharePointNode recycleBin = new SharePointNode(new Uri(m_strSite).AbsolutePath + "/_layouts/15/RecycleBin.aspx", m_strSite, "Recycle Bin") { IsRecycleBin = true, ParentSite = m_strSite };
            // Leaves flattens the nested entries; Single requires exactly one deleted item.
            SharePointRecycleBinItem entry = Leaves(Ui.Run(() => SharePointConnector.GetSubFolders(recycleBin))).Single();
            Assert.Equal("old.bin", entry.Name);
            Assert.True(entry.IsDocument);

            // RestoreRecBinItem is an instance method, unlike the static calls above.
            Assert.True(Ui.Run(() => new SharePointConnector().RestoreRecBinItem(entry.RecBinItem)));
            Assert.Equal(content, File.ReadAllBytes(disk));
        }

        /// <summary>Opens a connection to a new site as MainFrame.OpenProject does; the first library is m_library.</summary>
        private void Connect(params string[] libraries)
        {
            m_strSite = Places.NewSite(libraries);
            Project project = Places.Connection(m_strLocal, m_strSite);
            // The project is made current before Login and stays current for the connector calls
            // that follow.
            ProjectManager.CurrentProject = project;
            Assert.True(Ui.Run(() => ConnectorManager.Login((int)SOLRIFENTypeConstants.SHAREPOINT, project)));
            // libraries must hold at least one name; the first one becomes m_library.
            m_library = Ui.Run(() => SharePointConnector.GetContentInRoot()).Single(n => n.Name == libraries[0]);
        }

        /// <summary>Uploads a local file into m_library as a new document (or a new version of one) and returns it as listed.</summary>
        private SharePointNode Upload(string name, byte[] content)
        {
            string path = Path.Combine(m_strLocal, name);
            File.WriteAllBytes(path, content);
            string strErr = null;
            // Only an INFO result counts as success here; strErr is not checked.
            Assert.Equal(LogListEntry.Result.INFO, Ui.Run(() => SharePointConnector.UploadFileToSP(m_library, path, true, out strErr, AbstractConnector.CheckInTypes.Minor, "", false)));
            return Ui.Run(() => SharePointConnector.GetDocuments(m_library, false)).Single(n => n.Name == name);
        }

        /// <summary>A document checked in once (1.0 and 2.0 hold the first content), then uploaded again (3.0 holds the second).</summary>
        private SharePointNode CheckedInAndChanged(byte[] first, byte[] second)
        {
            Connect("Documents");
            SharePointNode doc = Upload("report.bin", first);
            Assert.True(Ui.Run(() => SharePointConnector.CheckOut(doc)));
            Assert.True(Ui.Run(() => SharePointConnector.CheckIn(doc, "", AbstractConnector.CheckInTypes.Major)));
            return Upload("report.bin", second);
        }

        private static List<SharePointVersionNode> Versions(SharePointNode doc)
        {
            // GetVersions takes the node by ref. Any node it hands back replaces only this
            // method's copy, not the caller's variable.
            return Ui.Run(() => SharePointConnector.GetVersions(ref doc, true));
        }

        private static IEnumerable<SharePointRecycleBinItem> Leaves(IEnumerable<SharePointNode> entries)
        {
            // Cast throws on enumeration if any entry is not a recycle-bin item. An entry with
            // children is not yielded itself; only the leaves beneath it are.
            foreach (SharePointRecycleBinItem entry in entries.Cast<SharePointRecycleBinItem>())
            {
                if (entry.Children.Count == 0)
                    yield return entry;
                foreach (SharePointRecycleBinItem leaf in Leaves(entry.Children.Values))
                    yield return leaf;
            }
        }

        /// <summary>Random content; each seed gives other bytes.</summary>
        private static byte[] Bytes(int seed)
        {
            // Random with a fixed seed gives the same 3000 bytes on each call within one runtime.
            byte[] bytes = new byte[3000];
            new Random(seed).NextBytes(bytes);
            return bytes;
        }
    }
}
