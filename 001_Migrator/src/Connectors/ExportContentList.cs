/*
 * Copies the nodes held by InternalClipboard into a list and passes it, with the report name and
 * kind, to ExcelWriter.GenerateExcelFile; any exception is swallowed.
 */
using Migrator.Common;
using static Migrator.LicenseUtil.Configuration;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Migrator.Connectors
{
    public class ExportContentList
    {
        public static void StartExportContentList(ref object[] items, string reportName, bool bContentList)
        {
            int itemCountSelected = InternalClipboard.GetList().Count;

            var nodesList = new List<SharePointNode>();
            foreach (var node in InternalClipboard.GetList())
            {
                nodesList.Add(node);
            }

            try
            {
                // With a trial license, more than 10 selected nodes first bring up a notice, and
                // the export still runs with every node.
                if (itemCountSelected > 10 && License.IsTrial())
                {
                    MessageBox.Show("You are using a Trial Version of CalviTo. Please note that this version can random skip some items during bulk operations.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                ExcelWriter exportFiles = new ExcelWriter();
                exportFiles.GenerateExcelFile(nodesList, reportName,bContentList);
            }
            catch (Exception)
            {}
        }
    }
}
