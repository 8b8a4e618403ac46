using Migrator.Common;
using Migrator.Connectors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Migrator.Commands.Reports
{
    /// <summary>
    /// Command to export selected libraries contents as a csv or excel report
    /// </summary>
    public class ExportContentList
    {
        /// <summary>
        /// Export selected libraries contents as a csv or excel report
        /// </summary>
        /// <param name="reportName">Report name</param>
        /// <param name="bContentList">true - export list content, false - storage usage report</param>
        public static void StartExportContentList(string reportName, bool bContentList)
        {
            // Every clipboard entry must be a SharePointNode, because the loop below casts each
            // one and runs outside the try.
            int itemsCount = InternalClipboard.GetList().Count;

            List<SharePointNode> nodes = new List<SharePointNode>();

            foreach (SharePointNode node in InternalClipboard.GetList())
            {
                nodes.Add(node);
            }

            try
            {

                // The trial notice appears only for more than 10 items. It is informational, and
                // the export still runs.
                if (itemsCount > 10 && LicenseUtil.Configuration.IsTrial())
                {
                    MessageBox.Show("You are using a Trial Version of CalviTo. Please note that this version can random skip some items during bulk operations.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }

                ExcelWriter writer = new ExcelWriter();
                writer.GenerateExcelFile(nodes, reportName, bContentList);
            }
            catch (Exception)
            {

            }
        }
    }
}
