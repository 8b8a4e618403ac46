/*
 * Supplies a TreeView base for the folder trees of a two-pane migration window. It builds the
 * context menus, attaches their click handlers according to whether the instance is a
 * FileSystemTreeView or a SharePointTreeView, and turns menu clicks, shortcut keys and drags into
 * calls on command classes. Copy and cut stage folder objects in InternalClipboard, and paste
 * reads them back to transfer or move content. Drags carry the selected node or list items under
 * format names ending in Left or Right, and a tree only accepts data from the opposite pane. The
 * static ViewsLoader must be set before CreateTree builds a tree, and Init must then be called
 * once to wire the menus.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Migrator.Commands;
using Migrator.Dialogs;
using Migrator.Common;
using static Migrator.LicenseUtil.Configuration;
using Migrator.DataBase;
using System.Drawing;
using Microsoft.SharePoint.Client;
using Migrator.Commands.BulkOperations;
using Migrator.Commands.Reports;

namespace Migrator.Views
{
    /// <summary>
    /// FileSystemTreeView and SharePointTreeView both derive from this class. Handlers that test
    /// the selected node's runtime type (DirectoryNode or SPFolderNode) return without acting when
    /// the node does not match, so most commands are no-ops on the wrong kind of node.
    /// </summary>
    public class MigratorTreeView : TreeView
    {
        /// <summary>
        /// Shared by every tree instance. CreateTree hands it to each new tree, Init reads its
        /// MainFrame, and DragLeave reads the MainFrame list views, so it has to be assigned before
        /// any of those run.
        /// </summary>
        private static ViewsLoader m_pLoader = null;

        /// <summary>
        /// Static, so a value set by one tree is seen by all trees. This class sets it true only
        /// around programmatic SelectedNode changes during a drag.
        /// </summary>
        private static bool m_bBlockingExpand = false;

        /// <summary>
        /// Chooses which handler family tree_KeyDown uses. It is independent of the runtime
        /// subclass and only changes through the SOLRIFENType property.
        /// </summary>
        private SOLRIFENType m_solrifenType = SOLRIFENType.FileSystem;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the SharePoint tree's commands. InitializeComponent fills it with folder,
        /// clipboard, refresh, bulk, report and browser items, and Init wires those items only in
        /// its SharePointTreeView branch.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip m_ctxMenu_LL_Tree;
        /// <summary>
        /// Context menu with the file-system tree's folder commands, wired in the
        /// FileSystemTreeView branch of Init.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip m_CtxMenu_FS_Tree;

        /// <summary>
        /// Created in InitializeComponent but given no items there; it is exposed through
        /// ContextMenu_SP_Tree.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip m_ctxMenu_SP_Tree;
        private System.Windows.Forms.ToolStripMenuItem commandNewFolder_FS_TREE_MenuItem;

        private System.Windows.Forms.ToolStripMenuItem commandRenameFolder_FS_TREE_MenuItem;

        private System.Windows.Forms.ToolStripMenuItem m_DeleteFolder_FS_TREE_MenuItem;

        private System.Windows.Forms.ToolStripMenuItem m_FS_CopyFolderMenuItem;


        private System.Windows.Forms.ToolStripMenuItem m_pasteMenuItem_FS_Tree;

        private System.Windows.Forms.ToolStripMenuItem m_OpenExplorerToolStripMenuItem;

        private System.Windows.Forms.ToolStripMenuItem m_FS_Refresh_MenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_createNewMenuItem_LL_Tree;

        private System.Windows.Forms.ToolStripMenuItem m_renameMenuItem_LL_Tree;
        private System.Windows.Forms.ToolStripMenuItem m_deleteMenuItem_LL_Tree;

        private System.Windows.Forms.ToolStripMenuItem m_LL_CopyFolderMenuItem;


        private System.Windows.Forms.ToolStripMenuItem m_pasteMenuItem_LL_Tree;

        private System.Windows.Forms.ToolStripMenuItem m_LL_TreeRefreshNode;
        private ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem m_LL_Properties;


        private System.Windows.Forms.ToolStripMenuItem m_SP_BulkOperations;
        private System.Windows.Forms.ToolStripMenuItem bulkCheckInMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bulkUpdateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bulkRenameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bulkUpdateContentTypesMenuItem;
        private ToolStripMenuItem reportsParentMenuItem;
        private ToolStripMenuItem exportContentListToExcelMenuItem;
        private ToolStripMenuItem exportCheckedOutFilesToExcelMenuItem;
        private ToolStripMenuItem exportMetadataMenuItem;
        private ToolStripMenuItem exportStorageMenuItem;
        private ToolStripMenuItem exportStorageSiteMenuItem;
        private ToolStripMenuItem exportExternalSharingMenuItem;
        private ToolStripMenuItem openinBrowseMenuItem;
        private ToolStripMenuItem bulkDeleteHistoryMenuItem;
        private ToolStripMenuItem bulkUpdateVersioningSettingsMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem cutAndMoveMenuItem;
        private ToolStripSeparator toolStripSeparatorExport2Excel;
        private ToolStripSeparator toolStripSeparatorCutMove;

        /// <summary>
        /// The getter and setter only store the value; nothing in this class reacts to a change
        /// when it happens, and the value is read on each key press.
        /// </summary>
        public SOLRIFENType SOLRIFENType
        {
            get
            {
                return m_solrifenType;
            }
            set
            {
                m_solrifenType = value;
            }
        }
        /// <summary>
        /// InitializeComponent has to run before InitCmdIdentifiers, which writes Tags on the menu
        /// items InitializeComponent creates; in the reverse order those items would still be null.
        /// Drag and key handlers are attached here, but menu click handlers wait for Init. Every
        /// tree starts with the RIGHT orientation and the FileSystem type until its creator changes
        /// them.
        /// </summary>
        public MigratorTreeView()
        {
            m_solrifenType = SOLRIFENType.FileSystem;

            m_Direction = Direction.RIGHT;
            InitializeComponent();
            InitCmdIdentifiers();

            this.AllowDrop = true;
            this.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.DragLeave += new System.EventHandler(this.treeView_DragLeave);
            this.KeyDown += new KeyEventHandler(tree_KeyDown);

            m_mainController = new MainController();
        }
        /// <summary>
        /// Each call adds another subscription per handler, so calling it twice makes every click
        /// run its handler twice. Nothing is wired while MainFrame is null, and a MigratorTreeView
        /// that is neither subclass gets no handlers. The Tags set by the constructor are already
        /// in place when this runs, and the SharePoint branch replaces or adds two of them.
        /// </summary>
        public void Init()
        {
            if (m_pLoader.MainFrame != null)
            {
                // Menu wiring follows the runtime subclass, while keyboard dispatch follows
                // SOLRIFENType, so the two agree only when the property is set to match the
                // subclass.
                if (this is FileSystemTreeView)
                {
                    m_FS_Refresh_MenuItem.Click += new EventHandler(this.TreeRefreshNode_Click);
                    m_FS_CopyFolderMenuItem.Click += new EventHandler(this.Copy_Tree_Click);

                    m_pasteMenuItem_FS_Tree.Click += new EventHandler(this.Paste_FS_Tree_Click);

                    commandNewFolder_FS_TREE_MenuItem.Click += new System.EventHandler(this.CreateNew_FS_FolderClick);

                    commandRenameFolder_FS_TREE_MenuItem.Click += new System.EventHandler(this.Rename_FS_FolderClick);


                    m_DeleteFolder_FS_TREE_MenuItem.Click += new System.EventHandler(this.Delete_FS_FolderClick);

                    m_OpenExplorerToolStripMenuItem.Click += new EventHandler(this.OpenExplorer_FS_Tree_Click);
                }
                else if (this is SharePointTreeView)
                {
                    this.LL_TreeRefreshNode.Click += new EventHandler(this.TreeRefreshNode_Click);

                    this.PasteMenuItem_LL_Tree.Click += new EventHandler(this.Paste_Tree_Click);

                    this.m_LL_CopyFolderMenuItem.Click += new EventHandler(this.Copy_Tree_Click);


                    this.m_renameMenuItem_LL_Tree.Click += new System.EventHandler(this.Rename_SP_Tree_Click);
                    // Replaces the LL_LIST_RENAME Tag that InitCmdIdentifiers gave this item in
                    // the constructor.
                    this.m_renameMenuItem_LL_Tree.Tag = AbstractView.CMDs.SP_LIST_RENAME;

                    this.m_deleteMenuItem_LL_Tree.Click += new System.EventHandler(this.Delete_Tree_Object_Click);

                    this.m_createNewMenuItem_LL_Tree.Click += new EventHandler(this.Create_NewFolder_Tree_Click);
                    // InitCmdIdentifiers gives this item no Tag, so this is its only command
                    // identifier.
                    this.m_createNewMenuItem_LL_Tree.Tag = AbstractView.CMDs.SP_NEW_FOLDER;

                    // No click handler is attached to Properties, and it is disabled, so it only
                    // appears in the menu.
                    this.m_LL_Properties.Enabled = false;


                    // The bulk handlers pass the selected tree node itself to their commands,
                    // while the report and browser handlers pass the SPFolderNode's DirInfo.
                    bulkCheckInMenuItem.Click += new EventHandler(BulkCheckIN_TreeViewMenu_Click);

                    bulkUpdateMenuItem.Click += new EventHandler(BulkUpdate_TreeViewMenu_Click);

                    bulkUpdateContentTypesMenuItem.Click += new EventHandler(BulkUpdateContentTypes_TreeViewMenu_Click);

                    bulkRenameMenuItem.Click += new EventHandler(BulkRename_TreeViewMenu_Click);

                    exportContentListToExcelMenuItem.Click += new EventHandler(ExportContentList_TreeViewMenu_Click);

                    exportCheckedOutFilesToExcelMenuItem.Click += new EventHandler(ExportListCheckedOutFiles_TreeViewMenu_Click);

                    exportMetadataMenuItem.Click += new EventHandler(ExportMetadata_TreeViewMenu_Click);

                    exportStorageMenuItem.Click += new EventHandler(ExportStorageReport_TreeViewMenu_Click);

                    exportExternalSharingMenuItem.Click += new EventHandler(ExportExternalSharingReport_TreeViewMenu_Click);

                    exportStorageSiteMenuItem.Click += new EventHandler(ExportStorageReportSite_TreeViewMenu_Click);

                    openinBrowseMenuItem.Click += new EventHandler(ViewBrowser_ListViewMenu_Click);

                    bulkDeleteHistoryMenuItem.Click += new EventHandler(BulkDeleteHistory_TreeViewMenu_Click);

                    bulkUpdateVersioningSettingsMenuItem.Click += new EventHandler(BulkUpdateVersioningSettings_TreeViewMenu_Click);

                    // Cut is wired only in this SharePoint branch; the file-system menu has no cut
                    // item.
                    cutAndMoveMenuItem.Click += new EventHandler(Cut_TreeViewMenu_Click);
                }
            }
        }

        /// <summary>
        /// Called from the constructor right after InitializeComponent, so these Tags overwrite any
        /// designer Tag (the file-system rename item had 1004) and are in place before Init runs.
        /// The file-system copy, new-folder, open-explorer and refresh items, and the LL create-new
        /// item, get no Tag here.
        /// </summary>
        private void InitCmdIdentifiers()
        {
            m_pasteMenuItem_FS_Tree.Tag = AbstractView.CMDs.FS_TREE_PASTE;
            m_DeleteFolder_FS_TREE_MenuItem.Tag = AbstractView.CMDs.FS_TREE_DELETE;
            commandRenameFolder_FS_TREE_MenuItem.Tag = AbstractView.CMDs.FS_TREE_RENAME;

            m_renameMenuItem_LL_Tree.Tag = AbstractView.CMDs.LL_LIST_RENAME;
            m_deleteMenuItem_LL_Tree.Tag = AbstractView.CMDs.LL_LIST_DELETE;
            m_LL_CopyFolderMenuItem.Tag = AbstractView.CMDs.LL_TREE_COPY;
            m_pasteMenuItem_LL_Tree.Tag = AbstractView.CMDs.LL_TREE_PASTE;
            m_LL_TreeRefreshNode.Tag = AbstractView.CMDs.LL_TREE_REFRESH;
            m_LL_Properties.Tag = AbstractView.CMDs.LL_TREE_PROPERTIES;
            m_SP_BulkOperations.Tag = AbstractView.CMDs.SP_BULK_OPERATIONS;
            bulkUpdateMenuItem.Tag = AbstractView.CMDs.SP_BULK_EDIT;
            bulkUpdateContentTypesMenuItem.Tag = AbstractView.CMDs.SP_BULK_EDIT_CONTENT_TYPES;
            bulkCheckInMenuItem.Tag = AbstractView.CMDs.SP_BULK_CHECKIN;
            bulkRenameMenuItem.Tag = AbstractView.CMDs.SP_BULK_RENAME;

            reportsParentMenuItem.Tag = AbstractView.CMDs.SP_REPORTS;
            exportContentListToExcelMenuItem.Tag = AbstractView.CMDs.SP_REPORTS_EXPORT_CONTENT;
            exportCheckedOutFilesToExcelMenuItem.Tag = AbstractView.CMDs.SP_REPORTS_EXPORT_CHECKED;
            exportMetadataMenuItem.Tag = AbstractView.CMDs.SP_EXPORT_METADATA;
            exportStorageMenuItem.Tag = AbstractView.CMDs.SP_REPORT_STORAGE;
            exportStorageSiteMenuItem.Tag = AbstractView.CMDs.SP_REPORT_STORAGE_SITE;
            exportExternalSharingMenuItem.Tag = AbstractView.CMDs.SP_REPORT_EXTERNAL_SHARING;
            openinBrowseMenuItem.Tag = AbstractView.CMDs.SP_VIEW_BROWSER;
            bulkDeleteHistoryMenuItem.Tag = AbstractView.CMDs.SP_DELETE_VERSIONHISTORY;
            bulkUpdateVersioningSettingsMenuItem.Tag = AbstractView.CMDs.SP_BULK_UPDATE_VERSIONING;
            cutAndMoveMenuItem.Tag = AbstractView.CMDs.SP_CUT_CONTENT;
        }
        /// <summary>
        /// Returns null for any type other than FileSystem or SharePoint. Both trees are built with
        /// the static loader, so ViewsLoader must be set first. This method does not set SOLRIFENType,
        /// and keyboard dispatch depends on it.
        /// </summary>
        public static MigratorTreeView CreateTree(LicenseUtil.Configuration.SOLRIFENType type)
        {
            // Both branches apply identical display settings and differ only in the subclass.
            // HideSelection is false, so the selection stays visible without focus, which keeps
            // the node that DragOver selects visible while the drag comes from the other pane.
            if (type == SOLRIFENType.FileSystem)
            {
                return new FileSystemTreeView(m_pLoader) { Dock = System.Windows.Forms.DockStyle.Fill, AllowDrop = true, ShowFiles = false, HideSelection = false, FullRowSelect = true };
            }
            else if (type == SOLRIFENType.SharePoint)
            {
                return new SharePointTreeView(m_pLoader) { Dock = System.Windows.Forms.DockStyle.Fill, AllowDrop = true, ShowFiles = false, HideSelection = false, FullRowSelect = true };
            }

            return null;
        }

        /// <summary>
        /// Each tree receives the value current at its construction, so it must be assigned before
        /// CreateTree is called.
        /// </summary>
        public static ViewsLoader ViewsLoader
        {
            get
            {
                return m_pLoader;
            }
            set
            {
                m_pLoader = value;
            }
        }

        /// <summary>
        /// Static flag shared by every tree; DragOver and DragLeave raise it only around their own
        /// SelectedNode assignments.
        /// </summary>
        public static bool BlockingExpand
        {
            get
            {
                return m_bBlockingExpand;
            }
            set
            {
                m_bBlockingExpand = value;
            }
        }

        /// <summary>
        /// Names which pane the tree sits in; the drag format names take their Left or Right suffix
        /// from it.
        /// </summary>
        public enum Direction
        {
            RIGHT = 1,
            LEFT = 2
        }
        /// <summary>
        /// Set to RIGHT in the constructor; a left-pane tree must be switched through Orientation
        /// before its drag formats and checks behave as the left pane.
        /// </summary>
        private Direction m_Direction;

        public Direction Orientation
        {
            get
            {
                return m_Direction;
            }
            set
            {
                m_Direction = value;
            }
        }

        public MainController m_mainController;


        /// <summary>
        /// Empties the node, adds a placeholder child that matches the tree kind, then collapses
        /// and expands it again. A node in any other tree type gets no placeholder and stays
        /// empty. A null node is ignored.
        /// </summary>
        public virtual void RefreshNode(TreeNode folderNode)
        {
            if (folderNode == null)
                return;

            // Clearing drops any loaded children; the placeholder added next gives the node an
            // expand button again.
            folderNode.Nodes.Clear();

            // The placeholder type follows the tree that holds the node, not the tree this method
            // is called on.
            if (folderNode.TreeView is FileSystemTreeView)
            {
                new FakeChildNode(folderNode);
            }
            else if (folderNode.TreeView is SharePointTreeView)
            {
                new SPFakeChildNode(folderNode);
            }

            // Collapsed once it has a child: a node that had none may still count as expanded
            // (Mono), and Expand would then not load it again.
            folderNode.Collapse();
            folderNode.Expand();
        }

        /// <summary>
        /// Like RefreshNode, but it leaves the node collapsed and never expands it again;
        /// Paste_Tree_Click uses it on the folder a cut came from. Only a node in a SharePoint tree
        /// gets a placeholder child, so a node in any other tree ends up empty with no expand
        /// button. Collapsing first keeps the node from being shown open while its children are
        /// cleared.
        /// </summary>
        public virtual void RefreshNodeAfterCut(TreeNode folderNode)
        {
            if (folderNode == null)
                return;

            folderNode.Collapse();

            if (folderNode.Nodes != null)
                folderNode.Nodes.Clear();


            if (folderNode.TreeView is SharePointTreeView)
            {
                new SPFakeChildNode(folderNode);
            }
        }

        public virtual void Load(string strPath, string strName) { }

        /// <summary>
        /// The payload is the tree's selected node at drag start, stored under a format name taken
        /// from this tree's orientation: a LEFT tree sends TreeItemDataLeft and a RIGHT tree
        /// TreeItemDataRight. Copy is the only effect offered.
        /// </summary>
        private void treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            MigratorTreeView view = (MigratorTreeView)sender;
            if (this.Orientation == Direction.LEFT)
            {
                // Set the drag node and initiate the DragDrop
                view.DoDragDrop(new System.Windows.Forms.DataObject("TreeItemDataLeft", view.SelectedNode), System.Windows.Forms.DragDropEffects.Copy);
            }
            else
            {
                view.DoDragDrop(new System.Windows.Forms.DataObject("TreeItemDataRight", view.SelectedNode), System.Windows.Forms.DragDropEffects.Copy);
            }

        }

        /// <summary>
        /// Accepts only cross-pane data: a Left payload is taken by a RIGHT tree and a Right
        /// payload by a LEFT tree, whether it came from a tree or a list view. For example, a right
        /// tree dragged onto itself carries TreeItemDataRight, matches no branch and gets None.
        /// </summary>
        private void treeView_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("TreeItemDataLeft") && this.Orientation == Direction.RIGHT)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent("TreeItemDataRight") && this.Orientation == Direction.LEFT)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent("ListViewItemDataLeft") && this.Orientation == Direction.RIGHT)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent("ListViewItemDataRight") && this.Orientation == Direction.LEFT)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Runs repeatedly while the pointer moves. It refuses a drop over empty space and any
        /// payload from this same pane, and otherwise selects the node under the pointer, which is
        /// how DragDrop later finds its target.
        /// </summary>
        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            // Retrieve the client coordinates of the drop location.
            Point targetPoint = this.PointToClient(new Point(e.X, e.Y));

            // Select the node at the current mouse pointer location.
            TreeNode targetNode = this.GetNodeAt(targetPoint);

            if (targetNode == null)
            {
                e.Effect = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent("TreeItemDataLeft") && this.Orientation == Direction.LEFT)
            {
                e.Effect = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent("TreeItemDataRight") && this.Orientation == Direction.RIGHT)
            {
                e.Effect = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent("ListViewItemDataLeft") && this.Orientation == Direction.LEFT)
            {
                e.Effect = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent("ListViewItemDataRight") && this.Orientation == Direction.RIGHT)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                // Raised only for the duration of this assignment, so any handler that runs during
                // the selection change sees it set.
                BlockingExpand = true;
                this.SelectedNode = targetNode;
                BlockingExpand = false;
                e.Effect = DragDropEffects.Copy;
            }

        }

        /// <summary>
        /// When the pointer leaves the tree, the selection that DragOver moved is put back on the
        /// ParentNode of the same pane's list view: LeftListView for a LEFT tree, RightListView for
        /// a RIGHT one. A null ParentNode leaves the selection where DragOver put it. Errors, such
        /// as an unset MainFrame or a node whose tree is not a MigratorTreeView, are swallowed.
        /// </summary>
        private void treeView_DragLeave(object sender, EventArgs e)
        {
            try
            {
                TreeNode parentNode = null;

                if (this.Orientation == Direction.LEFT)
                {
                    parentNode = (TreeNode)ViewsLoader.MainFrame.LeftListView.ParentNode;
                }
                else
                {
                    parentNode = (TreeNode)ViewsLoader.MainFrame.RightListView.ParentNode;
                }

                if (parentNode != null)
                {
                    // The selection is set on the tree that owns the node, which need not be this
                    // tree.
                    MigratorTreeView theTreeView = (MigratorTreeView)parentNode.TreeView;

                    if (theTreeView != null)
                    {
                        BlockingExpand = true;
                        theTreeView.SelectedNode = parentNode;
                        BlockingExpand = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The target is the node DragOver last selected. Each branch needs both the target node
        /// type and a payload format from the opposite pane, and some branches also check the
        /// project's numeric SOLRIFEN type settings. A drop that matches no branch does nothing, and any
        /// exception is swallowed without a message.
        /// </summary>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // List-view payloads are tested before tree payloads. The first two branches hand
                // off to DDFromFStoSP with an SPFolderNode target, and the last two hand off to
                // DDFromDMStoFS with a DirectoryNode target.
                if (this.SelectedNode is SPFolderNode && e.Data.GetData("ListViewItemDataLeft") is ListViewItem[])
                {
                    DDFromFStoSP(e);
                }
                else if (this.SelectedNode is SPFolderNode && e.Data.GetData("TreeItemDataLeft") is DirectoryNode
                    && ProjectManager.CurrentProject.LeftSOLRIFENType == 1)
                {
                    DDFromFStoSP(e);
                }
                else if (this.SelectedNode is DirectoryNode && e.Data.GetData("ListViewItemDataRight") is ListViewItem[]
                    && ProjectManager.CurrentProject.RightSOLRIFENType == 3)
                {
                    DDFromDMStoFS(e);
                }
                else if (this.SelectedNode is DirectoryNode && e.Data.GetData("TreeItemDataRight") is SPFolderNode
                    && ProjectManager.CurrentProject.RightSOLRIFENType == 3
                    && ProjectManager.CurrentProject.LeftSOLRIFENType == 1)
                {
                    DDFromDMStoFS(e);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the object array for CmdTransferDocuments.UploadFromFStoSP from whichever
        /// left-pane payload is present: each dragged list item's Tag, or the single dragged
        /// DirectoryNode's DirInfo. For instance, three dragged list items give a three-element
        /// array in the same order, while an empty item array leaves the array null and nothing is
        /// transferred. Errors are shown in a message box.
        /// </summary>
        private void DDFromFStoSP(DragEventArgs e)
        {
            try
            {
                SPFolderNode SPSelNode = this.SelectedNode as SPFolderNode;

                // Casting a null result gives null, so a tree-node drag falls through to the tree
                // payload branch below.
                ListViewItem[] arrDraggedItems = (ListViewItem[])e.Data.GetData("ListViewItemDataLeft");
                object[] arrDirInfos = null;
                if (arrDraggedItems == null)
                {
                    // A missing payload, or one that is not a DirectoryNode, throws here, and the
                    // catch below reports it.
                    DirectoryNode dragNode = (DirectoryNode)e.Data.GetData("TreeItemDataLeft");
                    arrDirInfos = new object[] { dragNode.DirInfo };
                }
                else if (arrDraggedItems.Length > 0)
                {
                    arrDirInfos = new object[arrDraggedItems.Length];

                    for (int i = 0; i < arrDraggedItems.Length; i++)
                    {
                        arrDirInfos[i] = arrDraggedItems[i].Tag;
                    }
                }

                if (arrDirInfos == null)
                    return;

                // Both arguments are passed by ref, so the callee may replace the array or the
                // target variable; neither is read again here.
                CmdTransferDocuments.UploadFromFStoSP(ref arrDirInfos, ref SPSelNode);
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.Message);
            }
        }

        /// <summary>
        /// Mirrors DDFromFStoSP for right-pane payloads dropped on the selected DirectoryNode. The
        /// tree payload is read with as, so a missing SPFolderNode leaves nothing to transfer
        /// instead of throwing. The method also returns without acting when there is no target
        /// node.
        /// </summary>
        private void DDFromDMStoFS(DragEventArgs e)
        {
            try
            {
                // A hard cast: if the selection is not a DirectoryNode this throws, and the catch
                // shows the message.
                DirectoryNode FSSelNode = (DirectoryNode)this.SelectedNode;

                ListViewItem[] arrDraggedItems = (ListViewItem[])e.Data.GetData("ListViewItemDataRight");
                object[] arrDirInfos = null;

                if (arrDraggedItems == null)
                {
                    SPFolderNode spdragNode = e.Data.GetData("TreeItemDataRight") as SPFolderNode;
                    if (spdragNode != null)
                        arrDirInfos = new object[] { spdragNode.DirInfo };
                }
                else if (arrDraggedItems.Length > 0)
                {
                    arrDirInfos = new object[arrDraggedItems.Length];

                    for (int i = 0; i < arrDraggedItems.Length; i++)
                    {
                        arrDirInfos[i] = arrDraggedItems[i].Tag;
                    }
                }

                if (arrDirInfos == null || FSSelNode == null)
                    return;

                CmdTransferDocuments.UploadFromSPtoFS(ref arrDirInfos, ref FSSelNode);
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.Message);
            }
        }



        /// <summary>
        /// Refreshes the selected folder in place: RefreshNode resets its children, then
        /// LoadDetails runs on the owning tree with the same node. Only a DirectoryNode in a
        /// FileSystemTreeView or an SPFolderNode in a SharePointTreeView is handled, and anything
        /// else is a no-op. Bulk handlers and Paste_Tree_Click call this after a successful
        /// command, passing their own sender and event args.
        /// </summary>
        public void TreeRefreshNode_Click(object sender, EventArgs e)
        {
            if (this is FileSystemTreeView && this.SelectedNode is DirectoryNode)
            {
                var node = this.SelectedNode as DirectoryNode;
                if (node != null)
                {
                    // The node's own TreeView property is used, so the call goes to the tree that
                    // holds the node.
                    var tree = node.TreeView;
                    if (tree != null)
                    {
                        tree.RefreshNode(node);
                        tree.LoadDetails(node);
                    }
                }
            }
            else if (this is SharePointTreeView && this.SelectedNode is SPFolderNode)
            {
                var node = this.SelectedNode as SPFolderNode;

                if (node != null)
                {
                    var tree = node.TreeView;

                    if (tree != null)
                    {
                        tree.RefreshNode(node);
                        tree.LoadDetails(node);
                    }
                }
            }
        }

        /// <summary>
        /// Stages the selected folder as a one-element object array in InternalClipboard.Data,
        /// holding either a DirectoryNode's DirInfo or an SPFolderNode's DirInfo. With nothing
        /// selected the staged data is cleared, and with a node of any other type it is left
        /// unchanged. The move list used by cut is not touched, but Paste_Tree_Click checks Data
        /// first, so after a copy it transfers rather than moves.
        /// </summary>
        public void Copy_Tree_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
            {
                InternalClipboard.Data = null;
                return;
            }

            DirectoryNode pFSSourceNode = null;
            if (this.SelectedNode is DirectoryNode)
            {
                pFSSourceNode = (DirectoryNode)this.SelectedNode;
            }
            SPFolderNode pSPSourceNode = null;
            if (pFSSourceNode == null && this.SelectedNode is SPFolderNode)
            {
                pSPSourceNode = this.SelectedNode as SPFolderNode;
            }

            if (pFSSourceNode == null && pSPSourceNode == null)
                return;

            object[] arrCopiedFiles = new object[1];

            // The copy itself is only an assignment, so the wait cursor is shown for the fixed
            // pause below.
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (pFSSourceNode != null)
            {
                arrCopiedFiles[0] = pFSSourceNode.DirInfo;
            }
            else if (pSPSourceNode != null)
            {
                arrCopiedFiles[0] = pSPSourceNode.DirInfo;
            }

            InternalClipboard.Data = arrCopiedFiles;
            //for visual feedback 
            System.Threading.Thread.Sleep(120);
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Prepares a move. It empties both the move list and the copied data first, then, for an
        /// SPFolderNode only, queues the node's DirInfo and records its parent. Because Data is
        /// null afterwards, Paste_Tree_Click takes its move branch. The clearing happens before the
        /// type check, so cutting with any other node selected still discards the earlier clipboard
        /// contents.
        /// </summary>
        public virtual void Cut_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            InternalClipboard.ResetList();
            InternalClipboard.Data = null;

            SPFolderNode pSPSourceNode = null;
            if (this.SelectedNode is SPFolderNode)
            {
                pSPSourceNode = this.SelectedNode as SPFolderNode;
            }

            if (pSPSourceNode == null)
                return;

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            InternalClipboard.PushBack2Move(pSPSourceNode.DirInfo);
            // The parent is stored so that, after a successful move, Paste_Tree_Click can reset
            // the folder the content left.
            InternalClipboard.SetParentFolder(pSPSourceNode.Parent);

            //for visual feedback 
            System.Threading.Thread.Sleep(120);
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        public ContextMenuStrip ContextMenu_LL_Tree
        {
            get
            {
                return this.m_ctxMenu_LL_Tree;
            }
            set
            {
                this.m_ctxMenu_LL_Tree = value;
            }
        }

        public ContextMenuStrip ContextMenu_SP_Tree
        {
            get
            {
                return this.m_ctxMenu_SP_Tree;
            }
            set
            {
                this.m_ctxMenu_SP_Tree = value;
            }
        }

        /// <summary>
        /// Read-only; Init wires this item through the property, as it does with
        /// LL_TreeRefreshNode.
        /// </summary>
        public ToolStripMenuItem PasteMenuItem_LL_Tree
        {
            get { return m_pasteMenuItem_LL_Tree; }
        }

        public ContextMenuStrip CtxMenu_FS_Tree
        {
            get { return m_CtxMenu_FS_Tree; }
            set { m_CtxMenu_FS_Tree = value; }
        }

        public ToolStripMenuItem LL_TreeRefreshNode
        {
            get { return m_LL_TreeRefreshNode; }
        }

        /// <summary>
        /// Works in two modes, chosen by InternalClipboard.Data. When Data is null and a cut is
        /// pending, content moves into the selected SPFolderNode through CmdMoveContent. On
        /// success, the old parent is reset with RefreshNodeAfterCut if it is an SPFolderNode still
        /// in a tree, and the target is refreshed. When Data holds copied objects, they go to
        /// UploadFromFStoSP with the selected SPFolderNode. Any other selection does nothing, and
        /// errors go to a message box.
        /// </summary>
        private void Paste_Tree_Click(object sender, EventArgs e)
        {
            try
            {
                // A cast, so Data holding anything other than an object array throws, and the
                // catch reports it.
                object[] arrCopiedFiles = (object[])InternalClipboard.Data;

                if (arrCopiedFiles == null)
                {
                    // Nothing2Move returning false means a cut is pending.
                    if (!InternalClipboard.Nothing2Move())
                    {
                        var destNode = this.SelectedNode as SPFolderNode;

                        if (destNode != null)
                        {
                            var oldParent = InternalClipboard.GetParentFolder();

                            if (CmdMoveContent.Execute(destNode.DirInfo))
                            {
                                if (oldParent != null && oldParent is SPFolderNode)
                                {
                                    var spNode = oldParent as SPFolderNode;

                                    // A node that has been removed from its tree has a null
                                    // TreeView and is skipped.
                                    if (spNode.TreeView != null)
                                    {
                                        spNode.TreeView.RefreshNodeAfterCut(spNode);
                                    }
                                }

                                // Refreshes the destination, which is still the selected node.
                                TreeRefreshNode_Click(sender, e);
                            }
                        }
                    }

                    // With Data null, the transfer branch below never runs, whether or not
                    // anything was moved.
                    return;
                }

                SPFolderNode pSPSelNode = this.SelectedNode as SPFolderNode;

                if (pSPSelNode != null)
                {
                    CmdTransferDocuments.UploadFromFStoSP(ref arrCopiedFiles, ref pSPSelNode);
                }
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(oException.Message);
            }
        }


        /// <summary>
        /// Acts only on an SPFolderNode that has a DirInfo; otherwise nothing happens. Failures are
        /// shown with the wording for a folder that cannot be created.
        /// </summary>
        private void Create_NewFolder_Tree_Click(object sender, EventArgs e)
        {
            try
            {
                SPFolderNode pSPSelNode = this.SelectedNode as SPFolderNode;

                if (pSPSelNode != null && pSPSelNode.DirInfo != null)
                {
                    CmdCreateNewFolder.CreateSPFolder(pSPSelNode);
                }
            }
            catch (System.Exception oException)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The folder cannot be created in the selected location\n due to the reason:\n\n{0}", oException.Message), "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Deletes the selected SharePoint folder through CmdDeleteNode.DeleteSPFolder when it has
        /// a DirInfo.
        /// </summary>
        private void Delete_Tree_Object_Click(object sender, EventArgs e)
        {
            try
            {
                SPFolderNode pSPSelNode = this.SelectedNode as SPFolderNode;

                if (pSPSelNode != null && pSPSelNode.DirInfo != null)
                {
                    CmdDeleteNode.DeleteSPFolder(pSPSelNode);
                    // This return skips the cursor reset at the end of the method.
                    return;
                }
            }
            catch (System.Exception oException)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The object cannot be deleted due to the reason:\n\n{0}", oException.Message), "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }

            // Reached only when nothing was deleted: no SharePoint folder with a DirInfo was
            // selected, or the delete threw.
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Renames the selected SharePoint folder's DirInfo. Only if RenameSPFolder returns true is
        /// the parent refreshed, rather than the node itself. A folder whose parent is not an
        /// SPFolderNode, such as a root, is renamed but not refreshed.
        /// </summary>
        private void Rename_SP_Tree_Click(object sender, EventArgs e)
        {
            try
            {
                SPFolderNode pSPSelNode = this.SelectedNode as SPFolderNode;

                if (pSPSelNode == null || pSPSelNode.DirInfo == null)
                    return;

                SPFolderNode parent = pSPSelNode.Parent as SPFolderNode;

                if (CmdRenameFolder.RenameSPFolder(pSPSelNode.DirInfo))
                {
                    if (parent != null && parent.TreeView != null)
                    {
                        // RefreshNode is called on this tree, but it uses the parent's own
                        // TreeView to pick the placeholder type, so the result matches the tree
                        // that holds the parent.
                        this.RefreshNode(parent);
                        parent.TreeView.LoadDetails(parent);
                    }
                }
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(string.Format("The object cannot be renamed due to the reason:\n\n{0}", oException.Message), "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Pastes into a selected DirectoryNode only when InternalClipboard.Is_SP_Data returns
        /// true. A null clipboard, a false result or a selection that is not a DirectoryNode does
        /// nothing. For example, copying a SharePoint folder and pasting on a local folder calls
        /// UploadFromSPtoFS with a one-element array.
        /// </summary>
        private void Paste_FS_Tree_Click(object sender, EventArgs e)
        {
            try
            {
                DirectoryNode pFSSelNode = this.SelectedNode as DirectoryNode;

                if (pFSSelNode == null)
                    return;

                object[] arrCopiedFiles = (object[])InternalClipboard.Data;
                if (arrCopiedFiles == null)
                    return;

                if (InternalClipboard.Is_SP_Data())
                {
                    CmdTransferDocuments.UploadFromSPtoFS(ref arrCopiedFiles, ref pFSSelNode);
                }
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(oException.Message);
            }
        }

        /// <summary>
        /// Starts explorer.exe with the selected folder's full path as its argument. The finally
        /// block also runs on the early return, so every call, even one with no DirectoryNode
        /// selected, pauses 120 ms and resets the cursor.
        /// </summary>
        private void OpenExplorer_FS_Tree_Click(object sender, EventArgs e)
        {
            try
            {
                DirectoryNode pFSSelNode = this.SelectedNode as DirectoryNode;

                if (pFSSelNode == null || pFSSelNode.DirInfo == null)
                    return;

                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                System.Diagnostics.Process.Start("explorer.exe", pFSSelNode.DirInfo.FullName);
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(oException.Message);
            }
            finally
            {
                System.Threading.Thread.Sleep(120);
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Creates a folder under the selected DirectoryNode through
        /// CmdCreateNewFolder.CreateFSFolder. A selection of another type, or one with no DirInfo,
        /// returns without a message.
        /// </summary>
        private void CreateNew_FS_FolderClick(object sender, System.EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            try
            {
                DirectoryNode pFSSelNode = null;
                if (this.SelectedNode is DirectoryNode)
                {
                    pFSSelNode = (DirectoryNode)this.SelectedNode;
                }
                if (pFSSelNode == null || pFSSelNode.DirInfo == null)
                    return;

                CmdCreateNewFolder.CreateFSFolder(pFSSelNode);
            }
            catch (Exception oException)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The folder cannot be created in the selected location\n due to the reason:\n\n{0}", oException.Message), "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// This is the bulk handler pattern: the selected TreeNode itself, not its DirInfo, goes to
        /// the command in a one-element array. isSuccess starts true and becomes false on an
        /// exception, so otherwise the command's return value decides whether the node is
        /// refreshed. The refresh runs in finally, after the command has finished. No node type
        /// check is made here, so the command receives whatever node is selected.
        /// </summary>
        private void BulkCheckIN_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            object[] arrSelectedRows = new object[1];
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            arrSelectedRows[0] = this.SelectedNode;

            bool isSuccess = true;

            try
            {
                isSuccess = CmdBulkOperations.BulkCheckIn(ref arrSelectedRows);
            }
            catch
            {
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    this.TreeRefreshNode_Click(sender, e);
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Same shape as BulkCheckIN_TreeViewMenu_Click, with CmdDeleteVersionHistory.Execute
        /// deciding whether the node is refreshed.
        /// </summary>
        private void BulkDeleteHistory_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            object[] arrSelectedRows = new object[1];
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            arrSelectedRows[0] = this.SelectedNode;

            bool isSuccess = true;

            try
            {
                isSuccess = CmdDeleteVersionHistory.Execute(ref arrSelectedRows);
            }
            catch
            {
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    this.TreeRefreshNode_Click(sender, e);
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        /// <summary>
        /// Same shape as the other bulk handlers, with CmdBulkUpdateVersioningSettings.Execute as
        /// the command.
        /// </summary>
        private void BulkUpdateVersioningSettings_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            object[] arrSelectedRows = new object[1];
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            arrSelectedRows[0] = this.SelectedNode;

            bool isSuccess = true;

            try
            {
                isSuccess = CmdBulkUpdateVersioningSettings.Execute(ref arrSelectedRows);
            }
            catch
            {
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    this.TreeRefreshNode_Click(sender, e);
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Uses the same command pattern as the other bulk handlers, but on success it refreshes
        /// the parent of the selected SharePoint folder instead of the folder. A selection that is
        /// not an SPFolderNode, or that has no SPFolderNode parent, gets no refresh.
        /// </summary>
        private void BulkRename_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            object[] arrSelectedRows = new object[1];
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            arrSelectedRows[0] = this.SelectedNode;

            bool isSuccess = true;

            try
            {
                isSuccess = CmdBulkOperations.BulkRenameItems(ref arrSelectedRows);
            }
            catch
            {
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

                    if (pSPSelRow != null)
                    {
                        var parent = pSPSelRow.Parent as SPFolderNode;

                        if (parent != null && parent.TreeView != null)
                        {
                            // As in Rename_SP_Tree_Click, RefreshNode reads the parent's own
                            // TreeView, and then the parent's tree loads details for it.
                            this.RefreshNode(parent);
                            parent.TreeView.LoadDetails(parent);
                        }
                    }
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }


        /// <summary>
        /// Opens the selected SharePoint folder through CmdOpenInBrowser only when IsEnabled
        /// returns true for its DirInfo. Errors are dropped without a message.
        /// </summary>
        private void ViewBrowser_ListViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

            if (pSPSelRow == null || pSPSelRow.DirInfo == null)
                return;

            try
            {
                if (CmdOpenInBrowser.IsEnabled(pSPSelRow.DirInfo))
                {
                    var command = new CmdOpenInBrowser();
                    command.Execute(pSPSelRow.DirInfo);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This is the report handler pattern. Unlike the bulk handlers, these pass the
        /// SPFolderNode's DirInfo rather than the node, and they require a non-null DirInfo.
        /// Exceptions are caught and dropped, so a failed export shows nothing here.
        /// </summary>
        private void ExportContentList_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

            if (pSPSelRow == null || pSPSelRow.DirInfo == null)
                return;

            object[] arrSelectedRows = new object[1];
            arrSelectedRows[0] = pSPSelRow.DirInfo;

            try
            {
                CmdExportContentList.Execute(ref arrSelectedRows);
            }
            catch (Exception oException) { }
        }

        /// <summary>
        /// Same report pattern, with CmdExportCheckedOutDocInfos as the command.
        /// </summary>
        private void ExportListCheckedOutFiles_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

            if (pSPSelRow == null || pSPSelRow.DirInfo == null)
                return;

            object[] arrSelectedRows = new object[1];
            arrSelectedRows[0] = pSPSelRow.DirInfo;

            try
            {
                CmdExportCheckedOutDocInfos.Execute(ref arrSelectedRows);
            }
            catch (Exception oException) { }
        }

        /// <summary>
        /// Same report pattern; this command is a new instance created on each click.
        /// </summary>
        private void ExportMetadata_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

            if (pSPSelRow == null || pSPSelRow.DirInfo == null)
                return;

            object[] arrSelectedRows = new object[1];
            arrSelectedRows[0] = pSPSelRow.DirInfo;

            try
            {
                var command = new CmdExportMetaData();
                command.Execute(ref arrSelectedRows);
            }
            catch (Exception oException) { }
        }

        /// <summary>
        /// Storage report for the selected folder's DirInfo, using a new command instance on each
        /// call.
        /// </summary>
        private void ExportStorageReport_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

            if (pSPSelRow == null || pSPSelRow.DirInfo == null)
                return;

            object[] arrSelectedRows = new object[1];
            arrSelectedRows[0] = pSPSelRow.DirInfo;

            try
            {
                var command = new CmdExportStorageReport();
                command.Execute(ref arrSelectedRows);
            }
            catch (Exception oException) { }
        }

        /// <summary>
        /// Same report pattern, but Execute takes the array by value rather than by ref.
        /// </summary>
        private void ExportExternalSharingReport_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

            if (pSPSelRow == null || pSPSelRow.DirInfo == null)
                return;

            object[] arrSelectedRows = new object[1];
            arrSelectedRows[0] = pSPSelRow.DirInfo;

            try
            {
                var command = new CmdExportExternalSharingReport();
                command.Execute(arrSelectedRows);
            }
            catch (Exception oException) { }
        }

        /// <summary>
        /// Site-level storage report; the flow is identical to the per-library report, with
        /// CmdExportStorageReportSite as the command.
        /// </summary>
        private void ExportStorageReportSite_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            SPFolderNode pSPSelRow = this.SelectedNode as SPFolderNode;

            if (pSPSelRow == null || pSPSelRow.DirInfo == null)
                return;

            object[] arrSelectedRows = new object[1];
            arrSelectedRows[0] = pSPSelRow.DirInfo;

            try
            {
                var command = new CmdExportStorageReportSite();
                command.Execute(ref arrSelectedRows);
            }
            catch (Exception oException) { }
        }

        /// <summary>
        /// Renames the selected DirectoryNode through CmdRenameFolder.RenameFSFolder. It passes the
        /// node itself, whereas the SharePoint rename passes DirInfo and refreshes the parent
        /// afterwards; no refresh happens here.
        /// </summary>
        private void Rename_FS_FolderClick(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            try
            {
                DirectoryNode pFSSelNode = null;
                if (this.SelectedNode is DirectoryNode)
                {
                    pFSSelNode = (DirectoryNode)this.SelectedNode;
                }

                if (pFSSelNode == null || pFSSelNode.DirInfo == null)
                    return;

                CmdRenameFolder.RenameFSFolder(pFSSelNode);
            }
            catch (Exception oException)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The folder cannot be renamed due to the reason:\n\n{0}", oException.Message), "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Deletes the selected DirectoryNode through CmdDeleteNode.DeleteFSFolder, with the same
        /// guards as the file-system rename. Failures are shown with the delete wording.
        /// </summary>
        private void Delete_FS_FolderClick(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            try
            {
                DirectoryNode pFSSelNode = null;
                if (this.SelectedNode is DirectoryNode)
                {
                    pFSSelNode = (DirectoryNode)this.SelectedNode;
                }

                if (pFSSelNode == null || pFSSelNode.DirInfo == null)
                    return;

                CmdDeleteNode.DeleteFSFolder(pFSSelNode);
            }
            catch (System.Exception oException)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The folder cannot be deleted due to the reason:\n\n{0}", oException.Message), "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Ctrl+C and F5 call their handlers whatever the SOLRIFENType, relying on those handlers'
        /// own node checks. The other keys pick a handler family from SOLRIFENType, and Ctrl+X acts
        /// only when it is SharePoint. Nothing runs while no node is selected.
        /// </summary>
        private void tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            // The key event args are passed on as plain EventArgs, and no handler reads key data
            // from them.
            if (e.KeyCode == Keys.C && e.Control)
            {
                this.Copy_Tree_Click(sender, e);
            }
            else if (e.KeyCode == Keys.V && e.Control)
            {
                // Dispatch uses the SOLRIFENType property, not the runtime tree type. The constructor
                // sets it to FileSystem, so a tree whose SOLRIFENType is never changed sends Ctrl+V,
                // Ctrl+D, Delete and F2 to the file-system handlers.
                if (this.SOLRIFENType == SOLRIFENType.FileSystem)
                {
                    this.Paste_FS_Tree_Click(sender, e);
                }
                else if (this.SOLRIFENType == SOLRIFENType.SharePoint)
                {
                    this.Paste_Tree_Click(sender, e);
                }
            }
            else if (e.KeyCode == Keys.D && e.Control)
            {
                // Unlike Ctrl+V and F2, any SOLRIFENType other than FileSystem takes the SharePoint
                // branch here, and the same holds for Delete.
                if (this.SOLRIFENType == SOLRIFENType.FileSystem)
                {
                    this.CreateNew_FS_FolderClick(sender, e);
                }
                else
                {
                    this.Create_NewFolder_Tree_Click(sender, e);
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                this.TreeRefreshNode_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (this.SOLRIFENType == SOLRIFENType.FileSystem)
                {
                    this.Delete_FS_FolderClick(sender, e);
                }
                else
                {
                    this.Delete_Tree_Object_Click(sender, e);
                }
            }
            else if (e.KeyCode == Keys.F2)
            {
                if (this.SOLRIFENType == SOLRIFENType.FileSystem)
                {
                    this.Rename_FS_FolderClick(sender, e);
                }
                else if (this.SOLRIFENType == SOLRIFENType.SharePoint)
                {
                    this.Rename_SP_Tree_Click(sender, e);
                }
            }
            else if (e.KeyCode == Keys.X && e.Control)
            {
                if (this.SOLRIFENType == SOLRIFENType.SharePoint)
                {
                    this.Cut_TreeViewMenu_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Same bulk pattern, with CmdBulkOperations.BulkUpdate as the command. Here the array is
        /// filled before the wait cursor appears, which does not change the result.
        /// </summary>
        private void BulkUpdate_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            object[] arrSelectedRows = new object[1];

            arrSelectedRows[0] = this.SelectedNode;
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            bool isSuccess = true;

            try
            {
                isSuccess = CmdBulkOperations.BulkUpdate(ref arrSelectedRows);
            }
            catch
            {
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    this.TreeRefreshNode_Click(sender, e);
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Same bulk pattern, with CmdBulkEditContentTypes.Execute as the command.
        /// </summary>
        private void BulkUpdateContentTypes_TreeViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null)
                return;

            object[] arrSelectedRows = new object[1];

            arrSelectedRows[0] = this.SelectedNode;
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            bool isSuccess = true;

            try
            {
                isSuccess = CmdBulkEditContentTypes.Execute(ref arrSelectedRows);
            }
            catch
            {
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    this.TreeRefreshNode_Click(sender, e);
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        /// <summary>
        /// Builds the three context menus in designer style. m_ctxMenu_LL_Tree receives the
        /// SharePoint commands along with Bulk Operations and Reports submenus, m_CtxMenu_FS_Tree
        /// receives the file-system folder commands, and m_ctxMenu_SP_Tree receives no items. The
        /// shortcut keys shown on the items (Ctrl+D, F2, Delete, Ctrl+C, Ctrl+V, Ctrl+X and F5)
        /// match the keys tree_KeyDown handles. The Tag of 1004 set on the file-system rename item
        /// is replaced by InitCmdIdentifiers, which the constructor calls afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_ctxMenu_LL_Tree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_ctxMenu_SP_Tree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_createNewMenuItem_LL_Tree = new System.Windows.Forms.ToolStripMenuItem();
            this.m_deleteMenuItem_LL_Tree = new System.Windows.Forms.ToolStripMenuItem();
            this.m_renameMenuItem_LL_Tree = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparatorExport2Excel = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparatorCutMove = new System.Windows.Forms.ToolStripSeparator();
            this.m_LL_CopyFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutAndMoveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_pasteMenuItem_LL_Tree = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_LL_TreeRefreshNode = new System.Windows.Forms.ToolStripMenuItem();
            this.m_LL_Properties = new System.Windows.Forms.ToolStripMenuItem();
            this.m_SP_BulkOperations = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkCheckInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkDeleteHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkUpdateVersioningSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkUpdateContentTypesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsParentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportContentListToExcelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCheckedOutFilesToExcelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMetadataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportStorageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportStorageSiteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportExternalSharingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openinBrowseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkUpdateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkRenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commandNewFolder_FS_TREE_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commandRenameFolder_FS_TREE_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_CtxMenu_FS_Tree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_DeleteFolder_FS_TREE_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.m_FS_CopyFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_pasteMenuItem_FS_Tree = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_OpenExplorerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_FS_Refresh_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenu_LL_Tree.SuspendLayout();
            this.m_ctxMenu_SP_Tree.SuspendLayout();
            this.m_CtxMenu_FS_Tree.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctxMenu_LL_Tree
            // 
            this.m_ctxMenu_LL_Tree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_createNewMenuItem_LL_Tree,
            this.m_renameMenuItem_LL_Tree,
            this.m_deleteMenuItem_LL_Tree,
            this.toolStripSeparator7,
            this.m_LL_CopyFolderMenuItem,
            this.m_pasteMenuItem_LL_Tree,
            this.toolStripSeparator2,
            this.cutAndMoveMenuItem,
            this.toolStripSeparatorCutMove,
            this.m_LL_TreeRefreshNode,
            this.toolStripSeparator8,
            this.m_LL_Properties,
            this.toolStripSeparator9,
            this.m_SP_BulkOperations,
            this.toolStripSeparatorExport2Excel,
            this.reportsParentMenuItem,
            this.toolStripSeparator10,
            this.openinBrowseMenuItem});
            this.m_ctxMenu_LL_Tree.Name = "m_contextMenuTargetTree";
            this.m_ctxMenu_LL_Tree.Size = new System.Drawing.Size(177, 126);
            // 
            // m_createNewMenuItem_LL_Tree
            // 
            this.m_createNewMenuItem_LL_Tree.Image = global::Migrator.Properties.Resources.new_folder32;
            this.m_createNewMenuItem_LL_Tree.Name = "m_createNewMenuItem_LL_Tree";
            this.m_createNewMenuItem_LL_Tree.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.m_createNewMenuItem_LL_Tree.Size = new System.Drawing.Size(176, 22);
            this.m_createNewMenuItem_LL_Tree.Text = "New Folder";
            // 
            // m_renameMenuItem_LL_Tree
            // 
            this.m_renameMenuItem_LL_Tree.Image = global::Migrator.Properties.Resources.edit;
            this.m_renameMenuItem_LL_Tree.Name = "m_renameMenuItem_LL_Tree";
            this.m_renameMenuItem_LL_Tree.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.m_renameMenuItem_LL_Tree.Size = new System.Drawing.Size(176, 22);
            this.m_renameMenuItem_LL_Tree.Text = "Rename";
            // 
            // m_deleteMenuItem_LL_Tree
            // 
            this.m_deleteMenuItem_LL_Tree.Image = global::Migrator.Properties.Resources.delete16;
            this.m_deleteMenuItem_LL_Tree.Name = "m_deleteMenuItem_LL_Tree";
            this.m_deleteMenuItem_LL_Tree.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.m_deleteMenuItem_LL_Tree.Size = new System.Drawing.Size(176, 22);
            this.m_deleteMenuItem_LL_Tree.Text = "Delete";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(173, 6);
            // 
            // m_LL_CopyFolderMenuItem
            // 
            this.m_LL_CopyFolderMenuItem.Image = global::Migrator.Properties.Resources.copy;
            this.m_LL_CopyFolderMenuItem.Name = "m_LL_CopyFolderMenuItem";
            this.m_LL_CopyFolderMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.m_LL_CopyFolderMenuItem.Size = new System.Drawing.Size(176, 22);
            this.m_LL_CopyFolderMenuItem.Text = "Copy Folder";
            // 
            // cutAndMoveMenuItem
            // 
            this.cutAndMoveMenuItem.Image = global::Migrator.Properties.Resources.file_move;
            this.cutAndMoveMenuItem.Name = "cutAndMoveMenuItem";
            this.cutAndMoveMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutAndMoveMenuItem.Size = new System.Drawing.Size(176, 22);
            this.cutAndMoveMenuItem.Text = "Cut && Move";
            // 
            // toolStripSeparatorCutMove
            // 
            this.toolStripSeparatorCutMove.Name = "toolStripSeparatorCutMove";
            this.toolStripSeparatorCutMove.Size = new System.Drawing.Size(173, 6);
            // 
            // m_pasteMenuItem_LL_Tree
            // 
            this.m_pasteMenuItem_LL_Tree.Image = global::Migrator.Properties.Resources.paste16;
            this.m_pasteMenuItem_LL_Tree.Name = "m_pasteMenuItem_LL_Tree";
            this.m_pasteMenuItem_LL_Tree.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.m_pasteMenuItem_LL_Tree.Size = new System.Drawing.Size(176, 22);
            this.m_pasteMenuItem_LL_Tree.Text = "Paste";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(173, 6);
            // 
            // m_LL_TreeRefreshNode
            // 
            this.m_LL_TreeRefreshNode.Image = global::Migrator.Properties.Resources.refresh16;
            this.m_LL_TreeRefreshNode.Name = "m_LL_TreeRefreshNode";
            this.m_LL_TreeRefreshNode.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.m_LL_TreeRefreshNode.Size = new System.Drawing.Size(176, 22);
            this.m_LL_TreeRefreshNode.Text = "Refresh";
            // 
            // m_LL_Properties
            // 
            this.m_LL_Properties.Image = global::Migrator.Properties.Resources.info;
            this.m_LL_Properties.Name = "m_LL_Properties";
            this.m_LL_Properties.Size = new System.Drawing.Size(176, 22);
            this.m_LL_Properties.Text = "Properties";
            // 
            // m_SP_BulkOperations
            // 
            this.m_SP_BulkOperations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bulkCheckInMenuItem,
            this.toolStripSeparator11,
            this.bulkUpdateMenuItem,
            this.bulkUpdateContentTypesMenuItem,
            this.toolStripSeparator15,
            this.bulkDeleteHistoryMenuItem,
            this.toolStripSeparator16,
            this.bulkUpdateVersioningSettingsMenuItem,
            this.toolStripSeparator12,
            this.bulkRenameMenuItem});
            this.m_SP_BulkOperations.Image = global::Migrator.Properties.Resources.bulkOperations;
            this.m_SP_BulkOperations.Name = "m_SP_BulkOperations";
            this.m_SP_BulkOperations.Size = new System.Drawing.Size(176, 22);
            this.m_SP_BulkOperations.Text = "Bulk Operations";
            // 
            // bulkCheckInMenuItem
            // 
            this.bulkCheckInMenuItem.Image = global::Migrator.Properties.Resources.addVersion;
            this.bulkCheckInMenuItem.Name = "bulkCheckInMenuItem";
            this.bulkCheckInMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bulkCheckInMenuItem.Text = "Bulk check in...";
            // 
            // bulkDeleteHistoryMenuItem
            // 
            this.bulkDeleteHistoryMenuItem.Image = global::Migrator.Properties.Resources.delete_history;
            this.bulkDeleteHistoryMenuItem.Name = "bulkDeleteHistoryMenuItem";
            this.bulkDeleteHistoryMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bulkDeleteHistoryMenuItem.Text = "Bulk delete Version History...";
            // 
            // bulkUpdateVersioningSettingsMenuItem
            // 
            this.bulkUpdateVersioningSettingsMenuItem.Image = global::Migrator.Properties.Resources.gear;
            this.bulkUpdateVersioningSettingsMenuItem.Name = "bulkUpdateVersioningSettingsMenuItem";
            this.bulkUpdateVersioningSettingsMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bulkUpdateVersioningSettingsMenuItem.Text = "Bulk update Versioning Settings...";
            // 
            // bulkUpdateContentTypesMenuItem
            // 
            this.bulkUpdateContentTypesMenuItem.Image = global::Migrator.Properties.Resources.editContentTypes2;
            this.bulkUpdateContentTypesMenuItem.Name = "bulkUpdateContentTypesMenuItem";
            this.bulkUpdateContentTypesMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bulkUpdateContentTypesMenuItem.Text = "Bulk update Content Types...";
            // 
            // reportsParentMenuItem
            // 
            this.reportsParentMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportContentListToExcelMenuItem,
            this.exportCheckedOutFilesToExcelMenuItem,
            this.toolStripSeparator14,
            this.exportMetadataMenuItem,
            this.toolStripSeparator17,
            this.exportStorageMenuItem,
            this.exportStorageSiteMenuItem,
            this.toolStripSeparator18,
            this.exportExternalSharingMenuItem});
            this.reportsParentMenuItem.Image = global::Migrator.Properties.Resources.report;
            this.reportsParentMenuItem.Name = "reportsParentMenuItem";
            this.reportsParentMenuItem.Text = "Reports";
            // 
            // exportContentListToExcelMenuItem
            // 
            this.exportContentListToExcelMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportContentListToExcelMenuItem.Name = "exportContentListToExcelMenuItem";
            this.exportContentListToExcelMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportContentListToExcelMenuItem.Text = "Export Content List...";
            // 
            // exportCheckedOutFilesToExcelMenuItem
            // 
            this.exportCheckedOutFilesToExcelMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportCheckedOutFilesToExcelMenuItem.Name = "exportCheckedOutFilesToExcelMenuItem";
            this.exportCheckedOutFilesToExcelMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportCheckedOutFilesToExcelMenuItem.Text = "Export List of Checked Out Files...";
            // 
            // exportMetadataMenuItem
            // 
            this.exportMetadataMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportMetadataMenuItem.Name = "exportMetadataMenuItem";
            this.exportMetadataMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportMetadataMenuItem.Text = "Export Metadata...";
            // 
            // exportStorageMenuItem
            // 
            this.exportStorageMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportStorageMenuItem.Name = "exportStorageMenuItem";
            this.exportStorageMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportStorageMenuItem.Text = "Export Storage Usage Report (per Library)...";
            // 
            // exportStorageSiteMenuItem
            // 
            this.exportStorageSiteMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportStorageSiteMenuItem.Name = "exportStorageSiteMenuItem";
            this.exportStorageSiteMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportStorageSiteMenuItem.Text = "Export Storage Usage Report (per Site)...";
            // 
            // exportExternalSharingMenuItem
            // 
            this.exportExternalSharingMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportExternalSharingMenuItem.Name = "exportExternalSharingMenuItem";
            this.exportExternalSharingMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportExternalSharingMenuItem.Text = "Export External Sharing Report...";
            // 
            // openinBrowseMenuItem
            // 
            this.openinBrowseMenuItem.Image = global::Migrator.Properties.Resources.web1;
            this.openinBrowseMenuItem.Name = "openinBrowseMenuItem";
            this.openinBrowseMenuItem.Size = new System.Drawing.Size(152, 22);
            this.openinBrowseMenuItem.Text = "View in Browser";
            // 
            // bulkUpdateMenuItem
            // 
            this.bulkUpdateMenuItem.Image = global::Migrator.Properties.Resources.edit;
            this.bulkUpdateMenuItem.Name = "bulkUpdateMenuItem";
            this.bulkUpdateMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bulkUpdateMenuItem.Text = "Bulk update Document Properties...";
            // 
            // bulkRenameMenuItem
            // 
            this.bulkRenameMenuItem.Image = global::Migrator.Properties.Resources.bulkRename;
            this.bulkRenameMenuItem.Name = "bulkRenameMenuItem";
            this.bulkRenameMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bulkRenameMenuItem.Text = "Enforce Naming Convention...";
            // 
            // commandNewFolder_FS_TREE_MenuItem
            // 
            this.commandNewFolder_FS_TREE_MenuItem.Image = global::Migrator.Properties.Resources.new_folder32;
            this.commandNewFolder_FS_TREE_MenuItem.Name = "commandNewFolder_FS_TREE_MenuItem";
            this.commandNewFolder_FS_TREE_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.commandNewFolder_FS_TREE_MenuItem.Size = new System.Drawing.Size(180, 22);
            this.commandNewFolder_FS_TREE_MenuItem.Text = "New Folder";
            // 
            // commandRenameFolder_FS_TREE_MenuItem
            // 
            this.commandRenameFolder_FS_TREE_MenuItem.Image = global::Migrator.Properties.Resources.edit;
            this.commandRenameFolder_FS_TREE_MenuItem.Name = "commandRenameFolder_FS_TREE_MenuItem";
            this.commandRenameFolder_FS_TREE_MenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.commandRenameFolder_FS_TREE_MenuItem.Size = new System.Drawing.Size(180, 22);
            this.commandRenameFolder_FS_TREE_MenuItem.Tag = 1004;
            this.commandRenameFolder_FS_TREE_MenuItem.Text = "Rename Folder";
            // 
            // m_CtxMenu_FS_Tree
            // 
            this.m_CtxMenu_FS_Tree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.commandNewFolder_FS_TREE_MenuItem,
            this.commandRenameFolder_FS_TREE_MenuItem,
            this.m_DeleteFolder_FS_TREE_MenuItem,
            this.toolStripSeparator6,
            this.m_FS_CopyFolderMenuItem,
            this.m_pasteMenuItem_FS_Tree,
            this.toolStripSeparator5,
            this.m_OpenExplorerToolStripMenuItem,
            this.toolStripSeparator4,
            this.m_FS_Refresh_MenuItem});
            this.m_CtxMenu_FS_Tree.Name = "m_contextMenuSource";
            this.m_CtxMenu_FS_Tree.Size = new System.Drawing.Size(181, 176);
            // 
            // m_DeleteFolder_FS_TREE_MenuItem
            // 
            this.m_DeleteFolder_FS_TREE_MenuItem.Image = global::Migrator.Properties.Resources.delete16;
            this.m_DeleteFolder_FS_TREE_MenuItem.Name = "m_DeleteFolder_FS_TREE_MenuItem";
            this.m_DeleteFolder_FS_TREE_MenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.m_DeleteFolder_FS_TREE_MenuItem.Size = new System.Drawing.Size(180, 22);
            this.m_DeleteFolder_FS_TREE_MenuItem.Text = "Delete Folder";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(177, 6);
            // 
            // m_FS_CopyFolderMenuItem
            // 
            this.m_FS_CopyFolderMenuItem.Image = global::Migrator.Properties.Resources.copy;
            this.m_FS_CopyFolderMenuItem.Name = "m_FS_CopyFolderMenuItem";
            this.m_FS_CopyFolderMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.m_FS_CopyFolderMenuItem.Size = new System.Drawing.Size(180, 22);
            this.m_FS_CopyFolderMenuItem.Text = "Copy Folder";
            // 
            // m_pasteMenuItem_FS_Tree
            // 
            this.m_pasteMenuItem_FS_Tree.Image = global::Migrator.Properties.Resources.paste16;
            this.m_pasteMenuItem_FS_Tree.Name = "m_pasteMenuItem_FS_Tree";
            this.m_pasteMenuItem_FS_Tree.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.m_pasteMenuItem_FS_Tree.Size = new System.Drawing.Size(180, 22);
            this.m_pasteMenuItem_FS_Tree.Text = "Paste";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(177, 6);
            // 
            // m_OpenExplorerToolStripMenuItem
            // 
            this.m_OpenExplorerToolStripMenuItem.Image = global::Migrator.Properties.Resources.explorer;
            this.m_OpenExplorerToolStripMenuItem.Name = "m_OpenExplorerToolStripMenuItem";
            this.m_OpenExplorerToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.m_OpenExplorerToolStripMenuItem.Text = "Open Folder in Explorer";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(177, 6);
            // 
            // m_FS_Refresh_MenuItem
            // 
            this.m_FS_Refresh_MenuItem.Image = global::Migrator.Properties.Resources.refresh16;
            this.m_FS_Refresh_MenuItem.Name = "m_FS_Refresh_MenuItem";
            this.m_FS_Refresh_MenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.m_FS_Refresh_MenuItem.Size = new System.Drawing.Size(180, 22);
            this.m_FS_Refresh_MenuItem.Text = "Refresh";
            // 
            // LineColor
            // 
            this.LineColor = System.Drawing.Color.Black;
            this.m_ctxMenu_LL_Tree.ResumeLayout(false);
            this.m_CtxMenu_FS_Tree.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
