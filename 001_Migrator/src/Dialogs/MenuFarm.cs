/*
 * Builds a fixed set of Windows Forms context menus once and hands them out through static
 * getters. The static constructor creates the single instance the first time any static member is
 * used. That instance's constructor runs InitializeComponent, which creates eleven
 * ContextMenuStrip objects owned by the components container, fills each with items and
 * separators, and sets their images from the project resources. Every getter returns the same live
 * strip each time, so items or handlers one caller adds or changes show up wherever that menu is
 * shown. No click handlers are attached in this class.
 */
namespace Migrator.Dialogs
{
    using System.ComponentModel;
    using System.Windows.Forms;


    public class MenuFarm : Form
    {
        #region Static Members
        /// <summary>
        /// The single shared instance, set by the static constructor; every getter dereferences it.
        /// </summary>
        private static MenuFarm m_Farm;

        /// <summary>
        /// Returns the stored strip itself rather than a new menu, so repeated calls give the same
        /// object.
        /// </summary>
        public static ContextMenuStrip GetCtxMenu_LL_ListAir() { return m_Farm.m_ctxMenu_LL_ListAir; }
        public static ContextMenuStrip GetCtxMenu_FS_ListAir() { return m_Farm.m_ctxMenu_FS_ListAir; }
        public static ContextMenuStrip GetCtxMenu_LL_VerionList() { return m_Farm.m_ctxMenu_LLVersionList; }
        public static ContextMenuStrip GetCtxMenu_LL_RenditionList() { return m_Farm.m_ctxMenuRenditionList; }
        public static ContextMenuStrip GetCtxMenu_LL_VerionListAir() { return m_Farm.m_ctxMenu_LLVersionListAir; }
        public static ContextMenuStrip GetCtxMenu_SP_VerionListAir() { return m_Farm.m_ctxMenu_SPVersionListAir; }
        /// <summary>
        /// The field name here orders its parts differently from the getter name
        /// (m_ctxMenuVersionList_SP, not m_ctxMenu_SPVersionList).
        /// </summary>
        public static ContextMenuStrip GetCtxMenu_SP_VerionList() { return m_Farm.m_ctxMenuVersionList_SP; }
        public static ContextMenuStrip GetCtxMenu_RenditionAir() { return m_Farm.m_ctxMenu_RenditionAir; }
        public static ContextMenuStrip GetCtxMenu_SPGeneralList() { return m_Farm.m_ctxMenuSPGeneralList; }
        public static ContextMenuStrip GetCtxMenu_SP_TreeRecycleBin() { return m_Farm.m_ctxtMenu_SP_TreeRecycleBin; }
        public static ContextMenuStrip GetCtxMenu_SP_ListRecycleBin() { return m_Farm.m_ctxtMenuStrip_SP_ListRecycleBin; }

        /// <summary>
        /// Runs before the first static member is used. If InitializeComponent throws here, for
        /// example over a missing resource, the type initializer fails and every later getter call
        /// throws TypeInitializationException.
        /// </summary>
        static MenuFarm()
        {
            m_Farm = new MenuFarm();
        }
        #endregion

        /// <summary>
        /// Each strip is created with this container as its owner, so disposing the container
        /// disposes all eleven menus.
        /// </summary>
        private IContainer components;


