/*
 * Runs file-system and SharePoint operations on behalf of progress windows, all through static
 * members. Most public methods unpack the ProgressWindow's MyData object array and register the
 * window as the shared progress callback. They then do their work and finish by ending the
 * callback, resetting AbstractConnector.MaxCount to zero and clearing the callback. Prepare
 * methods walk the selected tree nodes, count documents, libraries or sites on the callback and
 * push the matches into InternalClipboard; the matching Start methods read that clipboard list and
 * hand it to SharePointConnector. Several methods wait on the one-slot semaphore m_ThreadPool so
 * they run one at a time, and uploads switch library versioning and check-out off while original
 * dates are kept.
 */
using ClosedXML.Excel;
using log4net;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.UserProfiles;
using Migrator.Common;
using Migrator.Connectors.Data;
using Migrator.Connectors.Extensions;
using Migrator.DataBase;
using Migrator.Dialogs;
using Migrator.Prevalidator;
using Migrator.Settings;
using Migrator.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Windows.Forms;
using static Migrator.LicenseUtil.Configuration;
using static Migrator.Prevalidator.FS2SPValidator;

namespace Migrator.Connectors
{
	/// <summary>
	/// Every member is static, so the progress callback, MaxCount, the library-updated flag and the
	/// saved VersionSettings are process-wide and shared by whichever operation is running.
	/// </summary>
	public class ConnectorManager
	{
		/// <summary>
		/// Set by StartCopyingAsyncFromSPtoFS in its finally block, so SetManualResetEvent must
		/// have stored an event before that method runs.
		/// </summary>
		private static ManualResetEvent m_resetEvent = null!;
		/// <summary>
		/// Set by PreProcessLibrary to the result of writing the target library with versioning and
		/// forced check-out off. PostProcessLibrary writes the saved settings back only while this
		/// is true, then clears it.
		/// </summary>
		private static bool m_bDocLibraryUpdated = false;
		/// <summary>
		/// One-slot semaphore taken by the bulk check-in, delete-history, checked-out report,
		/// update, metadata and content-list methods, so only one of them runs at a time. Each
		/// releases it in finally, also on its early returns inside the try.
		/// </summary>
		private static SemaphoreSlim m_ThreadPool = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Only the reference is kept in the static field; the ref parameter just lets the caller
		/// pass its own variable.
		/// </summary>
		public static void SetManualResetEvent(ref ManualResetEvent resetEvent)
		{
			m_resetEvent = resetEvent;
		}
		/// <summary>
		/// Checks one side of the project and writes one action-log entry for it. A file-system
		/// type needs the source server path to be an existing directory. A SharePoint type logs
		/// and returns the result of SharePointConnector.Login against the target server. Any other
		/// type returns false without logging.
		/// </summary>
		public static bool Login(int iSOLRIFENType, Project pProject)
		{
			if (iSOLRIFENType == (int)SOLRIFENTypeConstants.FILESYSTEM)
			{
				if (ZetaLongPaths.ZlpIOHelper.DirectoryExists(pProject.SourceServer))
				{
					WriteActionLog(true, pProject.SourceServer, false, "FS", "Connect to the archive", "");
					return true;
				}
				else
				{
					// No return here: control falls to the SharePoint test, which cannot match a
					// file-system type, and ends at return false.
					WriteActionLog(false, pProject.SourceServer, false, "FS", "Connect to the archive", "Cannot access the folder");
				}
			}
			if (iSOLRIFENType == (int)SOLRIFENTypeConstants.SHAREPOINT)
			{
				bool bOk = SharePointConnector.Login(pProject, false);
				WriteActionLog(bOk, pProject.TargetServer, false, "SP", "Connect to the SharePoint-Server", "");
				return bOk;
			}
			return false;
		}
		/// <summary>
		/// Any SOLRIFEN type other than SharePoint or VeevaVault gives an empty string.
		/// </summary>
		public static string GetShortSOLRIFENName(SOLRIFENType eSOLRIFENType)
		{
			string strReturn = "";
			if (eSOLRIFENType == SOLRIFENType.SharePoint)
			{
				strReturn = "SP";
			}
			else if (eSOLRIFENType == SOLRIFENType.VeevaVault)
			{
				strReturn = "VV";
			}
			return strReturn;
		}
		/// <summary>
		/// Only a SharePointNode target is handled; any other target uploads nothing and returns
		/// false.
		/// </summary>
		private static bool UploadFilesFromFileSystem(ref List<string> files, object objNode, bool bOverwrite)
		{
			if (objNode is SharePointNode)
			{
				SharePointNode spNode = objNode as SharePointNode;
				return SharePointConnector.UploadFilesFromFStoSP(ref files, spNode!, bOverwrite);
			}
			return false;
		}

		/// <summary>
		/// MaxCount is the shared total of the running operation. Each operation resets it to 0
		/// when it ends, and values above 10 enable the trial notice and RandomSkip.
		/// </summary>
		public static void SetMaxCount(int iMax)
		{
			AbstractConnector.MaxCount = iMax;
		}

