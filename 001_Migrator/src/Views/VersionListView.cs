/*
 * Shows the document versions of a SharePoint item in a list. A right click over a selected row
 * opens a version menu with view, copy, paste as new version, restore and delete. A right click
 * with nothing selected opens a second menu with paste and refresh. ActivateAirMenu must run
 * before either right click, because it builds both menus and binds each item to its handler.
 * Restore and delete ask for confirmation first. Restore, delete and paste then run a command
 * object on the row's tag or on the parent node, and reload the list through RefreshVersionList
 * when that command returns true.
 */
namespace Migrator.Views
{
    using Migrator.Commands;
    using Migrator.Common;
    using Migrator.Connectors;
    using Migrator.Dialogs;
    using Migrator.LicenseUtil;
    using static Migrator.Views.AbstractView;
    using System;
    using System.Windows.Forms;
    using ZetaLongPaths;

    /// <summary>
    /// Adds version-specific restore, paste and delete actions and the two right-click menus on top
    /// of the shared list behaviour of MigratorListView.
    /// </summary>
    public class VersionListView : Migrator.Views.MigratorListView
    {
        /// <summary>
        /// Version menu shown over a selected row. It is built in ActivateAirMenu and stays null
        /// until then.
        /// </summary>
        private ContextMenuStrip m_cxtMenuVersionList_SP;
        /// <summary>
        /// Menu for a right click with no selection, offering paste and refresh. It is built in
        /// ActivateAirMenu alongside the version menu.
        /// </summary>
        private ContextMenuStrip m_cxtMenuVersionListAir_SP;

        public VersionListView()
        {
            // MouseClick only opens the menu for an item, and MouseUp only opens the empty-area
            // menu. Both depend on the selection count at the moment of the click.
            this.MouseClick += new MouseEventHandler(this.versionView_MouseClick);
            this.MouseUp += new MouseEventHandler(this.versionView_MouseUp);
        }

