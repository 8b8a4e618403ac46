/*
 * Writes a per-library storage usage report to a single Excel workbook. Generate sorts the records
 * by size and flattens them into a DataTable through ToDataTable. It then asks the user for a
 * path, suggesting a date-stamped name, adds one worksheet, formats two of its columns as numbers
 * and saves. Success and failure are each recorded through WriteActionLog, and the saved file can
 * be opened on request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Windows.Forms;
using Microsoft.Online.SharePoint.TenantAdministration;
using Migrator.Settings;
using System.Diagnostics;
using System.Linq;
using ClosedXML.Excel;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Data;

namespace Migrator.Commands.Reports
{
    public class StorageReportExporter : AbstractReport
    {
        readonly string wbName = "Storage Usage per Library";

        /// <summary>
        /// Returns false for a null or empty list or when saving throws; returns true after a save
        /// and also when the dialog is cancelled.
        /// </summary>
        public bool Generate(List<StorageUsageLibrary> spNodes)
        {
            if (spNodes == null || spNodes.Count == 0)
            {
                return false;
            }

            string strReportName = "Storage-Usage-Report-per-Library";
            var today = DateTime.Now;
            // The stamp is the local date as day-month-year, so the suggested name is
            // "Storage-Usage-Report-per-Library-", then that stamp, then ".xlsx".
            var stamp = today.ToString("dd-MM-yyyy");
            var defaultFileName = strReportName + "-" + stamp;
            string strFileName = "";
            try
            {
                DataTable dtStorageLibraryReport = ToDataTable(spNodes);

                var sfd = new SaveFileDialog();

                sfd.FileName = defaultFileName + ".xlsx";

                sfd.Filter = "Excel files *.xlsx|*.xlsx|*.xlsm|*.xlsm|" +
                             "All files (*.*)|*.*";

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    strFileName = sfd.FileName;
                    // A chosen name such as "usage.txt" is saved as "usage.xlsx"; ".xlsx" and
                    // ".xlsm" are kept whatever their case.
                    if (Path.GetExtension(strFileName).ToLower() != ".xlsx" && Path.GetExtension(strFileName).ToLower() != ".xlsm")
                    {
                        strFileName = Path.GetDirectoryName(strFileName) + "\\" + Path.GetFileNameWithoutExtension(strFileName) + "." + "xlsx"; ;
                    }

                    if (File.Exists(strFileName))
                    {
                        try
                        {
                            // A failed delete is ignored here; any write error then comes from
                            // SaveAs and reaches the catch blocks below.
                            File.Delete(strFileName);
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    var wb = new XLWorkbook();
                    var ws = wb.Worksheets.Add(dtStorageLibraryReport, wbName);
                    ws.ShowGridLines = true;

                    // ClosedXML numbers columns from 1, so these format the fourth and fifth
                    // columns of the table from ToDataTable. If the converter's column order or
                    // the excluded properties change, these indexes must change with them.
                    ConvertToNumber(ws.Column(4), FormatType.Number);
                    ConvertToNumber(ws.Column(5), FormatType.CommaDigit);

                    wb.SaveAs(strFileName);

                    WriteActionLog(true, strFileName, "");
                    if (File.Exists(strFileName))
                    {
                        string strMessage = "Storage Usage Report";
                        // Button2 makes No the default answer, so pressing Enter leaves the file
                        // closed.
                        if (MessageBox.Show(string.Format("The {0} was successfully generated.\n\nDo you want to open the Storage Usage Report in EXCEL now?", strMessage), strMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            Process.Start(strFileName);
                        }
                    }
                }
            }
            catch (System.IO.PathTooLongException exPath)
            {
                string msg = exPath.Message;
                WriteActionLog(false, strFileName, msg);
                MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFileName, exPath.Message), ("Storage Usage Report"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
                WriteActionLog(false, strFileName, msg);
                MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFileName, ex.Message), ("Storage Usage Report"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }


        /// <summary>
        /// The largest libraries come first because the list is ordered by StorageUsageBytes
        /// descending before conversion. The named properties are passed to the converter as ones
        /// to leave out of the table.
        /// </summary>
        private DataTable ToDataTable(List<StorageUsageLibrary> spNodes)
        {
            var sort = spNodes.OrderByDescending(n => n.StorageUsageBytes).ToList();
            ListtoDataTableConverter converter = new ListtoDataTableConverter();
            var excludeProps = new List<string> { "url", "libraryname", "ParentSiteUrl" };
            return converter.ToDataTable(sort, 5, excludeProps, false);
        }

        /// <summary>
        /// Success logs Info "Ok" with status "Done". Failure sets IsError and Info "Failed", and a
        /// non-empty message makes the status "Export Storage Usage Report failed due to the
        /// reason: " followed by that message.
        /// </summary>
        private void WriteActionLog(bool bOk, string strFile, string msg)
        {
            string statusMsg = "Failed";
            LogListEntry logListEntry = new LogListEntry
            {
                Info = "Ok",
                ActionName = "Export Storage Usage Report",
                Direction = "SP"
            };
            if (bOk)
            {
                statusMsg = "Done";
            }
            else
            {
                logListEntry.Info = "Failed";
                logListEntry.IsError = true;
                if (!string.IsNullOrEmpty(msg))
                {
                    statusMsg = string.Format("{0} failed due to the reason: {1}", logListEntry.ActionName, msg);
                }
            }
            logListEntry.StatusMessage = statusMsg;
            logListEntry.TargetFolder = strFile;
            CommonLogger.Log(logListEntry);
        }
    }
}
