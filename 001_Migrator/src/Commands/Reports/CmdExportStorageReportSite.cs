using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Data;
using Migrator.Dialogs;
using Migrator.Views;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Migrator.Commands.Reports
{
	/// <summary>
	/// Builds a storage usage report for top-level SharePoint Online sites in two background
	/// passes.
	/// </summary>
	public class CmdExportStorageReportSite
	{
		/// <summary>
		/// Any element that is neither a SharePointNode nor an SPFolderNode counts as enabled.
		/// </summary>
		public static bool IsEnabled(object pointedElement)
		{
			if (pointedElement == null)
				return false;

			if (!SharePointConnector.IsSPOnline)
				return false;

			if (pointedElement is SharePointNode spNode)
			{
				if (!spNode.IsSPSite || spNode.IsRecycleBinContainer || IsSubSite(spNode))
				{
					return false;
				}
			}
			else if (pointedElement is SPFolderNode folderNode)
			{
				if (folderNode?.DirInfo?.IsSPSite != null && folderNode.DirInfo.IsSPSite && !folderNode.DirInfo.IsRecycleBinContainer && !IsSubSite(folderNode.DirInfo))
					return true;
				return false;
			}

			return true;
		}

		public bool Execute(ref object[] items)
		{
			bool result = true;

			if (items == null || items.Length == 0)
				return false;

			try
			{
				// The prepare pass collects the found sites here, so stale entries would inflate
				// the count below.
				InternalClipboard.ResetList();

				// prepare treeview, search for Sites
				ProgressWindow pw = new ProgressWindow();
				pw.Text = "Prepare Storage Usage Report (per Site)";
				pw.MyData = items;
				System.Threading.ThreadPool.QueueUserWorkItem(ConnectorManager.PrepareExportStorageReportSite, pw);
				pw.ShowDialog();

				var resources = InternalClipboard.GetList();
				if (resources.Count <= 0)
				{
					MessageBox.Show("No Sites detected in the selected location(s).", "Export Storage Usage Report", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return result;
				}

				// No is the default button.
				if (MessageBox.Show(
					$"Do you want to generate the Storage Usage Report for {resources.Count} Sites?",
					"Confirm Export of the Storage Usage Report", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				{
					return false;
				}

				// hand over items to background process 
				object[] param = new object[1];
				// The export pass gets the original selection, not the sites collected above.
				param[0] = items;
				pw = new ProgressWindow();
				pw.Text = "Export Storage Usage Report (per Site)";
				pw.MyData = param;
				System.Threading.ThreadPool.QueueUserWorkItem(ConnectorManager.StartExportStorageUsageReportSite, pw);
				var dlgResult = pw.ShowDialog();
				if (dlgResult == DialogResult.Cancel)
				{
					if (pw != null)
					{
						pw.End();
					}
					ConnectorManager.SetMaxCount(0); // forces end of background thread
					ConnectorManager.SetProgressCallback(null);
				}

				// The report is still written after a cancel, from whatever entries the export
				// pass has placed in the clipboard.
				SiteStorageReportExporter exporter = new SiteStorageReportExporter();

				List<StorageUsageSite> data = new List<StorageUsageSite>();
				string serverUrl = SharePointConnector.GetServerURL("");
				foreach (var res in InternalClipboard.GetList())
				{
					if (res is StorageUsageSite item)
					{
						SetAbsoluteSiteUrl(item, serverUrl);
						data.Add(item);
					}
				}

				exporter.Generate(data);
			}
			catch (Exception)
			{
				// Any failure only returns false; the user gets no message.
				result = false;
			}

			return result;
		}

		/// <summary>
		/// "/" becomes the server URL itself, and "/sites/hr" becomes the server URL followed by
		/// "/sites/hr". A one-character URL other than "/", and a full URL (the root site's), are left
		/// as they are.
		/// </summary>
		private static void SetAbsoluteSiteUrl(StorageUsageSite item, string spServerUrl)
		{
			if (item == null || string.IsNullOrEmpty(item.Url) || item.Url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
				return;

			if (item.Url.Equals("/"))
			{
				item.Url = spServerUrl;
				return;
			}

			// safety
			if (item.Url.Length > 1)
			{
				item.Url = spServerUrl + item.Url;
			}
		}

		private static bool IsSubSite(SharePointNode spNode)
		{
			if (spNode == null || !spNode.IsSPSite)
				return false;

			// A parent of "/" alone does not make a subsite. The root carries its own URL as parent
			// site, so it is judged by RootSiteIsSubsite below.
			if (!spNode.IsRoot && !string.IsNullOrEmpty(spNode.ParentSite) && spNode.ParentSite.Length > 1)
				return true;

			if (spNode.IsRoot && SharePointConnector.RootSiteIsSubsite)
				return true;

			return false;
		}
	}
}
