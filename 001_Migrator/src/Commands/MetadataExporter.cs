/*
 * Exports a list of row objects to an Excel workbook at a path the user picks in a save dialog.
 * Export builds a DataTable through ToDataTable, which reads each item as key/value pairs: the
 * first item's keys become the columns and each item fills one row. The table goes into one
 * ClosedXML worksheet, the outcome is logged through CommonLogger, and the user may then open the
 * file. Export returns false only for a null or empty list, and true otherwise, even after a
 * cancelled dialog or a caught failure.
 */
using Migrator.Common;
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using ClosedXML.Excel;
using System.Collections;
using System.Collections.Generic;

namespace Migrator.Commands
{
	public class MetadataExporter
	{
		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Export(List<object> spNodes, string reportName)
		{
			if (spNodes == null || spNodes.Count == 0)
			{
				return false;
			}

			if (string.IsNullOrEmpty(reportName))
			{
				reportName = "Export_Metadata";
			}

			string strFile = "";
			try
			{
				DataTable dtDataTable = GetDatatableForContentList(spNodes);

				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.FileName = reportName + ".xlsx";
				saveFileDialog.Filter = "Excel files *.xlsx|*.xlsx|*.xlsm|*.xlsm|All files (*.*)|*.*";

				if(saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					strFile = saveFileDialog.FileName;
					// Any other extension is swapped for .xlsx in the same folder, so "report.csv"
					// or "report" becomes "report.xlsx".
					if (Path.GetExtension(strFile).ToLower() != ".xlsx" && Path.GetExtension(strFile).ToLower() != ".xlsm")
					{
						strFile = Path.GetDirectoryName(strFile) + @"\" + Path.GetFileNameWithoutExtension(strFile) + ".xlsx";
					}

					// A failed delete is ignored here, and SaveAs below still runs.
					if (File.Exists(strFile))
					{
						try
						{
							File.Delete(strFile);
						}
						catch (Exception) { }
					}

					XLWorkbook wb = new XLWorkbook();
					wb.Worksheets.Add(dtDataTable, "Export Metadata");
					wb.Worksheet("Export Metadata").ShowGridLines = true;
					wb.SaveAs(strFile);

					WriteActionLog(true, strFile, "");
					if (File.Exists(strFile))
					{
						string title = "Metadata Export";
						if (MessageBox.Show($"The requested {title} was successfully generated.\n\nDo you want to open the Metadata Export in EXCEL now?", title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							Process.Start(strFile);
						}
					}
				}
			}
			catch (PathTooLongException pe)
			{
				// strFile is still empty if the failure came before a path was chosen, for example
				// while building the table, so the log entry then has no target.
				string exMsg = pe.Message;
				WriteActionLog(false, strFile, exMsg);
				MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFile, pe.Message), "Export Metadata", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				string exMsg = ex.Message;
				WriteActionLog(false, strFile, exMsg);
				MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", strFile, ex.Message), "Export Metadata", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DataTable GetDatatableForContentList(List<object> spNodes)
		{
			DataTable dt = ToDataTable(spNodes);
			return dt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DataTable ToDataTable(dynamic items)
		{
			DataTable dtDataTable = new DataTable();

			// Export already rejects empty lists, so this guard matters only to other callers.
			if (items.Count == 0)
			{
				return dtDataTable;
			}
			((IEnumerable)items[0]).Cast<dynamic>().Select(p => p.Key).ToList().ForEach(col => dtDataTable.Columns.Add(col));
			((IEnumerable)items).Cast<dynamic>().ToList().ForEach(data =>
			{
				// Each pair is written by key, so a key missing from the first item throws and
				// aborts the export, while an omitted key leaves DBNull in that row.
				var dr = dtDataTable.NewRow();
				((IEnumerable)data).Cast<dynamic>().ToList().ForEach(Col => dr[Col.Key] = Col.Value);
				dtDataTable.Rows.Add(dr);
			});

			return dtDataTable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteActionLog(bool bOk, string strFile, string msg)
		{
			// On failure with an empty message the status stays "Failed"; otherwise it reads
			// "Export Metadata failed due to the reason: <message>".
			string statusMessage = "Failed";
			LogListEntry logListEntry = new LogListEntry();
			logListEntry.Info = "Ok";
			logListEntry.ActionName = "Export Metadata";
			logListEntry.Direction = "SP";

			if (bOk)
			{
				statusMessage = "Done";
			}
			else
			{
				logListEntry.Info = "Failed";
				logListEntry.IsError = true;
				if (!string.IsNullOrEmpty(msg))
				{
					statusMessage = string.Format("{0} failed due to the reason: {1}", logListEntry.ActionName, msg);
				}
			}

			logListEntry.StatusMessage = statusMessage;
			// The saved file path, not a folder, is stored as TargetFolder.
			logListEntry.TargetFolder = strFile;
			CommonLogger.Log(logListEntry);
		}

		#endregion Methods
	}
}
