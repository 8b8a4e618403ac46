/*
 * Brings a context menu's items in line with the element the user has selected. Callers set
 * SelectedElement and then pass a menu to CheckEnabler. CheckEnabler walks the top-level items in
 * order and reads each item's Tag as an AbstractView.CMDs value. Most commands ask the matching
 * command class's static IsEnabled with the selected element, and a few also change an item's
 * text, its visibility or its drop-down children. Separators are shown or hidden from what the
 * menu item just before them decided, so the order of items in the menu affects the result.
 */
using Migrator.Commands;
using Migrator.Commands.BulkOperations;
using Migrator.Commands.Reports;
using Migrator.Connectors;
using Migrator.Views;
using System.Windows.Forms;

namespace Migrator.Common
{
    public class MainController
    {
        /// <summary>
        /// The element every check is run against. It may be null or any type, and the cases below
        /// test it with "is SharePointNode" or "is SPFolderNode" before they use node members.
        /// </summary>
        private object m_SelectedElement;
        public object SelectedElement { get => m_SelectedElement; set => m_SelectedElement = value; }

        /// <summary>
        /// A null menu returns with nothing changed. Items whose Tag is not a CMDs value fall to
        /// the default case and keep their current Enabled, Visible and Text.
        /// </summary>
        public void CheckEnabler(ref ContextMenuStrip pMenu)
        {
            if (pMenu == null)
            {
                return;
            }

            // lSeparator remembers the last separator already passed, so a later item can hide the
            // separator above it. lHideSeparator carries a hide request from a menu item to the
            // next separator.
            ToolStripSeparator lSeparator = null;
            bool lHideSeparator = false;

            foreach (var item in pMenu.Items)
            {

                if (item is ToolStripMenuItem)
                {
                    // The flag is reset by every menu item, so only the nearest preceding menu
                    // item decides a separator. For example, in [Check Out on a container,
                    // separator, Delete] the separator is hidden, while in [Delete, separator] it
                    // is shown.
                    lHideSeparator = false;
                    var toolStripMenu = item as ToolStripMenuItem;

                    // Defaults to NONE, so an untagged item matches no case and is left as it is.
                    AbstractView.CMDs cmd = AbstractView.CMDs.NONE;

                    if (toolStripMenu.Tag is AbstractView.CMDs)
                    {
                        cmd = (AbstractView.CMDs)toolStripMenu.Tag;
                    }

                    switch (cmd)
                    {
                        case AbstractView.CMDs.FS_LIST_OPEN:
                        case AbstractView.CMDs.LL_LIST_OPEN:
                        case AbstractView.CMDs.SP_LIST_OPEN:
                            toolStripMenu.Enabled = CmdOpenFileByDefaultApp.IsEnabled(m_SelectedElement);
                            break;

                        case AbstractView.CMDs.FS_TREE_RENAME:
                            toolStripMenu.Enabled = CmdRenameFolder.IsEnabled(m_SelectedElement);
                            break;

                        // The SharePoint list rename is gated by the same CmdRenameFolder check as
                        // the file-system tree rename.
                        case AbstractView.CMDs.SP_LIST_RENAME:
                            toolStripMenu.Enabled = CmdRenameFolder.IsEnabled(m_SelectedElement);
                            break;

                        case AbstractView.CMDs.LL_LIST_VERSIONS:
                        case AbstractView.CMDs.SP_LIST_VERSIONS:
                            System.Boolean menuEnabled = CmdGetAllVersions.IsEnabled(m_SelectedElement);
                            toolStripMenu.Enabled = menuEnabled;
                            break;

                        case AbstractView.CMDs.FS_LIST_DELETE:
                        case AbstractView.CMDs.LL_LIST_DELETE:
                        case AbstractView.CMDs.FS_TREE_DELETE:
                        case AbstractView.CMDs.LL_TREE_DELETE:
                        case AbstractView.CMDs.SP_LIST_DELETE:
                            toolStripMenu.Enabled = CmdDeleteNode.IsEnabled(m_SelectedElement);
                            break;

                        case AbstractView.CMDs.FS_LIST_PASTE:
                        case AbstractView.CMDs.LL_LIST_PASTE:
                        case AbstractView.CMDs.FS_TREE_PASTE:
                        case AbstractView.CMDs.LL_TREE_PASTE:
                        case AbstractView.CMDs.SP_LIST_PASTE:
                            toolStripMenu.Enabled = CmdPasteContent.IsEnabled(m_SelectedElement);
                            break;

                        case AbstractView.CMDs.LL_VERSION_NEW:
                        case AbstractView.CMDs.SP_VERSION_NEW:
                            // A new version needs the internal clipboard to hold exactly one
                            // file-system item. Otherwise the item is disabled whatever is
                            // selected, and CmdAddVersion is not asked.
                            if (InternalClipboard.Is_FS_Data() && !InternalClipboard.Is_MultiSelected())
                            {
                                toolStripMenu.Enabled = CmdAddVersion.IsEnabled(m_SelectedElement);
                            }
                            else
                            {
                                toolStripMenu.Enabled = false;
                            }
                            break;

                        case AbstractView.CMDs.FS_LIST_COPY:
                        case AbstractView.CMDs.LL_LIST_COPY:
                        case AbstractView.CMDs.FS_TREE_COPY:
                        case AbstractView.CMDs.LL_TREE_COPY:
                        case AbstractView.CMDs.SP_LIST_COPY:
                            // Copy is only switched off here, when nothing is selected. With a
                            // selection, its Enabled value is left as it already was.
                            if (m_SelectedElement == null)
                            {
                                toolStripMenu.Enabled = false;
                            }
                            break;

                        case AbstractView.CMDs.LL_LIST_RESERVE:
                        case AbstractView.CMDs.SP_LIST_CHECKOUT:

                            // Only SharePoint nodes get a reserve or check-out decision. Any other
                            // selection disables the item but keeps its text and visibility
                            // unchanged.
                            if (m_SelectedElement != null && m_SelectedElement is SharePointNode)
                            {
                                toolStripMenu.Enabled = CmdCheckOutDocument.IsEnabled(m_SelectedElement);
                                SharePointNode spNode = m_SelectedElement as SharePointNode;

                                // The label toggles with the node's reservation state, so one menu
                                // item serves both to check out and to discard a check-out.
                                if (!spNode.IsReserved)
                                {
                                    toolStripMenu.Text = "Check Out";
                                }
                                else
                                {
                                    toolStripMenu.Text = "Discard Check Out";
                                }

                                // Containers hide this item and ask the following separator to
                                // hide too. Any other node makes it visible again, because this
                                // menu is reused across selections.
                                if (spNode.IsContainer)
                                {
                                    toolStripMenu.Visible = false;
                                    lHideSeparator = true;
                                }
                                else
                                {
                                    toolStripMenu.Visible = true;
                                }
                            }
                            else
                            {
                                toolStripMenu.Enabled = false;
                            }
                            break;

                        case AbstractView.CMDs.SP_LIST_CHECKIN:
                            // Check-in is updated only for SharePoint nodes. For any other
                            // selection, including null, its Enabled value is left untouched.
                            if (m_SelectedElement != null && m_SelectedElement is SharePointNode)
                            {
                                toolStripMenu.Enabled = CmdCheckInDocument.IsEnabled(m_SelectedElement);
                            }
                            break;

                        case AbstractView.CMDs.LL_VERSION_DELETE:
                        case AbstractView.CMDs.SP_VERSION_DELETE:
                            toolStripMenu.Enabled = CmdDeleteVersion.IsEnabled(m_SelectedElement);
                            break;

                        case AbstractView.CMDs.SP_VERSION_RESTORE:
                            toolStripMenu.Enabled = CmdRestoreVersion.IsEnabled(m_SelectedElement);
                            break;

                        case AbstractView.CMDs.SP_BULK_OPERATIONS:
                            // The parent Bulk Operations entry and each of its sub-items are
                            // checked separately, each with its own command value.
                            toolStripMenu.Enabled = CmdBulkOperations.IsEnabled(m_SelectedElement, AbstractView.CMDs.SP_BULK_OPERATIONS);

                            // lSub keeps the last tag seen. A sub-item without a CMDs tag is
                            // therefore handled like the tagged sub-item before it. Before any tag
                            // is seen, lSub stays SP_BULK_OPERATIONS, which matches none of the
                            // branches, so the item is untouched.
                            var lSub = AbstractView.CMDs.SP_BULK_OPERATIONS;

                            foreach (var it in toolStripMenu.DropDown.Items)
                            {
                                var tItem = it as ToolStripMenuItem;
                                if (tItem != null)
                                {
                                    if (tItem.Tag is AbstractView.CMDs)
                                    {
                                        lSub = (AbstractView.CMDs)tItem.Tag;
                                    }
                                    if (lSub == AbstractView.CMDs.SP_BULK_EDIT)
                                    {
                                        tItem.Enabled = CmdBulkOperations.IsEnabled(m_SelectedElement, AbstractView.CMDs.SP_BULK_EDIT);
                                    }
                                    else if (lSub == AbstractView.CMDs.SP_BULK_EDIT_CONTENT_TYPES)
                                    {
                                        tItem.Enabled = CmdBulkEditContentTypes.IsEnabled(m_SelectedElement, AbstractView.CMDs.SP_BULK_EDIT_CONTENT_TYPES);
                                    }
                                    else if (lSub == AbstractView.CMDs.SP_DELETE_VERSIONHISTORY)
                                    {
                                        tItem.Enabled = CmdDeleteVersionHistory.IsEnabled(m_SelectedElement, AbstractView.CMDs.SP_DELETE_VERSIONHISTORY);
                                    }
                                    else if (lSub == AbstractView.CMDs.SP_BULK_UPDATE_VERSIONING)
                                    {
                                        tItem.Enabled = CmdBulkUpdateVersioningSettings.IsEnabled(m_SelectedElement, AbstractView.CMDs.SP_BULK_UPDATE_VERSIONING);
                                    }
                                }
                            }
                            break;

                        case AbstractView.CMDs.SP_VIEW_BROWSER:
                            {
                                SharePointNode lSpNode = null;
                                // A folder node is checked through its DirInfo, so both selection
                                // types resolve to one SharePointNode. Any other selection leaves
                                // lSpNode null.
                                if (m_SelectedElement is SharePointNode)
                                {
                                    lSpNode = m_SelectedElement as SharePointNode;
                                }
                                else if (m_SelectedElement is SPFolderNode)
                                {
                                    lSpNode = (m_SelectedElement as SPFolderNode).DirInfo;
                                }

                                if (lSpNode != null)
                                {
                                    toolStripMenu.Visible = true;
                                    // Opening in a browser is enabled only for containers, such as
                                    // a library or folder, and disabled for single files.
                                    if (lSpNode.IsContainer)
                                    {
                                        toolStripMenu.Enabled = true;
                                    }
                                    else
                                    {
                                        toolStripMenu.Enabled = false;
                                    }
                                }
                                else
                                {
                                    // With no SharePoint node, the item is hidden together with
                                    // the separator above it, which is hidden through lSeparator,
                                    // and the separator below it, which is hidden through
                                    // lHideSeparator. This avoids leaving an empty separator pair.
                                    toolStripMenu.Visible = false;
                                    lHideSeparator = true;
                                    if (lSeparator != null)
                                    {
                                        lSeparator.Visible = false;
                                    }
                                }
                            }
                            break;
                        case AbstractView.CMDs.SP_NEW_FOLDER:
                            toolStripMenu.Enabled = CmdCreateNewFolder.IsEnabled(m_SelectedElement);

                            break;

                        case AbstractView.CMDs.SP_REPORTS:

                            // The same carry-over applies as for lSub. These are independent if
                            // statements, but lSubMenu holds one value, so at most one of them
                            // fires per sub-item.
                            AbstractView.CMDs lSubMenu = AbstractView.CMDs.SP_REPORTS;

                            foreach (var it in toolStripMenu.DropDown.Items)
                            {
                                var tItem = it as ToolStripMenuItem;
                                if (tItem != null)
                                {
                                    if (tItem.Tag is AbstractView.CMDs)
                                    {
                                        lSubMenu = (AbstractView.CMDs)tItem.Tag;
                                    }
                                    if (lSubMenu == AbstractView.CMDs.SP_REPORTS_EXPORT_CONTENT)
                                    {
                                        tItem.Enabled = CmdExportContentList.IsEnabled(m_SelectedElement);
                                    }
                                    if (lSubMenu == AbstractView.CMDs.SP_REPORTS_EXPORT_CHECKED)
                                    {
                                        tItem.Enabled = CmdExportCheckedOutDocInfos.IsEnabled(m_SelectedElement);
                                    }
                                    if (lSubMenu == AbstractView.CMDs.SP_EXPORT_METADATA)
                                    {
                                        tItem.Enabled = CmdExportMetaData.IsEnabled(m_SelectedElement);
                                    }
                                    if (lSubMenu == AbstractView.CMDs.SP_REPORT_STORAGE)
                                    {
                                        tItem.Enabled = CmdExportStorageReport.IsEnabled(m_SelectedElement);
                                    }
                                    if (lSubMenu == AbstractView.CMDs.SP_REPORT_STORAGE_SITE)
                                    {
                                        tItem.Enabled = CmdExportStorageReportSite.IsEnabled(m_SelectedElement);
                                    }
                                    if (lSubMenu == AbstractView.CMDs.SP_REPORT_EXTERNAL_SHARING)
                                    {
                                        tItem.Enabled = CmdExportExternalSharingReport.IsEnabled(m_SelectedElement);
                                    }
                                }
                            }
                            break;

                        case AbstractView.CMDs.SP_CUT_CONTENT:
                            toolStripMenu.Enabled = CmdMoveContent.IsEnabled(m_SelectedElement);
                            break;

                        default:
                            break;
                    }
                }
                else if (item is ToolStripSeparator)
                {
                    // Stored before the visibility is set, so a later SP_VIEW_BROWSER item can
                    // still hide this separator even after it was made visible here.
                    var sep = item as ToolStripSeparator;
                    lSeparator = sep;
                    if (lHideSeparator)
                    {
                        sep.Visible = false;
                    }
                    else
                    {
                        sep.Visible = true;
                    }
                    continue;
                }
            }
        }

    }
}
