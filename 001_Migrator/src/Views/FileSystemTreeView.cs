/*
 * A tree of disk folders that loads its children lazily and can fill the matching detail list with
 * a folder's contents. Load clears the icons and nodes and builds an expanded root node from a
 * path. BeforeExpand fills a node with its subdirectories, and with its files if ShowFiles is set,
 * the first time the node opens. When files are hidden, selecting a folder calls LoadDetails,
 * which links the folder to the left or right list view according to Orientation and lists
 * subfolders, then files, through the ViewsLoader. File icons are cached per extension as indexes
 * into the shared image list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using ListViewSorter;
using ZetaLongPaths;

namespace Migrator.Views
{
  public class FileSystemTreeView : MigratorTreeView
  {
    private bool _showFiles = true;
    private ImageList _imageList;
    /// <summary>
    /// Maps a file extension to its image list index. The two folder entries use the int keys 0 and
    /// 1, which never collide with string extension keys.
    /// </summary>
    private Hashtable _systemIcons;
    /// <summary>
    /// Folder and FolderOpen are image list indexes: Load adds folder.ico and then folderopen.ico,
    /// so they end up at 0 and 1.
    /// </summary>
    public static readonly int Folder = 0;
    public static readonly int FolderOpen = 1;


    private ViewsLoader m_pViewsLoader;

    public FileSystemTreeView(ViewsLoader viewsLoader)
    {
      _systemIcons = new Hashtable();
      _imageList = new ImageList();
      m_pViewsLoader = viewsLoader;

      this.ImageList = _imageList;
      this.MouseDown += new MouseEventHandler(this.FileSystemTreeView_MouseDown);
      this.BeforeExpand += new TreeViewCancelEventHandler(FileSystemTreeView_BeforeExpand);
      this.AfterSelect += new TreeViewEventHandler(FileSystemTreeView_AfterSelect);

      if (CtxMenu_FS_Tree != null)
      {
        CtxMenu_FS_Tree.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
      }
      this.TreeViewNodeSorter = new FSNodeSorter();
    }

    /// <summary>
    /// If the directory wasn't preloaded, then preload its subdirectories and its files
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileSystemTreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // Load sets BlockingExpand while it selects the root, so that selection does not reload the
      // details Load has just produced.
      if (e.Node is FileNode || MigratorTreeView.BlockingExpand)
        return;
      DirectoryNode selectedNode = (DirectoryNode)e.Node;
      if (!_showFiles)
      {
        LoadDetails(selectedNode);
      }
    }

    /// <summary>
    /// Selects the current node if it was right clicked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileSystemTreeView_MouseDown(object sender, MouseEventArgs e)
    {
      // Any mouse button selects the node under the pointer, so a context menu opened by a right
      // click acts on that node. Clicking empty space leaves the selection unchanged.
      TreeNode selectedNode = this.GetNodeAt(e.X, e.Y);
      if (selectedNode == null)
        return;
      this.SelectedNode = selectedNode;
    }

    /// <summary>
    /// Loads the node from the disk, when user expand the node
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileSystemTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
      if (e.Node is FileNode) return;
      DirectoryNode node = (DirectoryNode)e.Node;

      // Cancels the expand if the folder no longer exists on disk.
      if (!ZlpIOHelper.DirectoryExists(node.FullPath))
      {
        e.Cancel = true;
        return;
      }

      // Only an unloaded node is filled: its first child is removed, then subdirectories are
      // added, and files too when _showFiles is true.
      if (!node.Loaded)
      {
        node.Nodes[0].Remove();
        node.LoadDirectory();
        if (_showFiles) node.LoadFiles();
      }
    }

    public void LoadDetails(DirectoryNode node)
    {
      // Orientation decides which list view gets this folder as its ParentNode. With any other
      // value both list views are left unchanged, but the contents are still listed.
      if (Orientation.Equals(Direction.LEFT))
      {
        m_pViewsLoader.MainFrame.LeftListView.ParentNode = node;
      }
      else if (Orientation.Equals(Direction.RIGHT))
      {
        m_pViewsLoader.MainFrame.RightListView.ParentNode = node;
      }

      this.LoadDetails(node.DirInfo);
    }


    public void LoadDetails(ZlpDirectoryInfo node)
    {
      // Returns without changes for null or for a folder that no longer exists on disk, so the
      // current list stays as it is.
      if (node == null || !ZlpIOHelper.DirectoryExists(node.FullName))
        return;

      m_pViewsLoader.ClearDetailList(Orientation);

      // The sorter is removed while rows are added and a new ListViewColumnSorter is set once all
      // rows are in.
      m_pViewsLoader.MainFrame.LeftListView.ListViewItemSorter = null;
      try
      {
        foreach (ZlpDirectoryInfo subDirNode in node.GetDirectories())
        {
          string[] entry = { subDirNode.Name, subDirNode.LastWriteTime.ToString(), "" };
          // Drops the last three characters of the timestamp text, so with a time part that ends
          // in seconds, "12:30:45" becomes "12:30".
          entry[1] = entry[1].Substring(0, (entry[1].Length - 3));
          m_pViewsLoader.FillDetailList(entry, subDirNode, true, Orientation);
        }
      }
      catch (Exception)
      {
      }

      // A failure while listing subfolders ends only that loop. Files are listed in a separate try
      // block, and errors there are ignored as well.
      try
      {
        foreach (ZlpFileInfo fileInfo in node.GetFiles())
        {
          string[] entry = { fileInfo.Name, fileInfo.LastWriteTime.ToString(), "" };
          // For example, 1536 bytes gives 1.5, which N2 formats as "1.50 KB".
          double sizeKB = (double)fileInfo.Length / 1024;
          // Files keep the full timestamp text, unlike the shortened folder timestamps above.
          entry[1] = (fileInfo.LastWriteTime.ToString());
          entry[2] = string.Format("{0} KB", sizeKB.ToString("N2"));
          m_pViewsLoader.FillDetailList(entry, fileInfo, false, Orientation);
        }
      }
      catch (Exception)
      {
      }

      m_pViewsLoader.MainFrame.LeftListView.ListViewItemSorter = new ListViewColumnSorter();
    }


    /// <summary>
    /// Loads the directory tree from a given path
    /// </summary>
    /// <param name="directoryPath">Directory Path which want to load in the TreeView</param>
    public override void Load(string directoryPath, string strName)
    {
      // Throws before any existing nodes or icons are touched, so an invalid path leaves the
      // current tree intact.
      if (!ZlpIOHelper.DirectoryExists(directoryPath))
        throw new DirectoryNotFoundException("Directory Not Found");

      // The cache and the image list are cleared together so the cached indexes stay in step with
      // the images.
      _systemIcons.Clear();
      _imageList.Images.Clear();

      this.Nodes.Clear();

      // Add Folder Images
      Icon img = new Icon(typeof(FileSystemTreeView), "folder.ico");
      Icon img1 = new Icon(typeof(FileSystemTreeView), "folderopen.ico");

      _imageList.Images.Add(img);
      _imageList.Images.Add(img1);
      _systemIcons.Add(Folder, Folder);
      _systemIcons.Add(FolderOpen, FolderOpen);

      DirectoryNode rootNode = new DirectoryNode(this, new ZlpDirectoryInfo(directoryPath));
      rootNode.ContextMenuStrip = GetConextMenu();
      rootNode.Text = directoryPath;
      rootNode.BackColor = Color.Khaki;
      rootNode.Expand();
      if (!_showFiles)
      {
        LoadDetails(rootNode);
        MigratorTreeView.BlockingExpand = true;
        this.SelectedNode = rootNode;
        MigratorTreeView.BlockingExpand = false;
      }
    }

    public int GetIconImageIndex(string path)
    {
      // Get System Icon
      string extension = ZlpPathHelper.GetExtension(path);
      // The first file with a given extension fetches the shell icon for its own path. Later files
      // with that extension reuse the stored index, so a second .txt file gets the same icon as
      // the first.
      if (!_systemIcons.ContainsKey(extension))
      {
        Icon ico = ShellIcon.GetSmallIcon(path);

        _imageList.Images.Add(ico);
        _systemIcons.Add(extension, _imageList.Images.Count - 1);
      }
      return (int)_systemIcons[ZlpPathHelper.GetExtension(path)];
    }

    public bool ShowFiles
    {
      get { return _showFiles; }
      set { _showFiles = value; }
    }

    public ContextMenuStrip GetConextMenu()
    {
      // Returns null when either MainFrame or the menu is missing, and in that case the root node
      // gets no context menu.
      if (m_pViewsLoader.MainFrame != null && CtxMenu_FS_Tree != null)
      {
        return CtxMenu_FS_Tree;
      }
      return null;
    }
    /// <summary>
    /// we need to check the copy branch entry here
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Enables the copy-branch item each time the menu opens. The controller then receives the
      // selected node, and CheckEnabler is run on the menu.
      ToolStripItem tsClose = CtxMenu_FS_Tree.Items["copyBranchToolStripMenuItem"];
      if (tsClose != null)
      {
        tsClose.Enabled = true;
        tsClose.ToolTipText = "Copy the folder and its content";
      }

      m_mainController.SelectedElement = SelectedNode;
      m_mainController.CheckEnabler(ref m_CtxMenu_FS_Tree);
    }
  }
}
