using System;
using System.Windows.Forms;

using ZetaLongPaths;

namespace Migrator.Views
{
    /// <summary>
    /// Tree node for a local folder. A folder with subfolders gets a FakeChildNode, so it shows the
    /// expand button before its children are read; the tree loads them on first expand.
    /// </summary>
    public class DirectoryNode : TreeNode
    {
        private ZlpDirectoryInfo _directoryInfo;

        /// <summary>
        /// Root node: adds itself to the tree. The tree sets its text and menu afterwards.
        /// </summary>
        public DirectoryNode(FileSystemTreeView treeView, ZlpDirectoryInfo directoryInfo)
            : base(directoryInfo.Name)
        {
            _directoryInfo = directoryInfo;
            ImageIndex = FileSystemTreeView.Folder;
            SelectedImageIndex = FileSystemTreeView.FolderOpen;
            treeView.Nodes.Add(this);
            Virtualize();
        }

        /// <summary>
        /// Child node: adds itself to the parent folder node and takes the tree's menu.
        /// </summary>
        public DirectoryNode(DirectoryNode parent, ZlpDirectoryInfo directoryInfo)
            : base(directoryInfo.Name)
        {
            _directoryInfo = directoryInfo;
            ImageIndex = FileSystemTreeView.Folder;
            SelectedImageIndex = FileSystemTreeView.FolderOpen;
            ContextMenuStrip = parent.TreeView.GetConextMenu();
            parent.Nodes.Add(this);
            Virtualize();
        }

        public ZlpDirectoryInfo DirInfo
        {
            get { return _directoryInfo; }
            set { _directoryInfo = value; }
        }

        /// <summary>
        /// A folder that cannot be read gets no placeholder and so cannot be expanded.
        /// </summary>
        private void Virtualize()
        {
            try
            {
                if (_directoryInfo.GetDirectories().Count > 0)
                    new FakeChildNode(this);
            }
            catch (Exception)
            {
            }
        }

        public void LoadDirectory()
        {
            foreach (ZlpDirectoryInfo folder in _directoryInfo.GetDirectories())
                new DirectoryNode(this, folder);
        }

        public void LoadFiles()
        {
            foreach (ZlpFileInfo file in _directoryInfo.GetFiles())
                new FileNode(this, file);
        }

        /// <summary>
        /// Loaded unless the first child is still the placeholder, so an empty folder counts as
        /// loaded from the start.
        /// </summary>
        public bool Loaded
        {
            get
            {
                if (Nodes.Count == 0 || !(Nodes[0] is FakeChildNode))
                    return true;
                else
                    return false;
            }
        }

        public new FileSystemTreeView TreeView
        {
            get { return (FileSystemTreeView)base.TreeView; }
        }
    }
}
