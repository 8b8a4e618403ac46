/*
 * Removes older document versions under the selected nodes, keeping the number of versions chosen
 * in the dialog. Execute first scans for versioned files into the shared InternalClipboard list.
 * It then shows the plain clean-up dialog or, when the advanced setting is on, an advanced one
 * listing the extensions built by GetExtentsions. In advanced mode the ticked extensions filter
 * the list through GetFilteredList. The final list, the retention count and the chosen types reach
 * the delete worker through ProgressWindow.MyData.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.SharePoint.Client;

using log4net;

using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;
using Migrator.Settings;


namespace Migrator.Commands.BulkOperations
{
    public class CmdDeleteVersionHistory
    {
        /// <summary>
        /// The logger is named after this class, which is found by reflection on the initialiser's
        /// declaring type.
        /// </summary>
        private static readonly Type classType = MethodInfo.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        public static bool IsEnabled(object pointedElement, AbstractView.CMDs cmdID)
        {
            if (pointedElement == null || cmdID != AbstractView.CMDs.SP_DELETE_VERSIONHISTORY)
            {
                return false;
            }

            if (pointedElement is SharePointNode)
            {
                SharePointNode spNode = (SharePointNode)pointedElement;

                // A non-container node flagged IsReserved cannot take this command; containers go
                // on to the recycle-bin test.
                if (spNode != null && !spNode.IsContainer && spNode.IsReserved)
                {
                    return false;
                }
            }
            
            // Inputs that are not a SharePointNode are enabled.
            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                return false;

            return true;
        }

        public static bool Execute(ref object[] items)
        {
            bool fOk = true;

            try
            {
                InternalClipboard.ResetList();

                ProgressWindow pw = new ProgressWindow();
                pw.Text = "Bulk Delete Version History";
                pw.MyData = items;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkDeleteHistorySP), pw);
                pw.ShowDialog();

                // Read after the scan. It picks the plain or the advanced dialog and decides
                // whether the list is filtered by extension.
                bool bEnableCleanUpFilesByExtension = SettingsReader.EnableAdvancedModeDeleteVersions();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show("No versioned files detected in the selected location(s).",
                        "Bulk Delete Version History",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return fOk;
                }

                // The plain dialog is made first and replaced in advanced mode; both expose the
                // BaseDlgCleanUpHistory members used below.
                BaseDlgCleanUpHistory dlg = new DlgCleanUpHistory();

                // Without advanced mode, every scanned file is cleaned up.
                List<object> finalItems2CleanUp = InternalClipboard.GetList();

                if (bEnableCleanUpFilesByExtension)
                {
                    dlg = new DlgCleanUpHistoryAdvanced();
                    List<string> lstExt = GetExtentsions(InternalClipboard.GetList());
                    dlg.SetFileTypesList(lstExt);
                }

                var result = dlg.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return false;
                }

                if (bEnableCleanUpFilesByExtension == true)
                {
                    Dictionary<string, int> typesToCleanUp = dlg.GetFileTypes2CleanUp();
                    finalItems2CleanUp = GetFilteredList(typesToCleanUp);
                }

                // Slot 0 holds a List<object>, not the object[] the other bulk workers get. Slot 2
                // is read from the dialog in both modes.
                object[] myData = new object[3];
                myData[0] = finalItems2CleanUp;
                myData[1] = dlg.VersionsToRetain;
                myData[2] = dlg.GetFileTypes2CleanUp();

                pw = new ProgressWindow();
                pw.Text = "Bulk Delete Version History";
                pw.MyData = myData;

               System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkDeleteVersionHistorySP), pw);
               pw.ShowDialog();
            }
            catch (System.Exception ex)
            {
                fOk = false;
                log.DebugFormat("CmdDeleteVersionHistory: exception: {0}", ex.Message);
            }

            return fOk;
        }

        /// <summary>
        /// Returns the scanned nodes whose extension was ticked. A null or empty selection gives an
        /// empty list, and the all-types entry returns the whole scanned list.
        /// </summary>
        private static List<object> GetFilteredList(Dictionary<string, int> dicExtensions)
        {
            List<object> lst = new List<object>();

            if (dicExtensions == null || dicExtensions.Count == 0)
            {
                return lst;
            }

            string strAllExtensions = "*.* (All file types)";

            int nAll;
            if (dicExtensions.TryGetValue(strAllExtensions, out nAll))
            {
                return InternalClipboard.GetList();
            }

            foreach (object oj in InternalClipboard.GetList())
            {
                SharePointNode node = oj as SharePointNode;
                if(node == null)
                {
                    continue;
                }

                // Files without an extension are never picked here; only the all-types entry
                // includes them.
                string ext = FSHelper.GetExtensionSafe(node.FileName);
                if (string.IsNullOrEmpty(ext))
                {
                    continue;
                }

                // Keys use the same '*' plus upper-case form as GetExtentsions. So if
                // GetExtensionSafe returned '.pdf', the lookup key is '*.PDF'.
                string searchedExt = "*" + ext.ToUpper();
                int num;
                if(dicExtensions.TryGetValue(searchedExt, out num))
                {
                    lst.Add(node);
                }
            }

            return lst;
        }

        /// <summary>
        /// Lists each distinct extension among the scanned documents in '*' plus upper-case form,
        /// then adds the all-types entry and sorts. For example, report.pdf and scan.PDF give the
        /// same upper-cased key, so only one entry results.
        /// </summary>
        private static List<string> GetExtentsions(List<object> items)
        {
            List<string> lst = new List<string>();

            if (items == null || items.Count == 0)
            {
                return lst;
            }

            foreach (object ojc in items)
            {
                SharePointNode node = ojc as SharePointNode;
                if (node == null)
                    continue;

                // Only documents with a file name count; folders and nameless nodes are skipped.
                if (node.IsDocument && !string.IsNullOrEmpty(node.FileName))
                {
                    try
                    {
                        string ext = FSHelper.GetExtensionSafe(node.FileName);

                        if(!string.IsNullOrEmpty(ext))
                        {
                            string strExt= "*" + ext.ToUpper();
                            if (!lst.Contains(strExt))
                            {
                                lst.Add(strExt);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            string strAllExtensions = "*.* (All file types)";
            // Added whenever items is non-empty, even if no document had an extension.
            // GetFilteredList treats this entry as select-everything.
            lst.Add(strAllExtensions);

            lst.Sort();

            return lst;
        }
    }
}
