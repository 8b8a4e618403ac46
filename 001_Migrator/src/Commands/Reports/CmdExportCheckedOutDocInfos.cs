/*
 * Builds the checked-out-files Excel report for a selected SharePoint container. Execute clears
 * the shared InternalClipboard list, runs ConnectorManager.PrepareReportCheckedOutFiles on a
 * thread-pool thread behind a modal progress window, and then treats the list's count as the
 * number of files found. After the user confirms, it derives a file name from the first selected
 * item and hands off to ExportContentList.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;
using System.Reflection;
using log4net;

namespace Migrator.Commands.Reports
{
    public class CmdExportCheckedOutDocInfos
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly log4net.ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// Enabled only for container nodes that are not recycle-bin containers, given either as a
        /// SharePointNode or as an SPFolderNode's DirInfo; null or any other type gives false.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
        {
			if (pointedElement == null) return false;
            bool retValue = false;

            if (pointedElement is SharePointNode)
            {
                SharePointNode node = pointedElement as SharePointNode;
                if (node.IsContainer)
                {
                    retValue = !node.IsRecycleBinContainer;
                }
            }
            else if (pointedElement is SPFolderNode)
            {
                SPFolderNode spDirNode = pointedElement as SPFolderNode;
                if (spDirNode != null && spDirNode.DirInfo != null)
                {
                    if (spDirNode.DirInfo.IsContainer)
                    {
                        retValue = !spDirNode.DirInfo.IsRecycleBinContainer;
                    }
                }
            }

            return retValue;
        }

        public static bool Execute(ref object[] items)
        {
            if (items == null || items.Length == 0) return false;

            try
            {
                object[] args = new object[1];
                args[0] = items;
                // The list is cleared before the worker starts, so the count read after the dialog
                // reflects only this run.
                InternalClipboard.ResetList();
                ProgressWindow window = new ProgressWindow();
                window.Text = "Checked out files Excel Report";
                window.MyData = args;
                // The progress window itself is the worker's state object and carries the selected
                // items in MyData as a one-element array; ShowDialog blocks until the window
                // closes.
                ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectorManager.PrepareReportCheckedOutFiles), window);
                window.ShowDialog();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show("No checked out files detected in the selected location(s).", "Checked out files Excel Report",
                                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                DialogResult answer = MessageBox.Show(
                    string.Format("Do you want to generate an Excel Report for {0} checked out files?", InternalClipboard.GetList().Count), 
                    "Confirmation / Checked out files Excel Report", 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (answer == DialogResult.Yes)
                {
                    string strFileName = "";
                    SharePointNode spNode = items[0] as SharePointNode;
                    if (spNode != null)
                    {
                        string type = "Doc_Library";
                        if (spNode.IsSPSite) type = "Site";
                        // Folder is checked last, so a node flagged as both site and folder is
                        // named Folder; a first item that is not a SharePointNode leaves the name
                        // empty.
                        if (spNode.IsFolder) type = "Folder";

                        strFileName = string.Format("Checked_out_files_in_{0}_{1}", type, spNode.Name);
                    }

                    ExportContentList.StartExportContentList(strFileName, false);
                }
            }
            catch (Exception exp)
            {
                // Any failure, including one in the dialogs or the export, is logged at debug
                // level with only its message and reported as false.
                log.DebugFormat("CmdExportCheckedOutDocInfos: exception: {0}", exp.Message);
                return false;
            }

            return true;
        }
    }
}
