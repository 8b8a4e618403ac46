/*
 * Turns a list of sharing-link entities into an Excel file. Entries are sorted, converted to a
 * DataTable, and written with ClosedXML as a single worksheet named by wbName to a path the user
 * picks. Every success or failure is recorded through CommonLogger with the file path and link
 * count, and after a successful save the user may open the file. Errors are caught, logged and
 * shown in a message box, so Generate reports failure through its return value rather than by
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ClosedXML.Excel;

using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Data;

namespace Migrator.Commands.Reports
    {
    public sealed class SharingLinksReportExporter : AbstractReport
        {
        private readonly string wbName;

        public SharingLinksReportExporter()
            {
            wbName = "External Sharing Links";
            }
            
        /// <summary>
        /// Returns false without showing any dialog for null or empty input. It also returns true
        /// when the user cancels the save dialog, since nothing fails in that case.
        /// </summary>
        public bool Generate(List<ExternalSharingReportEntity> spNodes)
            {
            if (spNodes == null || spNodes.Count == 0)
                {
                return false;
                }

            string filenamePrefix = "External-Sharing-Links-Report";
            DateTime d = DateTime.Now;
            // The default name is the prefix plus the current date in day-month-year order with
            // dashes, followed by ".xlsx".
            string dateStr = d.ToString("dd-MM-yyyy");
            string filename = filenamePrefix + "-" + dateStr;
            string strFileName = "";

            try
                {
                DataTable dt = ToDataTable(spNodes);
               
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = filename + ".xlsx";
                saveFileDialog.Filter = "Excel files *.xlsx|*.xlsx|*.xlsm|*.xlsm|All files (*.*)|*.*";

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                    strFileName = saveFileDialog.FileName;
                    // The extension is lower-cased, so ".XLSX" is accepted. Any other extension is
                    // replaced; for example, "report.csv" becomes "report.xlsx" in the same
                    // folder.
                    string f = Path.GetExtension(strFileName).ToLower();
                    if (f != ".xlsx" && f != ".xlsm")
                        strFileName = Path.GetDirectoryName(strFileName) + @"\" + Path.GetFileNameWithoutExtension(strFileName) + ".xlsx";

                    if (File.Exists(strFileName))
                        {
                        try
                            {
                            // A failed delete is ignored here. If the file is still locked, SaveAs
                            // then throws and the general catch below handles it.
                            File.Delete(strFileName);
                            }
                        catch (Exception)
                            {
                            }
                        }

                    XLWorkbook workbook = new XLWorkbook();
                    var ws = workbook.Worksheets.Add(dt, wbName);
                    ws.ShowGridLines = true;
                    
                    workbook.SaveAs(strFileName);
                    WriteActionLog(true, strFileName, spNodes.Count);

                    // The open prompt is offered only when the file is actually on disk after
                    // saving.
                    if (File.Exists(strFileName))
                        {
                        string actionName = "External Sharing Links Report";
                        if (MessageBox.Show(
                            String.Format("The {0} was successfully generated.\n\nDo you want to open the report in Excel now?", actionName),
                            actionName,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                            System.Diagnostics.Process.Start(strFileName);
                            }
                        }
                    }
                }
            catch (PathTooLongException ex)
                {
                // If the exception occurs before the dialog returns, for example in ToDataTable,
                // strFileName is still empty. The log and the message then show no path.
                string errorMsg = ex.Message;
                WriteActionLog(false, strFileName, 0, errorMsg);
                MessageBox.Show(String.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFileName, ex.Message), "External Sharing Links Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
                }
            catch (Exception ex)
                {
                string errorMsg = ex.Message;
                WriteActionLog(false, strFileName, 0, errorMsg);

                MessageBox.Show(String.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFileName, ex.Message), "External Sharing Links Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
                }

            return true;
            }

       
        private DataTable ToDataTable(List<ExternalSharingReportEntity> spNodes)
            {  
            // Only sorts by SiteUrl in descending order; despite the variable name, no duplicates
            // are removed.
            List<ExternalSharingReportEntity> distinctList = spNodes.OrderByDescending(n => n.SiteUrl).ToList();
            var ToDataTableConverter = new ListtoDataTableConverter();
            
            // The column count, the list of names and the flag are passed through to the converter
            // as given.
            DataTable dtable = ToDataTableConverter.ToDataTable(distinctList, 5, new List<string> { "linktype" }, true);
            return dtable;
            }


        /// <summary>
        /// Info holds the link count on success, for example "12 links found", and "Failed" on
        /// error. Status is "Done" on success. With errorMsg "Access denied" it becomes "External
        /// Sharing Links Report failed due to the reason: Access denied"; with an empty message it
        /// stays "Failed".
        /// </summary>
        private void WriteActionLog(bool bOk, string strFile, int iLinks, string errorMsg = "")
            {
            string err = "Failed";
            LogListEntry a = new LogListEntry();                
            a.Info = string.Format("{0} links found", iLinks);

            a.ActionName = "External Sharing Links Report";
            a.Direction = "SP";

            if (bOk)
                {
                err = "Done";                
                }
            else
                {
                a.Info = "Failed";
                a.IsError = true;
                if (!string.IsNullOrEmpty(errorMsg))
                    {
                    err = String.Format("{0} failed due to the reason: {1}", a.ActionName, errorMsg);
                    }
                }

            a.StatusMessage = err;
            a.TargetFolder = strFile;

            CommonLogger.Log(a);
            }
        }
    }
