using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ZetaLongPaths;

using ListViewSorter;
using Migrator.Common;
using Migrator.Commands;
using Migrator.Connectors;

using Migrator.DataBase;
using Migrator.Dialogs;
using static Migrator.LicenseUtil.Configuration;
using Migrator.Commands.BulkOperations;
using Migrator.Commands.Reports;
using log4net;
using ClosedXML;

namespace Migrator.Views
{
    /// <summary>
    /// The same control class serves both panes: the side comes from IsLeftOrientation and the
    /// backend from SOLRIFENType. SOLRIFENType stays FileSystem until InitializeSOLRIFENType or its
    /// setter changes it.
    /// </summary>
    public class MigratorListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// Container passed to the two ContextMenuStrip constructors in InitializeComponent. It is
        /// created there, so it is null before that call.
        /// </summary>
        private System.ComponentModel.IContainer components;

        // ----------------------------------------- List Context Menu & ToolStrips & MenuItems
        private ContextMenuStrip m_ctxMenu_FS_List;
        /// <summary>
        /// These items, through m_FS_OpenExplorerMenuItem, make up the file-system list menu. The
        /// menu's layout follows the AddRange order in InitializeComponent, not the order of these
        /// declarations.
        /// </summary>
        private ToolStripMenuItem openToolStripMenuItem_FS_List;
        private ToolStripSeparator toolStripSeparator1_FS_List;
        private ToolStripMenuItem copyToolStripMenuItem_FS_List;
        private ToolStripSeparator toolStripSeparator3_FS_List;
        private ToolStripMenuItem pasteHereToolStripMenuItemFS;
        private ToolStripMenuItem renameToolStripMenuItem_FS_List;
        private ToolStripMenuItem deleteToolStripMenuItem_FS_List;
        private ToolStripSeparator toolStripSeparator4_FS_List;
        private ToolStripSeparator toolStripSeparator5_FS_List;
        private ToolStripMenuItem m_FSRefreshMenuItem;
        private ToolStripMenuItem m_FS_OpenExplorerMenuItem;

        /// <summary>
        /// Menu for the LL list, built in InitializeComponent and exposed read-only through
        /// ContextMenu_LL_List. Its Paste item gets its Click handler in the constructor, not in
        /// InitializeComponent.
        /// </summary>
        private ContextMenuStrip m_ctxMenu_LL_List;
        private ToolStripMenuItem openToolStripMenuItem_LL_List;
        private ToolStripSeparator toolStripSeparator4_LL_List;
        private ToolStripMenuItem addVersionMenuItem_LL_List;
        private ToolStripMenuItem reserveToolStripMenuItem_LL_List;
        private ToolStripSeparator toolStripSeparator2_LL_List;
        private ToolStripMenuItem copyToolStripMenuItem_LL_List;
        private ToolStripMenuItem m_Paste_MenuItem_LL_List;
        private ToolStripSeparator toolStripSeparator1_LL_List;
        private ToolStripMenuItem renameToolStripMenuItem_LL_List;
        private ToolStripMenuItem deleteToolStripMenuItem_LL_List;
        private ToolStripMenuItem versionsToolStripMenuItem_LL_List;
        private ToolStripSeparator toolStripSeparator3_LL_List;
        private ToolStripSeparator toolStripSeparator5_LL_List;
        private ToolStripSeparator toolStripSeparator6_LL_List;
        private ToolStripMenuItem propertiesMenuItem_LL_List;

        /// <summary>
        /// Current SharePoint menu. ActivateContextMenu and listView_MouseUp replace it with
        /// whatever MenuFarm returns. listView_MouseUp passes this field by ref to CheckEnabler, so
        /// a menu that CheckEnabler swaps in is the one that is shown.
        /// </summary>
        private ContextMenuStrip m_ctxMenu_SP_List;
        /// <summary>
        /// Installed as ListViewItemSorter in the constructor. listView_ColumnClick reads it back
        /// from the sender before changing the sort column or order.
        /// </summary>
        private ListViewSorter.ListViewColumnSorter m_lvwColumnSorter;
        /// <summary>
        /// Menu for right-clicks with nothing selected. It stays null until ActivateAirMenu obtains
        /// one from MenuFarm, and while it is null MigratorListView_MouseUp shows nothing.
        /// </summary>
        private ContextMenuStrip m_cxtMenuAir = null;
        /// <summary>
        /// A separate controller for each list, created in the constructor. It receives
        /// SelectedElement on mouse down and gets every menu through CheckEnabler before that menu
        /// is shown.
        /// </summary>
        private MainController m_mainController = null;
        bool m_bVersionList = false;
        bool m_bRenditionList = false;

        public MainController MainController
        {
            get { return this.m_mainController; }
        }

        bool m_bContextMenuActivated = false;
        bool m_bAirContextMenuActivated = false;

