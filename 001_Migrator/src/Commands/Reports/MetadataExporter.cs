/*
 * Builds Excel files from a list of records, each enumerated as key/value pairs. Export turns the
 * records into one DataTable through ToDataTable, splits its rows into groups, asks the user for a
 * target path, and writes one workbook per group. When there is more than one group, each file is
 * numbered through GetIterFileName. Each saved file and each caught failure is recorded through
 * WriteActionLog, and the last saved file can be opened on request.
 */
using ClosedXML.Excel;
using Microsoft.Online.SharePoint.TenantAdministration;
using Microsoft.SharePoint.Client;
using Migrator.Common;
using Migrator.Common.Extensions;
using Migrator.Connectors.Data;
using Migrator.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;
using File = System.IO.File;

namespace Migrator.Commands.Reports
{
    public class MetadataExporter
    {
        /// <summary>
        /// Returns false only for a null or empty list; a cancelled dialog or a caught exception
        /// still returns true, the latter after logging and showing the error.
        /// </summary>
        public bool Export(List<object> spNodes, string reportName)
        {
            if (spNodes == null || spNodes.Count == 0)
            {
                return false;
            }

            if ((string.IsNullOrEmpty(reportName)))
            {
                reportName = "Export_Metadata";
            }

            string strFileName = "";
            try
            {


                DataTable dtMetadata = GetDatatableForContentList(spNodes);
                // Empties the caller's list once the table is built, so spNodes holds nothing
                // after a successful conversion.
                spNodes.Clear();

                // Each group of rows from ToChunks, sized with the per-sheet limit read from
                // settings, is copied into its own DataTable and later saved as a separate
                // workbook.
                IEnumerable<DataTable> dt_list = dtMetadata.AsEnumerable().ToChunks(SettingsReader.GetContentReportLimitPerSheet()).Select(rows => rows.CopyToDataTable<DataRow>());

                var sfd = new SaveFileDialog();

                sfd.FileName = reportName + ".xlsx";

                sfd.Filter = "Excel files *.xlsx|*.xlsx|*.xlsm|*.xlsm|" +
                             "All files (*.*)|*.*";

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    strFileName = sfd.FileName;
                    // Any other extension is replaced, so "C:\out\report.csv" becomes
                    // "C:\out\report.xlsx"; the check ignores case, so ".XLSX" is kept.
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
                    int iCurrentNumber = 0;
                    string lastfileName = strFileName;
                    foreach (var dt in dt_list)
                    {
                        iCurrentNumber++;

                        var wb = new XLWorkbook();
                        wb.Worksheets.Add(dt, "Export Metadata");
                        wb.Worksheet("Export Metadata").ShowGridLines = true;


                        var strFilename_ = strFileName;
                        // With one group the chosen name is used as is; with several, group 2 of
                        // "C:\out\Export_Metadata.xlsx" is saved as
                        // "C:\out\Export_Metadata_2.xlsx".
                        if (dt_list.Count() > 1)
                        {
                            strFilename_ = GetIterFileName(strFileName, iCurrentNumber);
                        }
                        wb.SaveAs(strFilename_);

                        WriteActionLog(true, strFilename_, "");
                        lastfileName = strFilename_;
                    }

                    if (File.Exists(lastfileName))
                    {
                        string strMessage = "Metadata Export";
                        // Button2 makes No the default answer, and only the last saved file is
                        // offered.
                        if (MessageBox.Show(string.Format("The requested {0} was successfully generated.\n\nDo you want to open the Metadata Export in EXCEL now?", strMessage), strMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            Process.Start(lastfileName);
                        }
                    }
                }
            }
            catch (System.IO.PathTooLongException exPath)
            {
                string msg = exPath.Message;
                // strFileName is still empty if the failure happens before the dialog returns a
                // path, so the log and message then show no file name.
                WriteActionLog(false, strFileName, msg);
                MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFileName, exPath.Message), ("Export Metadata"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
                WriteActionLog(false, strFileName, msg);
                MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFileName, ex.Message), ("Export Metadata"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }

        private string GetIterFileName(string orgFileName, int iCurrentNumber)
        {
            var excludeExtension = Path.GetFileNameWithoutExtension(orgFileName);
            var path = Path.GetDirectoryName(orgFileName);
            var fileExtend = Path.GetExtension(orgFileName);
            return string.Format("{0}\\{1}_{2}{3}", path, excludeExtension, iCurrentNumber, fileExtend);
        }

        private DataTable GetDatatableForContentList(List<object> spNodes)
        {
            return ToDataTable(spNodes);
        }


        /// <summary>
        /// Column names come from the first item's keys only and are added by name, so every column
        /// has DataTable's default string type. Each item becomes one row by assigning each pair's
        /// Value to the column named by its Key. A key the first item lacks throws, a key missing
        /// from a later item leaves DBNull, and a repeated key in the first item throws on
        /// Columns.Add.
        /// </summary>
        private DataTable ToDataTable(dynamic items)
        {
            DataTable dtDataTable = new DataTable();
            if (items.Count == 0)
                return dtDataTable;

            //Get all the properties
            ((IEnumerable)items[0]).Cast<dynamic>().Select(p => p.Key).ToList().ForEach(delegate (dynamic col)
            {
                dtDataTable.Columns.Add(col);
            });


            //Add Row
            ((IEnumerable)items).Cast<dynamic>().ToList().ForEach(delegate (dynamic data)
            {
                DataRow dr = dtDataTable.NewRow();

                //Fill Row
                ((IEnumerable)data).Cast<dynamic>().ToList().ForEach(delegate (dynamic Col)
                {
                    dr[Col.Key] = Col.Value;
                });
                dtDataTable.Rows.Add(dr);
            });

            return dtDataTable;
        }

        /// <summary>
        /// Success logs Info "Ok" with status "Done". Failure sets IsError and Info "Failed", and a
        /// non-empty message makes the status e.g. "Export Metadata failed due to the reason:
        /// Access denied". The file path goes into TargetFolder.
        /// </summary>
        private void WriteActionLog(bool bOk, string strFile, string msg)
        {

            string statusMsg = "Failed";


            LogListEntry logListEntry = new LogListEntry();
            logListEntry.Info = "Ok";
            logListEntry.ActionName = "Export Metadata";
            logListEntry.Direction = "SP";
            
            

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
