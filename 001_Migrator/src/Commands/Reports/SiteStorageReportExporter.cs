/*
 * Writes a storage-usage-per-site Excel workbook. Generate sorts the sites by current usage,
 * converts them to a DataTable and asks the user for a target path. It then writes one worksheet
 * with ClosedXML and formats two numeric columns through the base class. The outcome is recorded
 * through WriteActionLog before the user is offered to open the file, and failures show a message
 * box and return false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Data;
using Migrator.Dialogs;
using log4net;

namespace Migrator.Commands.Reports
{
	public class SiteStorageReportExporter : AbstractReport
	{
		/// <summary>
		/// Used as the worksheet name.
		/// </summary>
		private readonly string wbName = "Storage Usage per Library";

		public bool Generate(List<StorageUsageSite> spNodes)
		{
			bool result;
			if (spNodes == null || spNodes.Count == 0)
			{
				result = false;
			}
			else
			{
				string text = "Storage-Usage-Report-per-Site";
				// The default file name ends with the current date in day-month-year form.
				string text2 = DateTime.Now.ToString("dd-MM-yyyy");
				string text3 = text + "-" + text2;
				string text4 = "";
				try
				{
					DataTable dataTableForStoageUsagePerSite = this.ToDataTable(spNodes);
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					saveFileDialog.FileName = text3 + ".xlsx";
					saveFileDialog.Filter = "Excel files *.xlsx|*.xlsx|*.xlsm|*.xlsm|All files (*.*)|*.*";
					// Cancelling the dialog skips the export but still returns true.
					bool flag = saveFileDialog.ShowDialog() != DialogResult.OK;
					if (!flag)
					{
						text4 = saveFileDialog.FileName;
						// Any extension other than .xlsx or .xlsm is replaced, so report.csv
						// becomes report.xlsx in the same folder.
						bool flag2 = Path.GetExtension(text4).ToLower() != ".xlsx" && Path.GetExtension(text4).ToLower() != ".xlsm";
						if (flag2)
						{
							text4 = Path.GetDirectoryName(text4) + "\\" + Path.GetFileNameWithoutExtension(text4) + ".xlsx";
						}
						// An existing file is deleted first so that SaveAs writes a fresh
						// workbook.
						bool flag3 = File.Exists(text4);
						if (flag3)
						{
							try
							{
								File.Delete(text4);
							}
							catch (Exception)
							{
							}
						}
						ClosedXML.Excel.XLWorkbook xLWorkbook = new ClosedXML.Excel.XLWorkbook();
						ClosedXML.Excel.IXLWorksheet iXLWorksheet = xLWorkbook.Worksheets.Add(dataTableForStoageUsagePerSite, this.wbName);
						iXLWorksheet.ShowGridLines = true;
						// Column 4 only becomes numeric; column 5 also gets the #,##0.00 display
						// format.
						this.ConvertToNumber(iXLWorksheet.Column(4), FormatType.Number);
						this.ConvertToNumber(iXLWorksheet.Column(5), FormatType.CommaDigit);
						xLWorkbook.SaveAs(text4);
						this.WriteActionLog(true, text4, "");
						// The open prompt appears only if the file exists after saving;
						// Process.Start opens it with the shell's associated program.
						bool flag4 = File.Exists(text4);
						if (flag4)
						{
							string text5 = "Storage Usage Report";
							bool flag5 = MessageBox.Show(string.Format("The {0} was successfully generated.\n\nDo you want to open the Storage Usage Report in Excel now?", text5), text5, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
							if (flag5)
							{
								Process.Start(text4);
							}
						}
					}
				}
				catch (PathTooLongException ex2)
				{
					// A path-too-long failure is logged and shown the same way as any other
					// exception.
					string message = ex2.Message;
					this.WriteActionLog(false, text4, message);
					MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", text4, ex2.Message), "Storage Usage Report", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				catch (Exception ex3)
				{
					string message2 = ex3.Message;
					this.WriteActionLog(false, text4, message2);
					MessageBox.Show(string.Format("Cannot generate the file: \n\n{0} \n\ndue to the exception: \n{1}", text4, ex3.Message), "Storage Usage Report", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				result = true;
			}
			return result;
		}

		private DataTable ToDataTable(List<StorageUsageSite> spNodes)
		{
			// Largest current usage comes first, so the biggest sites head the sheet.
			List<StorageUsageSite> list = (from n in spNodes
			                               orderby n.StorageUsageCurrentBytes descending
			                               select n).ToList<StorageUsageSite>();
			ListtoDataTableConverter listtoDataTableConverter = new ListtoDataTableConverter();
			List<string> list2 = new List<string>
			{
				"url",
				"owner"
			};
			return listtoDataTableConverter.ToDataTable<StorageUsageSite>(list, 3, list2, false);
		}

		private void WriteActionLog(bool bOk, string strFile, string msg)
		{
			// Success writes the status Done. A failure writes Failed, or a sentence naming the
			// action and the reason when a message is given, and marks the entry as an error. The
			// file path goes into TargetFolder.
			string text = "Failed";
			LogListEntry logListEntry = new LogListEntry
			{
				Info = "Ok",
				ActionName = "Export Storage Usage Report per Site",
				Direction = "SP"
			};
			bool flag = bOk;
			if (flag)
			{
				text = "Done";
			}
			else
			{
				logListEntry.Info = "Failed";
				logListEntry.IsError = true;
				bool flag2 = !string.IsNullOrEmpty(msg);
				if (flag2)
				{
					text = string.Format("{0} failed due to the reason: {1}", logListEntry.ActionName, msg);
				}
			}
			logListEntry.StatusMessage = text;
			logListEntry.TargetFolder = strFile;
			CommonLogger.Log(logListEntry);
		}
	}
}
