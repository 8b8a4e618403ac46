/*
 * Builds an Excel report of the checked-out files under a selected SharePoint container. Execute
 * resets InternalClipboard and runs ConnectorManager's preparation worker behind a modal
 * ProgressWindow. The clipboard count left afterwards decides whether there is anything to report.
 * After a Yes confirmation, a default file name is built from the first selected node, and
 * ExportContentList.StartExportContentList is called with its third argument set to false.
 */
using Migrator.Connectors;
using log4net;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Migrator.Commands
{
    public class CmdExportCheckedOutDocInfos
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// Starts from false: the command is enabled only for a SharePointNode that is a container,
        /// or an SPFolderNode whose DirInfo is a container. In both cases the container must not be
        /// a recycle bin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
                return false;

            bool result = false;

            if (pointedElement is SharePointNode)
            {
                SharePointNode node = pointedElement as SharePointNode;
                if (node.IsContainer && !node.IsRecycleBinContainer)
                    result = true;
            }
            else
                if (pointedElement is Views.SPFolderNode)
                {
                    Views.SPFolderNode node = pointedElement as Views.SPFolderNode;
                    if ((node != null) && (node.DirInfo != null))
                        if (node.DirInfo.IsContainer && !node.DirInfo.IsRecycleBinContainer) 
                            result = true;
                }
            return result;
        }


        /// <summary>
        /// Returns false for a null or empty selection, when no checked-out files are found, or on
        /// an exception. It returns true when the user declines or the export is started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Execute(ref object[] items)
        {
            if (items == null || items.Length == 0)
            {
                return false;
            }

            try
            {
                Common.InternalClipboard.ResetList();
                Common.ProgressWindow progressFrm = new Common.ProgressWindow();
                progressFrm.Text = "Checked out files Excel Report";
                object[] myData = new Object[1];
                myData[0] = items;
                progressFrm.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareReportCheckedOutFiles), progressFrm);
                progressFrm.ShowDialog();
                if (Common.InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No checked out files detected in the selected location(s).",
                        "Checked out files Excel Report",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return false;
                }
                // No is the default button, so pressing Enter does not start the export.
                if (MessageBox.Show(
                    string.Format("Do you want to generate an Excel Report for {0} checked out files?",
                    Common.InternalClipboard.GetList().Count),
                    "Confirmation / Checked out files Excel Report",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    string defaultFileName = "";

                    // The default name comes only from the first item, and only when it is a
                    // SharePointNode; otherwise the name stays empty.
                    SharePointNode defaultNode = items[0] as SharePointNode;

                    if (defaultNode != null)
                    {
                        // Later tests override earlier ones, so Folder beats Site, which beats
                        // Doc_Library. For example, a folder named Reports gives
                        // Checked_out_files_in_Folder_Reports.
                        string sType = "Doc_Library";

                        if (defaultNode.IsSPSite)
                            sType = "Site";

                        if (defaultNode.IsFolder)
                            sType = "Folder";

                        defaultFileName = string.Format("Checked_out_files_in_{0}_{1}", sType, defaultNode.Name);
                    }

                    Migrator.Connectors.ExportContentList.StartExportContentList(ref items, defaultFileName, false);
                }
            }
            catch (Exception exc)
            {
                // Only the exception message is logged, at debug level, before returning false.
                log.DebugFormat("CmdExportCheckedOutDocInfos: exception: {0}", exc.Message);
                return false;
            }
            return true;
           
        }
    }
}
