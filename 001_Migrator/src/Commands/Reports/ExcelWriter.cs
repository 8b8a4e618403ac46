/*
 * Builds Excel reports from a list of SharePoint nodes. Each node becomes a report row object;
 * content-list rows also get a document library and a parent site worked out from the node's path.
 * ListtoDataTableConverter turns those row objects into a DataTable by reflection, and the table
 * is split into chunks whose size comes from settings. The user picks a target file in a save
 * dialog, each chunk is saved as its own workbook, and each save is logged. Errors are logged and
 * shown in a message box instead of being rethrown.
 */
using ClosedXML.Excel;
using Migrator.Common;
using Migrator.Common.Extensions;
using Migrator.Connectors;
using Migrator.LicenseUtil;
using Migrator.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Migrator.Commands.Reports
{
    /// <summary>
    /// Holds no fields of its own, so every call works only on its arguments and the settings it
    /// reads.
    /// </summary>
    public class ExcelWriter : AbstractReport
    {
        /// <summary>
        /// This is used for alle reports: Content lists + report for files lists 
        /// with library, author info, check-out user name.
        /// </summary>
        /// <param name="spNodes"></param>
        /// <param name="bContentList"></param>
        public void GenerateExcelFile(List<SharePointNode> spNodes, string reportName, bool bContentList)
        {
            // Null or empty input returns before any dialog is shown or anything is logged.
            if (spNodes == null || spNodes.Count == 0)
                return;
            // The default name is used for both report kinds, so a checked-out report without a
            // name is also offered as "Content_List.xlsx".
            if (string.IsNullOrEmpty(reportName))
                reportName = "Content_List";

            string strFile = "";

            // strDescr records how far the method got and is appended to the exception message
            // that goes to the log.
            string strDescr = "n/a";
            try
            {
                DataTable dt = null;
                // The flag picks the row type: ReportSpFile rows with library and site filled in,
                // or ReportCheckedOutSpFile rows built from the node alone.
                if (bContentList)
                    dt = GetDatatableForContentList(spNodes);
                else dt = GetDatatableForCheckedOutList(spNodes);

                // remove all contents, it is no more necessary
                spNodes.Clear();

                // limit a DataTable by rows
                IEnumerable<DataRow> allRows = dt.AsEnumerable();
                int iMaxCountForSheet = SettingsReader.GetContentReportLimitPerSheet();
                // The Select is deferred, so the chunk tables are copied only when the loop below
                // enumerates them.
                var tablesInChunksOf = allRows.ToChunks(iMaxCountForSheet)
                            .Select(rows => rows.CopyToDataTable());

                // The dialog is modal; if the user cancels, nothing is written, logged or shown.
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = reportName + ".xlsx";
                dlg.Filter = "Excel files *.xlsx|*.xlsx|*.xlsm|*.xlsm|All files (*.*)|*.*";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // open file and process each table
                    strFile = dlg.FileName;
                    // Any extension other than .xlsx or .xlsm is replaced, e.g.
                    // "C:\out\Report.txt" becomes "C:\out\Report.xlsx". The check lowercases
                    // first, so ".XLSX" is kept as typed.
                    if (Path.GetExtension(strFile).ToLower() != ".xlsx" &&
                        Path.GetExtension(strFile).ToLower() != ".xlsm")
                    {
                        // xlsx is always preferred file name extension
                        strFile = Path.GetDirectoryName(strFile) +
                                    @"\" + Path.GetFileNameWithoutExtension(strFile) + ".xlsx";
                    }

                    // An existing file is removed first; if the delete fails, the error is
                    // swallowed and SaveAs then tries to write over it.
                    if (File.Exists(strFile))
                    {
                        try
                        {
                            File.Delete(strFile);
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    strDescr += "checked file path for saving report";
                    int iSCount = 0;
                    // After the loop this holds the last file saved, which is the one the user is
                    // offered to open.
                    string strResultFileName = strFile;
                    foreach (DataTable chinkTable in tablesInChunksOf)
                    {
                        iSCount++;
                        var wb = new XLWorkbook();
                        // Every workbook gets one sheet named "Content Report", whichever report
                        // kind is written.
                        wb.Worksheets.Add(chinkTable, "Content Report");
                        string strSaveFileName = strFile;
                        // With several chunks, each file gets a number, e.g. Report.xlsx becomes
                        // Report_1.xlsx, Report_2.xlsx and so on; a single chunk keeps the chosen
                        // name.
                        if (tablesInChunksOf.Count() > 1)
                        {
                            // for each chunk we need an own file
                            // because of limited EXCEL rows per workbook
                            strSaveFileName = GetIterFileName(strFile, iSCount);
                        }
                        wb.SaveAs(strSaveFileName);
                        WriteActionLog(true, strSaveFileName);
                        strResultFileName = strSaveFileName;
                    }
                    strDescr += ", saved the report.";
                    // The prompt appears only if the last file exists; its default button is No.
                    if (File.Exists(strResultFileName))
                    {
                        string strReportName = "Content Report";
                        if (!bContentList)
                            strReportName = "Report for Checked Out files";
                        if (MessageBox.Show(string.Format("The requested {0} was successfully " +
                             "generated." + "\n\n" +
                             "Do you want to open the Report in EXCEL now?", strReportName),
                            strReportName,
                             MessageBoxButtons.YesNo,
                             MessageBoxIcon.Question,
             MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // Passing a file path to Process.Start opens it with the application
                            // associated with its extension.
                            Process.Start(strResultFileName);
                        }
                    }
                }
            }
            catch (PathTooLongException ex)
            {
                // strFile is still empty here if the failure came before the user chose a file, so
                // the log entry then has no target.
                string strMessage = ex.Message + " " + strDescr;
                WriteActionLog(false, strFile, strMessage);

                MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFile, ex.Message),
                                "Export Excel Report",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message + " " + strDescr;
                WriteActionLog(false, strFile, strMessage);

                MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFile, ex.Message),
                                "Export Excel Report",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Inserts "_n" before the extension, e.g. ("C:\out\Report.xlsx", 2) gives
        /// "C:\out\Report_2.xlsx". Directory and name are joined with a backslash.
        /// </summary>
        private string GetIterFileName(string orgFileName, int iCurrentNumber)
        {
            string strNewName = Path.GetFileNameWithoutExtension(orgFileName);
            string path = Path.GetDirectoryName(orgFileName);
            string strExtension = Path.GetExtension(orgFileName);
            string strNewFileName = string.Format(@"{0}\{1}_{2}{3}",
                path, strNewName, iCurrentNumber, strExtension);
            return strNewFileName;
        }

        /// <summary>
        /// Library comes from GetDocumentLibrary, with "-" written when it is null. Site comes from
        /// GetParentSiteName.
        /// </summary>
        private DataTable GetDatatableForContentList(List<SharePointNode> spNodes)
        {
            List<ReportSpFile> reportFiles = new List<ReportSpFile>();
            foreach (SharePointNode spNode in spNodes)
            {
                string strLib = GetDocumentLibrary(spNode);
                ReportSpFile rFile = new ReportSpFile(spNode);
                if (strLib != null)
                {
                    rFile.DocLibrary = strLib;
                }
                else
                {
                    rFile.DocLibrary = "-";
                }
                rFile.Site = GetParentSiteName(spNode);

                reportFiles.Add(rFile);
            }

            ListtoDataTableConverter converter = new ListtoDataTableConverter();

            return converter.ToDataTable(reportFiles);
        }

        /// <summary>
        /// Every column value comes from the ReportCheckedOutSpFile constructor; no library or site
        /// lookup is done.
        /// </summary>
        private DataTable GetDatatableForCheckedOutList(List<SharePointNode> spNodes)
        {
            List<ReportCheckedOutSpFile> reportFiles = new List<ReportCheckedOutSpFile>();
            foreach (SharePointNode spNode in spNodes)
            {
                ReportCheckedOutSpFile rFile = new ReportCheckedOutSpFile(spNode);
                reportFiles.Add(rFile);
            }

            ListtoDataTableConverter converter = new ListtoDataTableConverter();
            return converter.ToDataTable(reportFiles);
        }

        /// <summary>
        /// Success gives Info "Ok" and status "Done". Failure sets IsError and Info "Failed", with
        /// status "Failed", or "Generate EXCEL Report failed due to the reason: &lt;msg&gt;" when
        /// msg is given.
        /// </summary>
        private void WriteActionLog(bool bOk, string strFile, string msg = "")
        {
            string strMessage = "Failed";
            LogListEntry entry = new Common.LogListEntry();
            entry.Info = "Ok";
            entry.ActionName = "Generate EXCEL Report";
            entry.Direction = "SP";

            if (bOk)
            {
                strMessage = "Done";
            }
            else
            {
                entry.Info = "Failed";
                entry.IsError = true;
                if (!string.IsNullOrEmpty(msg))
                {
                    strMessage = string.Format("{0} failed due to the reason: {1}",
                                               entry.ActionName, msg);
                }
            }
            entry.StatusMessage = strMessage;
            entry.TargetFolder = strFile;
            CommonLogger.Log(entry);
        }

        /// <summary>
        /// The library is the path segment right after the site's segments. Example: FullPath
        /// "/sites/team/Docs/a.docx" and site "/sites/team" split into ["", "sites", "team",
        /// "Docs", "a.docx"] and ["", "sites", "team"], so index 3 gives "Docs". A FullPath not
        /// starting with "/" gives "". An exception gives "/".
        /// </summary>
        private string GetDocumentLibrary(SharePointNode spNode)
        {
            try
            {
                string strNodePath = spNode.FullPath;
                if (strNodePath == null)
                    return "";

                string strParentSite = GetParentSiteName(spNode);
                if (string.IsNullOrEmpty(strParentSite))
                {
                    return "";
                }

                string[] spParentArr = strParentSite.Split('/');
                string[] spNodeArr = strNodePath.Split('/');

                string strLib = "";
                int iSPCount = spParentArr.Length;

                // A root site "/" splits into ["", ""]; treating it as one segment makes the first
                // path segment the library, e.g. "/Docs/a.docx" gives "Docs".
                if (iSPCount == 2 && string.IsNullOrEmpty(spParentArr[1]))
                {
                    iSPCount = 1;
                }

                if (string.IsNullOrEmpty(spNodeArr[0]))
                {
                    if (spNodeArr.Length > iSPCount)
                    {
                        strLib = spNodeArr[iSPCount];
                    }
                }

                return strLib;
            }
            catch (Exception)
            {
            }
            return "/";
        }

        private string GetParentSiteName(SharePointNode spNode)
        {
            if (spNode == null)
                return string.Empty;

            try
            {
                string strNodePath = spNode.FullPath;
                string strParentSite = spNode.ParentSite;

                if (strNodePath != null)
                    strNodePath = strNodePath.ToLower();
                if (strParentSite != null)
                    strParentSite = strParentSite.ToLower();

                string[] spNodeArr = strNodePath.Split('/');

                string strNodeSite = spNodeArr[0];
                if (string.IsNullOrEmpty(strNodeSite))
                {
                    if (spNodeArr.Length > 1)
                    {
                        strNodeSite = spNodeArr[1];
                    }
                }

                // IndexOf returns the first match. A match at index 0 or no match falls through to
                // "/".
                int EndIndex = strParentSite.IndexOf("/" + strNodeSite);

                // http case
                // parent site can also be
                // https://[tenant].sharepoint.com/example-file-with-permissions.docx
                // in this case, we don't want use parents which stay behind domain level
                if (EndIndex > 0)
                {
                    return strParentSite.Substring(EndIndex);
                }
            }
            catch (Exception)
            {
            }
            return "/";
        }
    }

    /// <summary>
    /// Builds a DataTable with one column per public instance property of T and one row per item.
    /// In trial mode it can mask selected columns after a number of rows.
    /// </summary>
    class ListtoDataTableConverter
    {
        public DataTable ToDataTable<T>(List<T> items,
            int trialLimit = 49,
            List<string> limitProps = null,
            bool usePropAsOnlyVisible = false)
        {
            // An empty list from the caller is also replaced by the default names.
            if (limitProps == null || limitProps.Count == 0)
            {
                // default prop names have to be witten euxactly in this way here
                limitProps = new List<string> { "urlpath", "url", "title" };
            }

            // The table is named after T, and columns follow the order GetProperties returns.
            DataTable dataTable = new DataTable(typeof(T).Name);

            //Get all the properties
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                // The header is the DisplayName attribute if present, otherwise the property name.
                dataTable.Columns.Add(GetColumnHeader(prop));
            }

            long iData = 0;
            foreach (T item in items)
            {
                object[] values = new object[Props.Length];
                for (int i = 0; i < Props.Length; i++)
                {
                    // bShowTrial marks a column for masking; by default only the properties named
                    // in limitProps are masked.
                    bool bShowTrial = !string.IsNullOrEmpty(Props[i].Name)
                                       && ListContainsNoCase(limitProps, Props[i].Name.ToLower());

                    // With usePropAsOnlyVisible the set is inverted: every property not in
                    // limitProps is masked instead.
                    if (usePropAsOnlyVisible)
                    {
                        // we need to change the behaviour here
                        bShowTrial = !string.IsNullOrEmpty(Props[i].Name)
                                   && !ListContainsNoCase(limitProps, Props[i].Name.ToLower());
                    }

                    // Masking applies only in trial mode and from row index trialLimit on. With
                    // the default 49, rows 0 to 48 keep real values, and from the 50th row the
                    // marked columns read "Trial version".
                    if (LicenseUtil.Configuration.IsTrial() && iData >= trialLimit && bShowTrial)
                    {
                        values[i] = "Trial version";
                        continue;
                    }

                    values[i] = Props[i].GetValue(item, null);
                }
                //put a breakpoint here and check datavalues
                dataTable.Rows.Add(values);
                // iData counts the rows already added and drives the trial threshold above.
                iData++;
            }

            //put a breakpoint here and check datatable
            return dataTable;
        }

        /// <summary>
        /// Any exception during the attribute lookup falls back to the plain property name.
        /// </summary>
        private string GetColumnHeader(PropertyInfo prop)
        {
            try
            {
                var lc_customAttr = prop.GetCustomAttribute<DisplayNameAttribute>();
                if (lc_customAttr != null)
                {
                    return lc_customAttr.DisplayName;
                }
                return prop.Name;
            }
            catch (Exception)
            {
                return prop.Name;
            }
        }

        /// <summary>
        /// The comparison ignores case, so lowercasing the name before the call does not change the
        /// result.
        /// </summary>
        private bool ListContainsNoCase(List<string> list, string propName)
        {
            if (list == null || list.Count == 0)
                return false;

            foreach (var lEntry in list)
            {
                if (string.Compare(lEntry, propName, ignoreCase: true) == 0)
                    return true;
            }

            return false;
        }
    }
}
