using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Migrator.Common.Extensions;
using Migrator.Connectors;

namespace Migrator.Views
{
    /// <summary>
    /// SharePoint tree of the right pane: the root site with its sites, libraries and folders and
    /// the recycle bin. Children load on first expand. When files are not shown in the tree,
    /// selecting a node fills the detail list with its sub-containers and documents.
    /// </summary>
    public class SharePointTreeView : MigratorTreeView
    {
        private bool m_bShowFiles = true;
        private ViewsLoader m_pViewsLoader;

        public SharePointTreeView(ViewsLoader viewsLoader)
        {
            m_pViewsLoader = viewsLoader;

            // The tree shares the list views' images, so the ViewsLoader indexes apply.
            this.ImageList = m_pViewsLoader.ImageList;
            this.MouseDown += new MouseEventHandler(SharePointTreeView_MouseDown);
            this.BeforeExpand += new TreeViewCancelEventHandler(SharePointTreeView_BeforeExpand);
            this.AfterSelect += new TreeViewEventHandler(SharePointTreeView_AfterSelect);
            if (this.ContextMenu_LL_Tree != null)
            {
                ContextMenu_LL_Tree.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
            }
        }

        public bool ShowFiles
        {
            get { return m_bShowFiles; }
            set { m_bShowFiles = value; }
        }

        /// <summary>
        /// With additional views active, clearing the selection first makes AfterSelect fire
        /// again for the same node, so the click leaves the version list.
        /// </summary>
        private void SharePointTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode node = this.GetNodeAt(e.X, e.Y);
            if (node == null)
            {
                return;
            }

            try
            {
                if (m_pViewsLoader.MainFrame != null && m_pViewsLoader.MainFrame.AdditionalViewsActive())
                {
                    this.SelectedNode = null;
                }
                this.SelectedNode = node;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("An error occurs\n\n The original error message:\n\n{0}", ex.Message), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SharePointTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            SPFolderNode node = e.Node as SPFolderNode;
            if (node != null && !node.Loaded)
            {
                Cursor.Current = Cursors.WaitCursor;
                // The placeholder goes before the real children load.
                node.Nodes[0].Remove();
                node.LoadDirectory();
                Cursor.Current = Cursors.Default;
            }
        }

        private void SharePointTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // BlockingExpand lets Load and a drag select a node without loading its details.
            if (MigratorTreeView.BlockingExpand)
            {
                return;
            }

            SPFolderNode node = e.Node as SPFolderNode;
            if (node != null && !m_bShowFiles)
            {
                LoadDetails(node);
            }
        }

        /// <summary>
        /// Builds the root node for the site strPath with the caption strName and shows its content.
        /// </summary>
        public override void Load(string strPath, string strName)
        {
            this.Nodes.Clear();

            SharePointNode rootInfo = new SharePointNode(strPath, string.Empty, strName);
            rootInfo.IsRoot = true;
            rootInfo.IsSPSite = true;
            rootInfo.FullPath = strPath;
            rootInfo.ParentSite = strPath;

            SPFolderNode root = new SPFolderNode(this, rootInfo);
            root.BackColor = Color.Khaki;
            root.Expand();

            if (!m_bShowFiles)
            {
                LoadDetails(root);
                MigratorTreeView.BlockingExpand = true;
                this.SelectedNode = root;
                MigratorTreeView.BlockingExpand = false;
            }
        }

        public void LoadDetails(SPFolderNode node)
        {
            if (node == null)
            {
                return;
            }

            // Tells the list view on this tree's side which node it now shows.
            if (this.Orientation == Direction.RIGHT)
            {
                m_pViewsLoader.MainFrame.RightListView.ParentNode = node;
            }
            else
            {
                m_pViewsLoader.MainFrame.LeftListView.ParentNode = node;
            }
            LoadDetails(node.DirInfo);
        }

        /// <summary>
        /// Lists the containers of the node, then its documents. A node above the list view
        /// threshold gets its documents through CAML. Container rows show the item count, except
        /// for sites and the recycle bin; document rows show the size.
        /// </summary>
        public void LoadDetails(SharePointNode node)
        {
            if (node == null)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            m_pViewsLoader.ClearDetailList(Orientation);

            List<SharePointNode> lstChildren = GetFolders(node);
            if (node is SharePointRecycleBinItem)
            {
                foreach (SharePointRecycleBinItem item in (node as SharePointRecycleBinItem).Children.Values)
                {
                    if (!item.IsContainer)
                    {
                        lstChildren.Add(item);
                    }
                }
            }
            else if (node.IsLibrary || node.IsFolder)
            {
                if (node.IsOwnThresholdCase())
                {
                    lstChildren.AddRange(SharePointConnector.GetDocumentsByCaml(node, false, QueryTypes.QueryType.View));
                }
                else
                {
                    lstChildren.AddRange(SharePointConnector.GetDocuments(node, false));
                }
            }

            List<SolrifenListViewItem> lstItems = new List<SolrifenListViewItem>();
            foreach (SharePointNode child in lstChildren)
            {
                if (child.IsContainer)
                {
                    string strItems = string.Empty;
                    if (!child.IsSPSite && !child.IsRecycleBin)
                    {
                        strItems = string.Format(child.NumChildNodes == 1 ? "{0} Item" : "{0} Items", child.NumChildNodes);
                    }
                    lstItems.Add(new SolrifenListViewItem(new string[] { child.Name, child.ModDate, strItems }, child, true));
                }
                else
                {
                    string strName = string.IsNullOrEmpty(child.FileName) ? child.Name : child.FileName;
                    lstItems.Add(new SolrifenListViewItem(new string[] { strName, child.ModDate, child.SizeKBString }, child, false));
                }
            }
            m_pViewsLoader.FillDetailListFast(lstItems, Orientation);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Sites, libraries and folders below the node through SharePointConnector.GetSubFolders
        /// (entries of the recycle bin include its top-level documents). The root lists its content
        /// through GetContentInRoot and holds the recycle bin of the site collection.
        /// </summary>
        public List<SharePointNode> GetFolders(SharePointNode node)
        {
            if (!node.IsRoot)
            {
                return SharePointConnector.GetSubFolders(node);
            }

            List<SharePointNode> lstFolders = SharePointConnector.GetContentInRoot();

            // The recycle bin page of the root site is its address in the browser.
            string strRecycleBin = new Uri(node.URL).AbsolutePath.TrimEnd('/') + "/_layouts/15/RecycleBin.aspx";
            SharePointNode recycleBin = new SharePointNode(strRecycleBin, node.URL, "Recycle Bin");
            recycleBin.IsRecycleBin = true;
            recycleBin.FullPath = strRecycleBin;
            recycleBin.ParentSite = node.ParentSite;
            lstFolders.Add(recycleBin);

            return lstFolders;
        }

        public ContextMenuStrip GetConextMenu()
        {
            if (m_pViewsLoader.MainFrame != null && this.ContextMenu_LL_Tree != null)
            {
                return this.ContextMenu_LL_Tree;
            }
            return null;
        }

        /// <summary>
        /// The controller gets the current selection and sets the menu state from it.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            m_mainController.SelectedElement = this.SelectedNode;
            m_mainController.CheckEnabler(ref m_ctxMenu_LL_Tree);
        }
    }
}