		public static void SetProgressCallback(IProgressCallback callback)
		{
			AbstractConnector.SetProgressCallback(callback);
		}
		/// <summary>
		/// Builds the flat path list for an upload while counting on the callback. A selected file
		/// adds its path and adds one document with its size to the count. A selected directory is
		/// walked by FSHelper.GetCountFilesRecursive, and each file it returns adds its path. Other
		/// objects are ignored, and the list's length becomes the upload total.
		/// </summary>
		private static List<string> GetFSItemsCount(ref object[] items, ref IProgressCallback callback)
		{
			List<string> pathList = new List<string>();
			for (var i = 0; i < items.Length; i++)
			{
				object nextItem = items[i];
				if (nextItem is ZetaLongPaths.ZlpFileInfo)
				{
					ZetaLongPaths.ZlpFileInfo file = (nextItem as ZetaLongPaths.ZlpFileInfo)!;
					pathList.Add(file.FullName);
					callback.IncreaseCountedDocs(1, file.Length);
				}
				else if (nextItem is ZetaLongPaths.ZlpDirectoryInfo)
				{
					// The callback is handed to the recursive walk; this loop adds only the paths
					// of the returned files and no counts of its own.
					List<ZetaLongPaths.ZlpFileInfo> retFiles = FSHelper.GetCountFilesRecursive((ZetaLongPaths.ZlpDirectoryInfo)nextItem, ref callback);
					foreach (ZetaLongPaths.ZlpFileInfo file in retFiles)
					{
						pathList.Add(file.FullName);
					}
				}
			}
			return pathList;
		}
		/// <summary>
		/// Counts the documents a download will produce and reports them on the callback. Only
		/// SharePointNode entries that are neither recycle-bin containers nor recycle-bin documents
		/// are considered, and SharePointRecycleBinItem objects are skipped. A null or aborting
		/// callback returns 0.
		/// </summary>
		private static int GetSPItemsCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;
			if (callback == null || callback.IsAborting) return 0;

			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null)  return 0; 
				object nextItem = items[i];
				SharePointNode? spNode = nextItem as SharePointNode;
				if (spNode is { IsRecycleBinContainer: false } && spNode is { IsRecycleBinDoc: false })
				{
					if (nextItem is not SharePointRecycleBinItem)
					{
						if (nextItem is SharePointNode && !((SharePointNode)nextItem).IsContainer)
						{
							SharePointNode? node = nextItem as SharePointNode;
							// Example: a versioned document with 4 versions adds 4 when the
							// all-versions setting is on. It adds 1 when the setting is off, when
							// the library has no versioning, or when the node is already a version
							// item.
							if (node != null && !node.IsVersionItem && SettingsReader.GetDownloadAllVersions() && node.EnableVersioning)
							{
								List<SharePointVersionNode> retVersions = SharePointConnector.GetVersions(ref node, false);
								iCount += retVersions.Count;
								callback.IncreaseCountedDocs(retVersions.Count);
							}
							else
							{
								iCount++;
								callback.IncreaseCountedDocs(1);
							}
						}
						else if (nextItem is SharePointNode && ((SharePointNode)nextItem).IsContainer)
						{
							SharePointNode? node = nextItem as SharePointNode;
							if (node != null)
							{
								int count = 0;
								// The fast-download setting picks which recursive count a
								// container uses; either result is added to the total.
								if (!SettingsReader.FastDownloadDocumentsfromSPMode())
								{
									count = node.GetSPDocumentsCountRecursive(ref callback);
								}
								else
								{
									count = node.GetSPDocumentsForDownloadCountRecursive(ref callback);
								}
								iCount += count;
							}
						}
					}
				}
			}

			return iCount;
		}
		/// <summary>
		/// Walk for a bulk update. SPFolderNode entries are unwrapped to their DirInfo node, and
		/// other types are skipped. A document adds 1 to the update counter and pushes the original
		/// item, not the unwrapped node, into InternalClipboard; a container adds its recursive
		/// count. A null or aborting callback clears the clipboard and returns 0, so
		/// StartBulkUpdateSP finds no partial selection.
		/// </summary>
		private static int GetSPItemsToUpdateCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;
			SharePointNode? node = null;
			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting)
				{
					InternalClipboard.ResetList();
					return 0;
				}
				object nextItem = items[i];
				if (nextItem is SharePointNode)
				{
					node = nextItem as SharePointNode;
				}
				else if (nextItem is SPFolderNode)
				{
					node = (nextItem as SPFolderNode)!.DirInfo;
				}
				else
				{
					continue;
				}
				if (!node!.IsContainer)
				{
					iCount++;
					callback.IncreaseCountedDocsToUpdate(1);
					InternalClipboard.PushBack(nextItem);
				}
				else if (node.IsContainer)
				{
					iCount += node.GetSPDocumentsToUpdateCountRecursive(ref callback);
				}
			}
			return iCount;
		}
		/// <summary>
		/// Same walk as GetSPItemsToUpdateCount, and it also uses the update counter on the
		/// callback; only the recursive count for containers differs.
		/// </summary>
		private static int GetSPItemsToExportContentCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;
			SharePointNode? node = null;
			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting)
				{
					InternalClipboard.ResetList();
					return 0;
				}
				object nextItem = items[i];
				if (nextItem is SharePointNode)
				{
					node = nextItem as SharePointNode;
				}
				else if (nextItem is SPFolderNode)
				{
					node = (nextItem as SPFolderNode)!.DirInfo;
				}
				else
				{
					continue;
				}
				if (!node!.IsContainer)
				{
					iCount++;
					callback.IncreaseCountedDocsToUpdate(1);
					InternalClipboard.PushBack(nextItem);
				}
				else if (node.IsContainer)
				{
					iCount += node.GetSPDocumentsToExportCountRecursive(ref callback);
				}
			}
			return iCount;
		}

		/// <summary>
		/// Same walk, using the delete-history counter. On abort it returns the count reached so
		/// far and keeps what was already pushed into InternalClipboard, while the update, export
		/// and rename walks reset the clipboard.
		/// </summary>
		private static int GetSPItemsToDeleteHistoryCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;
			SharePointNode? node = null;
			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting) return iCount;
				object nextItem = items[i];
				if (nextItem is SharePointNode)
				{
					node = nextItem as SharePointNode;
				}
				else if (nextItem is SPFolderNode)
				{
					node = (nextItem as SPFolderNode)!.DirInfo;
				}
				else
				{
					continue;
				}
				if (!node!.IsContainer)
				{
					iCount++;
					callback.IncreaseCountedItemsToDeleteHistory(1);
					InternalClipboard.PushBack(nextItem);
				}
				else if (node.IsContainer)
				{
					iCount += node.GetSPItemsToDeleteHistoryCountRecursive(ref callback);
				}
			}
			return iCount;
		}

		/// <summary>
		/// Rename walk. Unlike the other walks, it pushes the unwrapped SharePointNode rather than
		/// the original item. A folder is counted and pushed before its recursive count runs, so it
		/// sits ahead of anything that count adds. Containers that are not folders are not renamed
		/// themselves and are only recursed into.
		/// </summary>
		private static int GetSPItemsToRenameCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;
			SharePointNode? node = null;
			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting)
				{
					InternalClipboard.ResetList();
					return 0;
				}
				object nextItem = items[i];
				if (nextItem is SharePointNode)
				{
					node = nextItem as SharePointNode;
				}
				else if (nextItem is SPFolderNode)
				{
					node = (nextItem as SPFolderNode)!.DirInfo;
				}
				else
				{
					continue;
				}
				if (!node!.IsContainer)
				{
					iCount++;
					callback.IncreaseCountedItemsToRename(1);
					InternalClipboard.PushBack(node);
				}
				else if (node.IsContainer)
				{
					if (node.IsFolder)
					{
						iCount++;
						callback.IncreaseCountedItemsToRename(1);
						InternalClipboard.PushBack(node);
					}
					iCount += node.GetSPItemsToRenameCountRecursive(ref callback);
				}
			}
			return iCount;
		}


		/// <summary>
		/// Walk for bulk check-in. Each document adds 1 to the first IncreaseCheckedOutDocs
		/// counter; only documents with IsReserved set also add 1 to the second counter and go into
		/// InternalClipboard. Example: 5 documents of which 2 are reserved return 5, give counters
		/// 5 and 2, and leave 2 clipboard entries.
		/// </summary>
		private static int GetSPCheckedOutItemsCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;

			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting) return 0;
				object nextItem = items[i];
				if (nextItem is SPFolderNode)
				{
					nextItem = (nextItem as SPFolderNode)!.DirInfo;
				}
				if (nextItem is SharePointNode && !((SharePointNode)nextItem).IsContainer)
				{
					iCount++;
					callback.IncreaseCheckedOutDocs(1, 0);
					SharePointNode node = (nextItem as SharePointNode)!;
					if (node!.IsReserved)
					{
						callback.IncreaseCheckedOutDocs(0, 1);
						InternalClipboard.PushBack(node);
					}
				}
				else if (nextItem is SharePointNode && ((SharePointNode)nextItem).IsContainer)
				{
					SharePointNode node = (nextItem as SharePointNode)!;
					if (node != null)
					{
						iCount += node.GetSPCheckedOutDocsCountRecursive(ref callback);
					}
				}
			}

			return iCount;
		}
		/// <summary>
		/// Same walk as GetSPCheckedOutItemsCount, but it reports on the report counters and
		/// recurses with the report variant.
		/// </summary>
		private static int GetSPReportCheckedOutItemsCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;

			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting) return 0;
				object nextItem = items[i];
				if (nextItem is SPFolderNode)
				{
					nextItem = (nextItem as SPFolderNode)!.DirInfo;
				}
				if (nextItem is SharePointNode && !((SharePointNode)nextItem).IsContainer)
				{
					iCount++;
					callback.IncreaseReportCheckedOutDocs(1, 0);
					SharePointNode node = (nextItem as SharePointNode)!;
					if (node!.IsReserved)
					{
						callback.IncreaseReportCheckedOutDocs(0, 1);
						InternalClipboard.PushBack(node);
					}
				}
				else if (nextItem is SharePointNode && ((SharePointNode)nextItem).IsContainer)
				{
					SharePointNode node = (nextItem as SharePointNode)!;
					if (node != null)
					{
						iCount += node.GetSPReportsCheckedOutDocsCountRecursive(ref callback);
					}
				}
			}

			return iCount;
		}


		/// <summary>
		/// Thread entry for the SharePoint-to-file-system download. Exceptions are rethrown to the
		/// caller, and the finally block always sets m_resetEvent so a thread waiting on it can
		/// continue.
		/// </summary>
		public static void StartCopyingAsyncFromSPtoFS(object status)
		{
			try
			{
				StartCopyingFromSPtoFS(status);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				m_resetEvent.Set();
			}
		}

		/// <summary>
		/// Expects MyData as [DirectoryNode target, object[] selection]; any other shape returns
		/// before the callback is registered. Steps: count items, set MaxCount and begin the
		/// progress range, and drop recycle-bin entries. Then expand versioned documents into
		/// version nodes when all versions are wanted, and download everything into the target
		/// folder's full path.
		/// </summary>
		private static void StartCopyingFromSPtoFS(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null) || data!.Length != 2) return;

			DirectoryNode dirInfo = (DirectoryNode)data![0];
			object[]? objList = (object[])data![1];
			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (objList == null || dirInfo == null)
			{
				callback!.End();
				SetMaxCount(0);
				SetProgressCallback(null);
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			int iCount = GetSPItemsCount(ref objList, ref callback);
			// A null or aborting callback after counting stops the copy here, before any download
			// starts.
			if (callback == null || callback.IsAborting) return;
			Cursor.Current = Cursors.Default;

			SetMaxCount(iCount);
			callback!.Begin(0, iCount);

			List<object> selectedFiles = new List<object>();
			foreach (object o in objList)
			{
				if (o is SharePointNode && ((SharePointNode)o).IsRecycleBinContainer)
				{
					continue;
				}
				if (o is SharePointNode && ((SharePointNode)o).IsRecycleBinDoc)
				{
					continue;
				}
				if (o is SharePointRecycleBinItem)
				{
					continue;
				}
				selectedFiles.Add(o);
			}

			// The trial notice appears only for more than 10 items and only on a trial license.
			if (AbstractConnector.MaxCount > 10)
			{
				if (LicenseUtil.Configuration.IsTrial())
				{
					MessageBox.Show("You are using a Trial Version of CalviTo. Please note that this version can random skip some items during bulk operations.", "",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}

			try
			{
				List<object> finalFileList = new List<object>();
				// Each version node replaces its document, so a document with 3 versions becomes 3
				// download entries, matching how GetSPItemsCount counted it.
				if (SettingsReader.GetDownloadAllVersions())
				{
					foreach (object o in selectedFiles)
					{
						var node = o as SharePointNode;
						if (node != null && node.IsDocument && node.EnableVersioning && !node.IsVersionItem)
						{
							List<SharePointVersionNode> versions = SharePointConnector.GetVersions(ref node, false);
							finalFileList.AddRange(versions);
						}
						else
						{
							finalFileList.Add(o);
						}
					}
				}
				else
				{
					finalFileList.AddRange(selectedFiles);
				}
				SharePointConnector.DownloadFileFromSPtoFS(finalFileList, dirInfo.DirInfo!.FullName);
			}
			catch (Exception e)
			{
				string strMessage = String.Format("The object cannot be copied into the selected location\n due to the reason:\n\n{0}", e.Message);
				if (dirInfo != null && dirInfo.DirInfo != null)
					AbstractConnector.WriteActionLog(LogListEntry.Result.ERROR, "", dirInfo.DirInfo.FullName, "SP => FS", "Download files to File System", e.Message, "Download");
			}

			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}
		/// <summary>
		/// Uploads from the file system to SharePoint; MyData must be [SPFolderNode target,
		/// object[] selection, user information]. It builds the path list and validates URL path
		/// lengths, stopping when validation fails. It then uploads each selected entry with its
		/// own call between PreProcessLibrary and PostProcessLibrary.
		/// </summary>
		public static void StartCopyingAsyncFromFStoSP(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null) || data!.Length != 3) return;

			SPFolderNode dirInfo = (SPFolderNode)data![0];
			object[]? objList = (object[])data![1];
			object? userInformation = (object)data![2];
			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (objList == null)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			// The path list feeds only the validator and the progress total; the uploads below
			// still use the original selection entries.
			List<string> fileInfoList = GetFSItemsCount(ref objList, ref callback!);
			int iCount = fileInfoList.Count;

			string txt = string.Format("Validate URL path length");
			callback!.SetSecondText(txt);
			FS2SPValidator validator = new FS2SPValidator(); ;
			validator.SetFileList(fileInfoList);
			// objList[0] is read as the file-system location, so the selection must hold at least
			// one element.
			validator.SetFileSystemLocation(objList[0]);
			validator.SetTargetNode(dirInfo.DirInfo!);
			// The path-length limit comes from the online setting when the connector is on
			// SharePoint Online and from the on-premises setting otherwise.
			if (SharePointConnector.IsSPOnline)
			{
				validator.SetLimit(SettingsReader.GetURLPathLimitForSharePointOnline());
			}
			else
			{
				validator.SetLimit(SettingsReader.GetURLPathLimitForSharePoint2013());
			}

			bool bValid = validator.Validate();
			int iFinadigsCount = validator.GetFindingsCount();
			if (iFinadigsCount == 0 && callback != null)
			{
				callback!.SetSecondText("Validate URL path length: no findings");
			}
			else if (callback != null && !callback.IsAborting)
			{
				callback!.SetSecondText("Validate URL path length: " + iFinadigsCount + " findings");
			}
			// An invalid result ends the callback and returns before any upload begins.
			if (!bValid)
			{
				if (callback != null)
				{
					callback.End();
					SetProgressCallback(null);
				}
				return;
			}
			if (callback == null || callback.IsAborting) return;
			Cursor.Current = Cursors.Default;
			callback!.Begin(0, iCount);
			SetMaxCount(iCount);
			if (dirInfo != null)
			{
				if (objList == null)
				{
					return;
				}
				if (AbstractConnector.MaxCount > 10)
				{
					if (LicenseUtil.Configuration.IsTrial())
					{
						MessageBox.Show("You are using a Trial Version of CalviTo. Please note that this version can random skip some items during bulk operations.", "",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				// Must run before the loop. With keep-original-dates on, it saves the target
				// library's versioning and forced check-out flags and writes the library with both
				// off.
				PreProcessLibrary(dirInfo.DirInfo!);
				for (var i = 0; i < objList.Length; i++)
				{
					List<string> selectedFiles = new List<string>();
					object nextItem = objList[i];

					if (nextItem != null)
					{
						if (AbstractConnector.MaxCount > 10)
						{
							// Skipping is only considered above 10 items; RandomSkip itself
							// returns false unless the license is a trial and never skips
							// directories.
							if (RandomSkip(AbstractConnector.MaxCount, nextItem)) continue;
						}
						// For any entry that is neither a file nor a directory, strPath stays
						// empty and the upload is called with an empty list.
						string strPath = "";
						if (nextItem is ZetaLongPaths.ZlpFileInfo)
						{
							ZetaLongPaths.ZlpFileInfo file = (nextItem as ZetaLongPaths.ZlpFileInfo)!;
							selectedFiles.Add(file.FullName);
							strPath = file.FullName;
						}
						else if (nextItem is ZetaLongPaths.ZlpDirectoryInfo)
						{
							ZetaLongPaths.ZlpDirectoryInfo objDir = (nextItem as ZetaLongPaths.ZlpDirectoryInfo)!;
							selectedFiles.Add(objDir.FullName);
							strPath = objDir.FullName;
						}

						Cursor.Current = Cursors.WaitCursor;

						try
						{
							// Metadata is attached only when the setting is on and the third
							// MyData entry is a string-to-object dictionary. The finally block
							// clears it after every entry.
							if (SettingsReader.GetEnableMetadataOnUpload() && userInformation is Dictionary<string, object>)
							{
								SharePointConnector.SetAttributeDictionary(userInformation as Dictionary<string, object>);
							}
							UploadFilesFromFileSystem(ref selectedFiles, dirInfo.DirInfo!, true);
						}
						catch (Exception e)
						{

							string strMessage = String.Format("The document cannot be copied into the selected location\n due to the reason:\n\n{0}", e.Message);
							if (dirInfo.DirInfo != null)
								AbstractConnector.WriteActionLog(LogListEntry.Result.ERROR, strPath, dirInfo.DirInfo.FullPath, "FS => SP", "Upload files to SharePoint", e.Message, "Upload");
							// The entry is logged as an error and the loop moves to the next one;
							// the finally block still runs first.
							continue;
						}
						finally
						{
							// When the upload created a document library, a single recorded entry
							// is expected. Its versioning and check-out settings are written to
							// that library, and the record is cleared so the next entry does not
							// apply it again.
							Dictionary<string, DocumentLibraryNode> libInfo = SharePointConnector.GetLastCreatedDocumentLibrary();
							if (libInfo != null && libInfo.Count == 1)
							{
								KeyValuePair<string, DocumentLibraryNode> firstItem = libInfo.First();
								if (firstItem.Value != null && firstItem.Value.DocLibNode != null)
								{
									if (firstItem.Value.DocLibNode.IsLibrary)
									{
										SharePointConnector.UpdateDocumentLibraryFromNode(firstItem.Value.DocLibNode, firstItem.Value.VersioningEnabled, firstItem.Value.EnfornceCheckOut);
										SharePointConnector.ResetLastCreatedDocumentLibrary();
									}
								}
							}
							SharePointConnector.SetAttributeDictionary(null);
							Cursor.Current = Cursors.Default;
						}
					}
				}
				// Writes back the settings PreProcessLibrary saved, once all entries have been
				// handled.
				PostProcessLibrary(dirInfo.DirInfo!);
			}
			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}

		/// <summary>
		/// Builds the log entry for Login. Success gets status Done and info Ok. Failure is marked
		/// as an error with status Failed, or with a connection-failed message when an error text
		/// is given.
		/// </summary>
		private static void WriteActionLog(bool bOk, string strPath, bool bDoc, string strDirection, string strAction, string strErrMsg)
		{
			string strStatus = "Failed";
			LogListEntry logEntry = new LogListEntry();
			if (bOk)
			{
				strStatus = "Done";
				logEntry.Info = "Ok";
			}
			else
			{
				logEntry.Info = "";
				logEntry.IsError = true;
				if (string.IsNullOrEmpty(strErrMsg) == false)
				{
					strStatus = string.Format("Connection failed due to the reason: {0}", strErrMsg);
				}
			}
			logEntry.ActionName = strAction;
			logEntry.Direction = strDirection;
			logEntry.StatusMessage = strStatus;
			logEntry.SourceFolder = strPath;
			CommonLogger.Log(logEntry);
		}


		/// <summary>
		/// MyData[0] holds the selection. Under the semaphore, GetSPCheckedOutItemsCount fills
		/// InternalClipboard with the reserved documents for StartBulkCheckInSP; the totals travel
		/// on the callback counters, not in a return value.
		/// </summary>
		public static void PrepareBulkCheckInSP(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data![0];

			try
			{
				m_ThreadPool.Wait();

				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				GetSPCheckedOutItemsCount(ref objList, ref callback);

				Cursor.Current = Cursors.Default;
				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// Here MyData itself is the selection array, not wrapped in an outer array as in
		/// PrepareBulkCheckInSP.
		/// </summary>
		public static void PrepareBulkDeleteHistorySP(object status)
		{
			object? data = (object)((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data;

			try
			{
				m_ThreadPool.Wait();

				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				GetSPItemsToDeleteHistoryCount(ref objList, ref callback);

				Cursor.Current = Cursors.Default;
				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// Fills InternalClipboard with the sites for the per-site storage report; this method does
		/// not take the semaphore.
		/// </summary>
		public static void PrepareExportStorageReportSite(object status)
		{
			object? data = (object)((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data;

			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (objList == null)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			GetSitesCount(ref objList, ref callback);

			Cursor.Current = Cursors.Default;
			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}

		public static void PrepareExportStorageReport(object status)
		{
			PrepareOperationOnLibraries(status, ReportType.Storage);
		}

		public static void PrepareExportExternalSharingReport(object status)
		{
			PrepareOperationOnLibraries(status, ReportType.ExternalSharing);
		}

		public static void PrepareBulkUpdateVersioningSettings(object status)
		{
			PrepareOperationOnLibraries(status, ReportType.Versionng);
		}

		/// <summary>
		/// Shared preparation for library-level work: MyData is the selection array, and the report
		/// type only picks the progress text used while counting libraries. Exceptions during the
		/// walk are discarded, and the finally block restores the cursor and ends the callback
		/// either way.
		/// </summary>
		private static void PrepareOperationOnLibraries(object status, ReportType reportType = ReportType.Versionng)
		{
			object? data = (object)((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data;

			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (objList == null)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (reportType == ReportType.Storage)
				{
					GetLibrariesCountForStorageReport(ref objList, ref callback);
				}
				else if (reportType == ReportType.ExternalSharing)
				{
					GetLibrariesCountForExternalSharingReport(ref objList, ref callback);
				}
				else
				{
					GetLibrariesCount(ref objList, ref callback);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
		}

		/// <summary>
		/// Same flow as PrepareBulkCheckInSP, filling InternalClipboard through the report variant
		/// of the checked-out walk.
		/// </summary>
		public static void PrepareReportCheckedOutFiles(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data![0];

			try
			{
				m_ThreadPool.Wait();

				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				GetSPReportCheckedOutItemsCount(ref objList, ref callback);

				Cursor.Current = Cursors.Default;
				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// Checks in the nodes that PrepareBulkCheckInSP left in InternalClipboard. MyData needs at
		/// least four entries: selection, comment text, major-version flag and check-in type. An
		/// empty clipboard or a shorter MyData returns before the semaphore or the callback is
		/// touched.
		/// </summary>
		public static void StartBulkCheckInSP(object status)
		{
			int iSelected = InternalClipboard.GetList().Count;
			if (iSelected <= 0) return;
			object[]? things = (object[])((ProgressWindow)status!).MyData;
			if (Equals(things, null) || things!.Length < 4) return;
			object[]? objList = (object[])things[0];

			try
			{
				m_ThreadPool.Wait();
				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null || callback!.IsAborting)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				string? strCommentsText = things[1] as string;
				bool bMajorVersion = (bool)things[2];
				AbstractConnector.CheckInTypes type = (AbstractConnector.CheckInTypes)things[3];

				SetMaxCount(iSelected);
				callback!.Begin(0, iSelected);

				// The clipboard entries are copied into a separate list before the connector runs.
				List<object> selectedNodes = new List<object>();
				foreach (object obj in InternalClipboard.GetList())
				{
					selectedNodes.Add(obj);
				}
				try
				{
					SharePointConnector.BulkCheckIn(selectedNodes, strCommentsText, bMajorVersion, type);
				}
				catch (Exception)
				{
				}

				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// Unlike the other Start methods, it takes the nodes from MyData[0] as a
		/// List&lt;object&gt; and not from InternalClipboard. MyData[1] must be an int modifier
		/// that is passed on. An optional third entry supplies a string-to-int dictionary of
		/// inherited settings; with only two entries null is passed.
		/// </summary>
		public static void StartBulkDeleteVersionHistorySP(object status)
		{
			object? things = (object)((ProgressWindow)status!).MyData;
			if (Equals(things, null)) return;
			object[]? parameters = (object[])things;
			List<object>? nodes = parameters[0] as List<object>;
			try
			{
				m_ThreadPool.Wait();
				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (nodes == null || nodes!.Count == 0 || callback!.IsAborting)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				int iCount = nodes.Count;
				int iModifier = (int)parameters[1];
				Dictionary<string, int> dictInheritedSettings = null;
				if (parameters.Length == 3)
				{
					dictInheritedSettings = (Dictionary<string, int>)parameters[2];
				}
				SetMaxCount(iCount);
				callback!.Begin(0, iCount);

				List<object> selectedNodes = new List<object>();
				foreach (object node in nodes)
				{
					selectedNodes.Add(node);
				}

				try
				{
					SharePointConnector.BulkDeleteVersionHistory(selectedNodes, iModifier, dictInheritedSettings);
				}
				catch (Exception)
				{
				}

				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// Renames the clipboard nodes in two passes, then shows a summary box. The first pass,
		/// with the flag true, runs in clipboard order and supplies the renamed-files count. The
		/// list is then reversed, and the second pass, with false, supplies the renamed-folders
		/// count.
		/// </summary>
		public static void StartBulkRenameFilesInSP(object status)
		{
			int iSelected = InternalClipboard.GetList().Count;
			if (iSelected <= 0) return;
			int iReviewedItems = 0;
			int iRenamedFolders = 0;
			int iRenamedFiles = 0;
			object[]? things = (object[])((ProgressWindow)status!).MyData;
			if (Equals(things, null) || things!.Length < 1) return;
			object[]? objList = (object[])things[0];
			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (objList == null || callback!.IsAborting)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}

			SetMaxCount(iSelected);
			callback!.Begin(0, iSelected);

			List<object> selectedNodes = new List<object>();
			foreach (object obj in InternalClipboard.GetList())
			{
				selectedNodes.Add(obj);
			}
			try
			{
				if (AbstractConnector.MaxCount > 10)
				{
					if (LicenseUtil.Configuration.IsTrial())
					{
						MessageBox.Show("You are using a Trial Version of CalviTo. Please note that this version can random skip some items during bulk operations.", "",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				int irr = 0;
				int ifr = 0;
				// Reviewed Items reports MaxCount, which was just set to the clipboard count.
				iReviewedItems = AbstractConnector.MaxCount;
				SharePointConnector.BulkRenameItems(selectedNodes, true, out irr, out ifr);
				iRenamedFiles = irr;
				// After reversing, entries that GetSPItemsToRenameCount pushed after a folder come
				// before that folder in the second pass.
				selectedNodes.Reverse();
				SharePointConnector.BulkRenameItems(selectedNodes, false, out irr, out ifr);
				iRenamedFolders = ifr;
			}
			catch (Exception)
			{
			}

			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
			// The summary is shown even after an exception, with whatever counts were reached; a
			// count stays 0 when its pass did not complete.
			MessageBox.Show(String.Format("Summary for \"Bulk Rename Items\" operation:\n\nReviewed Items: {0}\nRenamed Folders: {1}\nRenamed Files: {2}", iReviewedItems, iRenamedFolders, iRenamedFiles), "Enforce Filenaming Convention",
			MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// MyData must be [non-null entry, VersioningDetails]. The details are applied to every
		/// node in InternalClipboard, which PrepareBulkUpdateVersioningSettings fills with
		/// libraries.
		/// </summary>
		public static void StartBulkUpdateVersioningSettings(object status)
		{
			int iSelected = InternalClipboard.GetList().Count;
			if (iSelected <= 0) return;
			object? things = (object)((ProgressWindow)status!).MyData;
			if (Equals(things, null)) return;
			object[]? pp = (object[])things;
			object? pm = pp[0];
			VersioningDetails details = (VersioningDetails)pp[1];

			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (pm == null || callback!.IsAborting)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}
			SetMaxCount(iSelected);
			callback!.Begin(0, iSelected);

			List<object> selectedNodes = new List<object>();
			foreach (object obj in InternalClipboard.GetList())
			{
				selectedNodes.Add(obj);
			}
			try
			{
				SharePointConnector.UpdateVersioningSettings(selectedNodes, details);
			}
			catch (Exception)
			{

			}

			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}


		/// <summary>
		/// On success the clipboard's library nodes are replaced by the StorageUsageLibrary
		/// results, so the caller reads the report rows back from InternalClipboard. If the
		/// connector throws, the clipboard keeps its nodes.
		/// </summary>
		public static void StartExportStorageUsageReport(object status)
		{
			int iSelected = InternalClipboard.GetList().Count;
			if (iSelected <= 0) return;
			object? things = (object)((ProgressWindow)status!).MyData;
			if (Equals(things, null)) return;
			object? pm = ((object[])things)[0];

			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (pm == null || callback!.IsAborting)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}
			SetMaxCount(iSelected);
			callback!.Begin(0, iSelected);
			try
			{
				List<StorageUsageLibrary> libs = SharePointConnector.GetStorageUsagePerLibrary(InternalClipboard.GetList());
				InternalClipboard.ResetList();
				foreach (StorageUsageLibrary lib in libs)
				{
					InternalClipboard.PushBack(lib);
				}
			}
			catch (Exception)
			{
			}

			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}

		/// <summary>
		/// Reports through IProgress and a CancellationToken instead of the progress window, and
		/// status is not read. The clipboard is replaced by the sharing rows on success and kept on
		/// failure, and neither the callback nor MaxCount is touched.
		/// </summary>
		public static void StartExportExternalSharingeReportEx(System.Object status, IProgress<ItemCountProgress> progress, CancellationToken token)
		{
			int iSelected = InternalClipboard.GetList().Count;
			if (iSelected <= 0) return;

			try
			{
				List<ExternalSharingReportEntity> data = SharePointConnector.GetExternalSharingData(InternalClipboard.GetList(), progress, token);
				InternalClipboard.ResetList();

				foreach (ExternalSharingReportEntity item in data)
				{
					InternalClipboard.PushBack(item);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same flow as StartExportStorageUsageReport, producing StorageUsageSite rows from the
		/// sites that PrepareExportStorageReportSite collected.
		/// </summary>
		public static void StartExportStorageUsageReportSite(object status)
		{
			int iSelected = InternalClipboard.GetList().Count;
			if (iSelected <= 0) return;
			object? things = (object)((ProgressWindow)status!).MyData;
			if (Equals(things, null)) return;
			object? pm = ((object[])things)[0];

			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (pm == null || callback!.IsAborting)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}
			SetMaxCount(iSelected);
			callback!.Begin(0, iSelected);
			try
			{
				List<StorageUsageSite> libs = SharePointConnector.GetStorageUsagePerSite(InternalClipboard.GetList());
				InternalClipboard.ResetList();
				foreach (StorageUsageSite lib in libs)
				{
					InternalClipboard.PushBack(lib);
				}
			}
			catch (Exception)
			{
			}

			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}


		/// <summary>
		/// Under the semaphore, fills InternalClipboard with the documents that StartBulkUpdateSP
		/// will update.
		/// </summary>
		public static void PrepareBulkUpdateSP(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data![0];

			try
			{
				m_ThreadPool.Wait();
				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				GetSPItemsToUpdateCount(ref objList, ref callback);

				Cursor.Current = Cursors.Default;
				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// Under the semaphore, fills InternalClipboard with the documents whose metadata is
		/// exported.
		/// </summary>
		public static void PrepareExportMetadataSp(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data![0];

			try
			{
				m_ThreadPool.Wait();
				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				GetSPItemsToExportMetadata(ref objList, ref callback);

				Cursor.Current = Cursors.Default;
				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// Fills InternalClipboard with files and folders for StartBulkRenameFilesInSP; unlike the
		/// other item preparers, it does not take the semaphore.
		/// </summary>
		public static void PrepareBulkRename(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data![0];

			IProgressCallback? callback = status as IProgressCallback;
			SetProgressCallback(callback);
			if (objList == null)
			{
				callback!.End();
				SetProgressCallback(null);
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			GetSPItemsToRenameCount(ref objList, ref callback);

			Cursor.Current = Cursors.Default;
			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}

		/// <summary>
		/// Under the semaphore, fills InternalClipboard with the documents whose content list is
		/// exported.
		/// </summary>
		public static void PrepareExportContentListSP(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = (object[])data![0];

			try
			{
				m_ThreadPool.Wait();
				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				GetSPItemsToExportContentCount(ref objList, ref callback);

				Cursor.Current = Cursors.Default;
				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}
		/// <summary>
		/// Same walk as GetSPItemsToUpdateCount, counting on the metadata counter and recursing
		/// with the metadata variant.
		/// </summary>
		private static int GetSPItemsToExportMetadata(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;
			SharePointNode node = null!;
			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting)
				{
					InternalClipboard.ResetList();
					return 0;
				}
				object nextItem = items[i];
				if (nextItem is SharePointNode)
				{
					node = nextItem as SharePointNode;
				}
				else if (nextItem is SPFolderNode)
				{
					node = (nextItem as SPFolderNode)!.DirInfo;
				}
				else
				{
					continue;
				}
				if (!node!.IsContainer)
				{
					iCount++;
					callback.IncreaseCountedDocsMetadata(1);
					InternalClipboard.PushBack(nextItem);
				}
				else if (node.IsContainer)
				{
					iCount += node.GetSPDocumentsToExportMetadataRecursive(ref callback);
				}
			}
			return iCount;
		}

		/// <summary>
		/// MyData must be [selection, field dictionary, check-in type, keep-version flag]; the
		/// nodes come from InternalClipboard. An empty clipboard is checked inside the semaphore
		/// and still ends the callback.
		/// </summary>
		public static void StartBulkUpdateSP(object status)
		{
			int iSelected = InternalClipboard.GetList().Count;

			object[]? things = (object[])((ProgressWindow)status!).MyData;
			if (Equals(things, null)) return;
			object[]? objList = (object[])things[0];

			try
			{
				m_ThreadPool.Wait();
				IProgressCallback? callback = status as IProgressCallback;
				SetProgressCallback(callback);
				if (objList == null || iSelected <= 0)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}

				SetMaxCount(iSelected);
				callback!.Begin(0, iSelected);

				List<object> selectedNodes = new List<object>();
				foreach (object obj in InternalClipboard.GetList())
				{
					selectedNodes.Add(obj);
				}
				try
				{
					Dictionary<string, object?>? info = things[1] as Dictionary<string, object?>;
					AbstractConnector.CheckInTypes type = (AbstractConnector.CheckInTypes)things[2];
					bool keepVerison = (bool)things[3];
					SharePointConnector.BulkUpdate(selectedNodes, info, type, keepVerison);
				}
				catch (Exception)
				{
				}

				if (callback != null)
				{
					callback.End();
					SetMaxCount(0);
					SetProgressCallback(null);
				}
			}
			finally
			{
				m_ThreadPool.Release();
			}
		}

		/// <summary>
		/// MyData must be exactly [target SharePointNode, List&lt;SharePointNode&gt;]. A wrong
		/// length, or a missing or empty list, ends the callback and returns. Exceptions from the
		/// move are discarded, and the block after the catch then ends the callback.
		/// </summary>
		public static void StartMoveItemsSP(object status)
		{
			object[]? data = (object[])((ProgressWindow)status!).MyData;
			if (Equals(data, null)) return;
			object[]? objList = data;

			IProgressCallback? callback = status as IProgressCallback;
			try
			{
				SetProgressCallback(callback);
				if (objList == null || objList.Length != 2)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}

				SharePointNode targetFolder = (objList[0] as SharePointNode)!;
				List<SharePointNode>? selectedNodes = objList[1] as List<SharePointNode>;
				if (selectedNodes == null || selectedNodes.Count == 0)
				{
					callback!.End();
					SetProgressCallback(null);
					return;
				}

				SetMaxCount(selectedNodes.Count);
				callback!.Begin(0, selectedNodes.Count);

				SharePointConnector.MoveItems(targetFolder, selectedNodes);

			}
			catch (Exception)
			{
			}

			if (callback != null)
			{
				callback.End();
				SetMaxCount(0);
				SetProgressCallback(null);
			}
		}

		/// <summary>
		/// Decides whether a trial license drops one item from a bulk operation. Non-trial licenses
		/// and directory objects always return false. A new Random is created on each call.
		/// </summary>
		public static bool RandomSkip(int iItemCount, Object obj)
		{
			if (!LicenseUtil.Configuration.IsTrial())
			{
				return false;
			}
			if (obj is DirectoryNode || obj is ZetaLongPaths.ZlpDirectoryInfo)
			{
				return false;
			}

			Random rnd = new Random();
			int iRand = rnd.Next(1, iItemCount * 10); // end not included

			// 10 / 10 is integer 1, so the test is iRand <= iItemCount. Next(1, iItemCount * 10)
			// yields 1 to iItemCount*10 - 1. For 20 items that is 1..199, and values 1..20 skip:
			// 20 chances in 199, about one in ten.
			if (iRand <= iItemCount * (10 / 10))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Acts only when original dates are kept and the folder has versioning or forced check-out
		/// on. It saves both flags in VersionSettings, clears them on the node, writes the library
		/// with both off and records the outcome in m_bDocLibraryUpdated. It returns false only for
		/// a null folder.
		/// </summary>
		private static bool PreProcessLibrary(SharePointNode? parentFolder)
		{
			if (!SettingsReader.GetKeepOriginalDates())
			{
				return true;
			}
			if (parentFolder == null)
			{
				return false;
			}
			if (!parentFolder.EnableVersioning && !parentFolder.ForceCheckOut)
			{
				return true;
			}

			VersionSettings.VersioningEnabled = parentFolder.EnableVersioning;
			VersionSettings.EnforceCheckOut = parentFolder.ForceCheckOut;
			parentFolder.EnableVersioning = false;
			parentFolder.ForceCheckOut = false;
			m_bDocLibraryUpdated = SharePointConnector.UpdateDocumentLibraryFromNode(parentFolder, false, false);
			return true;
		}
		/// <summary>
		/// Puts the saved flags back on the node, and writes them to the library only if
		/// PreProcessLibrary's update succeeded. The flag is then cleared so a later call does not
		/// write them again. When neither flag was saved, nothing changes.
		/// </summary>
		private static bool PostProcessLibrary(SharePointNode? parentFolder)
		{
			if (!SettingsReader.GetKeepOriginalDates())
			{
				return true;
			}
			if (!VersionSettings.VersioningEnabled && !VersionSettings.EnforceCheckOut)
			{
				return true;
			}
			if (parentFolder == null)
			{
				return false;
			}
			parentFolder.EnableVersioning = VersionSettings.VersioningEnabled;
			parentFolder.ForceCheckOut = VersionSettings.EnforceCheckOut;
			if (!m_bDocLibraryUpdated)
			{
				return false;
			}
			SharePointConnector.UpdateDocumentLibraryFromNode(parentFolder, VersionSettings.VersioningEnabled, VersionSettings.EnforceCheckOut);
			m_bDocLibraryUpdated = false;
			return true;
		}


		/// <summary>
		/// These three overloads differ only in the progress text passed to the shared library
		/// count.
		/// </summary>
		private static int GetLibrariesCountForStorageReport(ref object[] items, ref IProgressCallback callback)
		{
			return GetLibrariesCount(ref items, ref callback, "Prepare Storage Usage Report: ");
		}

		private static int GetLibrariesCountForExternalSharingReport(ref object[] items, ref IProgressCallback callback)
		{
			return GetLibrariesCount(ref items, ref callback, "Prepare External Sharing Link Report: ");
		}

		private static int GetLibrariesCount(ref object[] items, ref IProgressCallback callback)
		{
			return GetLibrariesCount(ref items, ref callback, "Prepare update Versioning Settings: ");
		}

		/// <summary>
		/// A library is counted with the given text and pushed into InternalClipboard, and a site
		/// is expanded through its recursive library count. Any other node, folders included, is
		/// ignored. An abort returns 0 but leaves already pushed libraries in the clipboard.
		/// </summary>
		private static int GetLibrariesCount(ref object[] items, ref IProgressCallback callback, string text)
		{
			int iCount = 0;

			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting) return 0;
				object nextItem = items[i];
				if (nextItem is SPFolderNode)
				{
					nextItem = (nextItem as SPFolderNode)!.DirInfo;
				}
				if (nextItem is SharePointNode && ((SharePointNode)nextItem).IsLibrary)
				{
					iCount++;
					callback.IncreaseCountLibraries(1, text);
					InternalClipboard.PushBack(nextItem as SharePointNode);
				}
				else if (nextItem is SharePointNode && ((SharePointNode)nextItem).IsSPSite)
				{
					SharePointNode node = (nextItem as SharePointNode)!;
					if (node != null)
					{
						iCount += node.GetLibrariesCountRecursive(ref callback, text);
					}
				}
			}

			return iCount;
		}

		/// <summary>
		/// A site for which IsRootOfTenantAdminSite is true is replaced by every site that
		/// SharePointConnector.GetContentInRoot returns, each counted and pushed. Any other site
		/// counts as one, and non-site nodes are ignored.
		/// </summary>
		private static int GetSitesCount(ref object[] items, ref IProgressCallback callback)
		{
			int iCount = 0;

			for (var i = 0; i < items.Length; i++)
			{
				if (callback == null || callback.IsAborting) return 0;
				object nextItem = items[i];
				if (nextItem is SPFolderNode)
				{
					nextItem = (nextItem as SPFolderNode)!.DirInfo;
				}
				if (nextItem is SharePointNode && ((SharePointNode)nextItem).IsSPSite)
				{
					if (!((SharePointNode)nextItem).IsRootOfTenantAdminSite())
					{
						iCount++;
						callback.IncreaseCountSites(1);
						InternalClipboard.PushBack(nextItem as SharePointNode);
					}
					else
					{
						List<SharePointNode> sites = SharePointConnector.GetContentInRoot();
						foreach (SharePointNode site in sites)
						{
							iCount++;
							callback.IncreaseCountSites(1);
							InternalClipboard.PushBack(site);
						}
					}
				}
			}

			return iCount;
		}

		#region Nested type: ReportType

		/// <summary>
		/// Picks the progress text in PrepareOperationOnLibraries; Versionng is also that method's
		/// default.
		/// </summary>
		private enum ReportType
		{
			Storage,
			ExternalSharing,
			Versionng
		}

		#endregion
	}
}
