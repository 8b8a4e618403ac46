/*
 * Both methods run a document transfer on a thread-pool worker while a modal ProgressWindow blocks
 * the UI thread. Each packs the destination node and the items into an object array and passes it
 * to the ConnectorManager worker through the window's MyData. The file-system-to-SharePoint path
 * first narrows the items when the target is a Site, and may ask for metadata before queuing the
 * copy. After the window closes, both paths refresh, reload and reselect only the destination tree
 * node.
 */
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Extensions;
using Migrator.DataBase;
using Migrator.Dialogs;
using Migrator.Settings;
using Migrator.Views;
using Microsoft.SharePoint.Client;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZetaLongPaths;

namespace Migrator.Commands
{
	public class CmdTransferDocuments
	{
		/// <summary>
		/// Returns false only when items or dirNode is null; otherwise it returns true, even if the
		/// transfer was cancelled or items is empty.
		/// </summary>
		public static bool UploadFromSPtoFS(ref object[] items, ref DirectoryNode dirNode)
		{
			bool isSuccess = true;

			if (items == null || dirNode == null)
			{
				return false;
			}
			else
			{
				// hand over listitems and folders to background process 
				if (dirNode != null && items.Length > 0)
				{
					// Position matters: index 0 holds the destination and index 1 the items,
					// handed to the worker through pw.MyData.
					object[] param = new object[2];
					param[0] = dirNode; // destination node
					param[1] = items;
					ProgressWindow pw = new ProgressWindow();
					pw.Text = "Transfer content from SP to FS";
					pw.MyData = param;
					// The event starts unsignaled and is registered before the worker is queued,
					// so it is in place before the copy begins.
					System.Threading.ManualResetEvent resetEvent = new System.Threading.ManualResetEvent(false);
					ConnectorManager.SetManualResetEvent(ref resetEvent);
					System.Threading.ThreadPool.QueueUserWorkItem(ConnectorManager.StartCopyingAsyncFromSPtoFS, pw);
					// ShowDialog blocks the UI thread until the window closes, while the copy runs
					// on the pool thread.
					var result = pw.ShowDialog();
					if (result == DialogResult.Cancel)
					{
						try
						{
							// Setting the max count to zero and dropping the progress callback ask
							// the worker to stop. WaitOne then blocks, with no timeout, until the
							// registered event is set, and errors here are swallowed.
							ConnectorManager.SetMaxCount(0); // forces end of background thread
							ConnectorManager.SetProgressCallback(null);
							Cursor.Current = Cursors.WaitCursor;
							resetEvent.WaitOne();
						}
						catch (Exception)
						{
						}
						finally
						{
							// The finally block restores the cursor even if the wait throws.
							Cursor.Current = Cursors.Default;
						}
					}
				}

				// only refresh selected dirNode
				if (dirNode != null)
				{
					FileSystemTreeView treeView = dirNode.TreeView;
					if (treeView != null)
					{
						treeView.RefreshNode(dirNode);
						treeView.LoadDetails(dirNode);
						treeView.SelectedNode = dirNode;
					}
				}
			}

			return isSuccess;
		}

