/*
 * Exports a content list of the selected SharePoint site, library or folder to Excel. Execute
 * clears InternalClipboard, runs ConnectorManager.PrepareExportContentListSP on a thread-pool
 * thread behind a modal progress window, and counts the collected entries. It then asks for
 * confirmation, warning about a split into several files, and calls ExportContentList with true as
 * the second argument.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;
using Migrator.Settings;

namespace Migrator.Commands.Reports
{
	public class CmdExportContentList
	{
		/// <summary>
		/// True for a SharePointNode that is a site, library or folder, or for an SPFolderNode
		/// whose DirInfo is one of those; null, a missing DirInfo or any other type gives false.
		/// </summary>
		public static bool IsEnabled(object pointedElement)
		{
			bool result;
			if (pointedElement == null)
			{
				result = false;
			}
			else
			{
				bool flag = false;
				bool flag2 = pointedElement is SharePointNode;
				if (flag2)
				{
					SharePointNode node = pointedElement as SharePointNode;
					bool flag3 = node.IsSPSite || node.IsLibrary || node.IsFolder;
					if (flag3)
					{
						flag = true;
					}
					else
					{
						flag = false;
					}
				}
				else
				{
					bool flag4 = pointedElement is SPFolderNode;
					if (flag4)
					{
						SPFolderNode spfolderNode = pointedElement as SPFolderNode;
						bool flag5 = spfolderNode != null && spfolderNode.DirInfo != null;
						if (flag5)
						{
							bool flag6 = spfolderNode.DirInfo.IsLibrary || spfolderNode.DirInfo.IsSPSite || spfolderNode.DirInfo.IsFolder;
							if (flag6)
							{
								flag = true;
								return flag;
							}
						}
						flag = false;
					}
				}
				result = flag;
			}
			return result;
		}

		public static bool Execute(ref object[] items)
		{
			bool result;
			if (items == null || items.Length == 0)
			{
				result = false;
			}
			else
			{
				try
				{
					object[] args = new object[]
					{
						items
					};
					InternalClipboard.ResetList();
					ProgressWindow progressWindow = new ProgressWindow();
					progressWindow.Text = "Export Content List to EXCEL";
					progressWindow.MyData = args;
					ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectorManager.PrepareExportContentListSP), progressWindow);
					progressWindow.ShowDialog();
					bool flag = InternalClipboard.GetList().Count <= 0;
					if (flag)
					{
						MessageBox.Show("No files detected in the selected location(s).", "Export Content List to EXCEL", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
					}

					var fileCount = InternalClipboard.GetList().Count;
					var additionalMessage = "";

					var message = string.Format("Do you want to generate an EXCEL report for {0} files?", InternalClipboard.GetList().Count);

					// When the count exceeds the per-sheet limit from settings, the prompt warns
					// that the output will be split into several files.
					if (fileCount > SettingsReader.GetContentReportLimitPerSheet())
					{
						// The file count is a ceiling division: 25,000 files with a limit of
						// 10,000 gives 2.5, which truncates to 2, and the remainder bumps it to 3.
						var fileWithLimitPerSheetCount = (float)fileCount / (float)SettingsReader.GetContentReportLimitPerSheet();
						int fileWithLimitPerSheetCountInt = (int)fileWithLimitPerSheetCount;

						if (fileWithLimitPerSheetCount > fileWithLimitPerSheetCountInt)
						{
							fileWithLimitPerSheetCountInt = fileWithLimitPerSheetCountInt + 1;
						}

						additionalMessage = String.Format("\n\nNotice: The report contains more than {0} rows. It will be split into {1} Excel files.", SettingsReader.GetContentReportLimitPerSheet(), fileWithLimitPerSheetCountInt);
                        message = message + additionalMessage;
                    }

                    // The default button is No, so pressing Enter skips the export.
                    DialogResult answer = MessageBox.Show(message, "Confirm Export Content List to EXCEL",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

					if (answer == DialogResult.Yes)
					{
						string txt = "";
						SharePointNode node = items[0] as SharePointNode;
						if (node != null)
						{
							// Only sites are labelled Site; libraries and folders both get
							// Doc_Library, and a first item that is not a SharePointNode leaves
							// the name empty.
							string type = "Doc_Library";
							if (node.IsSPSite)
							{
								type = "Site";
							}
							txt = string.Format("Content_List_{0}_{1}", type, node.Name);
						}
						ExportContentList.StartExportContentList(txt, true);
					}
				}
				catch (Exception)
				{
					// Any exception during collection, prompting or export is swallowed and
					// reported as false.
					result = false;
					return result;
				}
				result = true;
			}
			return result;
		}
	}
}
