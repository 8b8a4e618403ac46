/*
 * Builds a one-sheet xlsx report from a list of SharePointNode items and saves it where the user
 * picks in a file dialog. GenerateExcelFile chooses a row builder. The content list wraps each
 * node in ReportSpFile and fills its library and site from the two path helpers, while the
 * checked-out list wraps each node in ReportCheckedOutSpFile. ListtoDataTableConverter turns
 * either list into a DataTable, which ClosedXML writes out. A saved report or a caught exception
 * is logged through WriteActionLog, and failures also show a message box.
 */
using ClosedXML.Excel;
using Migrator.Common;
using static Migrator.LicenseUtil.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;


namespace Migrator.Connectors
{
    public class ExcelWriter
    {
        /// <summary>
        /// A null or empty list returns before any dialog, and an empty name becomes Content_List.
        /// Cancelling the dialog ends the call with nothing written or logged.
        /// </summary>
        public void GenerateExcelFile(List<SharePointNode> spNodes, string reportName, bool bContentList)
        {
            if (spNodes == null || spNodes.Count == 0)
            {
                return;
            }

            if (String.IsNullOrEmpty(reportName))
            {
                reportName = "Content_List";
            }

            // Stays empty until the dialog returns OK, so an exception while building the table is
            // logged and shown with an empty path and the untouched n/a marker.
            var filePath = "";
            var tstlog = "n/a";//test log
            try
            {
                DataTable dt = null;

                if (bContentList)
                {
                    dt = GetDatatableForContentList(spNodes);
                }
                else
                {
                    dt = GetDatatableForCheckedOutList(spNodes);
                }


                SaveFileDialog sfd = new SaveFileDialog();
                sfd.FileName = reportName + ".xlsx";
                sfd.Filter = "Excel files *.xlsx|*.xlsx|*.xlsm|*.xlsm|All files (*.*)|*.*";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    filePath = sfd.FileName;
                    // Any extension other than .xlsx or .xlsm, including none, is swapped:
                    // C:\out\report.csv becomes C:\out\report.xlsx. Only the comparison is
                    // lowered, so report.XLSX keeps its case.
                    var extension = Path.GetExtension(filePath).ToLower();
                    if (extension != ".xlsx" && extension != ".xlsm")
                    {
                        filePath = Path.GetDirectoryName(filePath) + "\\" + Path.GetFileNameWithoutExtension(filePath) + ".xlsx";
                    }

                    // A failed delete is ignored; if SaveAs then fails too, the catch blocks below
                    // report it.
                    if (System.IO.File.Exists(filePath))
                    {
                        try
                        {
                            System.IO.File.Delete(filePath);
                        }
                        catch (Exception) { }
                    }

                    tstlog += "checked file path for saving report";

                    var workbook = new XLWorkbook();
                    workbook.Worksheets.Add(dt, "Content Report");

                    workbook.SaveAs(filePath);
                    tstlog += ", saved the report.";
                    WriteActionLog(true, filePath, "");

                    // The open prompt defaults to No, so pressing Enter leaves the report closed;
                    // Yes passes the path to Process.Start.
                    if (File.Exists(filePath))
                    {
                        var reportNameToPrint = "Content Report";
                        if (!bContentList)
                        {
                            reportNameToPrint = "Report for Checked Out files";
                        }
                        if (MessageBox.Show(String.Format("The requested {0} was successfully generated.\n\nDo you want to open the Report in EXCEL now?", reportNameToPrint), reportNameToPrint, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            System.Diagnostics.Process.Start(filePath);
                        }
                    }
                }
            }
            catch (PathTooLongException exp)
            {
                var msg = exp.Message + " " + tstlog;
                WriteActionLog(false, filePath, msg);
                MessageBox.Show(String.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", filePath, exp.Message), "Export Excel Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exp)
            {
                var msg = exp.Message + " " + tstlog;
                WriteActionLog(false, filePath, msg);
                MessageBox.Show(String.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", filePath, exp.Message), "Export Excel Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gives one row per node, in list order, with the library and site derived from the node's
        /// FullPath and ParentSite.
        /// </summary>
        private DataTable GetDatatableForContentList(List<SharePointNode> spNodes)
        {
            var arrReportFile = new List<ReportSpFile>();

            foreach (var node in spNodes)
            {
                var docLibrary = GetDocumentLibrary(node);
                var reportFile = new ReportSpFile(node);
                if (docLibrary != null)
                {
                    reportFile.DocLibrary = docLibrary;
                }
                else
                {
                    reportFile.DocLibrary = "-";
                }

                reportFile.Site = GetParentSiteName(node);

                arrReportFile.Add(reportFile);
            }

            var objList = new ListtoDataTableConverter();
            var dataTable = objList.ToDataTable(arrReportFile);
            return dataTable;
        }

        private DataTable GetDatatableForCheckedOutList(List<SharePointNode> spNodes)
        {

            var arrReportFile = new List<ReportCheckedOutSpFile>();

            foreach (var node in spNodes)
            {
                var reportCOFile = new ReportCheckedOutSpFile(node);
                arrReportFile.Add(reportCOFile);
            }
            var objList = new ListtoDataTableConverter();
            var dataTable = objList.ToDataTable(arrReportFile);
            return dataTable;
        }

        /// <summary>
        /// On success the entry has Info Ok and status Done. On failure Info is Failed and IsError
        /// is set; the status is 'Generate EXCEL Report failed due to the reason: ' plus msg, or
        /// just Failed when msg is empty. TargetFolder carries the report path.
        /// </summary>
        private void WriteActionLog(bool bOk, string strFile, string msg)
        {

            string statusText = "Failed";

            var exportFileEntry = new LogListEntry
            {
                Info = "Ok",
                ActionName = "Generate EXCEL Report",
                Direction = "SP"
            };

            if (bOk)
            {
                statusText = "Done";
            }
            else
            {
                exportFileEntry.Info = "Failed";
                exportFileEntry.IsError = true;
                if (!String.IsNullOrEmpty(msg))
                {
                    statusText = String.Format("{0} failed due to the reason: {1}", exportFileEntry.ActionName, msg);
                }
            }

            exportFileEntry.StatusMessage = statusText;
            exportFileEntry.TargetFolder = strFile;
            CommonLogger.Log(exportFileEntry);

        }

        /// <summary>
        /// Returns the FullPath segment right after the site's segments. When the site comes back
        /// as /sites/hr it splits into 3 parts, so FullPath /sites/hr/Docs/a.txt yields part 3,
        /// Docs, in FullPath's own case. A site of / splits into two parts with the second empty,
        /// so part 1 is used. A null FullPath, an empty site, or a FullPath that is too short or
        /// does not start with / gives an empty string; an exception gives /.
        /// </summary>
        private string GetDocumentLibrary(SharePointNode spNode)
        {
            try
            {
                var sFPath = spNode.FullPath;
                if (sFPath == null)
                {
                    return "";
                }

                var sParentSite = GetParentSiteName(spNode);
                if (String.IsNullOrEmpty(sParentSite))
                {
                    return "";
                }

                var arrSParentSite = sParentSite.Split('/');
                var arrFP = sFPath.Split('/');
                var docLib = "";

                var docLibIndex = arrSParentSite.Length;
                if (arrSParentSite.Length == 2 && String.IsNullOrEmpty(arrSParentSite[1]))
                {
                    docLibIndex = 1;
                }

                if (String.IsNullOrEmpty(arrFP[0]) && arrFP.Length > docLibIndex)
                {
                    docLib = arrFP[docLibIndex];
                }

                return docLib;
            }
            catch (Exception) { }
            return "/";
        }

        /// <summary>
        /// Takes the first FullPath segment, or the second if the path starts with /. Both strings
        /// are lowered, and ParentSite is returned from the first place where /segment occurs.
        /// ParentSite srv/Sites/hr with FullPath /sites/HR/Docs gives /sites/hr. A null node gives
        /// an empty string. No match, a match at position 0, or any exception, such as from a null
        /// FullPath or ParentSite, gives /.
        /// </summary>
        private string GetParentSiteName(SharePointNode spNode)
        {
            if (spNode == null)
            {
                return string.Empty;
            }
            try
            {
                var sFPath = spNode.FullPath;
                var sParentSite = spNode.ParentSite;
                if (sFPath != null)
                {
                    sFPath = sFPath.ToLower();
                }

                if (sParentSite != null)
                {
                    sParentSite = sParentSite.ToLower();
                }

                var arrFP = sFPath.Split('/');

                var sTargetSite = arrFP[0];
                if (String.IsNullOrEmpty(sTargetSite) && arrFP.Length > 1)
                {
                    sTargetSite = arrFP[1];
                }

                var sPos = sParentSite.IndexOf("/" + sTargetSite);
                if (sPos > 0)
                {
                    return sParentSite.Substring(sPos);
                }
            }
            catch (Exception)
            {
            }
            return "/";
        }
    }

    /// <summary>
    /// Builds a DataTable named after T with one column per public instance property, in
    /// GetProperties order. Columns are added by name only, so each has the default string type.
    /// </summary>
    public class ListtoDataTableConverter
    {
        public DataTable ToDataTable<T>(List<T> items)
        {
            var tb = new DataTable(typeof(T).Name);
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var prop in props)
            {
                tb.Columns.Add(prop.Name);
            }

            // Under a trial license, rows from the 100th on (count 99 and up) show a notice
            // instead of the value of any property named urlpath, in any case.
            long count = 0;
            foreach (var item in items)
            {
                var values = new object[props.Length];
                for (var i = 0; i < props.Length; i++)
                {
                    if (License.IsTrial() && (count >= 99) && !string.IsNullOrEmpty(props[i].Name) &&
                        (props[i].Name.ToLower() == "urlpath"))
                    {
                        values[i] = @"(Trial version of the tool hides this value)";
                    }
                    else
                    {
                        values[i] = props[i].GetValue(item, null);
                    }
                }

                tb.Rows.Add(values);
                count++;
            }

            return tb;
        }
    }
}
