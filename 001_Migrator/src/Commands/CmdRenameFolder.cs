/*
 * Renames local folders and files, and SharePoint folders and documents, after asking the user for
 * the new name in a dialog. IsEnabled decides from the object type which items qualify. The
 * file-system methods pass the old path and the dialog's NewFolder value to FSHelper.MoveFolder or
 * FSHelper.MoveFile. RenameSPFolder calls SharePointConnector.RenameFolder or RenameFile and then
 * updates the node in place. Each rename that gets past its dialog is logged once through
 * WriteActionLog in a finally block, while a cancelled dialog returns false with no log entry.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Common;
using Migrator.Views;
using ZetaLongPaths;

namespace Migrator.Commands
{
    /// <summary>
    /// Rename SharePoint folder(s) as well as file system folder
    /// </summary>
    internal class CmdRenameFolder
    {
        /// <summary>
        /// Checks whether the current item can be renamed.
        /// </summary>
        /// <param name="pointedElement">selected folder or file</param>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }

            //FileSystem
            if (pointedElement is ZlpDirectoryInfo)
            {
                // A local folder qualifies only while it still exists on disk; the same rule holds
                // for a DirectoryNode's DirInfo below.
                ZlpDirectoryInfo dirInfo = (ZlpDirectoryInfo)pointedElement;
                if (dirInfo != null && dirInfo.Exists)
                {
                    return true;
                }
                return false;
            }
            else
                if (pointedElement is DirectoryNode)
            {
                DirectoryNode dirNode = (DirectoryNode)pointedElement;
                if ((dirNode != null) && (dirNode.DirInfo != null) && (dirNode.DirInfo.Exists))
                {
                    return true;
                }
                return false;
            }
            else
                if (pointedElement is SharePointNode)
            {
                var spNode = pointedElement as SharePointNode;
                // Recycle bin containers and documents are rejected first; any other folder or
                // document node qualifies.
                if (spNode.IsRecycleBinContainer || spNode.IsRecycleBinDoc)
                {
                    return false;
                }
                if (spNode.IsFolder || spNode.IsDocument)
                {
                    return true;
                }
            }
            else
                if (pointedElement is SPFolderNode)
            {
                var spNode = pointedElement as SPFolderNode;
                // The IsFolder test comes first, so a DirInfo that is a folder returns true before
                // the recycle bin flags are read; anything else ends in false.
                if (spNode.DirInfo.IsFolder)
                {
                    return true;
                }
                else if (spNode.DirInfo.IsRecycleBinContainer || spNode.DirInfo.IsRecycleBinDoc)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Rename a file system directory.
        /// Shows a renaming dialog...
        /// </summary>
        /// <param name="dirNodeInfo">Directory to rename</param>
        /// <returns>Success on renaming</returns>
        public static bool RenameFSFolder(ZlpDirectoryInfo dirNodeInfo)
        {
            if (dirNodeInfo == null)
            {
                return false;
            }
            // The dialog is opened with true and the current full path; only a Cancel result
            // aborts, and any other result goes on to the rename.
            DlgNewFSDirectory newDirDlg = new DlgNewFSDirectory(true, dirNodeInfo.FullName);
            if (newDirDlg.ShowDialog() == DialogResult.Cancel)
            {
                return false;
            }

            bool bOk = true;
            string error = "";

            try
            {
                // NewFolder is passed unchanged as the target of the move; a false return is
                // logged as a failure without a dialog.
                bOk = FSHelper.MoveFolder(dirNodeInfo.FullName, newDirDlg.NewFolder);
            }
            catch (Exception ex)
            {
                bOk = false;
                error = ex.Message;
                _ = MessageBox.Show(string.Format("Cannot rename the selected folder due to the reason:\n\n{0}", ex.Message),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The entry is logged as a folder rename with direction "FS", using the old full
                // name as the path.
                WriteActionLog(bOk, dirNodeInfo.FullName, false, "FS", newDirDlg.NewFolder, error);
            }

            return bOk;
        }

        /// <summary>
        /// Rename a file system directory.
        /// Shows a renaming dialog...
        /// </summary>
        /// <param name="dirNode">Directory to rename</param>
        /// <returns>Success on renaming</returns>
        public static bool RenameFSFolder(DirectoryNode dirNode)
        {
            if (dirNode == null || dirNode.DirInfo == null)
            {
                return false;
            }
            DlgNewFSDirectory newDirDlg = new DlgNewFSDirectory(true, dirNode.DirInfo.FullName);
            if (newDirDlg.ShowDialog() == DialogResult.Cancel)
            {
                return false;
            }

            bool bOk = true;
            string error = "";
            try
            {
                bOk = FSHelper.MoveFolder(dirNode.DirInfo.FullName, newDirDlg.NewFolder);
                if (bOk)
                {
                    // Refreshing the parent node reloads its children, so the renamed folder can
                    // be found and selected.
                    FileSystemTreeView treeView = null;
                    DirectoryNode nodeParentDir = null;
                    if (dirNode != null)
                    {
                        treeView = dirNode.TreeView;
                        nodeParentDir = (DirectoryNode)dirNode.Parent;
                    }

                    if (treeView != null && nodeParentDir != null)
                    {
                        // The expected new path is the parent's path joined with the entered name;
                        // for example, parent C:\Data and name Reports give C:\Data\Reports. The
                        // match below uses exact string equality, so the path must agree with
                        // DirInfo.FullName character for character.
                        string strFolderPath = ZlpPathHelper.Combine(nodeParentDir.DirInfo.FullName, newDirDlg.NewFolder);

                        treeView.RefreshNode(nodeParentDir);
                        foreach (DirectoryNode childDirNode in nodeParentDir.Nodes)
                        {
                            if (childDirNode.DirInfo.FullName == strFolderPath)
                            {
                                // Selecting the node puts the tree's selection on the renamed
                                // folder; the loop stops at the first match.
                                treeView.SelectedNode = childDirNode;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                bOk = false;
                error = ex.Message;
                _ = MessageBox.Show(string.Format("Cannot rename the selected folder due to the reason:\n\n{0}", ex.Message),
                  "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                WriteActionLog(bOk, dirNode.DirInfo.FullName, false, "FS", newDirDlg.NewFolder, error);
            }
            return bOk;
        }

        /// <summary>
        /// Renames a file within the file system
        /// Shows a renaming dialog...
        /// </summary>
        /// <param name="fileNode">file</param>
        public static bool RenameFSFile(ZlpFileInfo fileNode)
        {
            if (fileNode == null)
            {
                return false;
            }
            DlgNewFSDirectory newDirDlg = new DlgNewFSDirectory(true, fileNode.FullName);
            // SetFileMode switches the same dialog to file naming before it is shown.
            newDirDlg.SetFileMode();

            if (newDirDlg.ShowDialog() == DialogResult.Cancel)
            {
                return false;
            }

            bool bOk = true;
            string error = "";
            try
            {
                bOk = FSHelper.MoveFile(fileNode.FullName, newDirDlg.NewFolder);
            }
            catch (Exception ex)
            {
                bOk = false;
                error = ex.Message;
                _ = MessageBox.Show(string.Format("Cannot rename the selected file due to the reason:\n\n{0}", ex.Message),
                  "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Passing true for bDoc makes the log entry read as a file rename.
                WriteActionLog(bOk, fileNode.FullName, true, "FS", newDirDlg.NewFolder, error);
            }

            return bOk;
        }

        /// <summary>
        /// Renames a folder or a file withing SharePoint. 
        /// A file or folder can be renamed only within the scope of the same SharePoint object
        /// </summary>
        /// <param name="spNode">Object to rename</param>
        public static bool RenameSPFolder(SharePointNode spNode)
        {
            if (spNode == null)
            {
                return false;
            }
            DlgRenameSPObject newDirDlg = new DlgRenameSPObject();
            newDirDlg.DlgFolderName = spNode.Name;
            // The caption follows the node kind; a node that is neither a folder nor a document
            // keeps the dialog's default caption.
            if (spNode.IsFolder)
                newDirDlg.CaptionText = "Rename SharePoint Folder";
            else if (spNode.IsDocument)
                newDirDlg.CaptionText = "Rename SharePoint File";

            // Unlike the file-system dialogs, any result other than OK cancels.
            if (newDirDlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            bool bOk = false;
            string error = "";

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                ConnectorManager.SetProgressCallback(null);
                if (spNode.IsFolder)
                {
                    bOk = SharePointConnector.RenameFolder(spNode, newDirDlg.FolderName);
                }
                else
                {
                    bOk = SharePointConnector.RenameFile(spNode, newDirDlg.FolderName);
                }
                if (bOk)
                {
                    // On success the in-memory node is updated to match; for ParentURL
                    // "/sites/a/Docs" and the name "B", both URL and FullPath become
                    // "/sites/a/Docs/B".
                    spNode.URL = spNode.ParentURL + "/" + newDirDlg.FolderName;
                    spNode.FullPath = spNode.URL;
                    spNode.Name = newDirDlg.FolderName;
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception ex)
            {
                // No dialog is shown for SharePoint errors; the message reaches only the log.
                error = ex.Message;
                bOk = false;
            }
            finally
            {
                WriteActionLog(bOk, spNode.FullPath + "/" + newDirDlg.FolderName, spNode.IsDocument, "SP", newDirDlg.FolderName, error);
            }
            return bOk;
        }
        /// <summary>
        /// Builds one log entry: the status is "Done" on success and otherwise "Failed", or "Failed
        /// due to the reason: X" when error text is present, with IsError set on failure. The
        /// action name depends only on bDoc, and Info records the requested name, for example "New
        /// name: Reports".
        /// </summary>
        private static void WriteActionLog(bool bOk, string strPath, bool bDoc, string strDirection, string strNewName, string strErrMsg)
        {
            string message = "Failed";
            LogListEntry loglistentry = new LogListEntry();
            if (bOk)
            {
                message = "Done";
            }
            else
            {
                loglistentry.IsError = true;
                if (!string.IsNullOrEmpty(strErrMsg))
                {
                    message = string.Format("Failed due to the reason: {0}", strErrMsg);
                }
            }

            loglistentry.ActionName = "Rename a folder";
            if (bDoc)
            {
                loglistentry.ActionName = "Rename a file";
            }
            loglistentry.Direction = strDirection;
            loglistentry.StatusMessage = message;
            loglistentry.SourceFolder = strPath;
            loglistentry.Info = string.Format("New name: {0}", strNewName);

            CommonLogger.Log(loglistentry);
        }
    }
}
