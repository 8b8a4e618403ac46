using System.IO;
using System.Linq;
using System.Windows.Forms;
using Migrator.Views;
using Xunit;

namespace Migrator.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsTheLocalFolderAndTheSiteInBothPanes()
        {
            MainFrame frame = App.Frame;
            string[] folders = Directory.GetDirectories(App.LocalFolder).Select(Path.GetFileName).ToArray();
            string site = File.ReadAllText(Path.Combine(Places.SiteFolder(App.SiteUrl), ".spweb")).Trim();
            Ui.Run(() =>
            {
                DirectoryNode local = (DirectoryNode)frame.LeftTreeView.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(App.LocalFolder, local.DirInfo.FullName);
                // Children are only checked to be real folders, not that every folder on disk is
                // listed.
                Assert.All(local.Nodes.Cast<TreeNode>(), node => Assert.Contains(node.Text, folders));

                TreeNode web = frame.RightTreeView.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(site, web.Text);
                Assert.Subset(web.Nodes.Cast<TreeNode>().Select(n => n.Text).ToHashSet(), new[] { "Documents", "Archive", "Recycle Bin" }.ToHashSet());
            });
        }
    }
}
