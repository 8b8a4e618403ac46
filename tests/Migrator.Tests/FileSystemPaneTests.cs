using System.IO;
using System.Linq;
using System.Windows.Forms;
using Migrator.Views;
using Xunit;

namespace Migrator.Tests
{
    public class FileSystemPaneTests
    {
        [Fact]
        public void NewFolderInTheTreeIsMadeOnDiskAndShown()
        {
            MainFrame frame = App.Frame;
            using (new Dialogs(form => { Dialogs.Type(form, "m_txtFolderName", "Reports"); Dialogs.Click(form, "Save"); return DialogResult.None; }))
            {
                Ui.Run(() =>
                {
                    FileSystemTreeView tree = (FileSystemTreeView)frame.LeftTreeView;
                    tree.SelectedNode = tree.Nodes[0];
                    Menus.Click(tree.CtxMenu_FS_Tree, "New Folder");
                });
            }
            Assert.True(Directory.Exists(Path.Combine(App.LocalFolder, "Reports")));
            Ui.Run(() => Assert.Contains("Reports", frame.LeftListView.Items.Cast<ListViewItem>().Select(i => i.Text)));
        }
    }
}
