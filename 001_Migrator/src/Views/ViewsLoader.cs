/*
 * Builds and fills the left and right panes of the main frame. It keeps one image list shared by
 * both list views and swaps a newly created tree view into each side. It turns data rows into list
 * items whose icons depend on the connector type, the node kind or the file extension. The
 * constructor registers this instance with MigratorTreeView and fills the image list so that
 * indices 0 to 9 hold the bundled icons, which CreateListViewItem refers to by number. Fill calls
 * take the side from a Direction value and the connector type from the current project. Icons for
 * file extensions are added to the shared list the first time they are needed and then reused.
 */
namespace Migrator.Views
{
    using Migrator.Common;
    using Migrator.Connectors;
    using Migrator.DataBase;
    using Migrator.LicenseUtil;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class ViewsLoader
    {
        /// <summary>
        /// Main frame whose list views, tree views and split containers this class fills and
        /// replaces.
        /// </summary>
        private MainFrame m_pParent;
        /// <summary>
        /// One image list serves both the left and right list views, so an icon index means the
        /// same picture on either side.
        /// </summary>
        private ImageList _imageList = new ImageList();
        /// <summary>
        /// Maps a key to an image index. The boxed int keys 0 to 9 stand for the bundled icons, and
        /// string keys stand for file extensions. Because the key types differ, an extension string
        /// never matches one of the int keys.
        /// </summary>
        private Hashtable _systemIcons = new Hashtable();

        public ViewsLoader(MainFrame pParent)
        {
            MigratorTreeView.ViewsLoader = this;
            this.m_pParent = pParent;
            this.m_pParent.LeftListView.SmallImageList = this._imageList;
            this.m_pParent.RightListView.SmallImageList = this._imageList;
            this._systemIcons.Clear();
            this._imageList.Images.Clear();
            // The icons load from resources embedded next to MainFrame. The order of the Add calls
            // below fixes their indices 0 to 9, which CreateListViewItem uses as literal numbers,
            // so the two must change together.
            Icon icon = new Icon(typeof(MainFrame), "folder.ico");
            Icon icon2 = new Icon(typeof(MainFrame), "llproject.ico");
            Icon icon3 = new Icon(typeof(MainFrame), "myWS.ico");
            Icon icon4 = new Icon(typeof(MainFrame), "enterpriseWS.ico");
            Icon icon5 = new Icon(typeof(MainFrame), "SpSiteOrg.ico");
            Icon icon6 = new Icon(typeof(MainFrame), "SpSiteOnline.ico");
            Icon icon7 = new Icon(typeof(MainFrame), "docLib.ico");
            Icon icon8 = new Icon(typeof(MainFrame), "RecBin.ico");
            Icon icon9 = new Icon(typeof(MainFrame), "emailfolder.ico");
            Icon icon10 = new Icon(typeof(MainFrame), "emailcontainer.ico");
            this._imageList.Images.Add(icon);
            this._imageList.Images.Add(icon2);
            this._imageList.Images.Add(icon3);
            this._imageList.Images.Add(icon4);
            this._imageList.Images.Add(icon5);
            this._imageList.Images.Add(icon6);
            this._imageList.Images.Add(icon7);
            this._imageList.Images.Add(icon8);
            this._imageList.Images.Add(icon9);
            this._imageList.Images.Add(icon10);
            // Each bundled icon maps to its own position in the image list.
            this._systemIcons.Add(0, 0);
            this._systemIcons.Add(1, 1);
            this._systemIcons.Add(2, 2);
            this._systemIcons.Add(3, 3);
            this._systemIcons.Add(4, 4);
            this._systemIcons.Add(5, 5);
            this._systemIcons.Add(6, 6);
            this._systemIcons.Add(7, 7);
            this._systemIcons.Add(8, 8);
            this._systemIcons.Add(9, 9);
        }

        /// <summary>
        /// Draws overlay on top of originalIcon at the origin on a 16x16 bitmap and returns the
        /// combined result as an icon made from that bitmap's handle.
        /// </summary>
        public Icon AddIconOverlay(Icon originalIcon, Icon overlay)
        {
            Image image = originalIcon.ToBitmap();
            Image image2 = overlay.ToBitmap();
            Bitmap image3 = new Bitmap(0x10, 0x10);
            Graphics graphics = Graphics.FromImage(image3);
            graphics.DrawImage(image, new Point(0, 0));
            graphics.DrawImage(image2, new Point(0, 0));
            graphics.Save();
            return Icon.FromHandle(image3.GetHicon());
        }

        /// <summary>
        /// Any Direction value other than LEFT clears the right list view.
        /// </summary>
        public void ClearDetailList(MigratorTreeView.Direction mOrient)
        {
            if (mOrient == MigratorTreeView.Direction.LEFT)
            {
                this.ClearLeftListView();
            }
            else
            {
                this.ClearRightListView();
            }
        }

        private void ClearLeftListView()
        {
            this.m_pParent.LeftListView.Items.Clear();
            this.m_pParent.LeftTreeView.Refresh();
        }

        private void ClearLeftTreeView()
        {
            this.m_pParent.LeftTreeView.Nodes.Clear();
            this.m_pParent.LeftTreeView.Refresh();
        }

        /// <summary>
        /// The list is cleared before the tree, and each clear refreshes a tree view afterwards.
        /// </summary>
        public void ClearLeftViews()
        {
            this.ClearLeftListView();
            this.ClearLeftTreeView();
        }

        private void ClearRightListView()
        {
            this.m_pParent.RightListView.Items.Clear();
            this.m_pParent.RightTreeView.Refresh();
        }

        private void ClearRightTreeView()
        {
            this.m_pParent.RightTreeView.Nodes.Clear();
            this.m_pParent.RightTreeView.Refresh();
        }

        public void ClearRightViews()
        {
            this.ClearRightListView();
            this.ClearRightTreeView();
        }

        public void ClearViews()
        {
            this.ClearLeftViews();
            this.ClearRightViews();
        }

        /// <summary>
        /// iSOLRIFENType 1 gives folders index 0 and other entries an extension icon. iSOLRIFENType 3 reads
        /// objData as a SharePointNode and picks the folder icon by node kind. A folder whose node
        /// fits none of the kinds keeps the ListViewItem default image index. Any other type
        /// returns null.
        /// </summary>
        private ListViewItem CreateListViewItem(string[] strArray, object objData, bool bFolder, int iSOLRIFENType)
        {
            ListViewItem item = null;
            if (iSOLRIFENType == 1)
            {
                item = new ListViewItem(strArray);
                if (bFolder)
                {
                    item.ImageIndex = 0;
                }
                else
                {
                    item.ImageIndex = this.GetIconImageIndex(strArray[0], false);
                }
                item.Tag = objData;
            }
            else if (iSOLRIFENType == 3)
            {
                item = new ListViewItem(strArray);
                SharePointNode node = objData as SharePointNode;
                if (bFolder && (node != null))
                {
                    // The checks run in order and the first match wins. For example, a node that
                    // is both a folder and a library gets index 0, not 6.
                    if (node.IsFolder || node.IsRecycleBinFolder)
                    {
                        item.ImageIndex = 0;
                    }
                    else if (node.IsLibrary || node.IsRecycleBinDWS)
                    {
                        item.ImageIndex = 6;
                    }
                    else if (node.IsSPSite || node.IsRecycleBinSite)
                    {
                        item.ImageIndex = 4;
                        // A site uses index 4, or index 5 when the connector is on SharePoint
                        // Online.
                        if (SharePointConnector.IsSPOnline)
                        {
                            item.ImageIndex = 5;
                        }
                    }
                    else if (node.IsRecycleBin)
                    {
                        item.ImageIndex = 7;
                    }
                }
                else
                {
                    // Files, and folder rows whose data is not a SharePointNode, get an icon by
                    // file extension.
                    item.ImageIndex = this.GetIconImageIndex(strArray[0], false);
                }
                item.Tag = objData;
                if ((node != null) && node.IsReserved)
                {
                    item.ForeColor = System.Drawing.Color.Red;
                }
            }
            return item;
        }

        /// <summary>
        /// Builds an item with the project's left connector type and adds it to the left list view.
        /// </summary>
        private void FillLeftListView(string[] strArray, object objData, bool bFolder)
        {
            ListViewItem item = this.CreateListViewItem(strArray, objData, bFolder, ProjectManager.CurrentProject.LeftSOLRIFENType);
            this.m_pParent.LeftListView.Items.Add(item);
        }

        private void FillLeftVersionList(string[] strArray, object objData, bool bFolder)
        {
            ListViewItem item = this.CreateListViewItem(strArray, objData, bFolder, ProjectManager.CurrentProject.LeftSOLRIFENType);
            this.m_pParent.RightVersionList.Items.Add(item);
        }

        private void FillRightListView(string[] strArray, object objData, bool bFolder)
        {
            // Any exception while building or adding the item is swallowed, so that row is simply
            // missing from the right list.
            try
            {
                ListViewItem item = this.CreateListViewItem(strArray, objData, bFolder, ProjectManager.CurrentProject.RightSOLRIFENType);
                this.m_pParent.RightListView.Items.Add(item);
            }
            catch (Exception)
            {
            }
        }

        private void FillRightVersionList(string[] strArray, object objData, bool bFolder)
        {
            try
            {
                ListViewItem item = this.CreateListViewItem(strArray, objData, bFolder, ProjectManager.CurrentProject.RightSOLRIFENType);
                this.m_pParent.RightVersionList.Items.Add(item);
            }
            catch (Exception)
            {
            }
        }

        public void FillDetailList(string[] strArray, object objData, bool bFolder, MigratorTreeView.Direction mOrient)
        {
            if (mOrient == MigratorTreeView.Direction.LEFT)
            {
                this.FillLeftListView(strArray, objData, bFolder);
            }
            else
            {
                this.FillRightListView(strArray, objData, bFolder);
            }
        }

        /// <summary>
        /// Builds every item first and then adds them with a single AddRange between BeginUpdate
        /// and EndUpdate, so the list redraws once and not once per row.
        /// </summary>
        public void FillDetailListFast(List<SolrifenListViewItem> lstSolrifenListViewItems, MigratorTreeView.Direction mOrient)
        {
            List<ListViewItem> list = new List<ListViewItem>();
            foreach (SolrifenListViewItem item in lstSolrifenListViewItems)
            {
                // RIGHT uses the right connector type, and every other Direction uses the left
                // one. This matches the branch below that picks the list.
                int iSOLRIFENType = mOrient == MigratorTreeView.Direction.RIGHT ? ProjectManager.CurrentProject.RightSOLRIFENType : ProjectManager.CurrentProject.LeftSOLRIFENType;
                ListViewItem item2 = this.CreateListViewItem(item.FieldArray, item.Node, item.IsFolder, iSOLRIFENType);
                list.Add(item2);
            }
            if (mOrient == MigratorTreeView.Direction.LEFT)
            {
                this.m_pParent.LeftListView.BeginUpdate();
                this.m_pParent.LeftListView.Items.AddRange(list.ToArray());
                this.m_pParent.LeftListView.EndUpdate();
            }
            else
            {
                this.m_pParent.RightListView.BeginUpdate();
                this.m_pParent.RightListView.Items.AddRange(list.ToArray());
                this.m_pParent.RightListView.EndUpdate();
            }
        }

        public void FillVersionList(string[] strArray, object objData, bool bFolder, MigratorTreeView.Direction mOrient)
        {
            if (mOrient == MigratorTreeView.Direction.LEFT)
            {
                this.FillLeftVersionList(strArray, objData, bFolder);
            }
            else
            {
                this.FillRightVersionList(strArray, objData, bFolder);
            }
        }

        /// <summary>
        /// Returns a cached image index for the extension of path, and loads the shell icon only
        /// once per extension. For example, if the list holds 10 icons, the first ".docx" adds one
        /// and stores index 10, and later ".docx" files reuse 10.
        /// </summary>
        private int GetIconImageIndex(string path, bool bOverlay)
        {
            Icon smallIcon;
            string key = FSHelper.GetExtensionSafe(path);
            if (!this._systemIcons.ContainsKey(key))
            {
                smallIcon = ShellIcon.GetSmallIcon(path);
                this._imageList.Images.Add(smallIcon);
                // The new icon was just appended, so its index is the image count minus one.
                this._systemIcons.Add(key, this._imageList.Images.Count - 1);
            }
            return (int)this._systemIcons[key];
        }

        /// <summary>
        /// Replaces the left tree with a new one for the source connector type and loads it. It
        /// then builds the left list's menus once, guarded by the flag.
        /// </summary>
        public void LoadLeftViews()
        {
            MigratorTreeView view;
            if (this.m_pParent != null)
            {
                this.m_pParent.LeftListView.InitializeSOLRIFENType();
                view = MigratorTreeView.CreateTree(Configuration.GetSourceSolrifenType());
                // The old tree is taken out of the panel before the new one is added, so the panel
                // never holds two trees.
                this.m_pParent.LeftSplitContainer.Panel1.Controls.Remove(this.m_pParent.LeftTreeView);
                this.m_pParent.LeftSplitContainer.Panel1.Controls.Add(view);
                // Orientation and connector type are set before Init, so Init runs with both
                // already in place.
                view.Orientation = MigratorTreeView.Direction.LEFT;
                view.SOLRIFENType = (Configuration.SOLRIFENType)ProjectManager.CurrentProject.LeftSOLRIFENType;
                view.Init();
                this.m_pParent.LeftTreeView = view;
                if (this.m_pParent.CurrentProject != null)
                {
                    // The left tree is loaded with an empty root caption, unlike the right tree.
                    view.Load(this.m_pParent.CurrentProject.SourceServer, "");
                }
                this.m_pParent.LeftTreeView.Refresh();
                // The flag keeps ActivateAirMenu from running again on later reloads, so menu
                // handlers are not bound twice.
                if (!this.m_pParent.LeftListView.AirContextMenuActivated)
                {
                    this.m_pParent.LeftListView.ActivateAirMenu();
                    this.m_pParent.LeftListView.AirContextMenuActivated = true;
                }
            }
        }

        /// <summary>
        /// Same steps as LoadLeftViews for the target side, with a built root caption and with the
        /// regular context menu also activated once.
        /// </summary>
        public void LoadRightViews()
        {
            MigratorTreeView view;
            if (this.m_pParent != null)
            {
                this.m_pParent.RightListView.InitializeSOLRIFENType();
                view = MigratorTreeView.CreateTree(Configuration.GetTargetSolrifenType());
                this.m_pParent.RightSplitContainer.Panel1.Controls.Remove(this.m_pParent.RightTreeView);
                this.m_pParent.RightSplitContainer.Panel1.Controls.Add(view);
                view.Orientation = MigratorTreeView.Direction.RIGHT;
                view.SOLRIFENType = (Configuration.SOLRIFENType)ProjectManager.CurrentProject.RightSOLRIFENType;
                view.Init();
                this.m_pParent.RightTreeView = view;
                if (this.m_pParent.CurrentProject != null)
                {
                    // Root caption: target system name "SOLRIFEN", user "admin" and server "srv01" give
                    // "SOLRIFEN: admin@srv01". For RightSOLRIFENType 3, SharePointConnector.RootTitle is
                    // used instead.
                    string str = string.Format("{2}: {0}@{1}", this.m_pParent.CurrentProject.User, this.m_pParent.CurrentProject.TargetServer, ProjectManager.NameOfTargetSystemL);
                    if (this.m_pParent.CurrentProject.RightSOLRIFENType == 3)
                    {
                        str = SharePointConnector.RootTitle;
                    }
                    view.Load(this.m_pParent.CurrentProject.TargetServer, str);
                }
                this.m_pParent.RightTreeView.Refresh();
                if (!this.m_pParent.RightListView.AirContextMenuActivated)
                {
                    this.m_pParent.RightListView.ActivateAirMenu();
                    this.m_pParent.RightListView.AirContextMenuActivated = true;
                }
                // The regular context menu has its own flag, so it too is set up only on the first
                // load.
                if (!this.m_pParent.RightListView.ContextMenuActivated)
                {
                    this.m_pParent.RightListView.ActivateContextMenu();
                    this.m_pParent.RightListView.ContextMenuActivated = true;
                }
            }
        }

        public MainFrame MainFrame
        {
            get
            {
                return this.m_pParent;
            }
        }

        public ImageList ImageList
        {
            get
            {
                return this._imageList;
            }
        }

        /// <summary>
        /// Runs when the garbage collector finalizes this object and removes the temporary folder.
        /// Exceptions are swallowed because an exception escaping a finalizer would end the
        /// process.
        /// </summary>
        ~ViewsLoader()
        {
            try
            {
                FSHelper.CleanUpTmpFolder();
            }
            catch (Exception)
            {
            }
        }
    }
}