        /// <summary>
        /// Creating another instance builds a separate set of menus that no getter can reach.
        /// </summary>
        public MenuFarm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Disposing the shared instance would dispose its components, and the getters would then
        /// return disposed strips.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every strip and on the form while items are added, then resumed
        /// with false at the end so no layout pass is forced. In "Cut &amp;&amp; Move" the doubled
        /// ampersand shows a single literal ampersand instead of marking an access key.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_ctxMenu_LL_ListAir = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_ctxMenuItemList_NewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenu_FS_ListAir = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_tsMenuItem_FS_NewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteToolStripMenuItem_FS_ListAir = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenu_LLVersionList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_lockVersionMenuItem_LL = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.copyMenuItem_LL = new System.Windows.Forms.ToolStripMenuItem();
            this.m_NewVersionMenuItem_LL = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.m_deleteVersionMenuItem_LL = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.m_renditionsMenuItem_LL = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenu_LLVersionListAir = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteMenuItem_AIR_LL = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshMenuItem_AIR_LL = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenu_RenditionAir = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteRenditionMenuItem_Air = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshRenditionsMenuItem_Air = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenuRenditionList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openRenditionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.copyRenditionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteRenditionCtxMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteRenditionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenuSPGeneralList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.checkOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItemSP = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.showVersionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.bulkOperationsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkCheckInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.bulkUpdateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bulkUpdateContentTypesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.bulkDeleteVersionHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
            this.bulkUpdateVersioningSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.bulkRenameFilenamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportContentListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCheckedOutFilesListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.exportMetadataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
            this.exportStorageReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.viewInBrowserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenu_SPVersionListAir = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteVersion_SP_Air = new System.Windows.Forms.ToolStripMenuItem();
            this.refresh_VersionList_SP_Air = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenuVersionList_SP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewMenuItem_VersionList_SP = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.copyMenuItem_VersionList_SP = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteNewVersionMenuItem_VersionList_SP = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.restoreMenuItem_VersionList_SP = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteMenuItem_VersionList_SP = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxtMenu_SP_TreeRecycleBin = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxtMenuStrip_SP_ListRecycleBin = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.restoreToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportStorageUsageReportperSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
            this.exportExternalSharingReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ctxMenu_LL_ListAir.SuspendLayout();
            this.m_ctxMenu_FS_ListAir.SuspendLayout();
            this.m_ctxMenu_LLVersionList.SuspendLayout();
            this.m_ctxMenu_LLVersionListAir.SuspendLayout();
            this.m_ctxMenu_RenditionAir.SuspendLayout();
            this.m_ctxMenuRenditionList.SuspendLayout();
            this.m_ctxMenuSPGeneralList.SuspendLayout();
            this.m_ctxMenu_SPVersionListAir.SuspendLayout();
            this.m_ctxMenuVersionList_SP.SuspendLayout();
            this.m_ctxtMenu_SP_TreeRecycleBin.SuspendLayout();
            this.m_ctxtMenuStrip_SP_ListRecycleBin.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctxMenu_LL_ListAir
            // 
            this.m_ctxMenu_LL_ListAir.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ctxMenuItemList_NewFolder,
            this.toolStripSeparator4,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator1,
            this.refreshToolStripMenuItem});
            this.m_ctxMenu_LL_ListAir.Name = "m_ctxMenu_LL_ListAir";
            this.m_ctxMenu_LL_ListAir.Size = new System.Drawing.Size(135, 82);
            // 
            // m_ctxMenuItemList_NewFolder
            // 
            this.m_ctxMenuItemList_NewFolder.Image = global::Migrator.Properties.Resources.explorer;
            this.m_ctxMenuItemList_NewFolder.Name = "m_ctxMenuItemList_NewFolder";
            this.m_ctxMenuItemList_NewFolder.Size = new System.Drawing.Size(134, 22);
            this.m_ctxMenuItemList_NewFolder.Text = "New Folder";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(131, 6);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = global::Migrator.Properties.Resources.paste16;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(131, 6);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Image = global::Migrator.Properties.Resources.refresh16;
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            // 
            // m_ctxMenu_FS_ListAir
            // 
            this.m_ctxMenu_FS_ListAir.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsMenuItem_FS_NewFolder,
            this.toolStripSeparator3,
            this.pasteToolStripMenuItem_FS_ListAir,
            this.toolStripSeparator2,
            this.refreshToolStripMenuItem1});
            this.m_ctxMenu_FS_ListAir.Name = "m_ctxMenu_FS_ListAir";
            this.m_ctxMenu_FS_ListAir.Size = new System.Drawing.Size(135, 82);
            // 
            // m_tsMenuItem_FS_NewFolder
            // 
            this.m_tsMenuItem_FS_NewFolder.Image = global::Migrator.Properties.Resources.new_folder32;
            this.m_tsMenuItem_FS_NewFolder.Name = "m_tsMenuItem_FS_NewFolder";
            this.m_tsMenuItem_FS_NewFolder.Size = new System.Drawing.Size(134, 22);
            this.m_tsMenuItem_FS_NewFolder.Text = "New Folder";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(131, 6);
            // 
            // pasteToolStripMenuItem_FS_ListAir
            // 
            this.pasteToolStripMenuItem_FS_ListAir.Image = global::Migrator.Properties.Resources.paste16;
            this.pasteToolStripMenuItem_FS_ListAir.Name = "pasteToolStripMenuItem_FS_ListAir";
            this.pasteToolStripMenuItem_FS_ListAir.Size = new System.Drawing.Size(134, 22);
            this.pasteToolStripMenuItem_FS_ListAir.Tag = 1003;
            this.pasteToolStripMenuItem_FS_ListAir.Text = "Paste";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(131, 6);
            // 
            // refreshToolStripMenuItem1
            // 
            this.refreshToolStripMenuItem1.Image = global::Migrator.Properties.Resources.refresh16;
            this.refreshToolStripMenuItem1.Name = "refreshToolStripMenuItem1";
            this.refreshToolStripMenuItem1.Size = new System.Drawing.Size(134, 22);
            this.refreshToolStripMenuItem1.Text = "Refresh";
            // 
            // m_ctxMenu_LLVersionList
            // 
            this.m_ctxMenu_LLVersionList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_lockVersionMenuItem_LL,
            this.toolStripSeparator5,
            this.copyMenuItem_LL,
            this.m_NewVersionMenuItem_LL,
            this.toolStripSeparator6,
            this.m_deleteVersionMenuItem_LL,
            this.toolStripSeparator9,
            this.m_renditionsMenuItem_LL});
            this.m_ctxMenu_LLVersionList.Name = "m_ctxMenu_LLVersionList";
            this.m_ctxMenu_LLVersionList.Size = new System.Drawing.Size(171, 132);
            // 
            // m_lockVersionMenuItem_LL
            // 
            this.m_lockVersionMenuItem_LL.Image = global::Migrator.Properties.Resources.lock4;
            this.m_lockVersionMenuItem_LL.Name = "m_lockVersionMenuItem_LL";
            this.m_lockVersionMenuItem_LL.Size = new System.Drawing.Size(170, 22);
            this.m_lockVersionMenuItem_LL.Text = "Lock Version";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(167, 6);
            // 
            // copyMenuItem_LL
            // 
            this.copyMenuItem_LL.Image = global::Migrator.Properties.Resources.copy;
            this.copyMenuItem_LL.Name = "copyMenuItem_LL";
            this.copyMenuItem_LL.Size = new System.Drawing.Size(170, 22);
            this.copyMenuItem_LL.Text = "Copy Version(s)";
            // 
            // m_NewVersionMenuItem_LL
            // 
            this.m_NewVersionMenuItem_LL.Image = global::Migrator.Properties.Resources.addVersion;
            this.m_NewVersionMenuItem_LL.Name = "m_NewVersionMenuItem_LL";
            this.m_NewVersionMenuItem_LL.Size = new System.Drawing.Size(170, 22);
            this.m_NewVersionMenuItem_LL.Text = "Paste New Version";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(167, 6);
            // 
            // m_deleteVersionMenuItem_LL
            // 
            this.m_deleteVersionMenuItem_LL.Image = global::Migrator.Properties.Resources.delete16;
            this.m_deleteVersionMenuItem_LL.Name = "m_deleteVersionMenuItem_LL";
            this.m_deleteVersionMenuItem_LL.Size = new System.Drawing.Size(170, 22);
            this.m_deleteVersionMenuItem_LL.Text = "Delete Version";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(167, 6);
            // 
            // m_renditionsMenuItem_LL
            // 
            this.m_renditionsMenuItem_LL.Image = global::Migrator.Properties.Resources.renditions1;
            this.m_renditionsMenuItem_LL.Name = "m_renditionsMenuItem_LL";
            this.m_renditionsMenuItem_LL.Size = new System.Drawing.Size(170, 22);
            this.m_renditionsMenuItem_LL.Text = "Renditions";
            // 
            // m_ctxMenu_LLVersionListAir
            // 
            this.m_ctxMenu_LLVersionListAir.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteMenuItem_AIR_LL,
            this.refreshMenuItem_AIR_LL});
            this.m_ctxMenu_LLVersionListAir.Name = "m_ctxMenu_LLVersionListAir";
            this.m_ctxMenu_LLVersionListAir.Size = new System.Drawing.Size(171, 48);
            // 
            // pasteMenuItem_AIR_LL
            // 
            this.pasteMenuItem_AIR_LL.Image = global::Migrator.Properties.Resources.addVersion;
            this.pasteMenuItem_AIR_LL.Name = "pasteMenuItem_AIR_LL";
            this.pasteMenuItem_AIR_LL.Size = new System.Drawing.Size(170, 22);
            this.pasteMenuItem_AIR_LL.Text = "Paste New Version";
            // 
            // refreshMenuItem_AIR_LL
            // 
            this.refreshMenuItem_AIR_LL.Image = global::Migrator.Properties.Resources.refresh16;
            this.refreshMenuItem_AIR_LL.Name = "refreshMenuItem_AIR_LL";
            this.refreshMenuItem_AIR_LL.Size = new System.Drawing.Size(170, 22);
            this.refreshMenuItem_AIR_LL.Text = "Refresh";
            // 
            // m_ctxMenu_RenditionAir
            // 
            this.m_ctxMenu_RenditionAir.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteRenditionMenuItem_Air,
            this.refreshRenditionsMenuItem_Air});
            this.m_ctxMenu_RenditionAir.Name = "m_ctxMenu_RenditionAir";
            this.m_ctxMenu_RenditionAir.Size = new System.Drawing.Size(181, 48);
            // 
            // pasteRenditionMenuItem_Air
            // 
            this.pasteRenditionMenuItem_Air.Image = global::Migrator.Properties.Resources.AddRendition;
            this.pasteRenditionMenuItem_Air.Name = "pasteRenditionMenuItem_Air";
            this.pasteRenditionMenuItem_Air.Size = new System.Drawing.Size(180, 22);
            this.pasteRenditionMenuItem_Air.Text = "Paste New Rendtion";
            // 
            // refreshRenditionsMenuItem_Air
            // 
            this.refreshRenditionsMenuItem_Air.Image = global::Migrator.Properties.Resources.refresh16;
            this.refreshRenditionsMenuItem_Air.Name = "refreshRenditionsMenuItem_Air";
            this.refreshRenditionsMenuItem_Air.Size = new System.Drawing.Size(180, 22);
            this.refreshRenditionsMenuItem_Air.Text = "Refresh";
            // 
            // m_ctxMenuRenditionList
            // 
            this.m_ctxMenuRenditionList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openRenditionMenuItem,
            this.toolStripSeparator7,
            this.copyRenditionMenuItem,
            this.pasteRenditionCtxMenuItem,
            this.toolStripSeparator8,
            this.deleteRenditionMenuItem});
            this.m_ctxMenuRenditionList.Name = "m_ctxMenuRenditionList";
            this.m_ctxMenuRenditionList.Size = new System.Drawing.Size(184, 104);
            // 
            // openRenditionMenuItem
            // 
            this.openRenditionMenuItem.Image = global::Migrator.Properties.Resources.run;
            this.openRenditionMenuItem.Name = "openRenditionMenuItem";
            this.openRenditionMenuItem.Size = new System.Drawing.Size(183, 22);
            this.openRenditionMenuItem.Text = "Open Rendtion";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(180, 6);
            // 
            // copyRenditionMenuItem
            // 
            this.copyRenditionMenuItem.Image = global::Migrator.Properties.Resources.copy;
            this.copyRenditionMenuItem.Name = "copyRenditionMenuItem";
            this.copyRenditionMenuItem.Size = new System.Drawing.Size(183, 22);
            this.copyRenditionMenuItem.Text = "Copy Rendtion(s)";
            // 
            // pasteRenditionCtxMenuItem
            // 
            this.pasteRenditionCtxMenuItem.Image = global::Migrator.Properties.Resources.AddRendition;
            this.pasteRenditionCtxMenuItem.Name = "pasteRenditionCtxMenuItem";
            this.pasteRenditionCtxMenuItem.Size = new System.Drawing.Size(183, 22);
            this.pasteRenditionCtxMenuItem.Text = "Paste New Rendition";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(180, 6);
            // 
            // deleteRenditionMenuItem
            // 
            this.deleteRenditionMenuItem.Image = global::Migrator.Properties.Resources.delete16;
            this.deleteRenditionMenuItem.Name = "deleteRenditionMenuItem";
            this.deleteRenditionMenuItem.Size = new System.Drawing.Size(183, 22);
            this.deleteRenditionMenuItem.Text = "Delete Rendition";
            // 
            // m_ctxMenuSPGeneralList
            // 
            this.m_ctxMenuSPGeneralList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator10,
            this.checkOutToolStripMenuItem,
            this.checkInToolStripMenuItem,
            this.toolStripSeparator11,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItemSP,
            this.toolStripSeparator12,
            this.cutToolStripMenuItem,
            this.toolStripSeparator25,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator13,
            this.showVersionsToolStripMenuItem,
            this.toolStripSeparator14,
            this.propertiesToolStripMenuItem,
            this.toolStripSeparator18,
            this.bulkOperationsMenuItem,
            this.toolStripSeparator22,
            this.reportsToolStripMenuItem,
            this.toolStripSeparator19,
            this.viewInBrowserToolStripMenuItem});
            this.m_ctxMenuSPGeneralList.Name = "m_ctxMenuSPGeneralList";
            this.m_ctxMenuSPGeneralList.Size = new System.Drawing.Size(181, 366);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = global::Migrator.Properties.Resources.run;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openToolStripMenuItem.Text = "Open";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(177, 6);
            // 
            // checkOutToolStripMenuItem
            // 
            this.checkOutToolStripMenuItem.Image = global::Migrator.Properties.Resources.key;
            this.checkOutToolStripMenuItem.Name = "checkOutToolStripMenuItem";
            this.checkOutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.checkOutToolStripMenuItem.Text = "Check Out";
            // 
            // checkInToolStripMenuItem
            // 
            this.checkInToolStripMenuItem.Image = global::Migrator.Properties.Resources.addVersion;
            this.checkInToolStripMenuItem.Name = "checkInToolStripMenuItem";
            this.checkInToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.checkInToolStripMenuItem.Text = "Check In";
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(177, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = global::Migrator.Properties.Resources.copy;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            // 
            // pasteToolStripMenuItemSP
            // 
            this.pasteToolStripMenuItemSP.Image = global::Migrator.Properties.Resources.paste16;
            this.pasteToolStripMenuItemSP.Name = "pasteToolStripMenuItemSP";
            this.pasteToolStripMenuItemSP.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteToolStripMenuItemSP.Size = new System.Drawing.Size(180, 22);
            this.pasteToolStripMenuItemSP.Text = "Paste";
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(177, 6);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = global::Migrator.Properties.Resources.file_move;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.cutToolStripMenuItem.Text = "Cut && Move";
            // 
            // toolStripSeparator25
            // 
            this.toolStripSeparator25.Name = "toolStripSeparator25";
            this.toolStripSeparator25.Size = new System.Drawing.Size(177, 6);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Image = global::Migrator.Properties.Resources.edit;
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::Migrator.Properties.Resources.delete16;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(177, 6);
            // 
            // showVersionsToolStripMenuItem
            // 
            this.showVersionsToolStripMenuItem.Image = global::Migrator.Properties.Resources.versions;
            this.showVersionsToolStripMenuItem.Name = "showVersionsToolStripMenuItem";
            this.showVersionsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.showVersionsToolStripMenuItem.Text = "Versions";
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(177, 6);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Image = global::Migrator.Properties.Resources.info;
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(177, 6);
            // 
            // bulkOperationsMenuItem
            // 
            this.bulkOperationsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bulkCheckInMenuItem,
            this.toolStripSeparator20,
            this.bulkUpdateMenuItem,
            this.bulkUpdateContentTypesMenuItem,
            this.toolStripSeparator24,
            this.bulkDeleteVersionHistoryMenuItem,
            this.toolStripSeparator26,
            this.bulkUpdateVersioningSettingsMenuItem,
            this.toolStripSeparator21,
            this.bulkRenameFilenamesToolStripMenuItem});
            this.bulkOperationsMenuItem.Image = global::Migrator.Properties.Resources.bulkOperations;
            this.bulkOperationsMenuItem.Name = "bulkOperationsMenuItem";
            this.bulkOperationsMenuItem.Size = new System.Drawing.Size(180, 22);
            this.bulkOperationsMenuItem.Text = "Bulk Operations";
            // 
            // bulkCheckInMenuItem
            // 
            this.bulkCheckInMenuItem.Image = global::Migrator.Properties.Resources.addVersion;
            this.bulkCheckInMenuItem.Name = "bulkCheckInMenuItem";
            this.bulkCheckInMenuItem.Size = new System.Drawing.Size(261, 22);
            this.bulkCheckInMenuItem.Text = "Bulk check in...";
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Size = new System.Drawing.Size(258, 6);
            // 
            // bulkUpdateMenuItem
            // 
            this.bulkUpdateMenuItem.Image = global::Migrator.Properties.Resources.edit;
            this.bulkUpdateMenuItem.Name = "bulkUpdateMenuItem";
            this.bulkUpdateMenuItem.Size = new System.Drawing.Size(261, 22);
            this.bulkUpdateMenuItem.Text = "Bulk update Document Properties...";
            // 
            // bulkUpdateContentTypesMenuItem
            // 
            this.bulkUpdateContentTypesMenuItem.Image = global::Migrator.Properties.Resources.editContentTypes2;
            this.bulkUpdateContentTypesMenuItem.Name = "bulkUpdateContentTypesMenuItem";
            this.bulkUpdateContentTypesMenuItem.Size = new System.Drawing.Size(261, 22);
            this.bulkUpdateContentTypesMenuItem.Text = "Bulk update Content Types...";
            // 
            // toolStripSeparator24
            // 
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            this.toolStripSeparator24.Size = new System.Drawing.Size(258, 6);
            // 
            // bulkDeleteVersionHistoryMenuItem
            // 
            this.bulkDeleteVersionHistoryMenuItem.Image = global::Migrator.Properties.Resources.delete_history;
            this.bulkDeleteVersionHistoryMenuItem.Name = "bulkDeleteVersionHistoryMenuItem";
            this.bulkDeleteVersionHistoryMenuItem.Size = new System.Drawing.Size(261, 22);
            this.bulkDeleteVersionHistoryMenuItem.Text = "Bulk delete Version History...";
            // 
            // toolStripSeparator26
            // 
            this.toolStripSeparator26.Name = "toolStripSeparator26";
            this.toolStripSeparator26.Size = new System.Drawing.Size(258, 6);
            // 
            // bulkUpdateVersioningSettingsMenuItem
            // 
            this.bulkUpdateVersioningSettingsMenuItem.Image = global::Migrator.Properties.Resources.gear;
            this.bulkUpdateVersioningSettingsMenuItem.Name = "bulkUpdateVersioningSettingsMenuItem";
            this.bulkUpdateVersioningSettingsMenuItem.Size = new System.Drawing.Size(261, 22);
            this.bulkUpdateVersioningSettingsMenuItem.Text = "Bulk update Versioning Settings...";
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Size = new System.Drawing.Size(258, 6);
            // 
            // bulkRenameFilenamesToolStripMenuItem
            // 
            this.bulkRenameFilenamesToolStripMenuItem.Image = global::Migrator.Properties.Resources.bulkRename;
            this.bulkRenameFilenamesToolStripMenuItem.Name = "bulkRenameFilenamesToolStripMenuItem";
            this.bulkRenameFilenamesToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.bulkRenameFilenamesToolStripMenuItem.Text = "Enforce Naming Convention...";
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            this.toolStripSeparator22.Size = new System.Drawing.Size(177, 6);
            // 
            // reportsToolStripMenuItem
            // 
            this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportContentListToolStripMenuItem,
            this.exportCheckedOutFilesListToolStripMenuItem,
            this.toolStripSeparator23,
            this.exportMetadataToolStripMenuItem,
            this.toolStripSeparator27,
            this.exportStorageReportToolStripMenuItem,
            this.exportStorageUsageReportperSiteToolStripMenuItem,
            this.toolStripSeparator28,
            this.exportExternalSharingReportToolStripMenuItem});
            this.reportsToolStripMenuItem.Image = global::Migrator.Properties.Resources.report;
            this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
            this.reportsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.reportsToolStripMenuItem.Text = "Reports";
            // 
            // exportContentListToolStripMenuItem
            // 
            this.exportContentListToolStripMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportContentListToolStripMenuItem.Name = "exportContentListToolStripMenuItem";
            this.exportContentListToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.exportContentListToolStripMenuItem.Text = "Export Content List...";
            // 
            // exportCheckedOutFilesListToolStripMenuItem
            // 
            this.exportCheckedOutFilesListToolStripMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportCheckedOutFilesListToolStripMenuItem.Name = "exportCheckedOutFilesListToolStripMenuItem";
            this.exportCheckedOutFilesListToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.exportCheckedOutFilesListToolStripMenuItem.Text = "Export List of Checked Out Files...";
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            this.toolStripSeparator23.Size = new System.Drawing.Size(297, 6);
            // 
            // exportMetadataToolStripMenuItem
            // 
            this.exportMetadataToolStripMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportMetadataToolStripMenuItem.Name = "exportMetadataToolStripMenuItem";
            this.exportMetadataToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.exportMetadataToolStripMenuItem.Text = "Export Metadata...";
            // 
            // toolStripSeparator27
            // 
            this.toolStripSeparator27.Name = "toolStripSeparator27";
            this.toolStripSeparator27.Size = new System.Drawing.Size(297, 6);
            // 
            // exportStorageReportToolStripMenuItem
            // 
            this.exportStorageReportToolStripMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportStorageReportToolStripMenuItem.Name = "exportStorageReportToolStripMenuItem";
            this.exportStorageReportToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.exportStorageReportToolStripMenuItem.Text = "Export Storage Usage Report (per Library)...";
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(177, 6);
            // 
            // viewInBrowserToolStripMenuItem
            // 
            this.viewInBrowserToolStripMenuItem.Image = global::Migrator.Properties.Resources.web1;
            this.viewInBrowserToolStripMenuItem.Name = "viewInBrowserToolStripMenuItem";
            this.viewInBrowserToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.viewInBrowserToolStripMenuItem.Text = "View in Browser";
            // 
            // m_ctxMenu_SPVersionListAir
            // 
            this.m_ctxMenu_SPVersionListAir.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteVersion_SP_Air,
            this.refresh_VersionList_SP_Air});
            this.m_ctxMenu_SPVersionListAir.Name = "m_ctxMenu_SPVersionListAir";
            this.m_ctxMenu_SPVersionListAir.Size = new System.Drawing.Size(171, 48);
            // 
            // pasteVersion_SP_Air
            // 
            this.pasteVersion_SP_Air.Image = global::Migrator.Properties.Resources.addVersion;
            this.pasteVersion_SP_Air.Name = "pasteVersion_SP_Air";
            this.pasteVersion_SP_Air.Size = new System.Drawing.Size(170, 22);
            this.pasteVersion_SP_Air.Text = "Paste New Version";
            // 
            // refresh_VersionList_SP_Air
            // 
            this.refresh_VersionList_SP_Air.Image = global::Migrator.Properties.Resources.refresh16;
            this.refresh_VersionList_SP_Air.Name = "refresh_VersionList_SP_Air";
            this.refresh_VersionList_SP_Air.Size = new System.Drawing.Size(170, 22);
            this.refresh_VersionList_SP_Air.Text = "Refresh";
            // 
            // m_ctxMenuVersionList_SP
            // 
            this.m_ctxMenuVersionList_SP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewMenuItem_VersionList_SP,
            this.toolStripSeparator17,
            this.copyMenuItem_VersionList_SP,
            this.pasteNewVersionMenuItem_VersionList_SP,
            this.toolStripSeparator15,
            this.restoreMenuItem_VersionList_SP,
            this.toolStripSeparator16,
            this.deleteMenuItem_VersionList_SP});
            this.m_ctxMenuVersionList_SP.Name = "m_ctxMenuVersionList_SP";
            this.m_ctxMenuVersionList_SP.Size = new System.Drawing.Size(171, 132);
            // 
            // viewMenuItem_VersionList_SP
            // 
            this.viewMenuItem_VersionList_SP.Image = global::Migrator.Properties.Resources.view2;
            this.viewMenuItem_VersionList_SP.Name = "viewMenuItem_VersionList_SP";
            this.viewMenuItem_VersionList_SP.Size = new System.Drawing.Size(170, 22);
            this.viewMenuItem_VersionList_SP.Text = "View";
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(167, 6);
            // 
            // copyMenuItem_VersionList_SP
            // 
            this.copyMenuItem_VersionList_SP.Image = global::Migrator.Properties.Resources.copy;
            this.copyMenuItem_VersionList_SP.Name = "copyMenuItem_VersionList_SP";
            this.copyMenuItem_VersionList_SP.Size = new System.Drawing.Size(170, 22);
            this.copyMenuItem_VersionList_SP.Text = "Copy Version(s)";
            // 
            // pasteNewVersionMenuItem_VersionList_SP
            // 
            this.pasteNewVersionMenuItem_VersionList_SP.Image = global::Migrator.Properties.Resources.addVersion;
            this.pasteNewVersionMenuItem_VersionList_SP.Name = "pasteNewVersionMenuItem_VersionList_SP";
            this.pasteNewVersionMenuItem_VersionList_SP.Size = new System.Drawing.Size(170, 22);
            this.pasteNewVersionMenuItem_VersionList_SP.Text = "Paste New Version";
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(167, 6);
            // 
            // restoreMenuItem_VersionList_SP
            // 
            this.restoreMenuItem_VersionList_SP.Image = global::Migrator.Properties.Resources.restore;
            this.restoreMenuItem_VersionList_SP.Name = "restoreMenuItem_VersionList_SP";
            this.restoreMenuItem_VersionList_SP.Size = new System.Drawing.Size(170, 22);
            this.restoreMenuItem_VersionList_SP.Text = "Restore";
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(167, 6);
            // 
            // deleteMenuItem_VersionList_SP
            // 
            this.deleteMenuItem_VersionList_SP.Image = global::Migrator.Properties.Resources.delete16;
            this.deleteMenuItem_VersionList_SP.Name = "deleteMenuItem_VersionList_SP";
            this.deleteMenuItem_VersionList_SP.Size = new System.Drawing.Size(170, 22);
            this.deleteMenuItem_VersionList_SP.Text = "Delete Version";
            // 
            // m_ctxtMenu_SP_TreeRecycleBin
            // 
            this.m_ctxtMenu_SP_TreeRecycleBin.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreToolStripMenuItem,
            this.deleteToolStripMenuItem1});
            this.m_ctxtMenu_SP_TreeRecycleBin.Name = "m_ctxtMenu_SPRecycleBin";
            this.m_ctxtMenu_SP_TreeRecycleBin.Size = new System.Drawing.Size(114, 48);
            // 
            // restoreToolStripMenuItem
            // 
            this.restoreToolStripMenuItem.Image = global::Migrator.Properties.Resources.restore;
            this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
            this.restoreToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.restoreToolStripMenuItem.Text = "Restore";
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Image = global::Migrator.Properties.Resources.delete16;
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
            this.deleteToolStripMenuItem1.Text = "Delete";
            // 
            // m_ctxtMenuStrip_SP_ListRecycleBin
            // 
            this.m_ctxtMenuStrip_SP_ListRecycleBin.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreToolStripMenuItem1,
            this.deleteToolStripMenuItem2});
            this.m_ctxtMenuStrip_SP_ListRecycleBin.Name = "m_ctxtMenuStrip_SP_ListRecycleBin";
            this.m_ctxtMenuStrip_SP_ListRecycleBin.Size = new System.Drawing.Size(114, 48);
            // 
            // restoreToolStripMenuItem1
            // 
            this.restoreToolStripMenuItem1.Image = global::Migrator.Properties.Resources.restore;
            this.restoreToolStripMenuItem1.Name = "restoreToolStripMenuItem1";
            this.restoreToolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
            this.restoreToolStripMenuItem1.Text = "Restore";
            // 
            // deleteToolStripMenuItem2
            // 
            this.deleteToolStripMenuItem2.Image = global::Migrator.Properties.Resources.delete16;
            this.deleteToolStripMenuItem2.Name = "deleteToolStripMenuItem2";
            this.deleteToolStripMenuItem2.Size = new System.Drawing.Size(113, 22);
            this.deleteToolStripMenuItem2.Text = "Delete";
            // 
            // exportStorageUsageReportperSiteToolStripMenuItem
            // 
            this.exportStorageUsageReportperSiteToolStripMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportStorageUsageReportperSiteToolStripMenuItem.Name = "exportStorageUsageReportperSiteToolStripMenuItem";
            this.exportStorageUsageReportperSiteToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.exportStorageUsageReportperSiteToolStripMenuItem.Text = "Export Storage Usage Report (per Site)...";
            // 
            // toolStripSeparator28
            // 
            this.toolStripSeparator28.Name = "toolStripSeparator28";
            this.toolStripSeparator28.Size = new System.Drawing.Size(297, 6);
            // 
            // exportExternalSharingReportToolStripMenuItem
            // 
            this.exportExternalSharingReportToolStripMenuItem.Image = global::Migrator.Properties.Resources.excel_list;
            this.exportExternalSharingReportToolStripMenuItem.Name = "exportExternalSharingReportToolStripMenuItem";
            this.exportExternalSharingReportToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.exportExternalSharingReportToolStripMenuItem.Text = "Export External Sharing Report...";
            // 
            // MenuFarm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(975, 303);
            this.Name = "MenuFarm";
            this.Text = "MenuFarm";
            this.m_ctxMenu_LL_ListAir.ResumeLayout(false);
            this.m_ctxMenu_FS_ListAir.ResumeLayout(false);
            this.m_ctxMenu_LLVersionList.ResumeLayout(false);
            this.m_ctxMenu_LLVersionListAir.ResumeLayout(false);
            this.m_ctxMenu_RenditionAir.ResumeLayout(false);
            this.m_ctxMenuRenditionList.ResumeLayout(false);
            this.m_ctxMenuSPGeneralList.ResumeLayout(false);
            this.m_ctxMenu_SPVersionListAir.ResumeLayout(false);
            this.m_ctxMenuVersionList_SP.ResumeLayout(false);
            this.m_ctxtMenu_SP_TreeRecycleBin.ResumeLayout(false);
            this.m_ctxtMenuStrip_SP_ListRecycleBin.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem_FS_ListAir;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem refreshToolStripMenuItem1;
        private ToolStripMenuItem m_tsMenuItem_FS_NewFolder;
        private ToolStripSeparator toolStripSeparator3;
        private ContextMenuStrip m_ctxMenu_FS_ListAir;
        private ContextMenuStrip m_ctxMenu_LL_ListAir;
        private ToolStripMenuItem m_ctxMenuItemList_NewFolder;
        private ToolStripSeparator toolStripSeparator4;
        private ContextMenuStrip m_ctxMenu_LLVersionList;
        private ToolStripMenuItem m_lockVersionMenuItem_LL;
        private ToolStripMenuItem m_NewVersionMenuItem_LL;
        private ToolStripMenuItem m_deleteVersionMenuItem_LL;
        private ContextMenuStrip m_ctxMenu_LLVersionListAir;
        private ToolStripMenuItem pasteMenuItem_AIR_LL;
        private ToolStripMenuItem refreshMenuItem_AIR_LL;
        private ToolStripMenuItem copyMenuItem_LL;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ContextMenuStrip m_ctxMenu_RenditionAir;
        private ToolStripMenuItem pasteRenditionMenuItem_Air;
        private ToolStripMenuItem refreshRenditionsMenuItem_Air;
        private ContextMenuStrip m_ctxMenuRenditionList;
        private ToolStripMenuItem openRenditionMenuItem;
        private ToolStripMenuItem deleteRenditionMenuItem;
        private ToolStripMenuItem copyRenditionMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem pasteRenditionCtxMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem m_renditionsMenuItem_LL;
        private ContextMenuStrip m_ctxMenuSPGeneralList;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem checkOutToolStripMenuItem;
        private ToolStripMenuItem checkInToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItemSP;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem showVersionsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        /// <summary>
        /// This is the only item field declared public. Other items can be reached only through a
        /// strip's Items or a submenu's DropDownItems.
        /// </summary>
        public ToolStripMenuItem openToolStripMenuItem;
        private ContextMenuStrip m_ctxMenu_SPVersionListAir;
        private ToolStripMenuItem pasteVersion_SP_Air;
        private ToolStripMenuItem refresh_VersionList_SP_Air;
        private ContextMenuStrip m_ctxMenuVersionList_SP;
        private ToolStripMenuItem viewMenuItem_VersionList_SP;
        private ToolStripMenuItem deleteMenuItem_VersionList_SP;
        private ToolStripMenuItem restoreMenuItem_VersionList_SP;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem copyMenuItem_VersionList_SP;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem pasteNewVersionMenuItem_VersionList_SP;
        /// <summary>
        /// This is a submenu. Its entries are in DropDownItems, so a search of
        /// m_ctxMenuSPGeneralList.Items alone will not find the bulk items.
        /// </summary>
        private ToolStripMenuItem bulkOperationsMenuItem;
        private ToolStripMenuItem bulkCheckInMenuItem;
        private ToolStripMenuItem bulkUpdateMenuItem;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem bulkRenameFilenamesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem viewInBrowserToolStripMenuItem;
        /// <summary>
        /// The Name property of this strip is "m_ctxtMenu_SPRecycleBin", which differs from the
        /// field name, so any lookup by Name must use that string.
        /// </summary>
        private ContextMenuStrip m_ctxtMenu_SP_TreeRecycleBin;
        private ToolStripMenuItem restoreToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ContextMenuStrip m_ctxtMenuStrip_SP_ListRecycleBin;
        private ToolStripMenuItem restoreToolStripMenuItem1;
        private ToolStripMenuItem deleteToolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripMenuItem bulkUpdateContentTypesMenuItem;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripSeparator toolStripSeparator22;
        /// <summary>
        /// This is another submenu whose export items, including the per-site and sharing reports
        /// declared below, are held in DropDownItems.
        /// </summary>
        private ToolStripMenuItem reportsToolStripMenuItem;
        private ToolStripMenuItem exportContentListToolStripMenuItem;
        private ToolStripMenuItem exportCheckedOutFilesListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripMenuItem exportMetadataToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripMenuItem bulkDeleteVersionHistoryMenuItem;
        private ToolStripMenuItem bulkUpdateVersioningSettingsMenuItem;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripSeparator toolStripSeparator26;
        private ToolStripSeparator toolStripSeparator27;
        private ToolStripSeparator toolStripSeparator28;
        private ToolStripMenuItem exportStorageReportToolStripMenuItem;
        private ToolStripMenuItem exportStorageUsageReportperSiteToolStripMenuItem;
        /// <summary>
        /// This item is added to the Reports submenu, but it is configured after the recycle-bin
        /// menus in InitializeComponent.
        /// </summary>
        private ToolStripMenuItem exportExternalSharingReportToolStripMenuItem;
    }
}
