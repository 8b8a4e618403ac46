using System.Windows.Forms;
using Migrator.Connectors;

namespace Migrator.Views
{
    /// <summary>
    /// Tree node of the SharePoint tree for a container: the root, a site, a library, a folder, the
    /// recycle bin or a container in it. Its children load on first expand.
    /// </summary>
    public class SPFolderNode : TreeNode
    {
        private SharePointNode m_dirInfo;

        public SPFolderNode(SharePointTreeView treeView, SharePointNode dirInfo)
            : base(dirInfo.Name)
        {
            m_dirInfo = dirInfo;
            treeView.Nodes.Add(this);
            Init(treeView);
        }

        public SPFolderNode(SPFolderNode parent, SharePointNode dirInfo)
            : base(dirInfo.Name)
        {
            m_dirInfo = dirInfo;
            parent.Nodes.Add(this);
            Init(parent.TreeView);
        }

        public SharePointNode DirInfo
        {
            get { return m_dirInfo; }
            set { m_dirInfo = value; }
        }

        public new SharePointTreeView TreeView
        {
            get { return (SharePointTreeView)base.TreeView; }
        }

        /// <summary>
        /// A node counts as loaded unless its first child is still the placeholder.
        /// </summary>
        public bool Loaded
        {
            get { return Nodes.Count == 0 || !(Nodes[0] is SPFakeChildNode); }
        }

        public void LoadDirectory()
        {
            foreach (SharePointNode folder in TreeView.GetFolders(m_dirInfo))
            {
                if (folder.IsContainer)
                {
                    new SPFolderNode(this, folder);
                }
            }
        }

        /// <summary>
        /// Menu, icon by the ViewsLoader image indexes (0 folder, 4 and 5 site, 6 library, 7
        /// recycle bin) and a placeholder child when the node may have children.
        /// </summary>
        private void Init(SharePointTreeView treeView)
        {
            ContextMenuStrip = treeView.GetConextMenu();

            int iImage = 0;
            if (m_dirInfo.IsLibrary || m_dirInfo.IsRecycleBinDWS)
            {
                iImage = 6;
            }
            else if (m_dirInfo.IsRoot || m_dirInfo.IsSPSite || m_dirInfo.IsRecycleBinSite)
            {
                iImage = SharePointConnector.IsSPOnline ? 5 : 4;
            }
            else if (m_dirInfo.IsRecycleBin)
            {
                iImage = 7;
            }
            ImageIndex = iImage;
            SelectedImageIndex = iImage;

            if (m_dirInfo.IsRoot || m_dirInfo.IsSPSite || m_dirInfo.IsRecycleBin || m_dirInfo.NumChildNodes > 0)
            {
                new SPFakeChildNode(this);
            }
        }
    }
}