        /// <summary>
        /// In a static field initializer GetCurrentMethod returns the type initializer, so
        /// DeclaringType is this class, and it names the logger below.
        /// </summary>
        private static readonly Type classType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
        /// <summary>
        /// Written only by the two recycle-bin handlers, which log exception messages here instead
        /// of showing them.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// The node whose contents the list shows: a DirectoryNode or SPFolderNode for folders, or
        /// the document object itself for a version list filled through ParentNodeWithOutLoad.
        /// Refresh, paste, rename, new-folder and drop handlers all find their target through it.
        /// </summary>
        private object m_ParentNode;
        /// <summary>
        /// Static, so every list instance and GetMainFrame see the same MainFrame. Setting
        /// MainFrame on one list changes it for all of them.
        /// </summary>
        private static MainFrame m_pMainFrame = null;
        /// <summary>
        /// Pane side, true for left by default. It picks the drag format names, the MainFrame
        /// location property, the tree used on double-click and the side code that
        /// InitializeSOLRIFENType reads.
        /// </summary>
        private bool m_bLeft = true;
        private SOLRIFENType m_solrifenType = SOLRIFENType.FileSystem;
        /// <summary>
        /// Setting this does more than store the node: it derives a location string and writes it
        /// to MainFrame. Use ParentNodeWithOutLoad when only the stored node should change.
        /// </summary>
        public object ParentNode
        {
            get
            {
                return m_ParentNode;
            }
            set
            {
                m_ParentNode = value;

                // Stays empty for nodes that match neither branch, such as a SharePointNode
                // document, so in that case an empty location is written to MainFrame.
                string sLocation = string.Empty;
                DirectoryNode directoryNode = null;
                if (this.SOLRIFENType == SOLRIFENType.FileSystem)
                {
                    directoryNode = m_ParentNode as DirectoryNode;
                    if (directoryNode != null)
                    {
                        sLocation = directoryNode.FullPath;
                    }
                }
                else if (this.SOLRIFENType == SOLRIFENType.SharePoint)
                {
                    SPFolderNode spFolderNode = m_ParentNode as SPFolderNode;
                    if (spFolderNode != null)
                    {
                        sLocation = spFolderNode.FullPath;

                        // Fetched with an empty argument on every SharePoint folder, but used only
                        // by the relative-path case and the recycle-bin case below.
                        string spServerUrl = SharePointConnector.GetServerURL(string.Empty);
                        if (spFolderNode.DirInfo != null && spFolderNode.DirInfo.IsRoot == true)
                        {
                            sLocation = spFolderNode.DirInfo.FullPath;
                        }
                        else if (spFolderNode.DirInfo != null && spFolderNode.DirInfo.FullPath.StartsWithNoCase("https://") == true)
                        {
                            sLocation = spFolderNode.DirInfo.FullPath;
                        }
                        else if (spFolderNode.DirInfo != null)
                        {
                            sLocation = spServerUrl + spFolderNode.DirInfo.FullPath;
                        }

                        // Checked after the cases above, so a recycle-bin item's location is
                        // always the server URL, then the fixed /Recycle Bin/ segment, then its
                        // own path, for example S + /Recycle Bin/ + P.
                        if (spFolderNode.DirInfo != null && spFolderNode.DirInfo is SharePointRecycleBinItem)
                        {
                            sLocation = spServerUrl + "/Recycle Bin/" + spFolderNode.DirInfo.FullPath;
                        }
                    }
                }

                // The left pane only receives its location. The right pane also has
                // ShowDetailList(true) called. With no MainFrame nothing is written, because the
                // else branch checks for null again.
                if (this.IsLeftOrientation == true && MainFrame != null)
                {
                    this.MainFrame.LocationLeft = sLocation;
                }
                else
                {
                    if (MainFrame != null)
                    {
                        this.MainFrame.LocationRight = sLocation;
                        this.MainFrame.ShowDetailList(true);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the node without touching MainFrame. FillVersionList uses this on the right
        /// version list so that storing the document does not overwrite the pane location with an
        /// empty string.
        /// </summary>
        public object ParentNodeWithOutLoad
        {
            get
            {
                return m_ParentNode;
            }
            set
            {
                m_ParentNode = value;
            }
        }

        /// <summary>
        /// Reads and writes the static field, so an assignment through any instance is visible to
        /// all instances and to GetMainFrame.
        /// </summary>
        public MainFrame MainFrame
        {
            get
            {
                return m_pMainFrame;
            }
            set
            {
                m_pMainFrame = value;
            }
        }

        /// <summary>
        /// Selects the file-system or SharePoint branch in the double-click, paste, key,
        /// tree-lookup and menu handlers. Changing it does not reload the list or the menus.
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
        /// The setter lets callers replace the file-system menu that listView_MouseUp passes to
        /// CheckEnabler and shows for right-clicks on items.
        /// </summary>
        public ContextMenuStrip ContextMenu_FS_List
        {
            get { return m_ctxMenu_FS_List; }
            set
            {
                m_ctxMenu_FS_List = value;
            }
        }

        public ContextMenuStrip ContextMenu_LL_List
        {
            get { return m_ctxMenu_LL_List; }
        }

        /// <summary>
        /// listView_MouseUp and ActivateContextMenu reassign this from MenuFarm, and CheckEnabler
        /// is handed the backing field by ref.
        /// </summary>
        public ContextMenuStrip ContextMenu_SP_List
        {
            get { return m_ctxMenu_SP_List; }
            set
            {
                m_ctxMenu_SP_List = value; 
            }
        }

        /// <summary>
        /// True for the list that shows document versions. It lets ActivateAirMenu and
        /// ActivateContextMenu run without a ParentNode, lets DragEnter accept drops without a tree
        /// node, suppresses the empty-space and general SharePoint menus, and stops FillVersionList
        /// from adding the VERSIONHISTORY suffix again.
        /// </summary>
        public bool IsVersionView
        {
            get
            {
                return m_bVersionList;
            }
            set
            {
                m_bVersionList = value;
            }
        }

        /// <summary>
        /// Like IsVersionView, this lets DragEnter accept drops without a tree node and keeps
        /// listView_MouseUp from showing the general SharePoint menu.
        /// </summary>
        public bool IsRenditionView
        {
            get
            {
                return m_bRenditionList;
            }
            set
            {
                m_bRenditionList = value;
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because InitCmdIdentifiers and the Paste wiring
        /// below both dereference menu items it creates.
        /// </summary>
        public MigratorListView()
        {
            InitializeComponent();
            this.InitCmdIdentifiers();
            this.AllowDrop = true;
            this.MultiSelect = true;
            m_lvwColumnSorter = new ListViewColumnSorter();

            this.ListViewItemSorter = m_lvwColumnSorter;
            this.DoubleClick += new System.EventHandler(this.Source_DoubleClick);
            // MouseClick goes to listView_MouseUp, which handles right-clicks on items. MouseUp,
            // hooked further down, goes to MigratorListView_MouseUp, which handles right-clicks
            // with nothing selected.
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseUp);
            ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            this.KeyDown += new KeyEventHandler(list_KeyDown);
            // MouseDown fires before either click handler, so MainController.SelectedElement is
            // already set when CheckEnabler runs for the menu.
            this.MouseDown += new MouseEventHandler(listView_MouseDown);

            this.ColumnClick += new ColumnClickEventHandler(listView_ColumnClick);
            // The only LL menu item whose Click is attached outside InitializeComponent. Its Tag
            // is set by InitCmdIdentifiers above.
            m_Paste_MenuItem_LL_List.Click += new EventHandler(Paste_List_Click);
            this.MouseUp += new MouseEventHandler(MigratorListView_MouseUp);
            // Each list has its own controller, so SelectedElement set by one pane does not affect
            // the other pane's menus.
            this.m_mainController = new MainController();
        }

        /// <summary>
        /// Drags every selected item, not only the one under the pointer. The payload format names
        /// the source side, so DragEnter on the opposite list accepts it and the same list refuses
        /// it.
        /// </summary>
        private void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            System.Windows.Forms.ListView listView = (System.Windows.Forms.ListView)sender;

            if (listView == null || listView.SelectedItems == null)
            {
                return;
            }

            // The selection is copied into a plain ListViewItem array because that array is the
            // DataObject payload, and the drop helpers cast it back to ListViewItem[].
            var selectedItems = new ListViewItem[listView.SelectedItems.Count];
            for (int i = 0; i < listView.SelectedItems.Count; i++)
            {
                selectedItems[i] = listView.SelectedItems[i];
            }

            // For example, a drag that starts in the left list is offered as ListViewItemDataLeft,
            // which only a list with IsLeftOrientation false accepts in listView_DragEnter.
            if (IsLeftOrientation == true)
            {
                listView.DoDragDrop(new DataObject("ListViewItemDataLeft", selectedItems), DragDropEffects.Copy);
            }
            else
            {
                listView.DoDragDrop(new DataObject("ListViewItemDataRight", selectedItems), DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Fetches the empty-space menu for the current backend from MenuFarm and attaches this
        /// list's handlers and AbstractView.CMDs Tags to items found by Name. An item that is not
        /// found is skipped.
        /// </summary>
        public virtual void ActivateAirMenu()
        {
            if (this.ParentNode == null && this.m_bVersionList == false)        //if it's version list, we can execute some menu item
            {
                return;
            }
            // Every backend other than FileSystem takes this branch. Its Paste goes to
            // Paste_List_Click, while the file-system menu below uses Paste_FS_List_Click.
            if (this.SOLRIFENType != SOLRIFENType.FileSystem)
            {
                m_cxtMenuAir = Dialogs.MenuFarm.GetCtxMenu_LL_ListAir();
                if (m_cxtMenuAir != null)
                {
                    ToolStripItem item = (ToolStripItem)m_cxtMenuAir.Items["pasteToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Paste_List_Click);
                        item.Tag = AbstractView.CMDs.LL_LIST_PASTE;
                    }

                    item = (ToolStripItem)m_cxtMenuAir.Items["refreshToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Refresh_List_Click);
                        item.Tag = AbstractView.CMDs.LL_LIST_REFRESH;
                    }

                    item = (ToolStripItem)m_cxtMenuAir.Items["m_ctxMenuItemList_NewFolder"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(CreateNewFolder_Click);
                        item.Tag = AbstractView.CMDs.SP_NEW_FOLDER;
                    }
                }
            }
            else if (this.SOLRIFENType == SOLRIFENType.FileSystem)
            {
                m_cxtMenuAir = Dialogs.MenuFarm.GetCtxMenu_FS_ListAir();
                if (m_cxtMenuAir != null)
                {
                    ToolStripItem item = (ToolStripItem)m_cxtMenuAir.Items["pasteToolStripMenuItem_FS_ListAir"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Paste_FS_List_Click);
                        item.Tag = AbstractView.CMDs.FS_LIST_PASTE;
                    }

                    item = (ToolStripItem)m_cxtMenuAir.Items["refreshToolStripMenuItem1"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Refresh_List_Click);
                        item.Tag = AbstractView.CMDs.FS_LIST_REFRESH;
                    }

                    item = (ToolStripItem)m_cxtMenuAir.Items["m_tsMenuItem_FS_NewFolder"];
                    if (item != null)
                    {
                        item.Click += new System.EventHandler(this.CreateNewFolder_Click);
                    }
                }
            }
        }

        /// <summary>
        /// Wires the MenuFarm SharePoint list menu: top-level items and the Bulk Operations and
        /// Reports sub-items are found by Name, each gets a Click handler and an AbstractView.CMDs
        /// Tag, and missing ones are skipped. Without a folder it returns early unless this is the
        /// version list, and for the file system it wires nothing.
        /// </summary>
        public virtual void ActivateContextMenu()
        {
            if (this.ParentNode == null && this.m_bVersionList == false)        //if it's version list, we can execute some menu item
            {
                return;
            }

            if (this.SOLRIFENType == SOLRIFENType.SharePoint)
            {
                ContextMenu_SP_List = Dialogs.MenuFarm.GetCtxMenu_SPGeneralList();
                // Handlers are attached only when ActivateAirMenu has already produced a menu, so
                // ActivateAirMenu must be called before this for these items to do anything.
                if (m_cxtMenuAir != null)
                {
                    ToolStripItem item = (ToolStripItem)ContextMenu_SP_List.Items["openToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Open_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_OPEN;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["checkOutToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Reserve_SOLRIFEN_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_CHECKOUT;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["checkInToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(CheckIn_SOLRIFEN_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_CHECKIN;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["copyToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Copy_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_COPY;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["pasteToolStripMenuItemSP"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Paste_List_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_PASTE;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["renameToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Rename_SOLRIFEN_Object_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_RENAME;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["deleteToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Delete_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_DELETE;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["showVersionsToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Versions_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_LIST_VERSIONS;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["propertiesToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Tag = AbstractView.CMDs.SP_LIST_PROPERTY;
                        item.Enabled = false;
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["cutToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(Cut_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_CUT_CONTENT;
                    }

                    //Bulk Operations Submenus
                    item = (ToolStripItem)ContextMenu_SP_List.Items["bulkOperationsMenuItem"];
                    if (item != null)
                    {
                        // The Bulk Operations entry is a drop-down. Its children are in
                        // DropDown.Items, not in the top-level Items, so they are looked up there
                        // by Name.
                        ToolStripDropDownItem dropDownBulkOps = item as ToolStripDropDownItem;
                        if (dropDownBulkOps != null)
                        {
                            // The drop-down parent only receives a Tag and gets no Click handler.
                            // Only its children run commands.
                            dropDownBulkOps.Tag = AbstractView.CMDs.SP_BULK_OPERATIONS;

                            ToolStripItem bulkOpsChildMenuItem = (ToolStripItem)dropDownBulkOps.DropDown.Items["bulkCheckInMenuItem"];
                            if (bulkOpsChildMenuItem != null)
                            {
                                bulkOpsChildMenuItem.Click += new EventHandler(BulkCheckIN_ListViewMenu_Click);
                                bulkOpsChildMenuItem.Tag = AbstractView.CMDs.SP_BULK_CHECKIN;
                            }

                            bulkOpsChildMenuItem = (ToolStripItem)dropDownBulkOps.DropDown.Items["bulkUpdateMenuItem"];
                            if (bulkOpsChildMenuItem != null)
                            {
                                bulkOpsChildMenuItem.Click += new EventHandler(BulkUpdate_ListViewMenu_Click);
                                bulkOpsChildMenuItem.Tag = AbstractView.CMDs.SP_BULK_EDIT;
                            }

                            bulkOpsChildMenuItem = (ToolStripItem)dropDownBulkOps.DropDown.Items["bulkRenameFilenamesToolStripMenuItem"];
                            if (bulkOpsChildMenuItem != null)
                            {
                                bulkOpsChildMenuItem.Click += new EventHandler(BulkRename_ListViewMenu_Click);
                                bulkOpsChildMenuItem.Tag = AbstractView.CMDs.SP_BULK_RENAME;
                            }

                            bulkOpsChildMenuItem = (ToolStripItem)dropDownBulkOps.DropDown.Items["bulkUpdateContentTypesMenuItem"];
                            if (bulkOpsChildMenuItem != null)
                            {
                                bulkOpsChildMenuItem.Click += new EventHandler(BulkUpdateContentTypes_ListViewMenu_Click);
                                bulkOpsChildMenuItem.Tag = AbstractView.CMDs.SP_BULK_EDIT_CONTENT_TYPES;
                            }

                            bulkOpsChildMenuItem = (ToolStripItem)dropDownBulkOps.DropDown.Items["bulkDeleteVersionHistoryMenuItem"];
                            if (bulkOpsChildMenuItem != null)
                            {
                                bulkOpsChildMenuItem.Click += new EventHandler(BulkDeleteVersionHistory_ListViewMenu_Click);
                                bulkOpsChildMenuItem.Tag = AbstractView.CMDs.SP_DELETE_VERSIONHISTORY;
                            }

                            bulkOpsChildMenuItem = (ToolStripItem)dropDownBulkOps.DropDown.Items["bulkUpdateVersioningSettingsMenuItem"];
                            if (bulkOpsChildMenuItem != null)
                            {
                                bulkOpsChildMenuItem.Click += new EventHandler(BulkUpdateVersioningSettings_ListViewMenu_Click);
                                bulkOpsChildMenuItem.Tag = AbstractView.CMDs.SP_BULK_UPDATE_VERSIONING;
                            }
                        }
                    }

                    //Reports Submenus
                    item = (ToolStripItem)ContextMenu_SP_List.Items["reportsToolStripMenuItem"];
                    if (item != null)
                    {
                        // Reports work like Bulk Operations: the parent gets a Tag, and each child
                        // is found in DropDown.Items and gets its own export handler.
                        ToolStripDropDownItem dropDownReports = item as ToolStripDropDownItem;
                        if (dropDownReports != null)
                        {
                            dropDownReports.Tag = AbstractView.CMDs.SP_REPORTS;

                            ToolStripItem reportsChildMenuItem = (ToolStripItem)dropDownReports.DropDown.Items["exportContentListToolStripMenuItem"];
                            if (reportsChildMenuItem != null)
                            {
                                reportsChildMenuItem.Click += new EventHandler(ExportContentList_ListViewMenu_Click);
                                reportsChildMenuItem.Tag = AbstractView.CMDs.SP_REPORTS_EXPORT_CONTENT;
                            }

                            reportsChildMenuItem = (ToolStripItem)dropDownReports.DropDown.Items["exportCheckedOutFilesListToolStripMenuItem"];
                            if (reportsChildMenuItem != null)
                            {
                                reportsChildMenuItem.Click += new EventHandler(ExportCheckedOutFiles_ListViewMenu_Click);
                                reportsChildMenuItem.Tag = AbstractView.CMDs.SP_REPORTS_EXPORT_CHECKED;
                            }

                            reportsChildMenuItem = (ToolStripItem)dropDownReports.DropDown.Items["exportMetadataToolStripMenuItem"];
                            if (reportsChildMenuItem != null)
                            {
                                reportsChildMenuItem.Click += new EventHandler(ExportMetadata_ListViewMenu_Click);
                                reportsChildMenuItem.Tag = AbstractView.CMDs.SP_EXPORT_METADATA;
                            }

                            reportsChildMenuItem = (ToolStripItem)dropDownReports.DropDown.Items["exportStorageReportToolStripMenuItem"];
                            if (reportsChildMenuItem != null)
                            {
                                reportsChildMenuItem.Click += new EventHandler(ExportStorage_ListViewMenu_Click);
                                reportsChildMenuItem.Tag = AbstractView.CMDs.SP_REPORT_STORAGE;
                            }

                            reportsChildMenuItem = (ToolStripItem)dropDownReports.DropDown.Items["exportStorageUsageReportperSiteToolStripMenuItem"];
                            if (reportsChildMenuItem != null)
                            {
                                reportsChildMenuItem.Click += new EventHandler(ExportStoragePerSite_ListViewMenu_Click);
                                reportsChildMenuItem.Tag = AbstractView.CMDs.SP_REPORT_STORAGE_SITE;
                            }

                            reportsChildMenuItem = (ToolStripItem)dropDownReports.DropDown.Items["exportExternalSharingReportToolStripMenuItem"];
                            if (reportsChildMenuItem != null)
                            {
                                reportsChildMenuItem.Click += new EventHandler(ExportExternalSharing_ListViewMenu_Click);
                                reportsChildMenuItem.Tag = AbstractView.CMDs.SP_REPORT_EXTERNAL_SHARING;
                            }
                        }
                    }

                    item = (ToolStripItem)ContextMenu_SP_List.Items["viewInBrowserToolStripMenuItem"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(ViewBrowser_ListViewMenu_Click);
                        item.Tag = AbstractView.CMDs.SP_VIEW_BROWSER;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the empty-space menu when the right button is released and nothing is selected. It
        /// also needs a displayed folder, a list that is not the version view, and a menu already
        /// obtained by ActivateAirMenu.
        /// </summary>
        private void MigratorListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.ParentNode != null)
            {
                if (m_cxtMenuAir != null && e.Button == MouseButtons.Right)
                {
                    if (this.SelectedItems.Count == 0 && m_bVersionList == false )
                    {
                        // CheckEnabler takes the menu by ref, so the menu shown on the next line
                        // is whatever the field holds after CheckEnabler returns.
                        this.MainController.CheckEnabler(ref m_cxtMenuAir);
                        // MouseEventArgs gives client coordinates of this list, which is the frame
                        // Show(Control, Point) expects.
                        m_cxtMenuAir.Show(this, new Point(e.X, e.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a drag may be dropped here. Only drags from the opposite pane get Copy,
        /// whether they come from a list or a tree. As a side effect, the displayed folder is
        /// selected in its tree while the drag is over the list.
        /// </summary>
        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            TreeNode treeNode = this.ParentNode as TreeNode;        //If we want to drag a data into a selected TreeView Node (Target - Source)
            if (treeNode != null)
            {
                MigratorTreeView tree = treeNode.TreeView as MigratorTreeView;
                if (tree != null)
                {
                    // The static BlockingExpand flag is raised just for this selection change and
                    // lowered right after, so it affects only what runs during the SelectedNode
                    // assignment.
                    MigratorTreeView.BlockingExpand = true;
                    tree.SelectedNode = treeNode;
                    MigratorTreeView.BlockingExpand = false;
                }
            }
            else
            {
                // A list with no tree node behind it refuses every drop unless it is a version or
                // rendition view.
                if (this.IsVersionView == false && this.IsRenditionView == false)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }

            // Example: items dragged from the left list carry ListViewItemDataLeft. The right list
            // (IsLeftOrientation false) returns Copy here, and the left list falls through to
            // None.
            if (e.Data.GetDataPresent("ListViewItemDataLeft") == true && this.IsLeftOrientation == false)
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
            if (e.Data.GetDataPresent("ListViewItemDataRight") == true && this.IsLeftOrientation == true)
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
            if (e.Data.GetDataPresent("TreeItemDataLeft") == true && this.IsLeftOrientation == false)
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
            if (e.Data.GetDataPresent("TreeItemDataRight") == true && this.IsLeftOrientation == true)
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }

            // Everything else is refused, including drags from the same pane and payloads in
            // formats not listed above.
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Passes the drop to one of three transfer helpers based on the target node type, the
        /// payload format and the project's side codes. A drop that matches no branch does nothing,
        /// and an exception that escapes a helper ends the drop without a message.
        /// </summary>
        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // LeftSOLRIFENType and RightSOLRIFENType use the codes InitializeSOLRIFENType maps: 1 to
                // FileSystem and 3 to SharePoint. The branches are tried in order, and the first
                // match handles the drop.
                if (this.ParentNode is DirectoryNode  && e.Data.GetData("ListViewItemDataRight") is ListViewItem[]
                    && DataBase.ProjectManager.CurrentProject.RightSOLRIFENType == 3)
                {
                    // SharePoint list items dragged from the right pane onto a local folder. Only
                    // the right side's code is checked in this branch.
                    DDFromSPtoFS(e);
                }
                else if(this.ParentNode is DirectoryNode && e.Data.GetData("TreeItemDataRight") is SPFolderNode
                    && DataBase.ProjectManager.CurrentProject.RightSOLRIFENType == 3 && DataBase.ProjectManager.CurrentProject.LeftSOLRIFENType == 1)
                {
                    // The same transfer for a SharePoint folder dragged from the right tree. This
                    // branch requires both codes: left 1 and right 3.
                    DDFromSPtoFS(e);
                }
                else if (ParentNode is SPFolderNode && e.Data.GetData("TreeItemDataLeft") is DirectoryNode)
                {                    
                    // A local folder dragged from the left tree onto a SharePoint folder. No side
                    // code is checked in this branch.
                    DDFromFStoSP(e);
                }
                else if (ParentNode is SPFolderNode && e.Data.GetData("ListViewItemDataLeft") is ListViewItem[] && DataBase.ProjectManager.CurrentProject.LeftSOLRIFENType == 1)
                {
                    // Local list items dragged from the left pane onto a SharePoint folder, with
                    // the left code required to be 1.
                    DDFromFStoSP(e);
                }
                else if (ParentNode is SharePointNode && this.IsVersionView == true && e.Data.GetData("ListViewItemDataLeft") is ListViewItem[] && DataBase.ProjectManager.CurrentProject.LeftSOLRIFENType == 1)
                {
                    // In the version view ParentNode is the document itself, so the dragged file
                    // becomes a new version of it instead of a copy in a folder.
                    DDFromFStoSPVersionList(e);
                }
            }
            catch (System.Exception)
            {
            }
        }
        #region DragDrop Events

        /// <summary>
        /// Turns the drop payload into the object array that CmdTransferDocuments expects: dragged
        /// ListViewItems give their Tags, and a dragged tree folder gives its DirInfo as a single
        /// element. An empty item array leaves itemTags null, and null is still passed on. Any
        /// exception, including a ParentNode that is not a DirectoryNode, ends the transfer without
        /// a message.
        /// </summary>
        private void DDFromSPtoFS(DragEventArgs e)
        {
            try
            {
                // GetData returns null when the list-item format is absent, so the cast yields
                // null and the tree payload is tried next.
                var listViewItems = (ListViewItem[])e.Data.GetData("ListViewItemDataRight");
                object[] itemTags = null;

                if (listViewItems == null)
                {
                    var treeViewItem = e.Data.GetData("TreeItemDataRight") as SPFolderNode;
                    if (treeViewItem != null)
                    {
                        itemTags = new object[1] { treeViewItem.DirInfo };
                    }
                }
                else if (listViewItems.Length != 0)
                {
                    itemTags = new object[listViewItems.Length];
                    for (int i = 0; i < listViewItems.Length; i++)
                    {
                        itemTags[i] = listViewItems[i].Tag;
                    }
                }

                var localFolder = (DirectoryNode)ParentNode;
                // Both arguments are passed by ref, so the command may replace the array or the
                // folder reference. Neither is read again here.
                CmdTransferDocuments.UploadFromSPtoFS(ref itemTags, ref localFolder);
            }
            catch { }
        }

        /// <summary>
        /// Collects left-pane payloads in the same way as DDFromSPtoFS, for the opposite direction.
        /// Here a failure is reported in a message box with the exception text.
        /// </summary>
        private void DDFromFStoSP(DragEventArgs e)
        {
            try
            {
                // Taken with as, so a ParentNode that is not an SPFolderNode reaches the command
                // as null.
                SPFolderNode spFolderNode = this.ParentNode as SPFolderNode;
                var listViewItems = (ListViewItem[])e.Data.GetData("ListViewItemDataLeft");
                object[] itemTags = null;

                if (listViewItems == null)  //Dragging from TreeView
                {
                    // Cast directly, so a tree payload that is missing or is not a DirectoryNode
                    // throws. That exception reaches the message box below.
                    var treeViewItem = (DirectoryNode)e.Data.GetData("TreeItemDataLeft");
                    itemTags = new object[1] { treeViewItem.DirInfo };
                }
                else if (listViewItems.Length != 0)
                {
                    itemTags = new object[listViewItems.Length];
                    for (int i = 0; i < listViewItems.Length; i++)
                    {
                        itemTags[i] = listViewItems[i].Tag;
                    }
                }

                CmdTransferDocuments.UploadFromFStoSP(ref itemTags, ref spFolderNode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds the first dragged file as a new version of the document behind this list. Other
        /// dragged items are ignored, and a dragged folder, whose Tag is not a ZlpFileInfo, does
        /// nothing.
        /// </summary>
        private void DDFromFStoSPVersionList(DragEventArgs e)
        {
            try
            {
                SharePointNode spNode = this.ParentNode as SharePointNode;

                ListViewItem[] listViewItems = e.Data.GetData("ListViewItemDataLeft") as ListViewItem[];
                if (listViewItems == null)
                {
                    return;
                }
                if (listViewItems.Length == 0)
                {
                    return;
                }

                ZlpFileInfo uploadedFile = listViewItems[0].Tag as ZlpFileInfo;
                if (spNode != null && uploadedFile != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The command reads the source path from this static property rather than from
                    // a parameter, so it must be set before Execute. It is cleared only when
                    // Execute returns true.
                    CmdAddVersion.NewVersionFilePath = uploadedFile.FullName;

                    if (CmdAddVersion.Execute(spNode) == true)
                    {
                        CmdAddVersion.NewVersionFilePath = string.Empty;
                        // RefreshVersionList clears this list and refills it from m_ParentNode,
                        // which is the document that just received the version.
                        RefreshVersionList(null, e);
                    }

                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Reloads the list through the owning tree's LoadDetails for the displayed folder node.
        /// Any other ParentNode, such as a document in the version view, is ignored. Unlike
        /// RefreshParentNode, it does not refresh the tree node itself.
        /// </summary>
        private void Refresh_List_Click(object sender, EventArgs e)
        {
            if (this.ParentNode is DirectoryNode)
            {
                DirectoryNode directoryNode = (DirectoryNode)this.ParentNode;
                if (directoryNode != null && directoryNode.TreeView != null)
                {
                    directoryNode.TreeView.LoadDetails(directoryNode);
                }
            }
            else if (this.ParentNode is SPFolderNode)
            {
                SPFolderNode spFolderNode = this.ParentNode as SPFolderNode;
                if (spFolderNode != null && spFolderNode.TreeView != null)
                {
                    spFolderNode.TreeView.LoadDetails(spFolderNode);
                }
            }
        }

        /// <summary>
        /// Creates the folder under the displayed folder, not under a selected item. A node no
        /// longer attached to a tree (TreeView null) is skipped.
        /// </summary>
        private void CreateNewFolder_Click(object sender, EventArgs e)
        {
            if (this.ParentNode is DirectoryNode)
            {
                DirectoryNode parentFolder = (DirectoryNode)this.ParentNode;
                if (parentFolder != null && parentFolder.TreeView != null)
                {
                    Commands.CmdCreateNewFolder.CreateFSFolder(parentFolder);
                }
            }
            else if (this.ParentNode is SPFolderNode)
            {
                SPFolderNode spParentFolder = this.ParentNode as SPFolderNode;
                if (spParentFolder != null && spParentFolder.TreeView != null)
                {
                    Commands.CmdCreateNewFolder.CreateSPFolder(spParentFolder);
                }
            }
        }

        /// <summary>
        /// Pastes into a SharePoint folder. It either uploads copied items or moves the items from
        /// a pending cut, and then refreshes what changed.
        /// </summary>
        public virtual void Paste_List_Click(object sender, EventArgs e)
        {
            try
            {
                SPFolderNode selectedFolder = null;
                // With exactly one item selected, the target is that item only if it is a folder
                // loaded as a child node of the displayed folder. A selected document, an unloaded
                // folder, or file-system mode leaves selectedFolder null, because the parent
                // branches below are skipped, and then nothing is pasted.
                if (this.SelectedItems.Count == 1)
                {
                    if (SOLRIFENType == SOLRIFENType.SharePoint)
                    {
                        selectedFolder = this.GetTreeNodeForListNode(this.SelectedItems[0].Tag) as SPFolderNode;
                    }
                }
                else if (this.ParentNode is DirectoryNode)
                {
                }
                else if (this.ParentNode is SPFolderNode)
                {
                    SPFolderNode spParentFolder = this.ParentNode as SPFolderNode;
                    // GetTreeNodeForListNode matches the parent's own DirInfo against the parent
                    // first, by URL, so this yields the displayed folder node.
                    selectedFolder = this.GetTreeNodeForListNode(spParentFolder.DirInfo) as SPFolderNode;
                }

                // Copied data takes precedence over a pending cut: Copy_ListViewMenu_Click fills
                // Data, Cut_ListViewMenu_Click clears it, and the move list is consulted only
                // while Data is null. Copied items always go through UploadFromFStoSP here,
                // whatever their source.
                object[] clipData = (object[])InternalClipboard.Data;
                if (clipData != null)
                {
                    if (selectedFolder != null)
                    {
                        CmdTransferDocuments.UploadFromFStoSP(ref clipData, ref selectedFolder);
                    }
                }
                else if (InternalClipboard.Nothing2Move() == false)
                {
                    if (selectedFolder != null)
                    {
                        object parentFolder = InternalClipboard.GetParentFolder();  //could be null

                        // The move command receives only the destination. The items come from the
                        // move list that Cut_ListViewMenu_Click filled. On success the folder they
                        // were cut from is refreshed in its tree, and then this list is reloaded.
                        if (CmdMoveContent.Execute(selectedFolder.DirInfo) == true)
                        {
                            if (parentFolder != null && parentFolder is SPFolderNode)
                            {
                                SPFolderNode treeFolder = parentFolder as SPFolderNode;
                                if (treeFolder.TreeView != null)
                                {
                                    treeFolder.TreeView.RefreshNodeAfterCut(treeFolder);
                                }
                            }
                            
                            Refresh_List_Click(sender, e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Pastes copied SharePoint items into a local folder. The target is a single selected
        /// child folder, or otherwise the displayed folder. Only clipboard data that
        /// InternalClipboard reports as SharePoint data is transferred; copied local items and a
        /// pending cut are ignored here.
        /// </summary>
        private void Paste_FS_List_Click(object sender, EventArgs e)
        {
            try
            {
                DirectoryNode targetFolder = null;
                if (this.SelectedItems.Count == 1)
                {
                    // Returns null for files and for folders that are not loaded as child nodes.
                    // The next check then falls back to the displayed folder.
                    targetFolder = this.GetTreeNodeForListNode(this.SelectedItems[0].Tag) as DirectoryNode;
                }
                if (targetFolder == null && this.ParentNode is DirectoryNode)
                {
                    DirectoryNode directoryNode = this.ParentNode as DirectoryNode;
                    targetFolder = this.GetTreeNodeForListNode(directoryNode.DirInfo) as DirectoryNode;
                }
                if (targetFolder == null)
                {
                    return;
                }

                object[] clipData = (object[])InternalClipboard.Data;
                if (clipData == null)
                {
                    return;
                }

                if (InternalClipboard.Is_SP_Data() == true)
                {
                    CmdTransferDocuments.UploadFromSPtoFS(ref clipData, ref targetFolder);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Setting this to true forces MultiSelect on. Setting it to false leaves MultiSelect as it
        /// was, and the constructor already set it to true.
        /// </summary>
        public bool IsLeftOrientation
        {
            get
            {
                return this.m_bLeft;
            }
            set
            {
                this.m_bLeft = value;
                if (this.m_bLeft == true)
                {
                    MultiSelect = true;
                }
            }
        }

        /// <summary>
        /// Without a current project, or with codes other than 1 and 3, SOLRIFENType keeps its previous
        /// value.
        /// </summary>
        public void InitializeSOLRIFENType()
        {
            if (DataBase.ProjectManager.CurrentProject != null)
            {
                if (this.IsLeftOrientation == true)
                {
                    if (DataBase.ProjectManager.CurrentProject.LeftSOLRIFENType == 1)
                    {
                        this.SOLRIFENType = SOLRIFENType.FileSystem;
                    }
                    else if (DataBase.ProjectManager.CurrentProject.LeftSOLRIFENType == 3)
                    {
                        this.SOLRIFENType = SOLRIFENType.SharePoint;
                    }
                }
                else
                {
                    if (DataBase.ProjectManager.CurrentProject.RightSOLRIFENType == 1)
                    {
                        this.SOLRIFENType = SOLRIFENType.FileSystem;
                    }
                    else if (DataBase.ProjectManager.CurrentProject.RightSOLRIFENType == 3)
                    {
                        this.SOLRIFENType = SOLRIFENType.SharePoint;
                    }
                }
            }
        }

        /// <summary>
        /// Check, if there is the dirInfo among the child nodes of the parent node and select that node.
        /// </summary>
        /// <param name="dirInfo">could be a ZlpDirectoryInfo, or a SharePointNode (without SPDirInfo)</param>
        /// <returns></returns>
        public bool GetTreeNodeFromParentTreeNode(Object dirInfo)
        {
            if (SOLRIFENType == SOLRIFENType.FileSystem)
            {
                ZlpDirectoryInfo selectedFolder = dirInfo as ZlpDirectoryInfo;
                if (m_ParentNode != null)
                {
                    DirectoryNode parentFolder = m_ParentNode as DirectoryNode;
                    if (parentFolder == null)
                    {
                        return false;
                    }

                    // The parent is expanded before the search, so it stays expanded even when no
                    // child matches.
                    parentFolder.Expand();
                    // The foreach casts each child to DirectoryNode, so every child of the parent
                    // must be one.
                    foreach (DirectoryNode node in parentFolder.Nodes)
                    {
                        // Plain string equality is used, so a path that differs only in letter
                        // case counts as a different folder.
                        if (node.DirInfo.FullName == selectedFolder.FullName)
                        {
                            node.Expand();
                            node.TreeView.SelectedNode = node;
                            return true;
                        }
                    }
                }
            }
            else if (SOLRIFENType == SOLRIFENType.SharePoint)
            {
                // SharePoint children are matched on FullPath here, whereas GetTreeNodeForListNode
                // matches them on URL.
                SharePointNode selectedFolder = dirInfo as SharePointNode;
                if (m_ParentNode != null && selectedFolder != null)
                {
                    SPFolderNode parentFolder = m_ParentNode as SPFolderNode;
                    if (parentFolder == null)
                    {
                        return false;
                    }
                    parentFolder.Expand();
                    foreach (SPFolderNode node in parentFolder.Nodes)
                    {
                        if (node.DirInfo.FullPath == selectedFolder.FullPath)
                        {
                            node.Expand();
                            node.TreeView.SelectedNode = node;
                            return true;
                        }
                    }
                }
            }
            // Reached for an unknown backend, for a dirInfo of the wrong type in SharePoint mode,
            // and when no child matches. Source_DoubleClick then loads the folder through the
            // tree's LoadDetails instead.
            return false;
        }

        /// <summary>
        /// Return a node for a specific list entry.
        /// </summary>
        /// <param name="dirInfo">could be a ZlpDirectoryInfo, or a SharePointNode (without SPDirInfo)</param>
        /// <returns></returns>
        private TreeNode GetTreeNodeForListNode(Object dirInfo)
        {
            // Unlike GetTreeNodeFromParentTreeNode, this neither expands nor selects anything. It
            // finds only child nodes already in the tree, and it checks the parent itself first so
            // that the parent's own DirInfo maps back to it.
            if (SOLRIFENType == SOLRIFENType.FileSystem)
            {
                ZlpDirectoryInfo selectedFolder = dirInfo as ZlpDirectoryInfo;
                if (m_ParentNode != null && selectedFolder != null)
                {
                    DirectoryNode parentFolder = m_ParentNode as DirectoryNode;
                    if (parentFolder == null)
                    {
                        return null;
                    }
                    // Passing the displayed folder's own DirInfo returns the parent node.
                    // Paste_FS_List_Click and Paste_List_Click rely on this to target the current
                    // folder.
                    if (parentFolder.DirInfo.FullName == selectedFolder.FullName)
                    {
                        return parentFolder;
                    }
                    foreach (DirectoryNode node in parentFolder.Nodes)
                    {
                        if (node.DirInfo.FullName == selectedFolder.FullName)
                        {
                            return node;
                        }
                    }
                }
            }
            else if (SOLRIFENType == SOLRIFENType.SharePoint)
            {
                SharePointNode selectedFolder = dirInfo as SharePointNode;
                if (m_ParentNode != null && selectedFolder != null)
                {
                    SPFolderNode parentFolder = m_ParentNode as SPFolderNode;
                    if (parentFolder == null)
                    {
                        return null;
                    }
                    if (parentFolder.DirInfo.URL == selectedFolder.URL)
                    {
                        return parentFolder;
                    }
                    foreach (SPFolderNode node in parentFolder.Nodes)
                    {
                        if (node.DirInfo.URL == selectedFolder.URL)
                        {
                            return node;
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Acts on the first selected item only. A file or SharePoint document opens in its default
        /// application. A folder is shown by selecting its child node in this side's tree, or, when
        /// no such node exists, by loading it through that tree's LoadDetails.
        /// Open_ListViewMenu_Click and the Return key reuse this method.
        /// </summary>
        public void Source_DoubleClick(object sender, EventArgs e)
        {
            if (SOLRIFENType == SOLRIFENType.FileSystem)
            {
                if (SelectedItems.Count > 0)
                {
                    ListViewItem item = SelectedItems[0];
                    ZlpDirectoryInfo folder = null;

                    try
                    {
                        if (item.Tag is ZlpDirectoryInfo)
                        {
                            folder = item.Tag as ZlpDirectoryInfo;
                        }
                        else if (item.Tag is ZlpFileInfo)
                        {
                            ZlpFileInfo file = item.Tag as ZlpFileInfo;
                            if (file != null)
                            {
                                // The return skips the folder branch below. If opening throws,
                                // folder is still null, so the error message is the only effect.
                                CmdOpenFileByDefaultApp.OpenFile(file);
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                    if (folder != null)
                    {
                        FileSystemTreeView tree = null;
                        if (IsLeftOrientation == true)
                        {
                            // The tree comes from MainFrame for the same side as this list. If it
                            // is not a FileSystemTreeView, nothing is loaded.
                            tree = MainFrame.LeftTreeView as FileSystemTreeView;
                        }
                        else
                        {
                            tree = MainFrame.RightTreeView as FileSystemTreeView;
                        }
                        if (tree != null && GetTreeNodeFromParentTreeNode(folder) == false)
                        {
                            tree.LoadDetails(folder);
                        }
                    }
                }
            }
            else if (SOLRIFENType == SOLRIFENType.SharePoint)
            {
                if (SelectedItems.Count > 0)
                {
                    ListViewItem item = SelectedItems[0];
                    SharePointNode spDirInfo = null;

                    try
                    {
                        if (item.Tag is SharePointNode)
                        {
                            spDirInfo = item.Tag as SharePointNode;
                            // Only documents open here. Any other SharePointNode, such as a folder
                            // or library, falls through to the navigation below.
                            if (spDirInfo != null && spDirInfo.IsDocument == true)
                            {
                                CmdOpenFileByDefaultApp.OpenFile(spDirInfo);
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                    if (spDirInfo != null && spDirInfo.IsDocument == false)
                    {
                        SharePointTreeView tree = null;
                        if (IsLeftOrientation == true)
                        {
                            tree = MainFrame.LeftTreeView as SharePointTreeView;
                        }
                        else
                        {
                            tree = MainFrame.RightTreeView as SharePointTreeView;
                        }
                        if (tree != null && GetTreeNodeFromParentTreeNode(spDirInfo) == false)
                        {
                            tree.LoadDetails(spDirInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Navigates a tree by selecting the given node, but only when node and tree belong to the
        /// same backend. Mismatched pairs, null arguments and any exception from the selection are
        /// ignored.
        /// </summary>
        public void LoadParentNode(TreeView tree, Object dirNode)
        {
            if (tree == null || dirNode == null)
            {
                return;
            }

            try
            {
                if (dirNode is DirectoryNode && tree is FileSystemTreeView)
                {
                    FileSystemTreeView fsTreeView = tree as FileSystemTreeView;
                    DirectoryNode dirTreeNode = dirNode as DirectoryNode;
                    if (fsTreeView != null && dirTreeNode != null)
                    {
                        fsTreeView.SelectedNode = dirTreeNode;
                    }
                }
                else if (dirNode is SPFolderNode && tree is SharePointTreeView)
                {
                    SharePointTreeView spTreeView = tree as SharePointTreeView;
                    SPFolderNode spDirNode = dirNode as SPFolderNode;
                    if (spTreeView != null && spDirNode != null)
                    {
                        // Clearing the selection first makes the next assignment a real change
                        // even when spDirNode was already selected, so the tree's selection
                        // handling runs again.
                        spTreeView.SelectedNode = null;
                        spTreeView.SelectedNode = spDirNode;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        #region listView MouseClick & DoubleClick Events

        /// <summary>
        /// Records for MainController what the pointer is on before any menu is shown: the Tag of
        /// the item under the pointer, else the displayed node, else null. It goes by pointer
        /// position, not SelectedItems, so with several items selected it is the one clicked.
        /// </summary>
        public virtual void listView_MouseDown(object sender, MouseEventArgs e)
        {
            ListViewItem selectedItem = null;

            selectedItem = this.GetItemAt(e.Location.X, e.Location.Y);
            if (selectedItem != null && selectedItem.Tag != null)
            {
                this.m_mainController.SelectedElement = selectedItem.Tag;
            }
            else
            {
                if (this.ParentNode != null)
                {
                    this.m_mainController.SelectedElement = this.ParentNode;
                }
                else
                {
                    this.m_mainController.SelectedElement = null;
                }
            }
        }


        /// <summary>
        /// Attached to MouseClick in the constructor. For a right-click on an item it picks the
        /// menu: recycle-bin views get the MenuFarm recycle-bin menu, file-system lists get the FS
        /// menu, and SharePoint lists get the general menu unless they show versions or renditions.
        /// </summary>
        private void listView_MouseUp(object sender, MouseEventArgs e)
        {
            bool isRecycleBinView = false;
            // A view counts as a recycle bin when the displayed folder's DirInfo is a recycle-bin
            // item or is the recycle-bin container itself.
            if (this.ParentNode != null && this.ParentNode is SPFolderNode)
            {
                SPFolderNode spFolderNode = this.ParentNode as SPFolderNode;
                if (spFolderNode.DirInfo != null)
                {
                    if (spFolderNode.DirInfo is SharePointRecycleBinItem || spFolderNode.DirInfo.IsRecycleBinContainer == true)
                    {
                        isRecycleBinView = true;
                    }
                }
            }
            if (isRecycleBinView == true && e.Button == MouseButtons.Right)
            {
                if (this.SelectedItems.Count > 0)
                {
                    ContextMenu_SP_List = Dialogs.MenuFarm.GetCtxMenu_SP_ListRecycleBin();
                    this.InitContextMenuRecycleBin();
                    this.MainController.CheckEnabler(ref m_ctxMenu_SP_List);
                    ContextMenu_SP_List.Show(this, new Point(e.X, e.Y));
                }
                // Every right-click in a recycle-bin view returns here, so it never reaches the
                // general menus. With nothing selected it shows no menu at all.
                return;
            }

            // Fetched again on every click that gets this far, left clicks included, before the
            // button is checked. The copy-item adjustment below works on this fresh reference.
            ContextMenu_SP_List = Dialogs.MenuFarm.GetCtxMenu_SPGeneralList();
            if (e.Button == MouseButtons.Right)
            {
                if (this.SelectedItems.Count > 0)
                {
                    ListViewItem selectedItem = null;

                    // Outside the recycle bin a menu needs both a selection and an item under the
                    // pointer. A right-click on blank space while items stay selected shows no
                    // menu from either mouse handler.
                    selectedItem = this.GetItemAt(e.Location.X, e.Location.Y);
                    if (selectedItem != null)
                    {
                        if (SOLRIFENType == SOLRIFENType.FileSystem)
                        {
                            this.MainController.CheckEnabler(ref m_ctxMenu_FS_List);
                            ContextMenu_FS_List.Show(this, new Point(e.X, e.Y));
                        }
                        else if (SOLRIFENType == SOLRIFENType.SharePoint)
                        {
                            if (this.IsVersionView == false && this.IsRenditionView == false)
                            {
                                this.MainController.CheckEnabler(ref m_ctxMenu_SP_List);
                                ContextMenu_SP_List.Show(this, new Point(e.X, e.Y));
                            }

                            // Runs after CheckEnabler and Show, so the copy item's state set here
                            // overrides what CheckEnabler chose. It also runs in version and
                            // rendition views, where no menu was shown.
                            if (selectedItem.Tag is SharePointNode)     //disable copy for Recyclebin or Recyclebin content
                            {
                                SharePointNode spNode = selectedItem.Tag as SharePointNode;
                                ToolStripItem item = (ToolStripItem)m_ctxMenu_SP_List.Items["copyToolStripMenuItem"];
                                if (item != null)
                                {
                                    if (spNode.IsRecycleBinContainer == true)
                                    {
                                        item.Enabled = false;
                                    }
                                    else
                                    {
                                        item.Enabled = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The restore and delete handlers of this list view are attached on every recycle-bin
        /// right-click; each is removed first, so a menu instance handed back again by MenuFarm
        /// runs each action once per view. The handlers act only for the view that showed the menu.
        /// </summary>
        private void InitContextMenuRecycleBin()
        {
            if (ContextMenu_SP_List != null)
            {
                ToolStripItem item = (ToolStripItem)ContextMenu_SP_List.Items["restoreToolStripMenuItem1"];
            if (item != null)
            {
                    // Removing a newly created delegate works because delegates with the same
                    // target and method compare equal. This drops the handler an earlier call
                    // added to the same menu instance.
                    item.Click -= new EventHandler(RestoreRecycleBinItem_Click);
                    item.Click += new EventHandler(RestoreRecycleBinItem_Click);
                item.Tag = AbstractView.CMDs.SP_TREE_RESTORE;
            }

            item = (ToolStripItem)ContextMenu_SP_List.Items["deleteToolStripMenuItem2"];
            if (item != null)
            {
                    item.Click -= new EventHandler(DeleteRecycleBinItem_Click);
                    item.Click += new EventHandler(DeleteRecycleBinItem_Click);
                item.Tag = AbstractView.CMDs.SP_TREE_DELETE;
            }
            }
        }

        /// <summary>
        /// Returns false only when the clicked item sits directly on a ContextMenuStrip that was
        /// shown on another control. For example, if the left list showed the menu, SourceControl
        /// is the left list and the right list's handler stops here. Items in a sub-menu, whose
        /// Owner is not a ContextMenuStrip, and menus with no source control count as this view's.
        /// </summary>
        private bool IsMenuForThisView(object sender)
        {
            ToolStripItem menuItem = sender as ToolStripItem;
            ContextMenuStrip menu = menuItem != null ? menuItem.Owner as ContextMenuStrip : null;
            return menu == null || menu.SourceControl == null || menu.SourceControl == this;
        }

        /// <summary>
        /// Restores the selected recycle-bin items after a Yes/No prompt whose default is No,
        /// skipping any item that CmdRestoreRecycleBinElement.IsEnabled rejects, and then
        /// refreshes. An exception stops the loop at that item and skips the refresh; it is logged,
        /// not shown.
        /// </summary>
        private void RestoreRecycleBinItem_Click(object sender, EventArgs e)
        {
            if (IsMenuForThisView(sender) == false)
            {
                return;
            }
            // list is the live SelectedItems collection, the same collection whose Count bounds
            // the loop below.
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0)
            {
                return;
            }

            DialogResult Result = MessageBox.Show(string.Format("Are you sure you want to restore the selected item(s)?"), "Restore Selected Items", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (Result == DialogResult.No)
            {
                return;
            }

            try
            {
                for (int i = 0; i < this.SelectedItems.Count; i++)
                {
                    SharePointRecycleBinItem spRecycleItem = list[i].Tag as SharePointRecycleBinItem;
                    if (CmdRestoreRecycleBinElement.IsEnabled(spRecycleItem) == true)
                    {
                        CmdRestoreRecycleBinElement cmdRRBE = new CmdRestoreRecycleBinElement();
                        cmdRRBE.Restore(spRecycleItem);
                    }
                }

                // When the displayed folder is a recycle-bin item, RefreshParentNode leaves the
                // view on the recycle-bin root.
                this.RefreshParentNode();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Works like RestoreRecycleBinItem_Click, using CmdRemoveRecycleBinElement: the same
        /// No-default prompt, the same IsEnabled check for each item, a refresh afterwards, and
        /// failures logged rather than shown.
        /// </summary>
        private void DeleteRecycleBinItem_Click(object sender, EventArgs e)
        {
            if (IsMenuForThisView(sender) == false)
            {
                return;
            }
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0)
            {
                return;
            }

            DialogResult Result = MessageBox.Show(string.Format("Are you sure you want to delete the selected item(s)?"), "Delete Selected Items", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (Result == DialogResult.No)
            {
                return;
            }

            try
            {
                for (int i = 0; i < this.SelectedItems.Count; i++)
                {
                    SharePointRecycleBinItem spRecycleItem = list[i].Tag as SharePointRecycleBinItem;
                    if (CmdRemoveRecycleBinElement.IsEnabled(spRecycleItem) == true)
                    {
                        CmdRemoveRecycleBinElement cmdRRBE = new CmdRemoveRecycleBinElement();
                        cmdRRBE.Remove(spRecycleItem);
                    }
                }

                this.RefreshParentNode();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Clicking the current sort column again reverses the order, and clicking another column
        /// sorts it ascending. For example, column 2, column 2 again, then column 0 gives column 2
        /// ascending, then column 2 descending, then column 0 ascending.
        /// </summary>
        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            MigratorListView me = (MigratorListView)sender;

            // The sorter is read back from the sender's ListViewItemSorter. If a different kind of
            // sorter is installed there, this field becomes null and the order is not changed, but
            // Sort still runs.
            m_lvwColumnSorter = me.ListViewItemSorter as ListViewColumnSorter;
            if (m_lvwColumnSorter != null)
            {
                if (e.Column == m_lvwColumnSorter.SortColumn)
                {
                    if (m_lvwColumnSorter.Order == SortOrder.Ascending)
                    {
                        m_lvwColumnSorter.Order = SortOrder.Descending;
                    }
                    else
                    {
                        m_lvwColumnSorter.Order = SortOrder.Ascending;
                    }
                }
                else
                {
                    m_lvwColumnSorter.SortColumn = e.Column;
                    m_lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }

            try
            {
                // An exception thrown while items are compared is caught, so a failed sort shows
                // no message.
                me.Sort();
            }
            catch (System.Exception)
            {
            }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Builds the FS and LL menus in code, setting each item's image, text, shortcut label and
        /// Click handler; the AddRange order sets the layout. The resource manager supplies only
        /// the Refresh image, and the other images come from project resources. Name lookups
        /// elsewhere in this class search MenuFarm menus, not these.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MigratorListView));

            this.m_ctxMenu_FS_List = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem_FS_List = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1_FS_List = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem_FS_List = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteHereToolStripMenuItemFS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4_FS_List = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5_FS_List = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem_FS_List = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem_FS_List = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3_FS_List = new System.Windows.Forms.ToolStripSeparator();
            this.m_FSRefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.m_FS_OpenExplorerMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.toolStripSeparator1_LL_List = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2_LL_List = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3_LL_List = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4_LL_List = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5_LL_List = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6_LL_List = new System.Windows.Forms.ToolStripSeparator();
            this.m_ctxMenu_LL_List = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.addVersionMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.reserveToolStripMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Paste_MenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.versionsToolStripMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesMenuItem_LL_List = new System.Windows.Forms.ToolStripMenuItem();

            this.m_ctxMenu_FS_List.SuspendLayout();
            this.m_ctxMenu_LL_List.SuspendLayout();
            this.SuspendLayout();

            this.m_ctxMenu_FS_List.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem_FS_List,
            this.toolStripSeparator1_FS_List,
            this.copyToolStripMenuItem_FS_List,
            this.pasteHereToolStripMenuItemFS,
            this.toolStripSeparator4_FS_List,
            this.renameToolStripMenuItem_FS_List,
            this.deleteToolStripMenuItem_FS_List,
            this.toolStripSeparator3_FS_List,
            this.m_FS_OpenExplorerMenuItem,
            this.toolStripSeparator5_FS_List,
            this.m_FSRefreshMenuItem});

            this.m_ctxMenu_FS_List.Name = "m_contextMenuStripDetailsSource";
            this.m_ctxMenu_FS_List.Size = new System.Drawing.Size(129, 154);
            // 
            // openToolStripMenuItem_FS_List
            // 
            this.openToolStripMenuItem_FS_List.Image = global::Migrator.Properties.Resources.run1;
            this.openToolStripMenuItem_FS_List.Name = "openToolStripMenuItem_FS_List";
            this.openToolStripMenuItem_FS_List.Size = new System.Drawing.Size(128, 22);
            this.openToolStripMenuItem_FS_List.Text = "Open";
            this.openToolStripMenuItem_FS_List.Click += new EventHandler(this.Open_ListViewMenu_Click);
            // 
            // toolStripSeparator1_FS_List
            // 
            this.toolStripSeparator1_FS_List.Name = "toolStripSeparator1_FS_List";
            this.toolStripSeparator1_FS_List.Size = new System.Drawing.Size(125, 6);
            // 
            // copyToolStripMenuItem_FS_List
            // 
            this.copyToolStripMenuItem_FS_List.Image = global::Migrator.Properties.Resources.copy;
            this.copyToolStripMenuItem_FS_List.Name = "copyToolStripMenuItem_FS_List";
            this.copyToolStripMenuItem_FS_List.Size = new System.Drawing.Size(128, 22);
            this.copyToolStripMenuItem_FS_List.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyToolStripMenuItem_FS_List.Text = "Copy";
            this.copyToolStripMenuItem_FS_List.Click += new EventHandler(this.Copy_ListViewMenu_Click);
            // 
            // pasteHereToolStripMenuItemFS
            // 
            this.pasteHereToolStripMenuItemFS.Image = global::Migrator.Properties.Resources.paste16;
            this.pasteHereToolStripMenuItemFS.Name = "pasteHereToolStripMenuItemFS";
            this.pasteHereToolStripMenuItemFS.Size = new System.Drawing.Size(128, 22);
            this.pasteHereToolStripMenuItemFS.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.pasteHereToolStripMenuItemFS.Text = "Paste";
            this.pasteHereToolStripMenuItemFS.Click += new EventHandler(this.Paste_FS_List_Click);
            // 
            // toolStripSeparator4_FS_List
            // 
            this.toolStripSeparator4_FS_List.Name = "toolStripSeparator4_FS_List";
            this.toolStripSeparator4_FS_List.Size = new System.Drawing.Size(125, 6);
            // 
            // renameToolStripMenuItem_FS_List
            // 
            this.renameToolStripMenuItem_FS_List.Image = global::Migrator.Properties.Resources.edit;
            this.renameToolStripMenuItem_FS_List.Name = "renameToolStripMenuItem_FS_List";
            this.renameToolStripMenuItem_FS_List.Size = new System.Drawing.Size(128, 22);
            this.renameToolStripMenuItem_FS_List.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.F2)));
            this.renameToolStripMenuItem_FS_List.Text = "Rename";
            this.renameToolStripMenuItem_FS_List.Click += new EventHandler(this.Rename_FS_FolderClick);
            // 
            // deleteToolStripMenuItem_FS_List
            // 
            this.deleteToolStripMenuItem_FS_List.Image = global::Migrator.Properties.Resources.delete;
            this.deleteToolStripMenuItem_FS_List.Name = "deleteToolStripMenuItem_FS_List";
            this.deleteToolStripMenuItem_FS_List.Size = new System.Drawing.Size(128, 22);
            this.deleteToolStripMenuItem_FS_List.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.Delete)));
            this.deleteToolStripMenuItem_FS_List.Text = "Delete";
            this.deleteToolStripMenuItem_FS_List.Click += new EventHandler(this.Delete_ListViewMenu_Click);
            // 
            // toolStripSeparator3_FS_List
            // 
            this.toolStripSeparator3_FS_List.Name = "toolStripSeparator3_FS_List";
            this.toolStripSeparator3_FS_List.Size = new System.Drawing.Size(125, 6);
            // 
            // m_FSRefreshMenuItem
            // 
            this.m_FSRefreshMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_FSRefreshMenuItem.Image")));
            this.m_FSRefreshMenuItem.Name = "m_FSRefreshMenuItem";
            this.m_FSRefreshMenuItem.Size = new System.Drawing.Size(128, 22);
            this.m_FSRefreshMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.F5)));
            this.m_FSRefreshMenuItem.Text = "Refresh";
            this.m_FSRefreshMenuItem.Click += new EventHandler(this.RefreshNode_Click);
            // 
            // toolStripSeparator5_FS_List
            // 
            this.toolStripSeparator5_FS_List.Name = "toolStripSeparator5_FS_List";
            this.toolStripSeparator5_FS_List.Size = new System.Drawing.Size(125, 6);
            // 
            // m_FS_OpenExplorerMenuItem
            // 
            this.m_FS_OpenExplorerMenuItem.Image = global::Migrator.Properties.Resources.explorer;
            this.m_FS_OpenExplorerMenuItem.Name = "m_FS_OpenExplorerMenuItem";
            this.m_FS_OpenExplorerMenuItem.Size = new System.Drawing.Size(128, 22);
            this.m_FS_OpenExplorerMenuItem.Text = "Open Folder in Explorer";
            this.m_FS_OpenExplorerMenuItem.Click += new EventHandler(this.OpenExplorer_FS_List_Click);
            // 
            // toolStripSeparator1_LL_List
            // 
            this.toolStripSeparator1_LL_List.Name = "toolStripSeparator1_LL_List";
            this.toolStripSeparator1_LL_List.Size = new System.Drawing.Size(135, 6);
            // 
            // toolStripSeparator2_LL_List
            // 
            this.toolStripSeparator2_LL_List.Name = "toolStripSeparator2_LL_List";
            this.toolStripSeparator2_LL_List.Size = new System.Drawing.Size(135, 6);
            // 
            // toolStripSeparator3_LL_List
            // 
            this.toolStripSeparator3_LL_List.Name = "toolStripSeparator3_LL_List";
            this.toolStripSeparator3_LL_List.Size = new System.Drawing.Size(135, 6);
            // 
            // toolStripSeparator4_LL_List
            // 
            this.toolStripSeparator4_LL_List.Name = "toolStripSeparator4_LL_List";
            this.toolStripSeparator4_LL_List.Size = new System.Drawing.Size(135, 6);
            // 
            // toolStripSeparator5_LL_List
            // 
            this.toolStripSeparator5_LL_List.Name = "toolStripSeparator5_LL_List";
            this.toolStripSeparator5_LL_List.Size = new System.Drawing.Size(135, 6);
            // 
            // toolStripSeparator6_LL_List
            // 
            this.toolStripSeparator6_LL_List.Name = "toolStripSeparator6_LL_List";
            this.toolStripSeparator6_LL_List.Size = new System.Drawing.Size(135, 6);
            // 
            // m_ctxMenu_LL_List
            // 
            this.m_ctxMenu_LL_List.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem_LL_List,
            this.toolStripSeparator4_LL_List,
            this.addVersionMenuItem_LL_List,
            this.reserveToolStripMenuItem_LL_List,
            this.toolStripSeparator2_LL_List,
            this.copyToolStripMenuItem_LL_List,
            this.m_Paste_MenuItem_LL_List,
            this.toolStripSeparator1_LL_List,
            this.renameToolStripMenuItem_LL_List,
            this.deleteToolStripMenuItem_LL_List,
            this.toolStripSeparator3_LL_List,
            this.versionsToolStripMenuItem_LL_List,
            this.toolStripSeparator5_LL_List,
            this.toolStripSeparator6_LL_List,
            this.propertiesMenuItem_LL_List});
            this.m_ctxMenu_LL_List.Name = "m_ctxMenuStripDetailsTarget";
            this.m_ctxMenu_LL_List.Size = new System.Drawing.Size(139, 232);
            // 
            // openToolStripMenuItem_LL_List
            // 
            this.openToolStripMenuItem_LL_List.Image = global::Migrator.Properties.Resources.run1;
            this.openToolStripMenuItem_LL_List.Name = "openToolStripMenuItem_LL_List";
            this.openToolStripMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.openToolStripMenuItem_LL_List.Text = "Open";
            this.openToolStripMenuItem_LL_List.Click += new EventHandler(this.Open_ListViewMenu_Click);
            // 
            // addVersionMenuItem_LL_List
            // 
            this.addVersionMenuItem_LL_List.Image = global::Migrator.Properties.Resources.addVersion;
            this.addVersionMenuItem_LL_List.Name = "addVersionMenuItem_LL_List";
            this.addVersionMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.addVersionMenuItem_LL_List.Text = "Add Version";
            this.addVersionMenuItem_LL_List.Click += new EventHandler(this.AddVersion_LL_ListViewMenu_Click);
            // 
            // reserveToolStripMenuItem_LL_List
            // 
            this.reserveToolStripMenuItem_LL_List.Image = global::Migrator.Properties.Resources.key;
            this.reserveToolStripMenuItem_LL_List.Name = "reserveToolStripMenuItem_LL_List";
            this.reserveToolStripMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.reserveToolStripMenuItem_LL_List.Text = "Reserve";
            this.reserveToolStripMenuItem_LL_List.Click += new EventHandler(this.Reserve_SOLRIFEN_ListViewMenu_Click);
            // 
            // copyToolStripMenuItem_LL_List
            // 
            this.copyToolStripMenuItem_LL_List.Image = global::Migrator.Properties.Resources.copy;
            this.copyToolStripMenuItem_LL_List.Name = "copyToolStripMenuItem_LL_List";
            this.copyToolStripMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.copyToolStripMenuItem_LL_List.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyToolStripMenuItem_LL_List.Text = "Copy";
            this.copyToolStripMenuItem_LL_List.Click += new EventHandler(this.Copy_ListViewMenu_Click);
            // 
            // m_Paste_MenuItem_LL_List
            // 
            this.m_Paste_MenuItem_LL_List.Image = global::Migrator.Properties.Resources.paste16;
            this.m_Paste_MenuItem_LL_List.Name = "m_Paste_MenuItem_LL_List";
            this.m_Paste_MenuItem_LL_List.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.m_Paste_MenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.m_Paste_MenuItem_LL_List.Text = "Paste";
            // 
            // renameToolStripMenuItem_LL_List
            // 
            this.renameToolStripMenuItem_LL_List.Image = global::Migrator.Properties.Resources.edit;
            this.renameToolStripMenuItem_LL_List.Name = "renameToolStripMenuItem_LL_List";
            this.renameToolStripMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.renameToolStripMenuItem_LL_List.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.F2)));
            this.renameToolStripMenuItem_LL_List.Text = "Rename";
            this.renameToolStripMenuItem_LL_List.Click += new EventHandler(this.Rename_SOLRIFEN_Object_Click);
            // 
            // deleteToolStripMenuItem_LL_List
            // 
            this.deleteToolStripMenuItem_LL_List.Image = global::Migrator.Properties.Resources.delete16;
            this.deleteToolStripMenuItem_LL_List.Name = "deleteToolStripMenuItem_LL_List";
            this.deleteToolStripMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.deleteToolStripMenuItem_LL_List.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.Delete)));
            this.deleteToolStripMenuItem_LL_List.Text = "Delete";
            this.deleteToolStripMenuItem_LL_List.Click += new EventHandler(this.Delete_ListViewMenu_Click);
            // 
            // versionsToolStripMenuItem_LL_List
            // 
            this.versionsToolStripMenuItem_LL_List.Image = global::Migrator.Properties.Resources.versions;
            this.versionsToolStripMenuItem_LL_List.Name = "versionsToolStripMenuItem_LL_List";
            this.versionsToolStripMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.versionsToolStripMenuItem_LL_List.Text = "Versions";
            this.versionsToolStripMenuItem_LL_List.Click += new EventHandler(this.Versions_ListViewMenu_Click);
            // 
            // propertiesMenuItem_LL_List
            // 
            this.propertiesMenuItem_LL_List.Image = global::Migrator.Properties.Resources.info;
            this.propertiesMenuItem_LL_List.Name = "propertiesMenuItem_LL_List";
            this.propertiesMenuItem_LL_List.Size = new System.Drawing.Size(138, 22);
            this.propertiesMenuItem_LL_List.Text = "Properties";
            this.propertiesMenuItem_LL_List.Click += new EventHandler(this.Properties_ListViewMenu_Click);

            this.m_ctxMenu_FS_List.ResumeLayout(false);
            this.m_ctxMenu_LL_List.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stores AbstractView.CMDs identifiers in the Tags of the built-in items; the same
        /// identifiers go on the MenuFarm items. The FS Rename and Open Folder in Explorer items
        /// and the LL Properties item get no identifier here.
        /// </summary>
        private void InitCmdIdentifiers()
        {
            this.openToolStripMenuItem_FS_List.Tag = AbstractView.CMDs.FS_LIST_OPEN;
            this.deleteToolStripMenuItem_FS_List.Tag = AbstractView.CMDs.FS_LIST_DELETE;
            this.pasteHereToolStripMenuItemFS.Tag = AbstractView.CMDs.FS_LIST_PASTE;
            this.copyToolStripMenuItem_FS_List.Tag = AbstractView.CMDs.FS_LIST_COPY;
            this.m_FSRefreshMenuItem.Tag = AbstractView.CMDs.FS_LIST_REFRESH;

            this.openToolStripMenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_OPEN;
            this.addVersionMenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_ADDVERSION;
            this.reserveToolStripMenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_RESERVE;
            this.copyToolStripMenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_COPY;
            this.m_Paste_MenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_PASTE;
            this.renameToolStripMenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_RENAME;
            this.deleteToolStripMenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_DELETE;
            this.versionsToolStripMenuItem_LL_List.Tag = AbstractView.CMDs.LL_LIST_VERSIONS;
        }

        #endregion

        #region ContextMenu Listener and Event Handler

        /// <summary>
        /// Forwards to the owning tree's TreeRefreshNode_Click with the same sender and arguments.
        /// F5 and the FS Refresh item therefore refresh through the tree, not through LoadDetails
        /// as Refresh_List_Click does.
        /// </summary>
        private void RefreshNode_Click(object sender, EventArgs e)
        {
            if (this.ParentNode != null)
            {
                if (this.ParentNode is DirectoryNode)
                {
                    (this.ParentNode as DirectoryNode).TreeView.TreeRefreshNode_Click(sender, e);
                }
                else if (this.ParentNode is SPFolderNode)
                {
                    (this.ParentNode as SPFolderNode).TreeView.TreeRefreshNode_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Opens Windows Explorer for exactly one selected item. A folder opens directly. A file
        /// opens its containing folder with the file highlighted, but only when that folder exists.
        /// </summary>
        private void OpenExplorer_FS_List_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0 || list.Count > 1)
            {
                return;
            }

            try
            {
                ZlpDirectoryInfo dirInfo = null;
                ZlpFileInfo fileInfo = null;
                if (list[0].Tag is ZlpDirectoryInfo)
                {
                    dirInfo = (ZlpDirectoryInfo)list[0].Tag;
                }
                else if (list[0].Tag is ZlpFileInfo)
                {
                    fileInfo = list[0].Tag as ZlpFileInfo;
                }

                if (dirInfo == null && fileInfo == null)
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                if (dirInfo != null)
                {
                    System.Diagnostics.Process.Start("explorer.exe", dirInfo.FullName);      //open the dir only
                }
                else if (fileInfo != null && ZlpIOHelper.DirectoryExists(fileInfo.DirectoryName) == true)
                {
                    // For a file C:\Data\report.txt the argument is /select, "C:\Data\report.txt".
                    // The quotes keep a path containing spaces together as one argument.
                    string argument = @"/select, " + "\"" + fileInfo.FullName + "\"";       //open the dir and select the file
                    System.Diagnostics.Process.Start("explorer.exe", argument);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on success and failure. The short pause keeps the wait cursor visible for a
                // moment, because Process.Start does not wait for Explorer.
                System.Threading.Thread.Sleep(120);
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// These keys repeat the menu shortcuts so they work without opening a menu. Nothing
        /// happens while no folder is shown. Ctrl+V picks the paste handler by SOLRIFENType.
        /// </summary>
        private void list_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.ParentNode == null)
            {
                return;
            }

            // Ctrl+C copies in either backend. The sleeps in these branches only hold the wait
            // cursor briefly.
            if (e.KeyCode == Keys.C && e.Control)
            {
                Cursor.Current = Cursors.WaitCursor;
                this.Copy_ListViewMenu_Click(sender, e);
                System.Threading.Thread.Sleep(120);
                Cursor.Current = Cursors.Default;
            }
            else if (e.KeyCode == Keys.V && e.Control)
            {
                if (SOLRIFENType == SOLRIFENType.FileSystem)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.Paste_FS_List_Click(sender, e);
                    System.Threading.Thread.Sleep(150);
                    Cursor.Current = Cursors.Default;
                }
                else if (SOLRIFENType == SOLRIFENType.SharePoint)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.Paste_List_Click(sender, e);
                    System.Threading.Thread.Sleep(100);
                    Cursor.Current = Cursors.Default;
                }
            }
            else if (e.KeyCode == Keys.F2)
            {
                // F2 picks the rename handler by backend. Both handlers act only when exactly one
                // item is selected.
                if (SOLRIFENType == SOLRIFENType.FileSystem)
                {
                    this.Rename_FS_FolderClick(sender, e);
                }
                else if (SOLRIFENType == SOLRIFENType.SharePoint)
                {
                    this.Rename_SOLRIFEN_Object_Click(sender, e);
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // A single handler deletes for every backend, and it asks for confirmation first.
                this.Delete_ListViewMenu_Click(sender, e);
            }
            else if (e.KeyCode == Keys.F5)
            {
                this.RefreshNode_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Return opens the item as a double-click would, but only when exactly one item is
                // selected.
                this.Open_ListViewMenu_Click(sender, e);
            }
        }

        private void AddVersion_LL_ListViewMenu_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Passes the first selected item's Tag to CmdCheckOutDocument.CheckOut when it is a
        /// SharePointNode. Any further selected items are ignored. The list is reloaded in finally,
        /// whether the call succeeded or threw.
        /// </summary>
        private void Reserve_SOLRIFEN_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0)
            {
                return;
            }

            if (list != null && list.Count > 0)
            {
                SharePointNode spInfo = list[0].Tag as SharePointNode;
                if (spInfo != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        CmdCheckOutDocument.CheckOut(list[0].Tag);
                        
                    }
                    catch (System.Exception ex)
                    {
                        string sAction = "reserved";
                        string strMsg = string.Empty;
                        // On failure the verb in the message depends on the item's state: "check
                        // out" normally and "discard check out" when IsReserved is true. That
                        // gives, for example, "Cannot discard check out the file due to the
                        // reason:" followed by the exception text.
                        if (spInfo != null)
                        {
                            sAction = "check out";
                            if (spInfo.IsReserved == true)
                            {
                                sAction = "discard check out";
                            }
                            strMsg = string.Format("Cannot {0} the file due to the reason:\n\n{1}", sAction, ex.Message);
                        }
                        MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                        this.Refresh_List_Click(sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same single-item pattern as the reserve handler. The list is reloaded only when
        /// CheckIn returns true; after a failure or an exception it is left unchanged.
        /// </summary>
        private void CheckIn_SOLRIFEN_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0)
            {
                return;
            }

            if (list != null && list.Count > 0)
            {
                SharePointNode spInfo = list[0].Tag as SharePointNode;
                bool bCheckedIn = false;
                if (spInfo != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        bCheckedIn = CmdCheckInDocument.CheckIn(list[0].Tag);
                    }
                    catch (System.Exception ex)
                    {
                        string sAction = "check in";
                        string strMsg = string.Empty;
                        if (spInfo != null)
                        {
                            strMsg = string.Format("Cannot {0} the file due to the reason:\n\n{1}", sAction, ex.Message);
                        }
                        MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                        if (bCheckedIn == true)
                        {
                            this.Refresh_List_Click(sender, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every selected item after one confirmation, choosing the command by Tag type:
        /// local folders and files by full path, SharePoint objects by node. Other Tags are
        /// skipped, and RefreshParentNode then reloads the displayed folder.
        /// </summary>
        public virtual void Delete_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0)
            {
                return;
            }
            if (list != null)
            {
                // The default text counts the items, so three selected give "Are you sure you want
                // to delete these 3 items?". A single library or folder gets its own text, and an
                // item flagged as both gets the folder text because that check comes second.
                string sConfirm = string.Format("Are you sure you want to delete these {0} items?", list.Count);
                if (list.Count == 1)
                {
                    SharePointNode sharePointNode = list[0].Tag as SharePointNode;
                    if (sharePointNode != null && sharePointNode.IsLibrary == true)
                    {
                        string sMessage = "This Document Library will be removed and all its files will be deleted.\n\nAre you sure you want to move this Document Library to the site Recycle Bin?";
                        sConfirm = string.Format("Selected Document Library: '{0}'\n\n{1}", sharePointNode.Name, sMessage);
                    }
                    if (sharePointNode != null && sharePointNode.IsFolder == true)
                    {
                        string sMessage = string.Format("Are you sure you want to recycle the folder '{0}' \n and all its contents?", sharePointNode.Name);
                        sConfirm = sMessage;
                    }
                }
                // Button2 makes No the default, so pressing Enter at the prompt cancels.
                DialogResult Result = MessageBox.Show(sConfirm, "Delete Selected Items", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (Result == DialogResult.No)
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                foreach (ListViewItem item in list)
                {
                    if (item.Tag is ZlpFileInfo || item.Tag is ZlpDirectoryInfo)
                    {
                        if (item.Tag is ZlpDirectoryInfo)
                        {
                            ZlpDirectoryInfo dirInfo = item.Tag as ZlpDirectoryInfo;
                            if (dirInfo != null)
                            {
                                CmdDeleteNode.DeleteFSFolder(dirInfo.FullName);
                            }
                        }
                        else
                        {
                            ZlpFileInfo fileInfo = item.Tag as ZlpFileInfo;
                            if (fileInfo != null)
                            {
                                CmdDeleteNode.DeleteFSFile(fileInfo.FullName);
                            }
                        }
                    }
                    else if (item.Tag is SharePointNode)
                    {
                        SharePointNode spInfo = item.Tag as SharePointNode;
                        if (spInfo != null)
                        {
                            CmdDeleteNode.DeleteSPObject(spInfo);
                        }
                    }
                }
                this.RefreshParentNode();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the version history of exactly one selected item through FillVersionList. Any
        /// exception from filling the list is dropped.
        /// </summary>
        private void Versions_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count != 1)
            {
                return;
            }

            try
            {
                this.FillVersionList(list[0].Tag);
            }
            catch (System.Exception)
            {
            }
        }

        private void Properties_ListViewMenu_Click(object sender, EventArgs e)
        {
        }

        private void Open_ListViewMenu_Click(object sender, EventArgs e)
        {
            if (this.SelectedItems.Count != 1)
            {
                return;
            }

            try
            {
                this.Source_DoubleClick(sender, e);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Runs CmdOpenInBrowser on exactly one selected item, and only when IsEnabled accepts its
        /// Tag. Exceptions are dropped.
        /// </summary>
        private void ViewBrowser_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count != 1)
            {
                return;
            }

            try
            {
                if (CmdOpenInBrowser.IsEnabled(list[0].Tag) == true)
                {
                    CmdOpenInBrowser cmd = new CmdOpenInBrowser();
                    cmd.Execute(list[0].Tag);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Renames one selected SharePoint folder or document; CmdRenameFolder.RenameSPFolder
        /// handles both kinds here. After a folder rename the displayed tree node is refreshed and
        /// the list reloaded, and after a document rename only the list is reloaded. Items that are
        /// neither folder nor document are left alone.
        /// </summary>
        private void Rename_SOLRIFEN_Object_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0 || list.Count > 1)
            {
                return;
            }

            try
            {
                if (list[0].Tag is SharePointNode)
                {
                    SharePointNode spInfo = list[0].Tag as SharePointNode;
                    if (spInfo.IsFolder == true)
                    {
                        if (CmdRenameFolder.RenameSPFolder(spInfo) == true && ParentNode is SPFolderNode)
                        {
                            SPFolderNode treeViewItem = ParentNode as SPFolderNode;
                            SharePointTreeView solrifenTree = treeViewItem.TreeView;
                            if (solrifenTree != null)
                            {
                                solrifenTree.RefreshNode(treeViewItem);
                                solrifenTree.LoadDetails(treeViewItem);
                            }
                        }
                    }
                    else if (spInfo.IsDocument == true)
                    {
                        if (CmdRenameFolder.RenameSPFolder(spInfo) == true && ParentNode is SPFolderNode)
                        {
                            SPFolderNode spParent = ParentNode as SPFolderNode;
                            SharePointTreeView tree = spParent.TreeView;
                            if (tree != null)
                            {
                                tree.LoadDetails(spParent);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Renames one selected local folder or file, and requires the displayed node to be a
        /// DirectoryNode. A folder rename reloads the list and refreshes the tree node, whose
        /// children include the renamed folder. A file rename only reloads the list. Failures are
        /// shown with their message.
        /// </summary>
        private void Rename_FS_FolderClick(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0 || list.Count > 1)
            {
                return;
            }

            try
            {
                ZlpDirectoryInfo dirInfo = null;
                ZlpFileInfo fileInfo = null;
                if (list[0].Tag is ZlpDirectoryInfo)
                {
                    dirInfo = (ZlpDirectoryInfo)list[0].Tag;
                }
                else if (list[0].Tag is ZlpFileInfo)
                {
                    fileInfo = list[0].Tag as ZlpFileInfo;
                }

                if ((dirInfo == null && fileInfo == null) || ParentNode == null)
                {
                    return;
                }

                DirectoryNode parentNode = ParentNode as DirectoryNode;
                if (parentNode != null && dirInfo != null)
                {
                    if (CmdRenameFolder.RenameFSFolder(dirInfo) == true)
                    {
                        Refresh_List_Click(sender, e);
                        parentNode.TreeView.RefreshNode(parentNode);
                    }
                }
                else if (parentNode != null && fileInfo != null)
                {
                    if (CmdRenameFolder.RenameFSFile(fileInfo) == true)
                    {
                        Refresh_List_Click(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                string strMsg = string.Format("The selected item cannot be renamed due to the reason:\n\n{0}", ex.Message);
                MessageBox.Show(strMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refreshes the displayed node in its tree and reloads the list from it. Inside a
        /// recycle-bin sub-view it then climbs to the nearest ancestor whose DirInfo is the recycle
        /// bin and refreshes and loads that node, so the list ends up showing the bin root.
        /// </summary>
        private void RefreshParentNode()
        {
            if (ParentNode != null)
            {
                if (ParentNode is DirectoryNode)
                {
                    DirectoryNode node = ParentNode as DirectoryNode;
                    if (node != null && node.TreeView != null)
                    {
                        node.TreeView.RefreshNode(node);
                        node.TreeView.LoadDetails(node);
                    }
                }
                else if (ParentNode is SPFolderNode)
                {
                    SPFolderNode spParentNode = ParentNode as SPFolderNode;
                    if (spParentNode != null && spParentNode.TreeView != null)
                    {
                        spParentNode.TreeView.RefreshNode(spParentNode);
                        spParentNode.TreeView.LoadDetails(spParentNode);
                    }

                    // This runs after the normal refresh above, so the bin root's contents are
                    // what the list shows last.
                    if (spParentNode.DirInfo is SharePointRecycleBinItem)
                    {
                        SharePointTreeView tree = spParentNode.TreeView;
                        TreeNode node = spParentNode;
                        SPFolderNode realNode = node as SPFolderNode;
                        while (realNode.DirInfo.IsRecycleBin == false)
                        {
                            node = node.Parent;
                            realNode = node as SPFolderNode;
                            if (node == null)
                            {
                                break;
                            }
                        }
                        tree.RefreshNode(node);
                        tree.LoadDetails(realNode);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the selected items' Tags, in selection order, as an object array in
        /// InternalClipboard.Data. An empty selection clears Data, so a later paste finds nothing
        /// copied. A move list from an earlier cut is left in place, but Paste_List_Click prefers
        /// Data, so the copy wins.
        /// </summary>
        public virtual void Copy_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0)
            {
                InternalClipboard.Data = null;
                return;
            }
            Object[] List = new object[list.Count];
            int Index = 0;

            if (list != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                foreach (ListViewItem item in list)
                {
                    // Index cannot exceed the count of selected items; this check only bounds the
                    // write into the array.
                    if (Index >= list.Count) break;
                    List[Index] = item.Tag;
                    Index++;
                }
            }
            if (list.Count > 0)
            {
                InternalClipboard.Data = List;
            }
            System.Threading.Thread.Sleep(120);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Marks the selected items to be moved. It clears the move list and the copy data, pushes
        /// each Tag onto the move list, and stores the displayed node as the source folder so that
        /// Paste_List_Click can refresh it after the move. Nothing moves until a paste.
        /// </summary>
        public virtual void Cut_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count == 0)
            {
                return;
            }
            InternalClipboard.ResetList();
            InternalClipboard.Data = null;      //reset copy data

            if (list != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                foreach (ListViewItem item in list)
                {
                    InternalClipboard.PushBack2Move(item.Tag);
                }
                InternalClipboard.SetParentFolder(this.ParentNode);
            }
            System.Threading.Thread.Sleep(120);
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region File Info Operations

        #region VersionsList Functions

        /// <summary>
        /// Clears every item of this list. ResetRendtionList below does exactly the same, and the
        /// caller's choice of method is the only difference.
        /// </summary>
        public virtual void ResetVersionList()
        {
            if (this.Items != null)
            {
                this.Items.Clear();
            }
        }

        public virtual void ResetRendtionList()
        {
            if (this.Items != null)
            {
                this.Items.Clear();
            }
        }

        /// <summary>
        /// Hands the document to MainFrame.ShowPropertiesList under a wait cursor. A null document
        /// is ignored.
        /// </summary>
        public void FillPropertiesList(Object objDocument)
        {
            if (objDocument == null)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            this.MainFrame.ShowPropertiesList(objDocument);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Fills MainFrame.RightVersionList, not this list, with the versions of objDocument, so
        /// versions always appear in the right-hand version list whichever pane asked. The document
        /// is stored there through ParentNodeWithOutLoad, and the right location gets a
        /// VERSIONHISTORY suffix.
        /// </summary>
        public void FillVersionList(Object objDocument)
        {
            if (objDocument == null)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            this.MainFrame.ShowVersionList();
            // The version list takes its small icons from MainViewLoader's ImageList, so version
            // rows can use the same image indexes as the main view.
            this.MainFrame.RightVersionList.SmallImageList = this.MainFrame.MainViewLoader.ImageList;

            List<Object> versionList = CmdGetAllVersions.ListVersions(objDocument);
            // Stored before the null check, so the version list points at this document even when
            // no versions come back.
            this.MainFrame.RightVersionList.ParentNodeWithOutLoad = objDocument;
            if (versionList == null)
            {
                return;
            }
            SharePointVersionNode currentSPVersion = null;
            foreach (Object node in versionList)
            {
                string[] sInfos = null;
                // Row texts come only from SharePointNode.GetVersionListItem. For any other
                // document type sInfos stays null and is passed to FillVersionList as null.
                if (objDocument is SharePointNode)
                {
                    sInfos = SharePointNode.GetVersionListItem(objDocument, node);
                } 
                if (node is SharePointVersionNode)
                {
                    SharePointVersionNode spVersionNode = node as SharePointVersionNode;
                    // If more than one version is marked current, the last one in the list wins.
                    if (spVersionNode != null && spVersionNode.IsCurrentVersion == true)
                    {
                        currentSPVersion = spVersionNode;
                    }
                }

                this.MainFrame.MainViewLoader.FillVersionList(sInfos, node, false, MigratorTreeView.Direction.RIGHT);
            }

            // The current version's MAJOR, MINOR and VersionLabel are copied onto the document
            // node, so the node matches the version marked current in the list.
            if (currentSPVersion != null)
            {
                SharePointNode spParentNode = this.MainFrame.RightVersionList.ParentNodeWithOutLoad as SharePointNode;
                if (spParentNode != null)
                {
                    spParentNode.MAJOR = currentSPVersion.MAJOR;
                    spParentNode.MINOR = currentSPVersion.MINOR;
                    spParentNode.VersionLabel = currentSPVersion.VersionLabel;
                    this.MainFrame.RightVersionList.ParentNodeWithOutLoad = spParentNode;
                }
            }

            Cursor.Current = Cursors.Default;
            string sFileNameRights = string.Empty;

            SharePointNode sharePointNode = objDocument as SharePointNode;
            if (sharePointNode != null)
            {
                sFileNameRights = sharePointNode.FileName;
            }

            // A list with IsVersionView set skips the suffix, so refilling from the version list
            // itself does not append it twice. For example, location L and file report.docx give
            // L\report.docx\VERSIONHISTORY.
            if (IsVersionView == false)
            {
                this.MainFrame.LocationRight = this.MainFrame.LocationRight + "\\" + sFileNameRights + "\\VERSIONHISTORY";
            }
        }

        /// <summary>
        /// Clears this list and rebuilds the version list for m_ParentNode. The arguments are
        /// ignored, so it works as an event handler or with null arguments.
        /// </summary>
        public virtual void RefreshVersionList(Object sender, EventArgs e)
        {
            this.ResetVersionList();
            this.FillVersionList(m_ParentNode);
        }

        #endregion

        /// <summary>
        /// Static access to the shared MainFrame for code with no list instance. It is null until
        /// some list's MainFrame setter has run.
        /// </summary>
        public static MainFrame GetMainFrame()
        {
            return m_pMainFrame;
        }

        public bool ContextMenuActivated
        {
            get
            {
                return m_bContextMenuActivated;
            }
            set
            {
                m_bContextMenuActivated = value;
            }
        }

        public bool AirContextMenuActivated
        {
            get
            {
                return m_bAirContextMenuActivated;
            }
            set
            {
                m_bAirContextMenuActivated = value;
            }
        }
        #endregion

        #region Bulk Operation Handler


        /// <summary>
        /// Passes the Tags of every selected item to CmdBulkOperations.BulkCheckIn and reloads the
        /// list in finally, whether the command succeeded or threw. The command's exceptions are
        /// dropped.
        /// </summary>
        private void BulkCheckIN_ListViewMenu_Click(object sender, System.EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdBulkOperations.BulkCheckIn(ref List);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Refresh_List_Click(sender, e);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The report handlers collect the selected Tags in the same way as the bulk operations,
        /// but reload nothing afterwards. Any exception from the export is dropped.
        /// </summary>
        private void ExportContentList_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdExportContentList.Execute(ref List);
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.Default;
        }

        private void ExportCheckedOutFiles_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdExportCheckedOutDocInfos.Execute(ref List);
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.Default;
        }

        private void ExportMetadata_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdExportMetaData cmdEMD = new CmdExportMetaData();
                cmdEMD.Execute(ref List);
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.Default;
        }

        private void ExportStorage_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdExportStorageReport cmdESR = new CmdExportStorageReport();
                cmdESR.Execute(ref List);
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Unlike the other exports, the array is passed by value, so the command cannot replace
        /// the reference held here.
        /// </summary>
        private void ExportExternalSharing_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdExportExternalSharingReport cmdESR = new CmdExportExternalSharingReport();
                cmdESR.Execute(List);
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.Default;
        }

        private void ExportStoragePerSite_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdExportStorageReportSite cmdESRS = new CmdExportStorageReportSite();
                cmdESRS.Execute(ref List);
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Renames the selected items in bulk through CmdBulkOperations and reloads the list in
        /// finally, as the other bulk edits do.
        /// </summary>
        private void BulkRename_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdBulkOperations.BulkRenameItems(ref List);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Refresh_List_Click(sender, e);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Sends the selected Tags to CmdBulkOperations.BulkUpdate, but only up to the first
        /// selected document library. A second library triggers a one-time notice, and that library
        /// and everything after it are dropped.
        /// </summary>
        private void BulkUpdate_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            
            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            bool librarySelected = false;
            bool bulkUpdateMessageSend = false;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                SharePointNode spNode = item.Tag as SharePointNode;
                if (spNode != null)
                {
                    if (spNode.IsLibrary == true && librarySelected == false)
                    {
                        librarySelected = true;
                    }
                    else if (spNode.IsLibrary == true && librarySelected == true && bulkUpdateMessageSend == false)
                    {
                        bulkUpdateMessageSend = true;
                        MessageBox.Show("Bulk update will be performed only for the first selected document library.\n\nPlease press Ok and continue with the attribute wizard.",
                "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                // Once the second library has been seen, it and every later item, library or not,
                // are deselected and left out, and their slots at the end of the array stay null.
                // Selecting LibA, Doc1, LibB, Doc2 sends [LibA, Doc1, null, null] and leaves only
                // LibA and Doc1 selected.
                if (bulkUpdateMessageSend == false)
                {
                    List[Index] = item.Tag;
                    Index++;
                }
                else
                {
                    item.Selected = false;
                }
            }

            try
            {
                CmdBulkOperations.BulkUpdate(ref List);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Refresh_List_Click(sender, e);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Applies the same first-library rule and one-time notice as
        /// BulkUpdate_ListViewMenu_Click, feeding CmdBulkEditContentTypes instead.
        /// </summary>
        private void BulkUpdateContentTypes_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            bool librarySelected = false;
            bool bulkUpdateMessageSend = false;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                SharePointNode spNode = item.Tag as SharePointNode;
                if (spNode != null)
                {
                    if (spNode.IsLibrary == true && librarySelected == false)
                    {
                        librarySelected = true;
                    }
                    else if (spNode.IsLibrary == true && librarySelected == true && bulkUpdateMessageSend == false)
                    {
                        bulkUpdateMessageSend = true;
                        MessageBox.Show("'Bulk update Content Types' will be performed only for the first selected Document Library.\n\nPlease press Ok and continue with the Content Types Wizard.",
                "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                if (bulkUpdateMessageSend == false)
                {
                    List[Index] = item.Tag;
                    Index++;
                }
                else 
                {
                    item.Selected = false;
                }
            }

            try
            {
                CmdBulkEditContentTypes.Execute(ref List);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Refresh_List_Click(sender, e);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Passes every selected Tag to CmdDeleteVersionHistory and reloads the list in finally.
        /// Exceptions are dropped.
        /// </summary>
        private void BulkDeleteVersionHistory_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdDeleteVersionHistory.Execute(ref List);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Refresh_List_Click(sender, e);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Passes every selected Tag to CmdBulkUpdateVersioningSettings and reloads the list in
        /// finally, like the other bulk edits. Exceptions are dropped.
        /// </summary>
        private void BulkUpdateVersioningSettings_ListViewMenu_Click(object sender, EventArgs e)
        {
            SelectedListViewItemCollection list = this.SelectedItems;
            if (list.Count <= 0)
            {
                return;
            }

            Object[] List = new object[list.Count];
            Cursor.Current = Cursors.WaitCursor;

            int Index = 0;
            foreach (ListViewItem item in list)
            {
                if (Index >= list.Count) break;
                List[Index] = item.Tag;
                Index++;
            }

            try
            {
                CmdBulkUpdateVersioningSettings.Execute(ref List);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Refresh_List_Click(sender, e);
            }

            Cursor.Current = Cursors.Default;
        }

        #endregion
    }
}
