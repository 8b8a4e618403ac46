/*
 * Offers and runs a bulk change of versioning settings for libraries under a selected site or
 * library. IsEnabled gates the command. Execute resets InternalClipboard, runs ConnectorManager's
 * preparation worker behind a modal ProgressWindow, and passes the resulting clipboard count to
 * DlgUpdateVersioningSettings. The VersioningDetails the user enters are then sent, together with
 * the selection, to the start worker behind a second ProgressWindow.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.SharePoint.Client;
using Migrator.Connectors;
using Migrator.Views;
using Migrator.Common;
using System.Windows.Forms;

namespace Migrator.Commands
{
    class CmdBulkUpdateVersioningSettings
    {
        /// <summary>
        /// Enabled only for SP_BULK_UPDATE_VERSIONING. A SharePointNode must be a site or a library
        /// and not a recycle bin. An SPFolderNode must have a DirInfo that is a library or site and
        /// not a recycle bin. Any other non-null element returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEnabled(object pointedElement, AbstractView.CMDs cmdID)
        {
            if (pointedElement == null)
                return false;

            if (cmdID != AbstractView.CMDs.SP_BULK_UPDATE_VERSIONING)
                return false;

            if (pointedElement is SharePointNode)
            {
                SharePointNode node = pointedElement as SharePointNode;
                if (!node.IsSPSite && !node.IsLibrary)
                    return false;
            }
            else
                if (pointedElement is SPFolderNode)
                {
                    SPFolderNode node = pointedElement as SPFolderNode;
                    // An SPFolderNode that fails any of these nested tests, including one with no
                    // DirInfo, falls through to the false below.
                    if ((node != null) && (node.DirInfo != null))
                        if ((node.DirInfo.IsLibrary || node.DirInfo.IsSPSite))
                            if (!node.DirInfo.IsRecycleBinContainer)
                                return true;
                    return false;
                }

            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                return false;

            return true;
        }


        /// <summary>
        /// Returns false for a null or empty selection, when the dialog is not confirmed, or on an
        /// exception. It returns true when no libraries are found or when the update runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Execute(ref object[] items)
        {
            bool result = true;

            if (items == null || items.Length == 0)
            {
                return false;
            }

            try
            {
                InternalClipboard.ResetList();
                ProgressWindow progressFrm = new ProgressWindow();
                progressFrm.Text = "Bulk update Versioning Settings";
                // The preparation pass receives the bare items array, unlike the start pass below,
                // which receives an [items, VersioningDetails] pair.
                progressFrm.MyData = items;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkUpdateVersioningSettings), progressFrm);
                progressFrm.ShowDialog();
                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No Libraries detected in the selected location(s).",
                        "Bulk update Versioning Settings",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return result;
                }
                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No Document Libraries detected in the selected location(s).",
                        "Bulk update Versioning Settings",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return result;
                }

                Migrator.Dialogs.DlgUpdateVersioningSettings dialog = new Migrator.Dialogs.DlgUpdateVersioningSettings();

                // The dialog is given only the count as text, for example "3" when three libraries
                // were found.
                dialog.SetMessage(InternalClipboard.GetList().Count.ToString());

                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;

                VersioningDetails vd = dialog.GetVersioningDetails();

                object[] myData = new Object[2];
                myData[0] = items;
                myData[1] = vd;
                progressFrm = new ProgressWindow();
                progressFrm.Text = "Bulk update Versioning Settings";
                progressFrm.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkUpdateVersioningSettings), progressFrm);

                // On Cancel, ConnectorManager's maximum count is set to zero and its progress
                // callback is cleared.
                if (progressFrm.ShowDialog() == DialogResult.Cancel)
                {
                    ConnectorManager.SetMaxCount(0);
                    ConnectorManager.SetProgressCallback(null);
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }
}
