/*
 * Exports the file list of a selected SharePoint site, library or folder to an Excel report.
 * Execute resets InternalClipboard, runs ConnectorManager's preparation worker behind a modal
 * ProgressWindow, and reports when it found no files. After a Yes confirmation it calls
 * ExportContentList.StartExportContentList with a default file name and its third argument set to
 * true.
 */
using Migrator.Connectors;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Migrator.Commands
{
    public class CmdExportContentList
    {
        /// <summary>
        /// Enabled for a SharePointNode that is a site, library or folder, or an SPFolderNode whose
        /// DirInfo is one of these. Null, an SPFolderNode with no DirInfo, and any other type give
        /// false. Recycle bins are not tested here.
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
                if (node.IsSPSite || node.IsLibrary || node.IsFolder)
                    result = true;
                else
                    result = false;
            }
            else
                if (pointedElement is Views.SPFolderNode)
                {
                    Views.SPFolderNode node = pointedElement as Views.SPFolderNode;
                    if ((node != null) && (node.DirInfo != null))
                        if (node.DirInfo.IsLibrary || node.DirInfo.IsSPSite || node.DirInfo.IsFolder)
                            result = true;
                        else
                            result = false;
                }
            return result;
        }


        /// <summary>
        /// Returns false for a null or empty selection, when no files are found, or on any
        /// exception, which is swallowed without logging. It returns true when the user declines or
        /// the export is started.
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
                progressFrm.Text = "Export Content List to EXCEL";
                object[] myData = new Object[1];
                myData[0] = items;
                progressFrm.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareExportContentListSP), progressFrm);
                progressFrm.ShowDialog();
                if(Common.InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No files detected in the selected location(s).",
                        "Export Content List to EXCEL",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return false;
                }
                // Button2 (No) is the default answer, so pressing Enter does not start the export.
                if (MessageBox.Show(
                    string.Format("Do you want to generate an EXCEL report for {0} files?", 
                    Common.InternalClipboard.GetList().Count),
                    "Confirm Export Content List to EXCEL",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    string defaultFileName = "";

                    // Only a first item that is a SharePointNode yields a default name; other
                    // types leave it empty.
                    SharePointNode defaultNode = items[0] as SharePointNode;

                    if (defaultNode != null)
                    {
                        // There is no Folder case here, so a folder is labelled Doc_Library. For
                        // example, a site named HR gives Content_List_Site_HR.
                        string sType = "Doc_Library";

                        if (defaultNode.IsSPSite)
                            sType = "Site";

                        defaultFileName = string.Format("Content_List_{0}_{1}", sType, defaultNode.Name);
                    }


                    Migrator.Connectors.ExportContentList.StartExportContentList(ref items, defaultFileName, true);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
