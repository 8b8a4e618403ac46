/*
 * Drives the program's SharePoint pane through its context menus, the way a user would, and then
 * checks the result on disk and in the site's side store. Each test makes its library folder with
 * NewLibrary or NewList before calling Open, because Open refreshes the tree and finds nodes by
 * their text. Menu items are clicked through RightClick, which raises the list's protected mouse
 * handlers by reflection. A Dialogs instance must exist before the Ui.Run step that opens a modal
 * window, since that step blocks until the window closes. Assertions then read the library folder
 * and the records that SideStore.Read returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.TermStoreBrowser;
using Migrator.Views;
using Xunit;

namespace Migrator.Tests
{
    /// <summary>
    /// Check-out and check-in, versions, the recycle bin and the bulk operations, run from the
    /// SharePoint pane's context menus of the program as started for the tests. Each test works in
    /// a document library of its own on the tests' site; what a site admin sets up (library
    /// settings, fields, term stores) goes into the site's side store.
    /// </summary>
    public class VersionsAndBulkTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty log; the
        /// first access to App.Frame starts the program for the whole run.
        /// </summary>
        private readonly MainFrame m_frame = App.FrameWithEmptyLog();
        /// <summary>
        /// "L" and eight hex digits give each test a library of its own, so item records,
        /// recycle-bin entries and versions are never shared between tests.
        /// </summary>
        private readonly string m_strLib = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// The library's folder on disk; tests write into it and read from it directly, without
        /// going through the program.
        /// </summary>
        private string LibFolder => Path.Combine(Places.SiteFolder(App.SiteUrl), m_strLib);

        [Fact]
        public void CheckOutMarksTheFileAndDiscardBringsBackItsContent()
        {
            // Null settings add no side-store record; only the folder and its file are made.
            NewLibrary(null, "plan.txt");
            MigratorListView list = Open(m_strLib);
            Ui.Run(() => Click(list, "Check Out", "plan.txt"));
            Assert.True(Ui.Run(() => Doc(list, "plan.txt").IsReserved));

            // Changes the file behind the program's back. Discarding the check-out must restore
            // "content of plan.txt", the text that NewList wrote.
            File.WriteAllText(Path.Combine(LibFolder, "plan.txt"), "edited while checked out");
            // Discarding the check-out must bring back the text NewList wrote, not the edit made
            // while the file was checked out.
            Ui.Run(() => Click(list, "Discard Check Out", "plan.txt"));
            Assert.False(Ui.Run(() => Doc(list, "plan.txt").IsReserved));
            Assert.Equal("content of plan.txt", File.ReadAllText(Path.Combine(LibFolder, "plan.txt")));
        }

        /// <summary>
        /// The file starts at 0.1. Minor gives 0.2 with one history entry and Major gives 1.0 with
        /// one. Overwrite keeps 0.1 and adds no history.
        /// </summary>
        [Theory]
        [InlineData("m_rbtnMinor", "0.2", 1)]
        [InlineData("m_rbtnMajor", "1.0", 1)]
        [InlineData("m_rbtnOverwrite", "0.1", 0)]
        public void CheckInTakesTheChosenVersionAndComment(string strOption, string strLabel, int nHistory)
        {
            // The settings text is spliced into the library's JSON record, so the library keeps
            // minor versions.
            NewLibrary("'Minor':true", "plan.txt");
            MigratorListView list = Open(m_strLib);
            Ui.Run(() => Click(list, "Check Out", "plan.txt"));
            // The answer picks the radio button by control name, types the comment and presses the
            // dialog's own Check In button. It returns None so that the button, not the watcher,
            // sets the dialog's result.
            using (new Dialogs(form =>
            {
                ((RadioButton)form.Controls.Find(strOption, true).Single()).Checked = true;
                Dialogs.Type(form, "m_txtComment", "reviewed");
                Dialogs.Click(form, "Check In");
                return DialogResult.None;
            }))
                Ui.Run(() => Click(list, "Check In", "plan.txt"));

            Assert.Equal(strLabel, Ui.Run(() => Doc(list, "plan.txt").VersionLabel));
            // The side-store record shows what the check-in stored: the comment and the list of
            // earlier versions.
            XElement item = Item("plan.txt");
            Assert.Equal("reviewed", (string)item.Element("Comment"));
            Assert.Equal(nHistory, item.Element("Versions").Elements().Count());
        }

        [Fact]
        public void CheckInOfAFileCheckedOutByAnotherUserIsRefused()
        {
            // The record marks the file as checked out by user id 9999. NextId follows the one
            // item, Id 1.
            NewLibrary("'NextId':2,'Items':[{'Id':1,'Path':'locked.txt','Major':1,'CheckedOutBy':9999}]", "locked.txt");
            MigratorListView list = Open(m_strLib);
            // OK answers the error message box; Seen is read inside the using block, before
            // Dispose rethrows any failed answer.
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                Ui.Run(() => Click(list, "Check In", "locked.txt"));
                Assert.Contains(dialogs.Seen, s => s.StartsWith("Cannot check in the file due to the reason:") && s.Contains("is checked out for editing by another user"));
            }
            // The refused check-in must leave the CheckedOutBy value in the record as it was.
            Assert.Equal(9999, (int)Item("locked.txt").Element("CheckedOutBy"));
        }

        [Fact]
        public void VersionsListsEveryVersionAndOffersNoRestoreOfTheCurrentOne()
        {
            // One file plus two uploads gives three versions, 1.0, 2.0 and 3.0, with 3.0 the
            // current one.
            MigratorListView versions = VersionsOf("report.txt", "second", "third");
            Ui.Run(() =>
            {
                Assert.Equal(new[] { "1.0", "2.0", "3.0" }, versions.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                // Only the current version is selected, so the menu shows what it offers for that
                // row alone.
                ContextMenuStrip menu = RightClick(versions, i => i.SubItems[1].Text == "3.0");
                Assert.False(Menus.Find(menu.Items, "Restore").Enabled);
                Assert.False(Menus.Find(menu.Items, "Delete Version").Enabled);
            });
            // The right pane's location names the file followed by VERSIONHISTORY.
            Assert.EndsWith("\\report.txt\\VERSIONHISTORY", Ui.Run(() => m_frame.LocationRight));
        }

        /// <summary>
        /// Restoring 1.0 writes its content back as a new 4.0. Deleting 1.0 leaves "third" as the
        /// content and 2.0 and 3.0 as the only versions.
        /// </summary>
        [Theory]
        [InlineData("Restore", "content of report.txt", "1.0 2.0 3.0 4.0")]
        [InlineData("Delete Version", "third", "2.0 3.0")]
        public void RestoreOrDeleteOfTheFirstVersion(string strMenu, string strContent, string strLabels)
        {
            MigratorListView versions = VersionsOf("report.txt", "second", "third");
            // Yes answers the confirmation that both menu items ask for.
            using (new Dialogs(DialogResult.Yes))
                Ui.Run(() => Menus.Click(RightClick(versions, i => i.SubItems[1].Text == "1.0"), strMenu));

            Assert.Equal(strContent, File.ReadAllText(Path.Combine(LibFolder, "report.txt")));
            Assert.Equal(strLabels, Ui.Run(() => string.Join(" ", versions.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text))));
        }

        [Fact]
        public void ViewOpensADownloadedCopyOfTheVersion()
        {
            // The file is named after the library so that its downloaded copy, lib_v1.0.txt, is
            // unique in the temp folder that all tests share.
            string strName = m_strLib + ".txt";
            MigratorListView versions = VersionsOf(strName, "second");
            Ui.Run(() => Menus.Click(RightClick(versions, i => i.SubItems[1].Text == "1.0"), "View"));

            // The copy may sit in a sub-folder of FilesToOpen, so every level is searched; Single
            // fails when there is no copy or more than one.
            string copy = Directory.GetFiles(FSHelper.GetTempDirectory("FilesToOpen"), m_strLib + "_v1.0.txt", SearchOption.AllDirectories).Single();
            Assert.Equal("content of " + strName, File.ReadAllText(copy));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LocalFilePastedOrDroppedOnTheVersionListBecomesTheNewVersion(bool bDrop)
        {
            // The local folder is shared by all tests, so the file name is made unique with the
            // library name.
            string strLocal = m_strLib + ".txt";
            File.WriteAllText(Path.Combine(App.LocalFolder, strLocal), "edited locally");
            MigratorListView versions = VersionsOf("report.txt", "second");
            Ui.Run(() =>
            {
                FileSystemTreeView tree = (FileSystemTreeView)m_frame.LeftTreeView;
                // Loads the left tree's root into the left list, so the new local file appears as
                // a row.
                tree.LoadDetails((DirectoryNode)tree.Nodes[0]);
                MigratorListView local = m_frame.LeftListView;
                if (bDrop)
                {
                    // The drop carries the dragged rows under the data format name that the
                    // version list reads for items dragged from the left pane.
                    ListViewItem[] dragged = { local.Items.Cast<ListViewItem>().Single(i => i.Text == strLocal) };
                    // OnDragDrop is protected, so it is raised by reflection, the way a real drop
                    // would raise it.
                    typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(versions,
                        new object[] { new DragEventArgs(new DataObject("ListViewItemDataLeft", dragged), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                }
                else
                {
                    Menus.Click(RightClick(local, i => i.Text == strLocal), "Copy");
                    // A pick that is always false selects no row, so the right-click lands on
                    // empty space, where Paste New Version is offered.
                    Menus.Click(RightClick(versions, i => false), "Paste New Version");
                }
            });

            Assert.Equal("edited locally", File.ReadAllText(Path.Combine(LibFolder, "report.txt")));
            // 1.0 and 2.0 already exist, so the pasted or dropped file becomes 3.0, the last row.
            Assert.Equal("3.0", Ui.Run(() => versions.Items.Cast<ListViewItem>().Last().SubItems[1].Text));
        }

        [Theory]
        [InlineData("Restore", true)]
        [InlineData("Delete", false)]
        public void RecycleBinItemsLeaveTheBinOnRestoreOrDelete(string strMenu, bool bBack)
        {
            NewLibrary(null, "a.txt", "b.txt");
            MigratorListView list = Open(m_strLib);
            // Yes confirms the deletion of both files, which moves them to the recycle bin.
            using (new Dialogs(DialogResult.Yes))
                Ui.Run(() => Click(list, "Delete", "a.txt", "b.txt"));
            Assert.False(File.Exists(Path.Combine(LibFolder, "a.txt")));

            // For a site URL ending in /sites/sXXXXXXXX, the last URI segment is the site's name,
            // which has no trailing slash.
            string strSite = new Uri(App.SiteUrl).Segments.Last();
            // The recycle bin is a node of the tree; its children mirror the path of each deleted
            // item, down to this test's library.
            MigratorListView bin = Open("Recycle Bin", "sites", strSite, m_strLib);
            using (new Dialogs(DialogResult.Yes))
                Ui.Run(() => Menus.Click(RightClick(bin, i => true), strMenu));

            // True only when both files are back. After Delete, a missing file is enough to make
            // it false.
            Assert.Equal(bBack, File.Exists(Path.Combine(LibFolder, "a.txt")) && File.Exists(Path.Combine(LibFolder, "b.txt")));
            // Whether restored or deleted, no recycle entry of this library may remain.
            Assert.DoesNotContain(SideStore.Read().Element("Recycle").Elements(), r => ((string)r.Element("DirName")).EndsWith("/" + m_strLib));
        }

        [Fact]
        public void BulkCheckInChecksInEveryCheckedOutFile()
        {
            NewLibrary(null, "a.txt", "b.txt");
            MigratorListView list = Open(m_strLib);
            // Both files must be checked out first, or the bulk check-in finds nothing to check
            // in.
            Ui.Run(() => Click(list, "Check Out", "a.txt"));
            Ui.Run(() => Click(list, "Check Out", "b.txt"));
            using (new Dialogs(form =>
            {
                if (!(form is DlgBulgCheckInConfirmation))
                    return form is ProgressWindow ? DialogResult.None : DialogResult.OK;
                Dialogs.Type(form, "m_txtComment", "bulk");
                Dialogs.Click(form, "Check In");
                return DialogResult.None;
            }))
                Ui.Run(() => Click(list, "Bulk check in...", "a.txt", "b.txt"));

            Assert.All(new[] { "a.txt", "b.txt" }, name =>
            {
                Assert.False(Ui.Run(() => Doc(list, name).IsReserved));
                Assert.Equal("bulk", (string)Item(name).Element("Comment"));
            });
        }

        [Fact]
        public void BulkUpdateWritesATextValueAndATermFromTheTermStore()
        {
            // The term set is made first, because the field record needs the ids it returns.
            string strTermSet = NewTermSet();
            // The returned text is split at its space into the store id and the term-set id.
            NewLibrary("'Fields':[{'Name':'Department','Type':'Text'},{'Name':'Region','Type':'TaxonomyFieldType','SspId':'" + strTermSet.Split(' ')[0] + "','TermSetId':'" + strTermSet.Split(' ')[1] + "'}]", "a.txt", "b.txt");
            MigratorListView list = Open(m_strLib);
            using (new Dialogs(form =>
            {
                // The term browser opens while the bulk dialog's answer is still running, from the
                // click on "Select a term from the Term Store". The watcher answers it separately,
                // and that click returns once the browser closes.
                if (form is TermsBrowser)
                {
                    TreeView terms = Dialogs.All(form).OfType<TreeView>().Single();
                    // The root node holds Europe; Europe is expanded, as a user would expand it,
                    // before its child Germany is selected.
                    TreeNode europe = terms.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Europe");
                    europe.Expand();
                    terms.SelectedNode = europe.Nodes.Cast<TreeNode>().Single(n => n.Text == "Germany");
                    Dialogs.Click(form, "Add to the List");
                    return DialogResult.None;
                }
                if (!(form is DlgBulkUpdateAttributes))
                    return form is ProgressWindow ? DialogResult.None : DialogResult.OK;
                // The first value is added to the list before Region is chosen and its term is
                // picked from the browser; then Update applies both.
                AddAttribute(form, "Department (Text, optional)", "Finance");
                Choose(form, "Region (TaxonomyFieldType, optional)");
                Dialogs.Click(form, "Select a term from the Term Store");
                Dialogs.Click(form, "Update");
                return DialogResult.None;
            }))
                Ui.Run(() => Click(list, "Bulk update Document Properties...", "a.txt", "b.txt"));

            Assert.All(new[] { "a.txt", "b.txt" }, name =>
            {
                XElement values = Item(name).Element("Values");
                Assert.Equal("Finance", (string)values.Element("Department"));
                // Only the start of the stored term value is fixed: the term's name followed by
                // "|".
                Assert.StartsWith("Germany|", (string)values.Element("Region"));
            });
        }

        [Fact]
        public void BulkUpdateTakesOneValueAField()
        {
            NewLibrary("'Fields':[{'Name':'Department','Type':'Text'}]", "a.txt");
            MigratorListView list = Open(m_strLib);
            using (Dialogs dialogs = new Dialogs(form =>
            {
                if (!(form is DlgBulkUpdateAttributes))
                    return form is ProgressWindow ? DialogResult.None : DialogResult.OK;
                // Adding the same field twice brings a warning box. The warning is answered with
                // OK, and returning Cancel closes the dialog without an update.
                AddAttribute(form, "Department (Text, optional)", "Finance");
                AddAttribute(form, "Department (Text, optional)", "Sales");
                return DialogResult.Cancel;
            }))
            {
                Ui.Run(() => Click(list, "Bulk update Document Properties...", "a.txt"));
                Assert.Contains("The attribute list already contains an entry for the field 'Department'.", dialogs.Seen);
            }
            // After the cancel, the record must hold no Department value.
            Assert.Null(Item("a.txt").Element("Values").Element("Department"));
        }

        [Fact]
        public void BulkUpdateFindsALookupValueInTheColumnThatTheFieldLooksUp()
        {
            Guid related = Guid.NewGuid();
            // A second library, with the fixed id 'related', holds item 7, whose CustName is
            // "Acme". NextId 8 follows that item.
            NewList(m_strLib + "Customers", related, "'Fields':[{'Name':'CustName','Title':'Customer Name','Type':'Text'}],'NextId':8," +
                "'Items':[{'Id':7,'Path':'acme.txt','Major':1,'Values':{'CustName':'Acme'}}]", "acme.txt");
            // The Customer field looks up the CustName column of that library by its id.
            NewLibrary("'Fields':[{'Name':'Customer','Type':'Lookup','LookupList':'" + related + "','LookupField':'CustName'}]", "a.txt");
            MigratorListView docs = Open(m_strLib);
            using (new Dialogs(form =>
            {
                if (!(form is DlgBulkUpdateAttributes))
                    return form is ProgressWindow ? DialogResult.None : DialogResult.OK;
                AddAttribute(form, "Customer (Lookup, optional)", "Acme");
                Dialogs.Click(form, "Update");
                // After a "not found" warning the dialog's Close alone does not end it under Mono.
                return DialogResult.OK;
            }))
                Ui.Run(() => Click(docs, "Bulk update Document Properties...", "a.txt"));

            // A lookup stores the id of the item found, so "Acme" becomes "7".
            Assert.Equal("7", (string)Item("a.txt").Element("Values").Element("Customer"));
        }

        [Fact]
        public void BulkUpdateOfContentTypesSetsTheChosenType()
        {
            NewLibrary("'ContentTypesEnabled':true,'ContentTypes':[{'Id':'0x0101','Name':'Document'},{'Id':'0x010100A1B2','Name':'Contract','Group':'Custom'}]", "a.txt", "b.txt");
            MigratorListView list = Open(m_strLib);
            using (new Dialogs(form =>
            {
                if (!(form is DlgBulkUpdateContentTypes))
                    return form is ProgressWindow ? DialogResult.None : DialogResult.OK;
                ListBox types = Dialogs.All(form).OfType<ListBox>().Single();
                // The list box's items are matched on their shown text, since the objects inside
                // are not strings.
                types.SelectedItem = types.Items.Cast<object>().Single(t => types.GetItemText(t).StartsWith("Contract"));
                Dialogs.Click(form, "Update");
                return DialogResult.None;
            }))
                Ui.Run(() => Click(list, "Bulk update Content Types...", "a.txt", "b.txt"));

            Assert.All(new[] { "a.txt", "b.txt" }, name => Assert.Equal("0x010100A1B2", (string)Item(name).Element("Values").Element("ContentTypeId")));
        }

        [Theory]
        [InlineData(false, 1, 1)]
        [InlineData(true, 2, 0)]
        public void BulkDeleteOfVersionHistoryKeepsTheChosenNumber(bool bAdvanced, int nReportHistory, int nMemoHistory)
        {
            // The answer handles both the simple and the advanced clean-up dialog. This setting is
            // written before the menu is clicked, because the test expects it to decide which one
            // opens.
            RegistryManager.SetValueInt32("AdvancedModeDeleteVersions", bAdvanced ? 1 : 0);
            // Each file ends with three versions, so each record starts with two history entries.
            MigratorListView list = WithVersions("report.txt", "memo.csv");
            using (new Dialogs(form =>
            {
                if (form is ProgressWindow)
                    return DialogResult.None;
                // Simple: keep 2 for every file, so each keeps one history entry. Advanced: only
                // the *.CSV row is ticked with 1, so memo.csv keeps none and report.txt keeps both
                // of its entries.
                if (form is DlgCleanUpHistory)
                    Dialogs.All(form).OfType<TextBox>().Single().Text = "2";
                else if (form is DlgCleanUpHistoryAdvanced)
                    Keep(form, "*.CSV", "1");
                else
                    return DialogResult.OK;
                Dialogs.Click(form, "OK");
                return DialogResult.None;
            }))
                Ui.Run(() => Click(list, "Bulk delete Version History...", "report.txt", "memo.csv"));

            Assert.Equal(nReportHistory, Item("report.txt").Element("Versions").Elements().Count());
            Assert.Equal(nMemoHistory, Item("memo.csv").Element("Versions").Elements().Count());
        }

        [Theory]
        [InlineData(false, "0")]
        [InlineData(true, "many")]
        public void VersionsToKeepOutOfRangeAreRefused(bool bAdvanced, string strKeep)
        {
            // "0" is below the lower limit and "many" is no number at all; each must bring the
            // same message.
            RegistryManager.SetValueInt32("AdvancedModeDeleteVersions", bAdvanced ? 1 : 0);
            MigratorListView list = WithVersions("report.txt", "memo.csv");
            using (Dialogs dialogs = new Dialogs(form =>
            {
                if (form is ProgressWindow)
                    return DialogResult.None;
                if (form is DlgCleanUpHistory)
                    Dialogs.All(form).OfType<TextBox>().Single().Text = strKeep;
                else if (form is DlgCleanUpHistoryAdvanced)
                    Keep(form, "*.CSV", strKeep);
                else
                    return DialogResult.OK;
                Dialogs.Click(form, "OK");
                // The refusal shows a message, answered OK by the branch above; Cancel then closes
                // the dialog that stays open.
                return DialogResult.Cancel;
            }))
            {
                Ui.Run(() => Click(list, "Bulk delete Version History...", "report.txt", "memo.csv"));
                Assert.Contains("You must enter a number between 1 and 50000.", dialogs.Seen);
            }
            // The refused clean-up must leave memo.csv with both of its history entries.
            Assert.Equal(2, Item("memo.csv").Element("Versions").Elements().Count());
        }

        [Fact]
        public void BulkUpdateOfVersioningSettingsChangesTheLibrary()
        {
            NewLibrary(null);
            // Open with no path selects the site's node, where the library appears as a row that
            // can be clicked by its name.
            using (new Dialogs(form => VersioningSettings(form, "20", "2")))
                Ui.Run(() => Click(Open(), "Bulk update Versioning Settings...", m_strLib));

            XElement library = Library();
            Assert.True((bool)library.Element("Minor"));
            Assert.Equal(20, (int)library.Element("MajorLimit"));
            Assert.Equal(2, (int)library.Element("MinorLimit"));
        }

        [Theory]
        [InlineData("5", "2", "You must enter a number between 10 and 50000.")]
        [InlineData("20", "0", "You must enter a number between 1 and 50000.")]
        public void VersionLimitsOutOfRangeAreRefused(string strMajor, string strDrafts, string strMessage)
        {
            NewLibrary(null);
            // VersioningSettings returns the dialog's result. None means it stayed open after a
            // refusal, so Cancel closes it; any other result is mapped to OK.
            using (Dialogs dialogs = new Dialogs(form => VersioningSettings(form, strMajor, strDrafts) == DialogResult.None ? DialogResult.Cancel : DialogResult.OK))
            {
                Ui.Run(() => Click(Open(), "Bulk update Versioning Settings...", m_strLib));
                Assert.Contains(strMessage, dialogs.Seen);
            }
            // A refused update must leave minor versions off in the library's record.
            Assert.False((bool)Library().Element("Minor"));
        }

        [Fact]
        public void NamingConventionRenamesFilesAndFolders()
        {
            // The #, % and & in the names must each become _, in one folder and in two files.
            NewLibrary(null, "bad#name.txt", "my%folder/x&y.txt");
            using (Dialogs dialogs = new Dialogs(form => form is ProgressWindow ? DialogResult.None : DialogResult.Yes))
            {
                // The progress window is left to close itself; every question and message is
                // answered Yes.
                Ui.Run(() => Click(Open(), "Enforce Naming Convention...", m_strLib));
                // The summary comes from the worker thread once the progress window has closed.
                Assert.True(dialogs.Closed(s => s.Contains("Renamed Folders: 1") && s.Contains("Renamed Files: 2")));
            }
            Assert.True(File.Exists(Path.Combine(LibFolder, "bad_name.txt")));
            Assert.True(File.Exists(Path.Combine(LibFolder, "my_folder", "x_y.txt")));
        }

        [Theory]
        [InlineData("Bulk check in...", "No checked out files detected in the selected location(s).")]
        [InlineData("Bulk update Document Properties...", "No files detected in the selected location(s).")]
        [InlineData("Bulk delete Version History...", "No versioned files detected in the selected location(s).")]
        [InlineData("Enforce Naming Convention...", "No items detected in the selected location(s).")]
        public void BulkOperationOnAnEmptyLibrarySaysSo(string strMenu, string strMessage)
        {
            // Each bulk operation, run on a library with no files, must say so and do nothing.
            NewLibrary(null);
            using (Dialogs dialogs = new Dialogs(form => form is ProgressWindow ? DialogResult.None : DialogResult.OK))
            {
                Ui.Run(() => Click(Open(), strMenu, m_strLib));
                Assert.Contains(strMessage, dialogs.Seen);
            }
        }

        /// <summary>Makes this test's library with the given files; settings, when given, go into its side-store record.</summary>
        private void NewLibrary(string strSettings, params string[] files)
        {
            // A new GUID each time gives the record an id no other library has.
            NewList(m_strLib, Guid.NewGuid(), strSettings, files);
        }

        /// <summary>Makes a library of the site in the folder, with the given files; settings, when given, go into its side-store record.</summary>
        private static void NewList(string strFolder, Guid id, string strSettings, params string[] files)
        {
            string folder = Path.Combine(Places.SiteFolder(App.SiteUrl), strFolder);
            Directory.CreateDirectory(folder);
            foreach (string file in files)
            {
                string path = Path.Combine(folder, file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // Each file holds "content of" and its own path, the text that the tests compare
                // against later.
                File.WriteAllText(path, "content of " + file);
            }
            // Without settings, no record is added and the side store is not written.
            if (strSettings == null)
                return;
            XElement web = SideStore.Read();
            // Settings are spliced in after a comma, so they must be JSON members with no braces,
            // in single quotes that Json turns into double quotes.
            XElement library = SideStore.Json("{'Folder':'" + strFolder + "','Id':'" + id + "','Title':'" + strFolder + "','Versioning':true," + strSettings + "}");
            // The JSON-to-XML mapping names array members "item" and the parsed root "root", so
            // the record is renamed before it joins the Lists array.
            library.Name = "item";
            // Added to the store only after the files exist on disk, then written back with a
            // later time stamp.
            web.Element("Lists").Add(library);
            SideStore.Write(web);
        }

        /// <summary>A term set Regions (Europe > Germany) in a new term store of the site; returns "storeId termSetId".</summary>
        private static string NewTermSet()
        {
            Guid store = Guid.NewGuid(), set = Guid.NewGuid();
            XElement web = SideStore.Read();
            // A new array element needs type="array", or the JSON writer would not write it out as
            // an array.
            if (web.Element("TermStores") == null)
                web.Add(new XElement("TermStores", new XAttribute("type", "array")));
            XElement termStore = SideStore.Json("{'Id':'" + store + "','Name':'Managed Metadata','TermSets':[{'Id':'" + set + "','Name':'Regions','Terms':[{'Id':'" + Guid.NewGuid() +
                "','Name':'Europe','Terms':[{'Id':'" + Guid.NewGuid() + "','Name':'Germany'}]}]}]}");
            termStore.Name = "item";
            web.Element("TermStores").Add(termStore);
            SideStore.Write(web);
            // Both ids in one text, split at the space by the caller.
            return store + " " + set;
        }

        /// <summary>This test's library with the files, three versions each, as the pane lists it.</summary>
        private MigratorListView WithVersions(params string[] files)
        {
            NewLibrary(null, files);
            MigratorListView list = Open(m_strLib);
            foreach (string file in files)
                Upload(list, file, "second", "third");
            return list;
        }

        /// <summary>The version list of a document of this test's library that got the given contents as later versions.</summary>
        private MigratorListView VersionsOf(string strName, params string[] contents)
        {
            NewLibrary(null, strName);
            MigratorListView list = Open(m_strLib);
            Upload(list, strName, contents);
            // Versions replaces the right pane with the document's version list, which is then
            // read from the frame.
            Ui.Run(() => Click(list, "Versions", strName));
            return Ui.Run(() => m_frame.RightVersionList);
        }

        /// <summary>Uploads each content over the document, as a new version of it.</summary>
        private void Upload(MigratorListView list, string strName, params string[] contents)
        {
            // A fresh folder holds the file under the same name, so each upload lands on the
            // document it replaces.
            string folder = Places.NewFolder();
            foreach (string content in contents)
            {
                File.WriteAllText(Path.Combine(folder, strName), content);
                string strErr = null;
                // The upload targets the folder node that the list shows; any result other than
                // INFO fails the test and reports strErr.
                Assert.Equal(LogListEntry.Result.INFO, Ui.Run(() => SharePointConnector.UploadFileToSP(((SPFolderNode)list.ParentNode).DirInfo,
                    Path.Combine(folder, strName), true, out strErr, AbstractConnector.CheckInTypes.Minor, "", false)));
            }
        }

        /// <summary>Refreshes the site in the SharePoint tree and selects the node at the path below it, as a click does; returns the list.</summary>
        private MigratorListView Open(params string[] path)
        {
            return Ui.Run(() =>
            {
                SharePointTreeView tree = (SharePointTreeView)m_frame.RightTreeView;
                TreeNode node = tree.Nodes[0];
                // The tree is refreshed so that folders and records made since the last read
                // appear.
                tree.RefreshNode(node);
                foreach (string name in path)
                {
                    node.Expand();
                    // Single fails when no child, or more than one, has the name.
                    node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
                }
                // Clearing the selection first makes the next assignment a change even when the
                // node was already selected, so the list is filled again.
                tree.SelectedNode = null;
                tree.SelectedNode = node;
                return m_frame.RightListView;
            });
        }

        private static SharePointNode Doc(MigratorListView list, string strName)
        {
            // The row's Tag holds the node behind it; Single fails if the name is missing or
            // appears twice.
            return (SharePointNode)list.Items.Cast<ListViewItem>().Single(i => i.Text == strName).Tag;
        }

        /// <summary>Selects the named rows, right-clicks the first (or empty space) and clicks the menu item.</summary>
        private static void Click(MigratorListView list, string strMenu, params string[] names)
        {
            Menus.Click(RightClick(list, i => names.Contains(i.Text)), strMenu);
        }

        /// <summary>Selects the rows picked and right-clicks the first of them, or empty space; returns the menu shown, closed again.</summary>
        private static ContextMenuStrip RightClick(MigratorListView list, Func<ListViewItem, bool> pick)
        {
            ListViewItem first = null;
            foreach (ListViewItem item in list.Items)
            {
                // Each row is selected or cleared, so no selection is left over from an earlier
                // step.
                item.Selected = pick(item);
                first = first ?? (item.Selected ? item : null);
            }
            // With no row selected, the click goes 10 pixels inside the list's lower right corner,
            // where no row is expected.
            MouseEventArgs e = first == null ? new MouseEventArgs(MouseButtons.Right, 1, list.Width - 10, list.Height - 10, 0)
                : new MouseEventArgs(MouseButtons.Right, 1, first.Bounds.X + 5, first.Bounds.Y + 5, 0);
            // The protected handlers are raised in the order a real right-click raises them, so
            // the list opens its menu as it would for a user.
            foreach (string strEvent in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(strEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { e });
            // Exactly one of the four menus must be visible; Single fails if none is or more than
            // one is.
            ContextMenuStrip menu = new[] { list.ContextMenu_SP_List, list.ContextMenu_FS_List, MenuFarm.GetCtxMenu_SP_VerionList(), MenuFarm.GetCtxMenu_SP_VerionListAir() }
                .Single(m => m != null && m.Visible);
            // Closing does not clear the items, so callers can still read whether an item is
            // enabled.
            menu.Close();
            return menu;
        }

        private static void Choose(Form form, string strField)
        {
            ComboBox fields = (ComboBox)form.Controls.Find("m_cmbColumns_01", true).Single();
            // The combo box holds the text of each field, such as "Department (Text, optional)",
            // so it is selected by that text.
            fields.SelectedItem = strField;
        }

        private static void AddAttribute(Form form, string strField, string strValue)
        {
            Choose(form, strField);
            Dialogs.Type(form, "m_Field_02", strValue);
            // The field and its value form one row of the list; adding a field that is already
            // there brings a warning instead.
            Dialogs.Click(form, "Add to the List");
        }

        /// <summary>Ticks the file type in the advanced clean-up dialog with the number of versions to keep.</summary>
        private static void Keep(Form form, string strType, string strVersions)
        {
            // Column 1 holds the file type pattern, column 0 its tick and column 2 the number of
            // versions to keep.
            DataGridViewRow row = Dialogs.All(form).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == strType);
            row.Cells[0].Value = true;
            row.Cells[2].Value = strVersions;
        }

        /// <summary>Answers the versioning settings dialog with major and minor versions and the limits; None while it stays open.</summary>
        private static DialogResult VersioningSettings(Form form, string strMajor, string strDrafts)
        {
            // The progress window gets None, and any other window gets OK, so the same answer
            // serves every window the operation opens.
            if (!(form is DlgUpdateVersioningSettings))
                return form is ProgressWindow ? DialogResult.None : DialogResult.OK;
            ((CheckBox)form.Controls.Find("m_chkBoxVersioning", true).Single()).Checked = true;
            ((RadioButton)form.Controls.Find("m_rdBtnDrafts", true).Single()).Checked = true;
            ((CheckBox)form.Controls.Find("m_chkBoxLimits", true).Single()).Checked = true;
            Dialogs.Type(form, "m_txtLimitMajor", strMajor);
            Dialogs.Type(form, "m_txtLimitDrafts", strDrafts);
            Dialogs.Click(form, "Update");
            // None here means the dialog refused the values and is still open.
            return form.DialogResult;
        }

        private XElement Library()
        {
            // Finds this test's library in the store by its folder name; Single fails if there is
            // no record.
            return SideStore.Read().Element("Lists").Elements().Single(l => (string)l.Element("Folder") == m_strLib);
        }

        private XElement Item(string strPath)
        {
            // Finds the record of one file of the library by its path, which is relative to the
            // library folder.
            return Library().Element("Items").Elements().Single(i => (string)i.Element("Path") == strPath);
        }
    }
}