        /// <summary>
        /// Menus are built and wired only for SharePoint. For any other SOLRIFENType both menu fields
        /// stay null, and the mouse handlers check the same type before showing a menu. Items are
        /// found by name, and a missing one is skipped rather than failing. Each Tag carries the
        /// CMDs id of that item's command.
        /// </summary>
        public override void ActivateAirMenu()
        {
            if (this.SOLRIFENType == Migrator.LicenseUtil.Configuration.SOLRIFENType.SharePoint)
            {
                this.m_cxtMenuVersionList_SP = MenuFarm.GetCtxMenu_SP_VerionList();
                if (this.m_cxtMenuVersionList_SP != null)
                {
                    ToolStripItem item = this.m_cxtMenuVersionList_SP.Items["viewMenuItem_VersionList_SP"];
                    if (item != null)
                    {
                        item.Click += new EventHandler(this.Source_DoubleClick);
                        item.Tag = CMDs.SP_VERSION_VIEW;
                    }
                    ToolStripItem item2 = this.m_cxtMenuVersionList_SP.Items["copyMenuItem_VersionList_SP"];
                    if (item2 != null)
                    {
                        item2.Click += new EventHandler(this.Copy_ListViewMenu_Click);
                        item2.Tag = CMDs.SP_VERSION_COPY;
                    }
                    ToolStripItem item3 = this.m_cxtMenuVersionList_SP.Items["pasteNewVersionMenuItem_VersionList_SP"];
                    if (item3 != null)
                    {
                        item3.Click += new EventHandler(this.Paste_List_Click);
                        item3.Tag = CMDs.SP_VERSION_NEW;
                    }
                    ToolStripItem item4 = this.m_cxtMenuVersionList_SP.Items["restoreMenuItem_VersionList_SP"];
                    if (item4 != null)
                    {
                        item4.Click += new EventHandler(this.RestoreVersion_List_Click);
                        item4.Tag = CMDs.SP_VERSION_RESTORE;
                    }
                    ToolStripItem item5 = this.m_cxtMenuVersionList_SP.Items["deleteMenuItem_VersionList_SP"];
                    if (item5 != null)
                    {
                        item5.Click += new EventHandler(this.Delete_ListViewMenu_Click);
                        item5.Tag = CMDs.SP_VERSION_DELETE;
                    }
                }
                this.m_cxtMenuVersionListAir_SP = MenuFarm.GetCtxMenu_SP_VerionListAir();
                if (this.m_cxtMenuVersionListAir_SP != null)
                {
                    ToolStripItem item6 = this.m_cxtMenuVersionListAir_SP.Items["pasteVersion_SP_Air"];
                    if (item6 != null)
                    {
                        item6.Click += new EventHandler(this.Paste_List_Click);
                        item6.Tag = CMDs.SP_VERSION_NEW;
                    }
                    ToolStripItem item7 = this.m_cxtMenuVersionListAir_SP.Items["refresh_VersionList_SP_Air"];
                    if (item7 != null)
                    {
                        item7.Click += new EventHandler(this.RefreshVersionList);
                        item7.Tag = CMDs.SP_VERSION_REFRESH;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the one selected version after a Yes answer, then reloads the list if
        /// CmdRestoreVersion reports success.
        /// </summary>
        private void RestoreVersion_List_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = this.SelectedItems;
            // Both count tests together require exactly one selected row. Zero or several selected
            // rows do nothing.
            if ((selectedItems != null) && ((selectedItems.Count != 0) && (selectedItems.Count <= 1)))
            {
                ListViewItem item = selectedItems[0];
                if (item != null)
                {
                    object tag = item.Tag;
                    if (tag != null)
                    {
                        SharePointVersionNode node = tag as SharePointVersionNode;
                        string name = "";
                        string versionLabel = "";
                        // A tag that is not a SharePointVersionNode ends the method before any
                        // prompt, so only version rows can be restored.
                        if (node != null)
                        {
                            name = node.Name;
                            versionLabel = node.VersionLabel;
                        }
                        else
                        {
                            return;
                        }
                        // Button2 (No) is the default, so pressing Enter does not restore. Any
                        // answer other than No goes ahead.
                        if (MessageBox.Show(string.Format("Are you sure you want to restore the selected document version \"{0}\" (v{1}) ?", name, versionLabel), "Restore Selected Document Version", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.No)
                        {
                            // The wait cursor covers the command call, and the default cursor is
                            // set back once the command has returned.
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                            if (CmdRestoreVersion.Execute(tag))
                            {
                                this.RefreshVersionList(sender, e);
                            }
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the version menu when the right click lands on a row while at least one row is
        /// selected.
        /// </summary>
        private void versionView_MouseClick(object sender, MouseEventArgs e)
        {
            if ((e.Button == System.Windows.Forms.MouseButtons.Right) && (this.SelectedItems.Count > 0))
            {
                // GetItemAt returns null for a click on empty space, and in that case no menu
                // opens here.
                ListViewItem itemAt = base.GetItemAt(e.Location.X, e.Location.Y);
                if ((itemAt != null) && (this.SOLRIFENType == Migrator.LicenseUtil.Configuration.SOLRIFENType.SharePoint))
                {
                    // CheckEnabler receives the menu by ref before it is shown, so the menu is
                    // made ready in place just before display.
                    MainController.CheckEnabler(ref this.m_cxtMenuVersionList_SP);
                    this.m_cxtMenuVersionList_SP.Show(this, new System.Drawing.Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Shows the empty-area menu on a right-button release when nothing is selected and the
        /// list has a parent node to paste into.
        /// </summary>
        private void versionView_MouseUp(object sender, MouseEventArgs e)
        {
            if (((base.ParentNode != null) && (e.Button == System.Windows.Forms.MouseButtons.Right)) && ((this.SelectedItems.Count == 0) && (this.SOLRIFENType == Migrator.LicenseUtil.Configuration.SOLRIFENType.SharePoint)))
            {
                MainController.CheckEnabler(ref this.m_cxtMenuVersionListAir_SP);
                this.m_cxtMenuVersionListAir_SP.Show(this, new System.Drawing.Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Adds the first file on the internal clipboard as a new version of the parent node.
        /// </summary>
        public override void Paste_List_Click(object sender, EventArgs e)
        {
            object[] data;
            // Only file-system clipboard data is accepted, so anything else copied inside the
            // program is ignored.
            if (!InternalClipboard.Is_FS_Data())
            {
                return;
            }
            object parentNode = ParentNode;
            ZlpFileInfo info = null;
            data = InternalClipboard.Data as object[];
            // Only element 0 of the clipboard array is used. For example, three copied files add a
            // version from the first one only, and a first element that is not a ZlpFileInfo stops
            // the paste.
            if((data != null) && (data.Length>0)) info = data[0] as ZlpFileInfo;
            if ((data != null) && (info!=null) && info.Exists)
            {
                if (parentNode != null && info!=null)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    try
                    {
                        // CmdAddVersion.Execute receives only the parent node, so the file path
                        // reaches it through this static property and has to be set before the
                        // call.
                        CmdAddVersion.NewVersionFilePath = info.FullName;
                        if (CmdAddVersion.Execute(parentNode))
                        {
                            this.RefreshVersionList(sender, e);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Add New Document Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Reached whether or not the command threw, because the exception is handled
                    // above.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Deletes the one selected version after a Yes answer, then reloads the list if
        /// CmdDeleteVersion reports success.
        /// </summary>
        public override void Delete_ListViewMenu_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = this.SelectedItems;
            if ((selectedItems != null) && ((selectedItems.Count != 0) && (selectedItems.Count <= 1)))
            {
                ListViewItem item = selectedItems[0];
                if (item != null)
                {
                    object tag = item.Tag;
                    if (tag != null)
                    {
                        // Unlike restore, a tag that is not a SharePointVersionNode does not stop
                        // the delete. The prompt then shows an empty name and label, and the tag
                        // is still passed to the command.
                        SharePointVersionNode node = tag as SharePointVersionNode;
                        string name = "";
                        string versionLabel = "";
                        if (node != null)
                        {
                            name = node.Name;
                            versionLabel = node.VersionLabel;
                        }

                        // No is the default button here as well, so the delete needs an explicit
                        // Yes.
                        if (MessageBox.Show(string.Format("Are you sure you want to delete the selected document version \"{0}\" (v{1}) ?", name, versionLabel), "Delete Selected Document Version", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.No)
                        {
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                            if (CmdDeleteVersion.Execute(tag))
                            {
                                this.RefreshVersionList(sender, e);
                            }
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        }
                    }
                }
            }
        }
    }
}
