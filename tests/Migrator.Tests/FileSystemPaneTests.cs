/*
 * These tests drive the main frame's file-system tree and list through their context menus,
 * protected handlers and buttons, then check both the disk and what the panes show. Each test
 * except the first gets its own randomly named folder from ShowNewFolder, with files whose content
 * names them, so tests do not see each other's entries. Modal dialogs opened inside a using block
 * of Dialogs are answered by the handler or result given to it. Answer types a name and saves or
 * cancels, and Dialogs.Seen is later searched for the expected message text.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Migrator.Dialogs;
using Migrator.Views;
using Xunit;

namespace Migrator.Tests
{
    public class FileSystemPaneTests
    {
        /// <summary>
        /// The cast throws InvalidCastException if the left tree is not a FileSystemTreeView.
        /// </summary>
        private static FileSystemTreeView Tree => (FileSystemTreeView)App.Frame.LeftTreeView;
        private static MigratorListView List => App.Frame.LeftListView;

        [Fact]
        public void NewFolderInTheTreeIsMadeOnDiskAndShown()
        {
            MainFrame frame = App.Frame;
            // The handler fills the name field and presses Save itself, returning None instead of
            // a result.
            using (new Dialogs(form => { Dialogs.Type(form, "m_txtFolderName", "Reports"); Dialogs.Click(form, "Save"); return DialogResult.None; }))
            {
                Ui.Run(() =>
                {
                    FileSystemTreeView tree = (FileSystemTreeView)frame.LeftTreeView;
                    // The root node is selected so that the new folder lands directly in
                    // App.LocalFolder, which the assert below checks.
                    tree.SelectedNode = tree.Nodes[0];
                    Menus.Click(tree.CtxMenu_FS_Tree, "New Folder");
                });
            }
            Assert.True(Directory.Exists(Path.Combine(App.LocalFolder, "Reports")));
            Ui.Run(() => Assert.Contains("Reports", frame.LeftListView.Items.Cast<ListViewItem>().Select(i => i.Text)));
        }

        [Fact]
        public void NewFolderFromTheListAirMenuIsMadeInTheShownFolder()
        {
            DirectoryNode node = ShowNewFolder();
            // This context menu belongs to the list and is not tied to an item, so the folder goes
            // into the folder the list shows.
            using (Answer("Made"))
                Ui.Run(() => Menus.Click(MenuFarm.GetCtxMenu_FS_ListAir(), "New Folder"));
            Assert.True(Directory.Exists(Path.Combine(node.DirInfo.FullName, "Made")));
            // ShowNewFolder was called with no files, so the new folder must be the only entry.
            Assert.Equal(new[] { "Made" }, ListNames());
        }

        [Fact]
        public void BrowsingShowsAFolderInTheListAndBackReturnsToItsParent()
        {
            DirectoryNode node = ShowNewFolder("a.txt", "Inner/b.txt");
            Assert.Equal(new[] { "a.txt", "Inner" }, ListNames().OrderBy(n => n));
            Ui.Run(() =>
            {
                Select("Inner");
                // The double-click handler is called directly while Inner is the selected item.
                List.Source_DoubleClick(List, EventArgs.Empty);
            });
            Assert.Equal("Inner", Ui.Run(() => Tree.SelectedNode.Text));
            Assert.Equal(new[] { "b.txt" }, ListNames());
            // The back button is found by name anywhere in the frame, and Single throws unless
            // exactly one button has that name.
            Ui.Run(() => App.Frame.Controls.Find("m_btnLeftBack", true).OfType<Button>().Single().PerformClick());
            // Assert.Same requires the very node object returned by ShowNewFolder, not just one
            // with the same text.
            Assert.Same(node, Ui.Run(() => List.ParentNode));
            Assert.Equal(new[] { "a.txt", "Inner" }, ListNames().OrderBy(n => n));
        }

        [Fact]
        public void RefreshShowsWhatChangedOnDisk()
        {
            DirectoryNode node = ShowNewFolder();
            // The folder and file are made on disk without the program, so only Refresh can show
            // them.
            Directory.CreateDirectory(Path.Combine(node.DirInfo.FullName, "Later"));
            File.WriteAllText(Path.Combine(node.DirInfo.FullName, "later.txt"), "x");
            Ui.Run(() => Menus.Click(Tree.CtxMenu_FS_Tree, "Refresh"));
            // Ordinal order puts "Later" before "later.txt" because 'L' (0x4C) sorts before 'l'
            // (0x6C).
            Assert.Equal(new[] { "Later", "later.txt" }, ListNames().OrderBy(n => n, StringComparer.Ordinal));
            // The tree gets only the new folder, not the file.
            Assert.Equal(new[] { "Later" }, Ui.Run(() => node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
        }

        [Fact]
        public void ClickingAColumnHeaderSortsTheListAndClickingAgainReversesIt()
        {
            ShowNewFolder("b.txt", "c.txt", "a.txt");
            // OnColumnClick is protected, so it is reached by reflection; column 0 holds the
            // names.
            MethodInfo columnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Ui.Run(() => columnClick.Invoke(List, new object[] { new ColumnClickEventArgs(0) }));
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, ListNames());
            Ui.Run(() => columnClick.Invoke(List, new object[] { new ColumnClickEventArgs(0) }));
            Assert.Equal(new[] { "c.txt", "b.txt", "a.txt" }, ListNames());
        }

        [Fact]
        public void F2InTheTreeRenamesTheFolderOnDiskAndSelectsIt()
        {
            DirectoryNode parent = ShowNewFolder("Old/x.txt");
            // The folder holds x.txt, so the rename has to move a folder that is not empty.
            using (Answer("New"))
                Ui.Run(() => PressInTree(parent, "Old", Keys.F2));
            Assert.False(Directory.Exists(Path.Combine(parent.DirInfo.FullName, "Old")));
            Assert.True(File.Exists(Path.Combine(parent.DirInfo.FullName, "New", "x.txt")));
            Assert.Equal("New", Ui.Run(() => Tree.SelectedNode.Text));
            Assert.Equal(new[] { "x.txt" }, ListNames());
        }

        [Theory]
        [InlineData("Sub", "Renamed", "Renamed")]
        [InlineData("report.txt", "renamed", "renamed.txt")]
        public void RenameInTheListRenamesTheItemOnDisk(string item, string newName, string expected)
        {
            DirectoryNode node = ShowNewFolder("Sub/x.txt", "report.txt");
            using (Answer(newName))
                Ui.Run(() =>
                {
                    Select(item);
                    Menus.Click(List.ContextMenu_FS_List, "Rename");
                });
            // The item may be a file or a folder, so both kinds of entry are checked.
            Assert.False(File.Exists(Path.Combine(node.DirInfo.FullName, item)) || Directory.Exists(Path.Combine(node.DirInfo.FullName, item)));
            Assert.True(File.Exists(Path.Combine(node.DirInfo.FullName, expected)) || Directory.Exists(Path.Combine(node.DirInfo.FullName, expected)));
            Assert.Contains(expected, ListNames());
            Assert.DoesNotContain(item, ListNames());
        }

        [Fact]
        public void DeleteFolderInTheTreeRemovesItWithItsContent()
        {
            DirectoryNode parent = ShowNewFolder("Gone/x.txt", "kept.txt");
            // Every dialog, including the delete confirmation, is answered Yes.
            using (new Dialogs(DialogResult.Yes))
                Ui.Run(() =>
                {
                    Tree.SelectedNode = Child(parent, "Gone");
                    Menus.Click(Tree.CtxMenu_FS_Tree, "Delete Folder");
                });
            Assert.False(Directory.Exists(Path.Combine(parent.DirInfo.FullName, "Gone")));
            // Gone was the only subfolder; kept.txt is a file, so the tree shows no children under
            // the parent.
            Assert.Empty(Ui.Run(() => parent.Nodes.Cast<TreeNode>().ToArray()));
            Assert.Equal(new[] { "kept.txt" }, ListNames());
        }

        [Fact]
        public void ExpandingAFolderGoneFromDiskLeavesItClosed()
        {
            DirectoryNode parent = ShowNewFolder("Gone/Inner/x.txt");
            // Child expands the parent so the Gone node exists before its folder is removed from
            // disk.
            DirectoryNode gone = Ui.Run(() => Child(parent, "Gone"));
            Directory.Delete(gone.DirInfo.FullName, true);
            Ui.Run(() => gone.Expand());
            Assert.False(Ui.Run(() => gone.IsExpanded));
        }

        [Fact]
        public void DeleteInTheListRemovesTheSelectedItemsFromDisk()
        {
            DirectoryNode node = ShowNewFolder("Sub/x.txt", "a.txt", "kept.txt");
            using (new Dialogs(DialogResult.Yes))
                Ui.Run(() =>
                {
                    Select("Sub", "a.txt");
                    Menus.Click(List.ContextMenu_FS_List, "Delete");
                });
            // Only one entry is expected, so the order of GetFileSystemEntries does not matter.
            Assert.Equal(new[] { "kept.txt" }, Directory.GetFileSystemEntries(node.DirInfo.FullName).Select(Path.GetFileName));
            Assert.Equal(new[] { "kept.txt" }, ListNames());
        }

        [Theory]
        [InlineData("tree")]
        [InlineData("list")]
        public void DeleteAnsweredNoKeepsEverything(string pane)
        {
            DirectoryNode parent = ShowNewFolder("Sub/x.txt");
            using (new Dialogs(DialogResult.No))
                Ui.Run(() =>
                {
                    if (pane == "tree")
                    {
                        Tree.SelectedNode = Child(parent, "Sub");
                        Menus.Click(Tree.CtxMenu_FS_Tree, "Delete Folder");
                    }
                    else
                    {
                        Select("Sub");
                        Menus.Click(List.ContextMenu_FS_List, "Delete");
                    }
                });
            Assert.True(File.Exists(Path.Combine(parent.DirInfo.FullName, "Sub", "x.txt")));
        }

        [Theory]
        [InlineData("new folder", "Please enter a valid folder name")]
        [InlineData("rename file", "Please enter a valid file name")]
        public void AnEmptyNameIsRefusedByTheDialog(string action, string message)
        {
            DirectoryNode node = ShowNewFolder("a.txt");
            Dialogs dialogs;
            // A name of only spaces is entered; Answer cancels the dialog once Save leaves it
            // open.
            using (dialogs = Answer("  "))
                Ui.Run(() =>
                {
                    if (action == "new folder")
                    {
                        // The tree's selection is still the test folder from ShowNewFolder.
                        Menus.Click(Tree.CtxMenu_FS_Tree, "New Folder");
                    }
                    else
                    {
                        Select("a.txt");
                        Menus.Click(List.ContextMenu_FS_List, "Rename");
                    }
                });
            Assert.Contains(message, dialogs.Seen);
            // The test folder still holds only a.txt, so nothing was created or renamed.
            Assert.Equal(new[] { "a.txt" }, Directory.GetFileSystemEntries(node.DirInfo.FullName).Select(Path.GetFileName));
        }

        [Theory]
        [InlineData("Sub", "Other", "Cannot rename the selected folder due to the reason:")]
        [InlineData("a.txt", "b", "Cannot rename the selected file due to the reason:")]
        public void RenameToANameThatExistsIsRefused(string item, string existing, string message)
        {
            // Renaming a.txt to "b" keeps the extension and gives b.txt, which already exists, as
            // Other does for Sub.
            DirectoryNode parent = ShowNewFolder("Sub/x.txt", "Other/y.txt", "a.txt", "b.txt");
            Dialogs dialogs;
            using (dialogs = Answer(existing))
                Ui.Run(() =>
                {
                    if (item == "Sub")
                    {
                        PressInTree(parent, "Sub", Keys.F2);
                    }
                    else
                    {
                        Select(item);
                        Menus.Click(List.ContextMenu_FS_List, "Rename");
                    }
                });
            // Only the start of the message is fixed; the reason text after it can vary.
            Assert.Contains(dialogs.Seen, text => text.StartsWith(message));
            string folder = parent.DirInfo.FullName;
            Assert.True(File.Exists(Path.Combine(folder, "Sub", "x.txt")) && File.Exists(Path.Combine(folder, "Other", "y.txt")));
            // Each file still holds its own "content of" text, so neither was overwritten by the
            // other.
            Assert.Equal("content of a.txt", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal("content of b.txt", File.ReadAllText(Path.Combine(folder, "b.txt")));
        }

        /// <summary>
        /// Makes a folder of its own (with these files) in the connection's local folder, refreshes
        /// the tree's root and selects the folder's node, so the list shows it.
        /// </summary>
        private static DirectoryNode ShowNewFolder(params string[] files)
        {
            // For example "t" plus the first 8 hex digits of a new GUID, such as "t3f9a1c2b".
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = Path.Combine(App.LocalFolder, name);
            Directory.CreateDirectory(folder);
            foreach (string file in files)
            {
                string path = Path.Combine(folder, file);
                // Paths such as "Inner/b.txt" need their parent folder made first.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "content of " + Path.GetFileName(file));
            }
            return Ui.Run(() =>
            {
                DirectoryNode root = (DirectoryNode)Tree.Nodes[0];
                Tree.SelectedNode = root;
                // The tree is refreshed so the folder just made on disk appears under the root.
                Menus.Click(Tree.CtxMenu_FS_Tree, "Refresh");
                DirectoryNode node = Child(root, name);
                Tree.SelectedNode = node;
                return node;
            });
        }

        private static DirectoryNode Child(DirectoryNode parent, string name)
        {
            // Expanding first makes the child nodes present; Single throws unless exactly one
            // child has the name.
            parent.Expand();
            return parent.Nodes.OfType<DirectoryNode>().Single(n => n.Text == name);
        }

        private static void PressInTree(DirectoryNode parent, string name, Keys key)
        {
            Tree.SelectedNode = Child(parent, name);
            // OnKeyDown is protected on Control, so reflection delivers the key to the tree as if
            // it were pressed.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tree, new object[] { new KeyEventArgs(key) });
        }

        private static void Select(params string[] names)
        {
            // Every item is set, so items not named are deselected.
            foreach (ListViewItem item in List.Items)
                item.Selected = names.Contains(item.Text);
        }

        private static string[] ListNames()
        {
            return Ui.Run(() => List.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        }

        /// <summary>
        /// Enters the name in the folder/file name dialog and saves (cancels it if the name is
        /// refused); answers message boxes with OK.
        /// </summary>
        private static Dialogs Answer(string name)
        {
            return new Dialogs(form =>
            {
                // Any other form, such as a message box, is answered OK.
                if (!(form is DlgNewFSDirectory))
                    return DialogResult.OK;
                Dialogs.Type(form, "m_txtFolderName", name);
                Dialogs.Click(form, "Save");
                // A DialogResult still None after Save means the name was refused and the dialog
                // stayed open; Cancel closes it so the test can go on.
                if (form.DialogResult == DialogResult.None)
                    Dialogs.Click(form, "Cancel");
                return DialogResult.None;
            });
        }
    }
}
