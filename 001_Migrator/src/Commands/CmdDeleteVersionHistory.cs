/*
 * Removes older versions of files under the selected SharePoint items, keeping a number of
 * versions chosen by the user. Execute resets InternalClipboard and runs ConnectorManager's
 * preparation worker behind a modal ProgressWindow. If the clipboard is still empty afterwards, it
 * stops with a notice. Otherwise DlgCleanUpHistory supplies VersionsToRetain and the start worker
 * runs behind a second window. Exceptions are logged at debug level through the class's log4net
 * logger.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Migrator.Connectors;
using Migrator.Views;
using Migrator.Common;
using Migrator.Dialogs;
using System.Windows.Forms;
using log4net;

namespace Migrator.Commands
{
    class CmdDeleteVersionHistory
    {
        /// <summary>
        /// The logger is named after the declaring type, which is found through reflection during
        /// static initialization.
        /// </summary>
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// Enabled only for SP_DELETE_VERSIONHISTORY. A SharePointNode that is not a container and
        /// is reserved is refused, as is a recycle-bin SharePointNode. Every other non-null element
        /// is enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEnabled(object pointedElement, AbstractView.CMDs cmdID)
        {
            if (pointedElement == null)
                return false;

            if (cmdID != AbstractView.CMDs.SP_DELETE_VERSIONHISTORY)
                return false;


            if (pointedElement is SharePointNode)
            {
                SharePointNode node = (SharePointNode)pointedElement;
                if (node != null)
                    if (!node.IsContainer && node.IsReserved)
                        return false;
            }

            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                return false;

            return true;
        }

        /// <summary>
        /// Returns true when no versioned files are found or both passes finish. It returns false
        /// when the retain dialog is dismissed or an exception is caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Execute(ref object[] items)
        {
            bool result = true;
            try
            {
                InternalClipboard.ResetList();
                ProgressWindow progressFrm = new ProgressWindow();
                progressFrm.Text = "Bulk Delete Version History";
                progressFrm.MyData = items;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkDeleteHistorySP), progressFrm);
                progressFrm.ShowDialog();
                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No versioned files detected in the selected location(s).",
                        "Bulk Delete Version History",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return result;
                }

                DlgCleanUpHistory dialog = new DlgCleanUpHistory();

                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;

                // The start pass gets [items, versions to retain], while the preparation pass
                // above got the bare items array.
                Object[] myData = new Object[2];
                myData[0] = items;
                myData[1] = dialog.VersionsToRetain;
                progressFrm = new ProgressWindow();
                progressFrm.Text = "Bulk Delete Version History";
                progressFrm.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkDeleteVersionHistorySP), progressFrm);

                progressFrm.ShowDialog();

            }
            catch (Exception exc)
            {
                
                result = false;
                // Only the exception message is logged, and only at debug level.
                log.DebugFormat("CmdDeleteVersionHistory: exception: {0}", exc.Message);
            }

            return result;
        }

    }
}
