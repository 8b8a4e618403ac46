/*
 * Applies one set of versioning settings to every library found under the selected site or library
 * nodes. Execute first scans on the thread pool behind a modal ProgressWindow, which fills the
 * shared InternalClipboard list. It then asks for the settings in DlgUpdateVersioningSettings.
 * Finally it runs the update worker with the items and the chosen VersioningDetails.
 */
using System;

using Migrator.Common;
using Migrator.DataBase;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;
using Migrator.Settings;

namespace Migrator.Commands.BulkOperations
{
	public class CmdBulkUpdateVersioningSettings
    {
        /// <summary>
        /// Only sites and libraries qualify. A SharePointNode that is neither is rejected, and a
        /// folder node must wrap a site or library that is not the recycle bin.
        /// </summary>
        public static bool IsEnabled(object pointedElement, AbstractView.CMDs cmdID)
        {
            if (pointedElement == null || cmdID != AbstractView.CMDs.SP_BULK_UPDATE_VERSIONING)
            {
                return false;
            }

            if (pointedElement is SharePointNode)
            {
                SharePointNode spNode = (SharePointNode)pointedElement;

                if(!spNode.IsSPSite && !spNode.IsLibrary)
                    return false;
            }
            else if (pointedElement is SPFolderNode)
            {
                SPFolderNode dirInfo = pointedElement as SPFolderNode;

                if (dirInfo != null && dirInfo.DirInfo != null )
                {
                    if (dirInfo.DirInfo.IsLibrary || dirInfo.DirInfo.IsSPSite)
                    {
                        if (!dirInfo.DirInfo.IsRecycleBinContainer)
                            return true;
                    }
                }

                return false;
            }

            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                return false;

            return true;
        }

        public static bool Execute(ref object[] items)
        {
            bool fOk = true;

            if (items == null || items.Length == 0)
                return false;

            try
            {
                // The scan collects libraries into this shared list, so it must be cleared before
                // the count is taken.
                InternalClipboard.ResetList();

                ProgressWindow pw = new ProgressWindow();
                pw.Text = "Bulk update Versioning Settings";
                // The scan worker receives the raw items array, while the update worker below
                // receives a two-slot array. The two workers therefore expect different MyData
                // shapes.
                pw.MyData = items;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkUpdateVersioningSettings), pw);
                pw.ShowDialog();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("No Libraries detected in the selected location(s).",
                        "Bulk update Versioning Settings",
                         System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    
                    return fOk;
                }

                DlgUpdateVersioningSettings dlg = new DlgUpdateVersioningSettings();
                // Only the library count is passed, as text such as '7'.
                dlg.SetMessage(InternalClipboard.GetList().Count.ToString());

                var result = dlg.ShowDialog();
                // Unlike the other bulk commands, cancelling this dialog returns false.
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                VersioningDetails vd = dlg.GetVersioningDetails();

                object[] myData = new object[2];
                myData[0] = items;
                myData[1] = vd; 

                pw = new ProgressWindow();
                pw.Text = "Bulk update Versioning Settings";
                pw.MyData = myData;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkUpdateVersioningSettings), pw);
                // On cancel, the connector's max count and progress callback are cleared, so
                // nothing stays tied to the closed window.
                if (pw.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    ConnectorManager.SetMaxCount(0);
                    ConnectorManager.SetProgressCallback(null);
                }
            }
            catch (Exception ex)
            {
                fOk = false;
            }

            return fOk;
        }
	}
}