		/// <summary>
		/// Returns false for null arguments, for a Site target with no folders selected, or for the
		/// tenant admin root. The items array is passed by ref and may be replaced.
		/// </summary>
		public static bool UploadFromFStoSP(ref object[] items, ref SPFolderNode spFolder)
		{
			bool isSuccess = true;

			if (items == null || spFolder == null)
			{
				return false;
			}
			else
			{
				// if destination is SP Site (not Document Library) then allow to upload folders
				List<object> folders = new List<object>();
				// A Site accepts only directories. For example, 3 selected items holding 2
				// directories show a warning, and items becomes just those 2 directories.
				if ((spFolder.DirInfo != null) && (spFolder.DirInfo.IsSPSite))
				{
					for (int i = 0; i < items.Length; i++)
					{
						object item = items[i];
						if (item is ZlpDirectoryInfo)
						{
							folders.Add(item);
						}
					}

					if (folders.Count <= 0)
					{
						string message = "The selected destination node '" + spFolder.DirInfo.Name + "' is a SharePoint Site.";
						message += "\n\nPlease navigate to a Document Library (or its subfolder), if you want to upload files from the File System to SharePoint.";
						message += "\n\nAlternatively it is possible to migrate folder structures (inclusive files) directly to a SharePoint Site.";
						message += " In this case, the tool will create Document Libraries with subfolders and upload all files from source folder structures.";
						MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						isSuccess = false;
						return isSuccess;
					}
					else if (folders.Count < items.Length)
					{
						string message = "The selected destination node '" + spFolder.DirInfo.Name + "' is a SharePoint Site.";
						message += "\n\nFiles cannot be directly uploaded to a Site. The destination for files should be a Document Library or its subfolders.";
						message += "\n\nOnly folders (inclusive files) can be directly migrated to this SharePoint Site.";
						message += " The tool will create Document Libraries with subfolders and upload all files from selected source folders.";
						MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}

					// convert list<object> to objectarray
					items = folders.ToArray();

					// This check runs after items has been reassigned, so the caller's array is
					// already reduced when it returns false.
					if (spFolder.DirInfo.IsRootOfTenantAdminSite())
					{
						string message = "The selected destination node '" + spFolder.DirInfo.Name + "' is the Tenant Admin Site.";
						message += "\n\nPlease navigate to a subordinate Site, if you want to upload files from the File System to SharePoint.";
						MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						isSuccess = false;
						return isSuccess;
					}
				}

				// check if metadata will be changed
				Dictionary<string, object> metadata = new Dictionary<string, object>();

				// The metadata dictionary stays empty when the setting is off, when no fields are
				// found, or when the dialog is cancelled; the upload goes ahead in each case.
				if (SettingsReader.GetEnableMetadataOnUpload())
				{
					List<Field> fields = SharePointConnector.GetFieldsFromDWS(spFolder.DirInfo, false);
					if ((fields != null) && (fields.Count > 0))
					{
						var updateDlg = new DlgBulkUpdateAttributes();
						updateDlg.SetMessage("Do you want to set metadata on documents which will be uploaded into the target Document Library?");
						updateDlg.SetAlternativeCaption("Enter Metadata before uploading files");
						updateDlg.SetFields(fields);
						updateDlg.SetClient(SharePointConnector.GetCtxForNode(spFolder.DirInfo));
						updateDlg.SetUploadMode(true);
						if (!ProjectManager.CurrentProject.IsSPOnline)
						{
							// Only applied when the current project is not SharePoint Online.
							updateDlg.SetFixCreateNewVersions();
						}
						updateDlg.EnableVersioning(false);
						var result = updateDlg.ShowDialog();
						if (result != DialogResult.Cancel)
						{
							metadata = updateDlg.GetAttributeValues();
						}
					}
				}

				// Index 2 adds the metadata to the same positional layout used for the download
				// path.
				object[] param = new object[3];
				param[0] = spFolder; // destination node
				param[1] = items;		// item to upload
				param[2] = metadata;	// metadata to be written after upload
				ProgressWindow pw = new ProgressWindow();
				pw.Text = "Transfer content from FS to SP";
				pw.MyData = param;
				// No reset event is registered here, and the dialog result is not checked.
				System.Threading.ThreadPool.QueueUserWorkItem(ConnectorManager.StartCopyingAsyncFromFStoSP, pw);
				pw.ShowDialog();

				// only refresh selected node
				if (spFolder != null)
				{
					SharePointTreeView treeView = spFolder.TreeView;
					if (treeView != null)
					{
						treeView.RefreshNode(spFolder);
						treeView.LoadDetails(spFolder);
						treeView.SelectedNode = spFolder;
					}
				}
			}

			return isSuccess;
		}
	}
}
