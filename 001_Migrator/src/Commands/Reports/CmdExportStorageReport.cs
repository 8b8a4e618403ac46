/*
 * Builds a storage usage report for SharePoint libraries. IsEnabled allows sites and libraries
 * that are not recycle bins. Execute runs two background passes through ConnectorManager while a
 * modal ProgressWindow is shown: PrepareExportStorageReport fills InternalClipboard with the
 * libraries found, and after the user confirms the count, StartExportStorageUsageReport runs. The
 * StorageUsageLibrary entries left in the clipboard are then passed to
 * StorageReportExporter.Generate.
 */
using log4net;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Data;
using Migrator.Dialogs;
using Migrator.Settings;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Migrator.Commands.Reports
{
    public class CmdExportStorageReport
    {
        /// <summary>
        /// Null gives false. A SharePointNode must be a site or library and not a recycle bin, and
        /// an SPFolderNode's DirInfo must meet the same rules. Objects of any other type are
        /// allowed.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
        {
            // create only storage report from library level below

            if (pointedElement == null)
                return false;

            if (pointedElement is SharePointNode)
            {
                SharePointNode info = pointedElement as SharePointNode;

                // Allow only sites or libraries
                if (!(info.IsSPSite || info.IsLibrary))
                    return false;

            }
            else if (pointedElement is Migrator.Views.SPFolderNode)
            {
                Migrator.Views.SPFolderNode folderNode = pointedElement as Migrator.Views.SPFolderNode;
                if (folderNode != null && folderNode.DirInfo != null && (folderNode.DirInfo.IsLibrary || folderNode.DirInfo.IsSPSite) && !folderNode.DirInfo.IsRecycleBinContainer)
                    return true;
                else
                    return false;


            }


            // Only SharePointNode reaches this check, because the SPFolderNode branch always
            // returns.
            if (pointedElement is SharePointNode)
            {
                SharePointNode spNode = pointedElement as SharePointNode;

                // Do not allow recycle bin
                if (spNode.IsRecycleBinContainer)
                    return false;

            }

            return true;

        }

        /// <summary>
        /// Returns false for an empty selection, when the user declines the confirmation or when an
        /// exception is thrown. Finding no libraries returns true after an information box.
        /// </summary>
        public bool Execute(ref object[] items)
        {
            bool bResult = true;
            if (items == null || items.Length == 0)
                return false;

            try
            {
                #region Prepare List of sp elements

                // Fill Clipboard
                InternalClipboard.ResetList();
                ProgressWindow wnd = new ProgressWindow();
                wnd.Text = "Prepare Storage Usage Report per Library";
                // The first pass gets the selection directly, while the second gets it wrapped in
                // a one-element array.
                wnd.MyData = items;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Migrator.Connectors.ConnectorManager.PrepareExportStorageReport), wnd);
                wnd.ShowDialog();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    // if no results - exit here
                    System.Windows.Forms.MessageBox.Show("No Libraries detected in the selected location(s).", "Export Storage Usage Report (per Library)", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return bResult;
                }
                #endregion

                // Confirm the export before creating the report
                if (System.Windows.Forms.MessageBox.Show(String.Format("Do you want to generate the Storage Usage Report for {0} libraries?", InternalClipboard.GetList().Count), "Confirm Export of the Storage Usage Report", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                {
                    // Declining counts as a false result, unlike the no-libraries case, which
                    // returns true.
                    return false;
                }


                #region Retrieve StorageUsage data

                // Ok - we have something to report

                object[] mydata = new object[1];
                mydata[0] = items;

                wnd = new ProgressWindow();
                wnd.Text = "Export Storage Usage Report";
                wnd.MyData = mydata;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Migrator.Connectors.ConnectorManager.StartExportStorageUsageReport), wnd);
                // On Cancel, the window's waiting thread is ended and ConnectorManager's max count
                // and progress callback are reset. The report is still generated from whatever the
                // clipboard holds afterwards.
                if (wnd.ShowDialog() == DialogResult.Cancel)
                {
                    if (wnd != null) wnd.End(); // kill waiting thread

                    ConnectorManager.SetMaxCount(0);
                    ConnectorManager.SetProgressCallback(null);
                }
                #endregion Retrieve StorageUsage data

                #region Generate Excel

                var report = new StorageReportExporter();

                // Convert to List
                List<StorageUsageLibrary> internalClipboard = new List<StorageUsageLibrary>();
                // Only StorageUsageLibrary entries are kept; any other entries in the clipboard
                // are skipped.
                foreach (object o in InternalClipboard.GetList())
                {
                    if (o is StorageUsageLibrary)
                    {
                        internalClipboard.Add((StorageUsageLibrary)o);
                    }
                }
                report.Generate(internalClipboard);
                #endregion

            }
            catch (Exception)
            {
                // Exceptions are swallowed, and the caller only gets false.
                bResult = false;
            }

            return bResult;
        }

    }
}
