/*
 * Drives each export of the SharePoint tree's Reports menu from start to finish and reads back the
 * workbook it writes. Every test lays out its own folder or library under the test site's folder
 * on disk. Some tests also edit the side store that holds list fields, items and links. RunReport
 * then selects the node, checks that the menu entry is enabled and clicks it, while a Dialogs
 * instance answers each form through Answer. Rows loads the first sheet of the saved file so the
 * assertions can compare header and cell text. All output goes to one shared folder, and unique
 * names keep the tests from colliding there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ClosedXML.Excel;
using Migrator.Commands;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;
using Xunit;

namespace Migrator.Tests
{
    /// <summary>
    /// The Reports menu of the SharePoint tree, each report answered as a user would: its
    /// confirmation with Yes, the save dialog by typing a file name, the offer to open Excel with No.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Created once for the class. Every report file of these tests is saved here, named after
        /// its unique folder or library.
        /// </summary>
        private static readonly string s_strOut = Places.NewFolder();

        [Fact]
        public void ContentListIsSplitIntoWorkbooksOfTheSheetLimit()
        {
            // The random suffix keeps this folder apart from other tests' folders in the shared
            // Documents library.
            string folder = NewName("c");
            string docs = Path.Combine(Places.SiteFolder(App.SiteUrl), "Documents", folder);
            Directory.CreateDirectory(Path.Combine(docs, "Sub"));
            File.WriteAllText(Path.Combine(docs, "Plan.docx"), "plan");
            // 1536 bytes gives a size with a fraction: 1536 / 1024 = 1.5, which the report must
            // show as the N2 text of 1.5 under the current culture.
            File.WriteAllBytes(Path.Combine(docs, "Budget.xlsx"), new byte[1536]);
            File.WriteAllText(Path.Combine(docs, "Sub", "Notes.txt"), "notes");
            string file = Path.Combine(s_strOut, folder + ".xlsx");

            // With at most two rows per sheet, the three files of the folder (Plan.docx,
            // Budget.xlsx, Sub/Notes.txt) need two workbooks. The check further down shows that
            // the folder Sub itself gets no row.
            RegistryManager.SetValueInt32("ContentReportLimitPerSheet", 2);
            List<string> seen;
            try
            {
                using (Dialogs dialogs = RunReport("Export Content List...", file, true, "Documents", folder))
                    seen = dialogs.Seen;
            }
            finally
            {
                // Restored in finally so that a failed step inside does not leave the small limit
                // for later tests that read the same registry value.
                RegistryManager.SetValueInt32("ContentReportLimitPerSheet", 100000);
            }

            // The confirmation text is recorded before it is answered with Yes, so Seen holds the
            // announced split count.
            Assert.Contains(seen, t => t.Contains("It will be split into 2 Excel files."));
            // When split, the chosen name gets _1 and _2 suffixes, and nothing is written under
            // the name typed in the save dialog.
            Assert.False(File.Exists(file));
            List<string[]> first = Rows(Path.Combine(s_strOut, folder + "_1.xlsx"));
            List<string[]> second = Rows(Path.Combine(s_strOut, folder + "_2.xlsx"));
            Assert.Equal(new[] { "Title", "URLPath", "Site", "DocLibrary", "CreatedDate", "ModDate", "CreatedBy", "ChangedBy", "FileSizeKB", "FileType", "VersionLabel" }, first[0]);
            // Header plus two data rows in the first file, and header plus the remaining one in
            // the second: 3 + 2 - 2 headers = 3 files.
            Assert.Equal(3, first.Count);
            Assert.Equal(2, second.Count);
            // Which workbook holds Budget.xlsx depends on the report's order, so both data parts
            // are searched together.
            string[] budget = first.Skip(1).Concat(second.Skip(1)).Single(r => r[0] == "Budget.xlsx");
            Assert.Equal(App.SiteUrl + "/Documents/" + folder + "/Budget.xlsx", budget[1]);
            // The Site column holds only the path part of the site URL, while URLPath holds the
            // full document URL.
            Assert.Equal(new Uri(App.SiteUrl).AbsolutePath, budget[2]);
            Assert.Equal("Documents", budget[3]);
            Assert.Equal((1536 / 1024.0).ToString("N2"), budget[8]);
            Assert.Equal("xlsx", budget[9]);
            // Sorted before comparing, since the order across the two workbooks is not fixed here.
            Assert.Equal(new[] { "Budget.xlsx", "Notes.txt", "Plan.docx" }, first.Skip(1).Concat(second.Skip(1)).Select(r => r[0]).OrderBy(t => t));
        }

        [Fact]
        public void CheckedOutReportListsOnlyTheCheckedOutFile()
        {
            string folder = NewName("o");
            string docs = Path.Combine(Places.SiteFolder(App.SiteUrl), "Documents", folder);
            Directory.CreateDirectory(docs);
            File.WriteAllBytes(Path.Combine(docs, "Taken.docx"), new byte[700]);
            File.WriteAllText(Path.Combine(docs, "Free.docx"), "free");
            Select("Documents", folder);
            // The check-out runs through the command on the list item's Tag and touches only
            // Taken.docx, so Free.docx must be absent from the report.
            Ui.Run(() => CmdCheckOutDocument.CheckOut(App.Frame.RightListView.Items.Cast<ListViewItem>().Single(i => i.Text == "Taken.docx").Tag));
            string file = Path.Combine(s_strOut, folder + ".xlsx");

            RunReport("Export List of Checked Out Files...", file, true, "Documents", folder).Dispose();

            List<string[]> rows = Rows(file);
            Assert.Equal(new[] { "Title", "Filename", "URLPath", "CreatedDate", "ModDate", "CreatedBy", "ChangedBy", "CheckedOutBy", "FileSize", "FileSizeKB", "FileType", "VersionLabel" }, rows[0]);
            // Header plus one row: only the checked-out file appears.
            Assert.Equal(2, rows.Count);
            Assert.Equal("Taken.docx", rows[1][1]);
            // URLPath here is the folder URL without the file name, unlike in the content list
            // report.
            Assert.Equal(App.SiteUrl + "/Documents/" + folder, rows[1][2]);
            Assert.Equal("tester", rows[1][7]);
            // FileSize is in raw bytes; the 700 bytes written above come back unchanged.
            Assert.Equal("700", rows[1][8]);
        }

        [Fact]
        public void MetadataExportWritesTheChosenFieldsValues()
        {
            string library = NewName("M");
            string lib = Path.Combine(Places.SiteFolder(App.SiteUrl), library);
            Directory.CreateDirectory(lib);
            File.WriteAllText(Path.Combine(lib, "Offer.docx"), "offer");
            File.WriteAllText(Path.Combine(lib, "Memo.docx"), "memo");
            Select(library);
            // Adds a Dept text field to the new library's field list and gives only Offer.docx a
            // value, leaving Memo.docx without one.
            EditStore(web =>
            {
                XElement list = List(web, library);
                list.Element("Fields").Add(Json(new XElement("Name", "Dept"), new XElement("Title", "Dept"), new XElement("Type", "Text")));
                Item(list, "Offer.docx").Element("Values").Add(new XElement("Dept", "Finance"));
            });
            string file = Path.Combine(s_strOut, library + ".xlsx");

            // Answer ticks Dept in the metadata wizard, which is why that column follows the fixed
            // ones in the header.
            RunReport("Export Metadata...", file, true, library).Dispose();

            List<string[]> rows = Rows(file);
            Assert.Equal(new[] { "Path", "Modified", "Modified By", "Created", "Created By", "Version", "Dept" }, rows[0]);
            Assert.Equal(3, rows.Count);
            Assert.Equal("Finance", rows.Single(r => r[0] == App.SiteUrl + "/" + library + "/Offer.docx")[6]);
            // A document without a value for the chosen field gets "-". Rows drops empty trailing
            // cells, so an empty cell here would make index 6 fail.
            Assert.Equal("-", rows.Single(r => r[0] == App.SiteUrl + "/" + library + "/Memo.docx")[6]);
        }

        [Fact]
        public void StorageReportPerLibraryGivesItsItemsAndSize()
        {
            string library = NewName("S");
            string lib = Path.Combine(Places.SiteFolder(App.SiteUrl), library);
            Directory.CreateDirectory(Path.Combine(lib, "Old"));
            // 3 * 1024 * 1024 / 2 = 1572864 bytes, exactly 1.5 MB, so the expected StorageUsageMB
            // is "1.5". The 10-byte log file must not change the shown value.
            File.WriteAllBytes(Path.Combine(lib, "Scan.pdf"), new byte[3 * 1024 * 1024 / 2]);
            File.WriteAllBytes(Path.Combine(lib, "Old", "Log.txt"), new byte[10]);
            string file = Path.Combine(s_strOut, library + ".xlsx");

            RunReport("Export Storage Usage Report (per Library)...", file, true, library).Dispose();

            List<string[]> rows = Rows(file);
            string site = new Uri(App.SiteUrl).AbsolutePath;
            Assert.Equal(new[] { "LibraryName", "Url", "ParentSiteUrl", "ItemsNumber", "StorageUsageMB" }, rows[0]);
            // ItemsNumber 3 counts the folder Old along with the two files. Url and ParentSiteUrl
            // are server-relative paths, not full URLs.
            Assert.Equal(new[] { library, site + "/" + library, site, "3", "1.5" }, rows[1]);
            Assert.Equal(2, rows.Count);
        }

        [Fact]
        public void StorageReportPerSiteFromTheSiteRoot()
        {
            string file = Path.Combine(s_strOut, NewName("p") + ".xlsx");
            string site = Places.SiteFolder(App.SiteUrl);

            Assert.NotNull(App.Frame);
            // The per-site report runs with the connector flagged as SharePoint Online. The
            // finally block puts the flag back so later tests see the default connection state
            // again.
            SharePointConnector.IsSPOnline = true;
            try
            {
                RunReport("Export Storage Usage Report (per Site)...", file, true).Dispose();
            }
            finally
            {
                SharePointConnector.IsSPOnline = false;
            }

            List<string[]> rows = Rows(file);
            Assert.Equal(new[] { "Site Name", "URL", "Owner", "Storage Usage (Bytes)", "Storage Usage (MB)" }, rows[0]);
            Assert.Equal(2, rows.Count);
            // The site name is the first line of the site folder's .spweb file.
            Assert.Equal(File.ReadAllLines(Path.Combine(site, ".spweb"))[0], rows[1][0]);
            Assert.Equal(App.SiteUrl, rows[1][1]);
            Assert.Equal("User: tester", rows[1][2]);
            // The byte count must equal the sum of every file under the site folder, files left by
            // other tests included. The expected sum is taken from disk after the report has run.
            Assert.Equal(Directory.GetFiles(site, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length).ToString(), rows[1][3]);
        }

        [Fact]
        public void SharingLinksReportMasksTheTrialRowsBeyondFive()
        {
            string library = NewName("X");
            string lib = Path.Combine(Places.SiteFolder(App.SiteUrl), library);
            Directory.CreateDirectory(lib);
            // Six shared documents, one more than the five rows shown in full.
            string[] names = Enumerable.Range(1, 6).Select(i => "Shared" + i).ToArray();
            foreach (string name in names)
                File.WriteAllText(Path.Combine(lib, name + ".docx"), name);
            Select(library);
            // Each item gets a Links array holding a single link object, in the JSON-as-XML shape
            // the side store uses: type attributes mark the array, the object and the number.
            EditStore(web =>
            {
                foreach (string name in names)
                    Item(List(web, library), name + ".docx").Add(new XElement("Links", new XAttribute("type", "array"),
                        Json(new XElement("Url", "http://guest/" + name), new XElement("Kind", new XAttribute("type", "number"), 4))));
            });
            string file = Path.Combine(s_strOut, library + ".xlsx");

            using (Dialogs dialogs = RunReport("Export External Sharing Report...", file, true, library))
            {
                // The export finishes after the click returns. The loop settles the UI up to 100
                // times until the success message appears, keeping the Dialogs answerer alive
                // meanwhile.
                for (int i = 0; i < 100 && !Ui.Run(() => dialogs.Seen.Any(t => t.Contains("successfully generated"))); i++)
                    Ui.Settle();
            }

            List<string[]> rows = Rows(file);
            Assert.Equal(new[] { "Title", "Object Type", "Access Type", "Link Type", "Link Status", "Shared Link", "Item URL", "Users", "Link Expiry Date", "Site URL", "Library URL" }, rows[0]);
            // Header plus one row for each of the six links.
            Assert.Equal(7, rows.Count);
            foreach (string[] row in rows.Skip(1).Take(5))
            {
                Assert.Contains(row[0], names);
                // These are the first seven columns of a full row. Which five documents come first
                // is left open, hence the membership check.
                Assert.Equal(new[] { row[0], "File", "View", "Everyone", "Active", "http://guest/" + row[0], App.SiteUrl + "/" + library + "/" + row[0] + ".docx" }, row.Take(7));
            }
            // The sixth row keeps only Link Type and replaces Title, Object Type, Access Type and
            // Link Status with the trial marker.
            Assert.Equal(new[] { "Trial version", "Trial version", "Trial version", "Everyone", "Trial version" }, rows[6].Take(5));
        }

        [Fact]
        public void CancellingTheSaveDialogWritesNothing()
        {
            string folder = NewName("n");
            string docs = Path.Combine(Places.SiteFolder(App.SiteUrl), "Documents", folder);
            Directory.CreateDirectory(docs);
            File.WriteAllText(Path.Combine(docs, "Kept.docx"), "kept");
            string file = Path.Combine(s_strOut, folder + ".xlsx");

            List<string> seen;
            // With bSave false, Answer types the name and then clicks Cancel in the save dialog.
            using (Dialogs dialogs = RunReport("Export Content List...", file, false, "Documents", folder))
                seen = dialogs.Seen;

            Assert.False(File.Exists(file));
            // With no file written, no success message may appear either.
            Assert.DoesNotContain(seen, t => t.Contains("successfully generated"));
        }

        private static string NewName(string prefix)
        {
            // The prefix followed by the first 8 of the 32 hex digits of a new GUID.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Selects the tree node below the root (refreshed first) along the given names.</summary>
        private static SPFolderNode Select(params string[] path)
        {
            // Runs on the UI thread, which owns the tree and its nodes.
            return Ui.Run(() =>
            {
                SharePointTreeView tree = (SharePointTreeView)App.Frame.RightTreeView;
                SPFolderNode node = (SPFolderNode)tree.Nodes[0];
                tree.SelectedNode = node;
                // Refreshing the root through the menu handler reloads it, so folders the test
                // created on disk just before are present.
                tree.TreeRefreshNode_Click(null, EventArgs.Empty);
                foreach (string name in path)
                {
                    node.Expand();
                    // Each level is expanded before its children are searched. Single fails when
                    // the name is missing or repeated at that level.
                    node = node.Nodes.OfType<SPFolderNode>().Single(n => n.Text == name);
                    tree.SelectedNode = node;
                }
                return node;
            });
        }

        /// <summary>
        /// Starts the report from the tree's Reports menu on the node, as enabled when the menu
        /// opens; the save dialog gets the file name typed, then Save (or Cancel).
        /// </summary>
        private static Dialogs RunReport(string report, string file, bool bSave, params string[] path)
        {
            Select(path);
            ToolStripItem item = Ui.Run(() =>
            {
                SharePointTreeView tree = (SharePointTreeView)App.Frame.RightTreeView;
                // Showing and closing the menu runs its opening logic, which sets each item's
                // Enabled for the selected node before the item is read.
                tree.ContextMenu_LL_Tree.Show(tree, Point.Empty);
                tree.ContextMenu_LL_Tree.Close();
                return Menus.Find(tree.ContextMenu_LL_Tree.Items, report);
            });
            Assert.True(item.Enabled, report + " is disabled");
            // Created before the click, so forms that appear while PerformClick runs are answered.
            // The caller owns the returned instance and must dispose it.
            Dialogs dialogs = new Dialogs(form => Answer(form, file, bSave));
            Ui.Run(item.PerformClick);
            return dialogs;
        }

        private static DialogResult Answer(Form form, string file, bool bSave)
        {
            // The progress window gets no answer, so the answerer does not close it.
            if (form is ProgressWindow)
                return DialogResult.None;
            if (form is DlgExportMetadataWizard)
            {
                // Only the Dept column is ticked, so the export lists the fixed columns plus Dept.
                CheckedListBox columns = Dialogs.All(form).OfType<CheckedListBox>().Single();
                columns.SetItemChecked(columns.Items.Cast<object>().Select(c => c.ToString()).ToList().IndexOf("Dept"), true);
                return DialogResult.OK;
            }
            // The save dialog is recognised by its editable combo box for the file name. Returning
            // None leaves closing to the clicked button.
            ComboBox name = Dialogs.All(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (name != null)
            {
                name.Text = file;
                Dialogs.Click(form, bSave ? "Save" : "Cancel");
                return DialogResult.None;
            }
            // Messages starting with "Do you want to" are accepted; every other message box gets
            // No.
            return Dialogs.TextOf(form).StartsWith("Do you want to") ? DialogResult.Yes : DialogResult.No;
        }

        /// <summary>The cells of the workbook's first sheet, row by row.</summary>
        private static List<string[]> Rows(string file)
        {
            // Every used row is read from column 1 to its own last used cell. Empty rows are
            // skipped and trailing empty cells dropped, so rows can differ in length.
            using (XLWorkbook wb = new XLWorkbook(file))
                return wb.Worksheet(1).RowsUsed().Select(r => r.Cells(1, r.LastCellUsed().Address.ColumnNumber).Select(c => c.GetString()).ToArray()).ToList();
        }

        /// <summary>Changes the site's side store as SharePoint would hold it (JSON as XML).</summary>
        private static void EditStore(Action<XElement> edit)
        {
            // The whole store is read, changed in memory by the callback and written back in one
            // go.
            XElement web = SideStore.Read();
            edit(web);
            SideStore.Write(web);
        }

        private static XElement Json(params XElement[] members)
        {
            // An object is an "item" element typed "object", the shape that array members take in
            // this JSON-as-XML form. Members become the object's properties.
            return new XElement("item", new XAttribute("type", "object"), members);
        }

        private static XElement List(XElement web, string library)
        {
            // Libraries are matched by their Folder, not their Title; Single fails on no match or
            // several.
            return web.Element("Lists").Elements().Single(l => (string)l.Element("Folder") == library);
        }

        private static XElement Item(XElement list, string path)
        {
            // Path is relative to the library, as in "Offer.docx".
            return list.Element("Items").Elements().Single(i => (string)i.Element("Path") == path);
        }
    }
}
