/*
 * Exercises the SharePoint pane on the right and the local pane on the left through the same
 * menus, buttons and drop handlers a user triggers, then checks the results on disk and in the
 * site's side store. Open refreshes a tree and selects a node, returning the list beside it.
 * RightClick raises the mouse events on list rows and returns the context menu that opened. Copy,
 * Paste and Drop chain these steps into uploads and downloads. Each test's Dialogs answerer
 * handles the forms that open meanwhile. Dispose removes registry values set by the tests and
 * reopens the previous connection if a test switched to another.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.DataBase;
using Migrator.Dialogs;
using Migrator.Views;
using Xunit;

namespace Migrator.Tests
{
    /// <summary>
    /// The SharePoint pane of the program as started for the tests: browsing, opening, folders,
    /// upload, download and move, run from the panes' menus and drop handlers. Each test works in
    /// folders of its own in the Documents library of the tests' site and in the local folder.
    /// </summary>
    public class SharePointPaneTests : IDisposable
    {
        private readonly MainFrame m_frame = App.FrameWithEmptyLog();
        /// <summary>
        /// Eight hex digits appended to every folder name this instance makes, so tests sharing
        /// Documents and the local folder never meet.
        /// </summary>
        private readonly string m_strId = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Read when the instance is built, before any test can switch connection, so Dispose knows
        /// what to restore.
        /// </summary>
        private readonly string m_strPrevious = Ui.Run(() => App.Frame.CurrentProject.Title);
        private static readonly string s_strDocs = Path.Combine(Places.SiteFolder(App.SiteUrl), "Documents");

        public void Dispose()
        {
            // The values these tests set are deleted, not reset. A missing key gives null and ?.
            // skips it, and the false argument keeps a missing value from throwing.
            using (Microsoft.Win32.RegistryKey settings = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\CalviTo", true))
                foreach (string name in new[] { "UploadMergeMode", "EnableMetadataOnUpload", "DownloadAllVersions" })
                    settings?.DeleteValue(name, false);
            // The cut tests switch to the online connection; restoring keeps later tests on the
            // one that was open before.
            if (Ui.Run(() => m_frame.CurrentProject.Title) != m_strPrevious)
                OpenConnection(m_strPrevious);
        }

        [Fact]
        public void BrowsingGoesIntoAFolderBackAndRefreshes()
        {
            string folder = SpFolder("B", "a.txt", "b.txt", "Sub/c.txt");
            MigratorListView list = OpenSp("Documents");
            Ui.Run(() =>
            {
                // Double-clicking the selected folder row opens it, updating both the list and the
                // location box.
                Select(list, Path.GetFileName(folder));
                list.Source_DoubleClick(list, EventArgs.Empty);
                Assert.Equal(new[] { "Sub", "a.txt", "b.txt" }, Names(list));
                Assert.Equal(App.SiteUrl + "/Documents/" + Path.GetFileName(folder), m_frame.Controls.Find("m_txtLocationRight", true).Single().Text);

                // A file added on disk after the listing appears only after Refresh.
                File.WriteAllText(Path.Combine(folder, "d.txt"), "new");
                Menus.Click(RightClick(list), "Refresh");
                Assert.Contains("d.txt", Names(list));

                ((Button)m_frame.Controls.Find("m_btnBackRight", true).Single()).PerformClick();
                // After Back, the library's list shows the folder again but not the file inside
                // it.
                Assert.Contains(Path.GetFileName(folder), Names(list));
                Assert.DoesNotContain("d.txt", Names(list));
            });
        }

        [Fact]
        public void OpenDownloadsTheDocumentIntoTheTemporaryFolder()
        {
            string folder = SpFolder("O", "report.txt");
            MigratorListView list = OpenSp("Documents", Path.GetFileName(folder));
            // Copies from earlier runs may exist, so only a copy created after this moment (less
            // two seconds of slack) with the expected content counts.
            DateTime start = DateTime.Now.AddSeconds(-2);
            Ui.Run(() => Menus.Click(RightClick(list, "report.txt"), "Open"));

            // All subfolders are searched, since the copy may sit below the temporary folder's top
            // level.
            string[] copies = Directory.GetFiles(FSHelper.GetTempDirectory("FilesToOpen"), "report.txt", SearchOption.AllDirectories);
            Assert.Contains(copies, c => File.GetCreationTime(c) >= start && File.ReadAllText(c) == "content of report.txt");
        }

        [Fact]
        public void ViewInBrowserHandsTheFolderUrlToTheSystem()
        {
            string folder = SpFolder("V");
            string url = App.SiteUrl + "/Documents/" + Path.GetFileName(folder);
            // Mono looks up a name given to Process.Start in the folders of PATH: a program at the
            // URL's path there stands in for the browser and notes what it was started with.
            string bin = Places.NewFolder(), seen = Path.Combine(bin, "seen");
            // The doubled slash after the scheme is collapsed, so the URL becomes nested folders
            // under bin. Started through PATH as bin + "/" + url, the name resolves to this same
            // file.
            string browser = Path.Combine(bin, url.Replace("//", "/"));
            Directory.CreateDirectory(Path.GetDirectoryName(browser));
            // The script writes $0, the path it was started as, into seen.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$0\" > '" + seen + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + browser + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                MigratorListView list = OpenSp("Documents");
                Ui.Run(() => Menus.Click(RightClick(list, Path.GetFileName(folder)), "View in Browser"));
                // The browser start runs apart from this thread, so the loop waits up to 50 times
                // 100 ms for seen to hold text.
                for (int i = 0; i < 50 && (!File.Exists(seen) || new FileInfo(seen).Length == 0); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.Equal(bin + "/" + url, File.ReadAllText(seen).Trim());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NewFolderIsMadeInTheShownFolder(bool bTree)
        {
            string folder = SpFolder("N", "a.txt");
            string name = "New " + m_strId;
            MigratorListView list = OpenSp("Documents", Path.GetFileName(folder));
            // The shown folder's node is expanded before the command, so its child list can be
            // checked for the new folder afterwards.
            TreeNode node = Ui.Run(() => m_frame.RightTreeView.SelectedNode);
            Ui.Run(() => node.Expand());
            // The folder is named by typing into m_txtFolderName and pressing Save. bTree picks
            // the tree node's menu; otherwise the list's menu for empty space is used, since
            // RightClick gets no names.
            using (new Dialogs(form => { Dialogs.Type(form, "m_txtFolderName", name); Dialogs.Click(form, "Save"); return DialogResult.None; }))
                Ui.Run(() => Menus.Click(bTree ? Menus.OfSelectedNode(m_frame.RightTreeView) : RightClick(list), "New Folder"));

            // The new folder must appear on disk, as the only child in the tree under the shown
            // folder, and in the list beside it.
            Assert.True(Directory.Exists(Path.Combine(folder, name)));
            Ui.Run(() => Assert.Equal(new[] { name }, node.Nodes.Cast<TreeNode>().Select(n => n.Text)));
            Ui.Run(() => Assert.Equal(new[] { name, "a.txt" }, Names(list)));
        }

        [Fact]
        public void NewFolderWithoutANameIsRefused()
        {
            string folder = SpFolder("E");
            MigratorListView list = OpenSp("Documents", Path.GetFileName(folder));
            using (Dialogs dialogs = new Dialogs(form =>
            {
                if (!(form is DlgNewSPDirectory))
                    return DialogResult.OK;
                // A single space counts as no name. The refusal message is answered OK, and Cancel
                // then closes the dialog.
                Dialogs.Type(form, "m_txtFolderName", " ");
                Dialogs.Click(form, "Save");
                return DialogResult.Cancel;
            }))
            {
                Ui.Run(() => Menus.Click(RightClick(list), "New Folder"));
                Assert.Contains("Please enter a folder name", dialogs.Seen);
            }
            // Nothing may have been created in the empty folder.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }

        [Theory]
        [InlineData(true, "Inner", "Renamed")]
        [InlineData(false, "old.txt", "new.txt")]
        public void RenameGivesTheItemItsNewName(bool bTree, string strOld, string strNew)
        {
            string folder = SpFolder("R", "old.txt", "Inner/x.txt");
            // In the tree case the folder Inner is opened so its node is selected; in the list
            // case the file's parent folder is shown.
            MigratorListView list = OpenSp(bTree ? new[] { "Documents", Path.GetFileName(folder), strOld } : new[] { "Documents", Path.GetFileName(folder) });
            // Rename uses the same name dialog, with the new name typed into it.
            using (new Dialogs(form => { Dialogs.Type(form, "m_txtFolderName", strNew); Dialogs.Click(form, "Save"); return DialogResult.None; }))
                Ui.Run(() => Menus.Click(bTree ? Menus.OfSelectedNode(m_frame.RightTreeView) : RightClick(list, strOld), "Rename"));

            // One of the two holds per case: the file exists under its new name, or the renamed
            // folder still holds its x.txt.
            Assert.True(File.Exists(Path.Combine(folder, strNew)) || File.Exists(Path.Combine(folder, strNew, "x.txt")));
            Assert.False(File.Exists(Path.Combine(folder, strOld)) || Directory.Exists(Path.Combine(folder, strOld)));
        }

        [Theory]
        [InlineData(true, DialogResult.Yes)]
        [InlineData(false, DialogResult.Yes)]
        [InlineData(false, DialogResult.No)]
        public void DeleteRecyclesTheItemOnlyAfterConfirmation(bool bTree, DialogResult answer)
        {
            string folder = SpFolder("X", "old.txt", "Inner/x.txt");
            string item = bTree ? "Inner" : "old.txt";
            MigratorListView list = OpenSp(bTree ? new[] { "Documents", Path.GetFileName(folder), item } : new[] { "Documents", Path.GetFileName(folder) });
            // The given answer goes to the confirmation: Yes deletes, No keeps.
            using (new Dialogs(answer))
                Ui.Run(() => Menus.Click(bTree ? Menus.OfSelectedNode(m_frame.RightTreeView) : RightClick(list, item), "Delete"));

            bool bDeleted = answer == DialogResult.Yes;
            Assert.Equal(bDeleted, !File.Exists(Path.Combine(folder, item)) && !Directory.Exists(Path.Combine(folder, item)));
            // A deleted item is recorded in the site's recycle store with its title and a DirName
            // ending in the test folder. Nothing may be recorded there when the answer is No.
            Assert.Equal(bDeleted, SideStore.Read().Element("Recycle").Elements().Any(r => (string)r.Element("Title") == item && ((string)r.Element("DirName")).EndsWith(Path.GetFileName(folder))));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UploadTakesFilesAndFoldersWithTheirDates(bool bDrop)
        {
            string local = LocalFolder("U", "a.txt", "Sub/b.txt");
            // A fixed time in UTC, so a match proves the modified date was carried over and not
            // set by the copy.
            DateTime modified = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(Path.Combine(local, "a.txt"), modified);
            string target = SpFolder("T");
            MigratorListView left = OpenFs(Path.GetFileName(local));
            OpenSp("Documents", Path.GetFileName(target));
            using (new Dialogs(form => DialogResult.None))
                Ui.Run(() =>
                {
                    if (bDrop)
                    {
                        TreeView tree = m_frame.RightTreeView;
                        // Drops the two selected left rows on the target node, two pixels inside
                        // its bounds so that the point hits the node.
                        Drop(tree, "ListViewItemDataLeft", Select(left, "a.txt", "Sub"), tree.SelectedNode.Bounds.Location + new Size(2, 2));
                    }
                    else
                        { Copy(left, "a.txt", "Sub"); Paste(m_frame.RightTreeView); }
                });

            // Files and folders arrive with the text MakeFolder wrote, subfolder included.
            Assert.Equal("content of a.txt", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal(modified, File.GetLastWriteTimeUtc(Path.Combine(target, "a.txt")));
            Assert.Equal("content of Sub/b.txt", File.ReadAllText(Path.Combine(target, "Sub", "b.txt")));
        }

        [Theory]
        [InlineData("never", true, false)]
        [InlineData("always", false, true)]
        [InlineData("onlynewer", false, false)]
        [InlineData("onlynewer", true, true)]
        public void UploadOverAnExistingDocumentFollowsTheMergeMode(string strMode, bool bNewer, bool bReplaced)
        {
            string target = SpFolder("M", "doc.txt");
            string local = LocalFolder("M", "doc.txt");
            // Newer means one hour ahead of now, older ten days back. The site copy is written
            // after this, so its time is about now.
            File.SetLastWriteTime(Path.Combine(local, "doc.txt"), bNewer ? DateTime.Now.AddHours(1) : DateTime.Now.AddDays(-10));
            File.WriteAllText(Path.Combine(target, "doc.txt"), "already there");
            RegistryManager.SetValueString("UploadMergeMode", strMode);
            // With never, the site copy stays even when the local file is newer; always replaces
            // even an older one; onlynewer replaces only when the local file is newer.
            Upload(local, target, "doc.txt");

            Assert.Equal(bReplaced ? "content of doc.txt" : "already there", File.ReadAllText(Path.Combine(target, "doc.txt")));
        }

        [Fact]
        public void UploadReplacesCharactersSharePointRefusesInNames()
        {
            string local = LocalFolder("C", "a#b%c.txt");
            string target = SpFolder("C");
            Upload(local, target, "a#b%c.txt");

            // Both # and % become underscores: a#b%c.txt arrives as a_b_c.txt, and it is the only
            // file there.
            Assert.Equal(new[] { "a_b_c.txt" }, Directory.GetFiles(target).Select(Path.GetFileName));
        }

        [Fact]
        public void UploadOfATooLongPathIsRefusedWithTheFindings()
        {
            // Two 120-character folder names plus the file push the URL past 260 characters once
            // the site and library path are added.
            string deep = new string('L', 120) + "/" + new string('M', 120) + "/deep.txt";
            string local = LocalFolder("P", deep);
            string target = SpFolder("P");
            // Every message, the findings included, is answered No, which stops the upload. The
            // progress window gets no answer.
            using (Dialogs dialogs = new Dialogs(form => form is ProgressWindow ? DialogResult.None : DialogResult.No))
            {
                Upload(local, target, new string('L', 120));
                Assert.Contains(dialogs.Seen, s => s.StartsWith("1 file(s) would get a URL path longer than 260 characters in SharePoint:") && s.Contains("/deep.txt"));
            }
            // The target stays empty: not even the folders were made.
            Assert.Empty(Directory.GetFileSystemEntries(target));
        }

        [Fact]
        public void FilesPastedOnTheSiteAreRefused()
        {
            string local = LocalFolder("S", "loose.txt");
            MigratorListView left = OpenFs(Path.GetFileName(local));
            // With no path, the site's root node is selected, which is a site and not a library.
            OpenSp();
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                Ui.Run(() => { Copy(left, "loose.txt"); Paste(m_frame.RightTreeView); });
                Assert.Contains(dialogs.Seen, s => s.StartsWith("The selected destination node '") && s.Contains("' is a SharePoint Site.\n\nPlease navigate to a Document Library"));
            }
            // Searched across the whole site folder, so the file cannot have landed anywhere in
            // it.
            Assert.Empty(Directory.GetFiles(Places.SiteFolder(App.SiteUrl), "loose.txt", SearchOption.AllDirectories));
        }

        [Fact]
        public void MetadataEnteredBeforeTheUploadIsSetOnTheDocuments()
        {
            string library = "Lib" + m_strId;
            Directory.CreateDirectory(Path.Combine(Places.SiteFolder(App.SiteUrl), library));
            XElement web = SideStore.Read();
            // A new library with versioning and one Text field whose name Dept differs from its
            // title Department. The form is searched by the title, and the store is checked by the
            // name.
            XElement list = SideStore.Json("{'Folder':'" + library + "','Id':'" + Guid.NewGuid() + "','Title':'" + library + "','Versioning':true,'Fields':[{'Name':'Dept','Title':'Department','Type':'Text'}]}");
            // Renamed to item, the element name that members of the Lists array have, so the store
            // reads it as one more list.
            list.Name = "item";
            web.Element("Lists").Add(list);
            SideStore.Write(web);
            string local = LocalFolder("A", "a.txt");
            // With metadata on upload enabled, the paste brings up the bulk update form answered
            // below.
            RegistryManager.SetValueBool("EnableMetadataOnUpload", true);

            MigratorListView left = OpenFs(Path.GetFileName(local));
            OpenSp(library);
            using (new Dialogs(form =>
            {
                if (!(form is DlgBulkUpdateAttributes))
                    return DialogResult.None;
                // The column combo picks Department and m_Field_02 takes the value. Add to the
                // List records the pair, and Continue goes on with the upload.
                ComboBox fields = (ComboBox)form.Controls.Find("m_cmbColumns_01", true).Single();
                fields.SelectedItem = fields.Items.Cast<object>().Single(i => fields.GetItemText(i).StartsWith("Department"));
                Dialogs.Type(form, "m_Field_02", "Sales");
                Dialogs.Click(form, "Add to the List");
                Dialogs.Click(form, "Continue");
                return DialogResult.None;
            }))
                Ui.Run(() => { Copy(left, "a.txt"); Paste(m_frame.RightTreeView); });

            XElement item = SideStore.Read().Element("Lists").Elements().Single(l => (string)l.Element("Folder") == library).Element("Items").Elements().Single(i => (string)i.Element("Path") == "a.txt");
            // The value is stored under the field's name Dept, not its title.
            Assert.Equal("Sales", (string)item.Element("Values").Element("Dept"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DownloadWritesDocumentsAndFoldersToTheLocalFolder(bool bDrop)
        {
            string source = SpFolder("D", "a.txt", "Sub/b.txt");
            string local = LocalFolder("D");
            MigratorListView left = OpenFs(Path.GetFileName(local));
            MigratorListView right = OpenSp("Documents", Path.GetFileName(source));
            using (new Dialogs(form => DialogResult.None))
                Ui.Run(() =>
                {
                    // bDrop drops the right list's selected rows on the left list at a point
                    // inside it.
                    if (bDrop)
                        Drop(left, "ListViewItemDataRight", Select(right, "a.txt", "Sub"), new Point(5, 5));
                    else
                    {
                        // Copy Folder takes the whole shown folder, so it arrives as a subfolder
                        // of the local one; local is moved into it for the checks.
                        Menus.Click(Menus.OfSelectedNode(m_frame.RightTreeView), "Copy Folder");
                        Paste(m_frame.LeftTreeView);
                        local = Path.Combine(local, Path.GetFileName(source));
                    }
                });

            Assert.Equal("content of a.txt", File.ReadAllText(Path.Combine(local, "a.txt")));
            Assert.Equal("content of Sub/b.txt", File.ReadAllText(Path.Combine(local, "Sub", "b.txt")));
        }

        [Fact]
        public void DownloadWithAllVersionsWritesEveryVersion()
        {
            string source = SpFolder("H", "plan.txt");
            MigratorListView right = OpenSp("Documents", Path.GetFileName(source));
            string newer = Path.Combine(LocalFolder("H2", "plan.txt"), "plan.txt");
            File.WriteAllText(newer, "second");
            // A second upload of plan.txt over the first, checked in as a major version, gives the
            // document versions 1.0 and 2.0.
            Ui.Run(() => SharePointConnector.UploadFileToSP(((SPFolderNode)right.ParentNode).DirInfo, newer, true, out string strErr, AbstractConnector.CheckInTypes.Major, "", false));
            RegistryManager.SetValueBool("DownloadAllVersions", true);
            string local = LocalFolder("H");
            MigratorListView left = OpenFs(Path.GetFileName(local));
            // Opened again so the list reflects the document after the second upload.
            right = OpenSp("Documents", Path.GetFileName(source));
            using (new Dialogs(form => DialogResult.None))
                Ui.Run(() => Drop(left, "ListViewItemDataRight", Select(right, "plan.txt"), new Point(5, 5)));

            // With all versions on, each version is written with its label before the extension:
            // plan_v1.0.txt holds the first content, plan_v2.0.txt the second.
            Assert.Equal("content of plan.txt", File.ReadAllText(Path.Combine(local, "plan_v1.0.txt")));
            Assert.Equal("second", File.ReadAllText(Path.Combine(local, "plan_v2.0.txt")));
        }

        [Fact]
        public void CutAndMoveIsNotOfferedOnPremises()
        {
            string source = SpFolder("K", "doc.txt");
            MigratorListView list = OpenSp("Documents", Path.GetFileName(source));
            // The menu text has two spaces. With the default connection the item is present but
            // disabled.
            Ui.Run(() => Assert.False(Menus.Find(RightClick(list, "doc.txt").Items, "Cut  Move").Enabled));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("Overwrite target file")]
        [InlineData("Skip this file")]
        public void CutAndPasteMovesADocumentWithinTheSite(string strConflict)
        {
            string source = SpFolder("F", "doc.txt");
            string target = SpFolder("G");
            // null means no conflict. Otherwise a file already sits at the target, and the
            // conflict form gets the given button.
            if (strConflict != null)
                File.WriteAllText(Path.Combine(target, "doc.txt"), "already there");
            // Switches to the stored online connection, where Cut  Move is enabled.
            OpenConnection(OnlineConnection());
            MigratorListView list = OpenSp("Documents", Path.GetFileName(source));
            using (new Dialogs(form =>
            {
                if (form is DlgFileConflict)
                    Dialogs.Click(form, strConflict);
                return DialogResult.None;
            }))
                Ui.Run(() =>
                {
                    Menus.Click(RightClick(list, "doc.txt"), "Cut  Move");
                    OpenSp("Documents", Path.GetFileName(target));
                    Menus.Click(Menus.OfSelectedNode(m_frame.RightTreeView), "Paste");
                });

            // Only Skip keeps the source. Without a conflict, or with Overwrite, the document
            // moves and its content replaces what was there.
            bool bMoved = strConflict != "Skip this file";
            Assert.Equal(bMoved, !File.Exists(Path.Combine(source, "doc.txt")));
            Assert.Equal(bMoved ? "content of doc.txt" : "already there", File.ReadAllText(Path.Combine(target, "doc.txt")));
        }

        [Fact]
        public void CutFolderMovesIntoAFolderWhoseNameBeginsWithItsName()
        {
            string source = SpFolder("H", "doc.txt");
            // The target's name is the source's name plus B, so it begins with it. The folder must
            // still end up inside the target, together with its file.
            string target = MakeFolder(source + "B", new string[0]);
            OpenConnection(OnlineConnection());
            MigratorListView list = OpenSp("Documents");
            using (new Dialogs(form => DialogResult.None))
                Ui.Run(() =>
                {
                    Menus.Click(RightClick(list, Path.GetFileName(source)), "Cut  Move");
                    OpenSp("Documents", Path.GetFileName(target));
                    Menus.Click(Menus.OfSelectedNode(m_frame.RightTreeView), "Paste");
                });
            Assert.True(File.Exists(Path.Combine(target, Path.GetFileName(source), "doc.txt")));
        }

        /// <summary>A folder of this test in the Documents library with the given files; returns its path on disk.</summary>
        private string SpFolder(string strPrefix, params string[] files)
        {
            // Named by the prefix plus this instance's id under Documents; prefix "B", for
            // example, gives "B" followed by the eight id digits.
            return MakeFolder(Path.Combine(s_strDocs, strPrefix + m_strId), files);
        }

        /// <summary>A folder of this test in the local folder of the connection with the given files.</summary>
        private string LocalFolder(string strPrefix, params string[] files)
        {
            return MakeFolder(Path.Combine(App.LocalFolder, strPrefix + m_strId), files);
        }

        private static string MakeFolder(string folder, string[] files)
        {
            Directory.CreateDirectory(folder);
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                // Each file holds "content of " plus its relative path, as in "content of
                // Sub/b.txt", which the tests compare with. Folders in the path are created first.
                File.WriteAllText(Path.Combine(folder, file), "content of " + file);
            }
            return folder;
        }

        /// <summary>Copies the named items of a local folder and pastes them on a folder of the site, through the menus.</summary>
        private void Upload(string local, string target, params string[] names)
        {
            // The local folder is found by its name alone, since it sits directly below the left
            // tree's root.
            MigratorListView left = OpenFs(Path.GetFileName(local));
            OpenSp("Documents", Path.GetFileName(target));
            using (new Dialogs(form => DialogResult.None))
                Ui.Run(() => { Copy(left, names); Paste(m_frame.RightTreeView); });
        }

        private MigratorListView OpenSp(params string[] path)
        {
            return Open((MigratorTreeView)m_frame.RightTreeView, m_frame.RightListView, path);
        }

        private MigratorListView OpenFs(params string[] path)
        {
            return Open((MigratorTreeView)m_frame.LeftTreeView, m_frame.LeftListView, path);
        }

        /// <summary>Refreshes the tree's root and selects the node at the path below it, as a click does; returns the list beside the tree.</summary>
        private static MigratorListView Open(MigratorTreeView tree, MigratorListView list, string[] path)
        {
            return Ui.Run(() =>
            {
                TreeNode node = tree.Nodes[0];
                // Reloads the root so that folders the test just made on disk appear.
                tree.RefreshNode(node);
                foreach (string name in path)
                {
                    node.Expand();
                    node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
                }
                // Clearing the selection first makes it change even when the node was already
                // selected, so the list beside the tree follows the node.
                tree.SelectedNode = null;
                tree.SelectedNode = node;
                return list;
            });
        }

        private static string[] Names(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>Selects the named rows only; returns them as a drag carries them.</summary>
        private static ListViewItem[] Select(ListView list, params string[] names)
        {
            // Rows not named are unselected, so earlier selections do not carry into the drag or
            // menu.
            foreach (ListViewItem item in list.Items)
                item.Selected = names.Contains(item.Text);
            return list.SelectedItems.Cast<ListViewItem>().ToArray();
        }

        /// <summary>Selects the named rows and right-clicks the first (empty space without names); returns the menu shown, closed again.</summary>
        private static ContextMenuStrip RightClick(MigratorListView list, params string[] names)
        {
            ListViewItem first = Select(list, names).FirstOrDefault();
            // Aims five pixels inside the first named row, or ten pixels from the bottom-right
            // corner for empty space when no name is given.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, first == null ? list.Width - 10 : first.Bounds.X + 5, first == null ? list.Height - 10 : first.Bounds.Y + 5, 0);
            // The protected mouse handlers of Control are invoked through reflection in the order
            // a real click raises them, so the list's own handlers choose and show its menu.
            foreach (string strEvent in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(strEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { e });
            // Exactly one of the pane and empty-space menus must be visible after the click;
            // Single fails otherwise.
            ContextMenuStrip menu = new[] { list.ContextMenu_SP_List, list.ContextMenu_FS_List, MenuFarm.GetCtxMenu_LL_ListAir(), MenuFarm.GetCtxMenu_FS_ListAir() }
                .Single(m => m != null && m.Visible);
            // Closed at once but returned, so Menus can still click one of its items.
            menu.Close();
            return menu;
        }

        private static void Copy(MigratorListView list, params string[] names)
        {
            Menus.Click(RightClick(list, names), "Copy");
        }

        private static void Paste(TreeView tree)
        {
            Menus.Click(Menus.OfSelectedNode(tree), "Paste");
        }

        /// <summary>Raises enter, over and drop on the control at the point, with the data a drag from a pane carries.</summary>
        private static void Drop(Control target, string strFormat, object data, Point at)
        {
            Point screen = target.PointToScreen(at);
            // Copy is both allowed and requested. The format name tells the target which pane the
            // rows come from.
            DragEventArgs e = new DragEventArgs(new DataObject(strFormat, data), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            // Enter and over are raised before drop, in the order of a real drag.
            foreach (string strEvent in new[] { "OnDragEnter", "OnDragOver", "OnDragDrop" })
                typeof(Control).GetMethod(strEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
        }

        /// <summary>
        /// Title of the online connection, stored once and then reused by every test.
        /// </summary>
        private static string s_strOnline;

        /// <summary>A stored connection to the tests' local folder and site made as "SharePoint Online"; returns its title.</summary>
        private static string OnlineConnection()
        {
            if (s_strOnline == null)
            {
                // Same local folder and site as the default connection; only the online flag and
                // the user differ.
                Project project = Places.Connection(App.LocalFolder, App.SiteUrl);
                project.IsSPOnline = true;
                project.User = "tester@example.com";
                // Store must succeed, otherwise the connection list has nothing to open.
                Assert.True(project.Store());
                s_strOnline = project.Title;
            }
            return s_strOnline;
        }

        /// <summary>Opens the stored connection of this title from the connection list.</summary>
        private void OpenConnection(string strTitle)
        {
            // The connection list's second column holds the title; Single fails if no row or
            // several rows match.
            using (new Dialogs(form =>
            {
                ((ListView)form.Controls.Find("m_listViewProjects", true).Single()).Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == strTitle).Selected = true;
                Dialogs.Click(form, "Open");
                return DialogResult.None;
            }))
                Ui.Run(() => Menus.Click(m_frame.MainMenuStrip, "Open a Connection..."));
            // After Open, the frame's current project must carry the title.
            Assert.Equal(strTitle, Ui.Run(() => m_frame.CurrentProject.Title));
        }
    }
}
