/*
 * A Windows Forms tree that shows a server's folder hierarchy and loads it lazily, one level at a
 * time. Load resets the icon list and builds a root node. Each LLFolderNode gets a placeholder
 * child so it shows an expand sign without fetching anything. On BeforeExpand the placeholder is
 * swapped for the real subfolders, and for documents when files are shown. When files are hidden,
 * selecting a folder fills the detail list on this view's side instead.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Migrator.Connectors;
using System.IO;
	
namespace Migrator.Views
{


	public class LiveLinkTreeView : MigratorTreeView
	{
        /// <summary>
        /// True shows documents as tree nodes under their folder. False keeps the tree to folders
        /// and shows contents in the detail list when a folder is selected.
        /// </summary>
        bool _showFiles;
		ImageList _imageList;
		/// <summary>
		/// Maps keys to _imageList indices. Boxed int constants cover container kinds, and file
		/// extension strings cover icons cached by GetIconImageIndex.
		/// </summary>
		Hashtable _systemIcons;
	    ViewsLoader m_pViewsLoader;
        /// <summary>
        /// These constants are image list indices, so they only hold while Load adds the seven
        /// icons in this same order.
        /// </summary>
        public static readonly int Folder = 0;
        public static readonly int Project = 1;
        public static readonly int OpenFolder = 2;
        public static readonly int myWS = 3;
        public static readonly int enterpriseWS = 4;
        public static readonly int emailFolder = 5;
        public static readonly int emailContainer = 6;

        public LiveLinkTreeView(ViewsLoader viewsLoader)
        {
            _showFiles = true;
            _imageList = new ImageList();
            _systemIcons = new Hashtable();
            m_pViewsLoader = viewsLoader;

            ImageList = _imageList;

            this.MouseDown += new MouseEventHandler(LiveLinkTreeView_MouseDown);
            this.BeforeExpand += new TreeViewCancelEventHandler(LiveLinkTreeView_BeforeExpand);
            this.AfterSelect += new TreeViewEventHandler(LiveLinkTreeView_AfterSelect);
            // The Opening handler is attached only if the menu already exists when the view is
            // constructed.
            if (this.ContextMenu_LL_Tree != null)
            {
                ContextMenu_LL_Tree.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
            }
        }

        /// <summary>
        /// Selects the node under the pointer, so a right-click also selects it before the context
        /// menu opens.
        /// </summary>
        private void LiveLinkTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode node;
            node = this.GetNodeAt(e.X, e.Y);
            if (node == null)
            {
                return;
            }

            try
            {
                if (this.m_pViewsLoader.MainFrame != null && this.m_pViewsLoader.MainFrame.AdditionalViewsActive())
                {
                    // Clearing the selection first means re-clicking the current node is still a
                    // change from null, so selection handling runs again while additional views
                    // are active.
                    this.SelectedNode = null;
                }
                this.SelectedNode = node;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("An error occurs\n\n The original error message:\n\n{0}", ex.Message), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Documents have no children to load. Every other node reaching the cast is expected to be
        /// an LLFolderNode.
        /// </summary>
        void LiveLinkTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            LLFolderNode dir;
            if (e.Node is LLDocumentNode)
                return;
            dir = (LLFolderNode)e.Node;
            if (dir != null && !dir.Loaded)
            {
                Cursor.Current = Cursors.WaitCursor;
                
                // Removes the placeholder at index 0 before real children are added, which makes
                // Loaded true so later expansions skip this block.
                dir.Nodes[0].Remove();
                dir.LoadDirectory();

                // The root is created with ID -1, so documents are never listed at server level.
                // For deeper folders, documents load only when the subfolders don't already
                // account for NumChildNodes. For example, 3 subfolders out of 5 children gives 3 <
                // 5, so files load.
                if (dir.DirInfo.ID > 0)
                {
                    // Load files for the folder only if we haven't loaded all of them
                   if (_showFiles && !(dir.Nodes.Count >= dir.DirInfo.NumChildNodes))
                        dir.LoadFiles();
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Selections made while BlockingExpand is set are ignored. If the node is not a folder,
        /// dir is null and LoadDetails does nothing.
        /// </summary>
        void LiveLinkTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node is LLDocumentNode || MigratorTreeView.BlockingExpand)
                return;

            LLFolderNode dir = e.Node as LLFolderNode;

            if (!_showFiles)
                this.LoadDetails(dir);
        }

        /// <summary>
        /// Clears the cached icons, the image list and all nodes, then rebuilds the root for the
        /// given server path and name.
        /// </summary>
        public override void Load(string llServerPath, string strName)
        {
            _systemIcons.Clear();
            _imageList.Images.Clear();

            this.Nodes.Clear();
            
            // Add icons to the image list
            Icon iconFolder = new Icon(GetType(), "folder.ico");
            Icon iconOpenFolder = new Icon(GetType(), "folderopen.ico");
            Icon iconProject = new Icon(GetType(), "llproject.ico");
            Icon iconmyWS = new Icon(GetType(), "myWS.ico");
            Icon iconenterpriseWS = new Icon(GetType(), "enterpriseWS.ico");
            Icon iconemailfolder = new Icon(GetType(), "emailfolder.ico");
            Icon iconemailcontainer = new Icon(GetType(), "emailcontainer.ico");

             // Add folder, project icon and open folder
             _imageList.Images.Add(iconFolder);
             _imageList.Images.Add(iconProject);
             _imageList.Images.Add(iconOpenFolder);
             _imageList.Images.Add(iconmyWS);
             _imageList.Images.Add(iconenterpriseWS);
             _imageList.Images.Add(iconemailfolder);
             _imageList.Images.Add(iconemailcontainer);

             // Keys are the boxed constants, each mapped to the index its icon was just added at.
             _systemIcons.Add(Folder, 0);
             _systemIcons.Add(Project, 1);
             _systemIcons.Add(OpenFolder, 2);
             _systemIcons.Add(myWS, 3);
             _systemIcons.Add(enterpriseWS, 4);
             _systemIcons.Add(emailFolder, 5);
             _systemIcons.Add(emailContainer, 6);
             // ID -1 marks the server root and makes Virtualize always add a placeholder for it.
             LiveLinkNode serverNode = new LiveLinkNode(-1, -1, strName, true);
            serverNode.FullPath = llServerPath;
            LLFolderNode root = new LLFolderNode(this, serverNode);

            root.ContextMenuStrip = GetConextMenu();
            root.BackColor = Color.Khaki;
            root.Text = strName;
            // Expanding raises BeforeExpand, which replaces the placeholder with the root's
            // subfolders.
            root.Expand();

            if (!_showFiles)
            {
                this.LoadDetails(root);
                // BlockingExpand is set around the selection so AfterSelect returns early and the
                // details just loaded are not loaded twice.
                MigratorTreeView.BlockingExpand = true;
                this.SelectedNode = (TreeNode)root;
                MigratorTreeView.BlockingExpand = false;
            }
        }

		/// <summary>
		/// Points the list view on this tree's side at the folder node before filling it, so the
		/// list knows which node its rows belong to.
		/// </summary>
		public void LoadDetails(LLFolderNode node)
		{
			if (node != null)
			{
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
		}

        /// <summary>
        /// Clears this side's list, then adds folders as three-column rows and documents as
        /// four-column rows. The count text is singular only for exactly one child: 1 gives "1
        /// Item", 0 gives "0 Items".
        /// </summary>
        public void LoadDetails(LiveLinkNode node)
        {
            Cursor.Current = Cursors.WaitCursor;

            m_pViewsLoader.ClearDetailList(Orientation);
			
            // Add folders
            foreach (LiveLinkNode folderNode in node.GetFolders())
            {
                string[] row = new string[3];
                row[0] = folderNode.Name;
                row[1] = folderNode.ModDate;
                string numItemsStr;
                if (folderNode.NumChildNodes == 1)
                {
                    numItemsStr = string.Format("{0} Item", folderNode.NumChildNodes);
                }
                else
                {
                    numItemsStr = string.Format("{0} Items", folderNode.NumChildNodes);
                }
                row[2] = numItemsStr;
                m_pViewsLoader.FillDetailList(row, folderNode, true, Orientation);
            }
			
            // Add documents
            foreach (LiveLinkNode fileNode in node.GetDocuments())
            {
                string[] row = new string[4];
                row[0] = fileNode.Name;
                row[1] = fileNode.ModDate;
                row[2] = fileNode.SizeKBString;
                row[3] = fileNode.FileName;

                m_pViewsLoader.FillDetailList(row, fileNode, false, Orientation);
            }

            Cursor.Current = Cursors.Default;
        }
		
        //Returns the image array index
        public int GetIconImageIndex(string path)
        {
            string ext = Path.GetExtension(path);
            if (!_systemIcons.ContainsKey(ext))
            {
                Icon ic = ShellIcon.GetSmallIcon(path);
                _imageList.Images.Add(ic);
                _systemIcons.Add(ext, _imageList.Images.Count - 1);
            }

            return (int)_systemIcons[Path.GetExtension(path)];
        }

        public bool ShowFiles
        {
            get { return _showFiles; }
            set { _showFiles = value; }
        }

        /// <summary>
        /// Returns the tree's context menu, or null when none is set.
        /// </summary>
        public ContextMenuStrip GetConextMenu()
        {
            if (this.ContextMenu_LL_Tree != null)
                return this.ContextMenu_LL_Tree;
            else
                return null;
        }

        /// <summary>
        /// The copy item is enabled on every opening before the controller sees the selected node.
        /// CheckEnabler runs last and can change that state.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var copyFolderItem = this.ContextMenu_LL_Tree.Items["copyFolderToolStripMenuItem"];

            if (copyFolderItem != null)
            {
                copyFolderItem.Enabled = true;
                copyFolderItem.ToolTipText = "Copy the folder and its content";
            }
            m_mainController.SelectedElement = this.SelectedNode;
            m_mainController.CheckEnabler(ref m_ctxMenu_LL_Tree);
        }
    }

    public partial class LLFolderNode : TreeNode
    {
        /// <summary>
        /// The server item this node represents; its flags pick the icon and its counts drive lazy
        /// loading.
        /// </summary>
        LiveLinkNode _directoryInfo;
        public LiveLinkNode DirInfo
        {
            get { return _directoryInfo; }
            set { _directoryInfo = value; }
        }

        /// <summary>
        /// The root node of the tree.
        /// </summary>
        public LLFolderNode(LiveLinkTreeView tree, LiveLinkNode node)
        {
            _directoryInfo = node;
            Text = node.Name;
            SetImage();
            tree.Nodes.Add(this);
            Virtualize();
        }

        /// <summary>
        /// Adds itself under the parent before Virtualize, like the root constructor.
        /// </summary>
        public LLFolderNode(LLFolderNode parent, LiveLinkNode node)
        {
            _directoryInfo = node;
            Text = node.Name;
            SetImage();
            parent.Nodes.Add(this);
            Virtualize();
        }

        /// <summary>
        /// Picks the tree's icon for the kind of container; a plain folder shows open when selected.
        /// </summary>
        private void SetImage()
        {
            // Plain folders swap to the open icon when selected. The other kinds keep one icon,
            // and the first matching flag in the order below wins.
            int iImage = LiveLinkTreeView.Folder;
            int iSelected = LiveLinkTreeView.OpenFolder;
            if (_directoryInfo.IsProject)
                iImage = iSelected = LiveLinkTreeView.Project;
            else if (_directoryInfo.IsHome)
                iImage = iSelected = LiveLinkTreeView.myWS;
            else if (_directoryInfo.IsEnterprise)
                iImage = iSelected = LiveLinkTreeView.enterpriseWS;
            else if (_directoryInfo.IsEmailFolder)
                iImage = iSelected = LiveLinkTreeView.emailFolder;
            else if (_directoryInfo.IsEmailContainer)
                iImage = iSelected = LiveLinkTreeView.emailContainer;
            ImageIndex = iImage;
            SelectedImageIndex = iSelected;
        }

        /// <summary>
        /// A placeholder child gives the node an expand sign without fetching its contents. If
        /// reading ID or NumChildNodes throws, the error is swallowed and the node stays childless,
        /// so it looks like a leaf.
        /// </summary>
        private void Virtualize()
        {
            try
            {
                if (_directoryInfo.ID < 0 || _directoryInfo.NumChildNodes > 0)
                    new LLFakeChildNode(this);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each new LLFolderNode adds itself here and gets its own placeholder, so only one level
        /// is fetched per expansion.
        /// </summary>
        public void LoadDirectory()
        {
            foreach (LiveLinkNode folder in _directoryInfo.GetFolders())
                new LLFolderNode(this, folder);
        }

        public void LoadFiles()
        {
            foreach (LiveLinkNode file in _directoryInfo.GetDocuments())
                new LLDocumentNode(this, file);
        }

        /// <summary>
        /// True when there are no children, or the first child is a real node rather than the
        /// placeholder.
        /// </summary>
        public bool Loaded 
		{	
			get
			{			
				if (Nodes.Count == 0 || !(Nodes[0] is LLFakeChildNode))
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Hides the base property with a typed one; it assumes the node sits in a
		/// LiveLinkTreeView.
		/// </summary>
		public new LiveLinkTreeView TreeView
		{	get
			{ return (LiveLinkTreeView)base.TreeView; }
		}
	}

    /// <summary>
    /// An empty node that exists only to make its parent expandable. It attaches itself to the
    /// parent when constructed.
    /// </summary>
    public class LLFakeChildNode : TreeNode
    {
        public LLFakeChildNode(TreeNode parent)
            : base()
        {
            parent.Nodes.Add(this);
        }
    }
}
