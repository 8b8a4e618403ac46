/*
 * Deletes items from the local file system or from SharePoint. IsEnabled accepts list entries
 * (ZlpFileInfo, ZlpDirectoryInfo and SharePointNode) as well as tree nodes (DirectoryNode and
 * SPFolderNode). The two tree methods work in this order: check IsEnabled, confirm with No as the
 * default button, delete, then refresh the parent node. The actual deletes sit in the public path
 * and object methods: DeleteFSFolder(string), DeleteFSFile and DeleteSPObject. Each of these
 * writes one action log row per attempt and returns whether it succeeded, so other callers can
 * reuse them.
 */
using System;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Views;
using ZetaLongPaths;

namespace Migrator.Commands
{
    /// <summary>
    /// Deletes local files and folders for good, and sends SharePoint libraries, folders and
    /// documents to the recycle bin. The tree entries ask and refresh here; the list asks and
    /// refreshes itself.
    /// </summary>
    public static class CmdDeleteNode
    {
        /// <summary>
        /// Enabled for existing local files and folders other than the tree's root, and for
        /// SharePoint libraries, folders and documents outside the recycle bin.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
        {
            // A null element is never enabled.
            if (pointedElement == null)
            {
                return false;
            }
            // Local list entries are checked only for whether they still exist.
            if (pointedElement is ZlpFileInfo)
            {
                return (pointedElement as ZlpFileInfo).Exists;
            }
            if (pointedElement is ZlpDirectoryInfo)
            {
                return (pointedElement as ZlpDirectoryInfo).Exists;
            }
            if (pointedElement is DirectoryNode)
            {
                DirectoryNode dirNode = pointedElement as DirectoryNode;
                // A node with no Parent is the tree's root, which is never deletable.
                return dirNode.Parent != null && dirNode.DirInfo != null && dirNode.DirInfo.Exists;
            }

            SharePointNode spNode = pointedElement as SharePointNode;
            // Unwraps SharePoint tree nodes, so they are judged by the same flags as list items. A
            // null DirInfo gives false.
            if (pointedElement is SPFolderNode)
            {
                spNode = (pointedElement as SPFolderNode).DirInfo;
            }
            // Excludes version nodes, the site root, the recycle bin itself and everything inside
            // it.
            if (spNode == null || spNode is SharePointVersionNode || spNode.IsRoot || spNode.IsRecycleBin
                || spNode.IsRecycleBinContainer || spNode.IsRecycleBinDoc)
            {
                return false;
            }
            // Any other kind of SharePoint node gives false.
            return spNode.IsLibrary || spNode.IsFolder || spNode.IsDocument;
        }

        /// <summary>
        /// Asks, deletes the folder with its content, then refreshes the parent node.
        /// </summary>
        public static void DeleteFSFolder(DirectoryNode dirNode)
        {
            // Rechecking IsEnabled makes the root, or a folder that has vanished, return silently
            // with no prompt.
            if (!IsEnabled(dirNode))
            {
                return;
            }
            string sConfirm = string.Format("Are you sure you want to delete the folder '{0}' \n and all its contents?", dirNode.DirInfo.Name);
            // Button2 (No) is the default, so pressing Enter does not delete.
            if (MessageBox.Show(sConfirm, "Delete Folder", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            // IsEnabled guaranteed a Parent. The parent and its tree are read here because the
            // refresh targets the parent once its child is gone.
            DirectoryNode parentNode = (DirectoryNode)dirNode.Parent;
            FileSystemTreeView treeView = dirNode.TreeView;
            if (DeleteFSFolder(dirNode.DirInfo.FullName) && treeView != null)
            {
                treeView.RefreshNode(parentNode);
                treeView.LoadDetails(parentNode);
            }
        }

        public static bool DeleteFSFolder(string folderPath)
        {
            bool bOk = false;
            string error = "";
            try
            {
                // Deletes the folder through FSHelper.DeleteFolder and takes its result. If that
                // returns false without throwing, the log row says only "Failed" and no message
                // box appears.
                bOk = FSHelper.DeleteFolder(folderPath);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                MessageBox.Show(string.Format("The folder cannot be deleted due to the reason:\n\n{0}", ex.Message), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Every attempt is logged, whether it succeeds or fails.
                WriteActionLog(bOk, "Delete a folder", folderPath, "FS", error);
            }
            return bOk;
        }

        public static bool DeleteFSFile(string filePath)
        {
            bool bOk = false;
            string error = "";
            try
            {
                // Takes the result of FSHelper.DeleteFile. An exception is shown and then logged
                // by the finally block.
                bOk = FSHelper.DeleteFile(filePath, true);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                MessageBox.Show(string.Format("The file cannot be deleted due to the reason:\n\n{0}", ex.Message), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                WriteActionLog(bOk, "Delete a file", filePath, "FS", error);
            }
            return bOk;
        }

        /// <summary>
        /// Asks with the same texts as the list, recycles the library or folder, then refreshes
        /// the parent node.
        /// </summary>
        public static void DeleteSPFolder(SPFolderNode pSPSelNode)
        {
            // Rechecking IsEnabled skips the site root, recycle bin content and version nodes
            // without asking.
            if (!IsEnabled(pSPSelNode))
            {
                return;
            }
            SharePointNode spNode = pSPSelNode.DirInfo;
            string sConfirm = string.Format("Are you sure you want to delete '{0}'?", spNode.Name);
            // The checks do not exclude each other. A node flagged as both library and folder gets
            // the folder text; any other node keeps the generic question.
            if (spNode.IsLibrary)
            {
                string sMessage = "This Document Library will be removed and all its files will be deleted.\n\nAre you sure you want to move this Document Library to the site Recycle Bin?";
                sConfirm = string.Format("Selected Document Library: '{0}'\n\n{1}", spNode.Name, sMessage);
            }
            if (spNode.IsFolder)
            {
                sConfirm = string.Format("Are you sure you want to recycle the folder '{0}' \n and all its contents?", spNode.Name);
            }
            if (MessageBox.Show(sConfirm, "Delete Selected Items", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            // The parent is null when the node does not sit under an SPFolderNode. The delete
            // still runs, but nothing is refreshed.
            SPFolderNode parentNode = pSPSelNode.Parent as SPFolderNode;
            SharePointTreeView treeView = pSPSelNode.TreeView;
            Cursor.Current = Cursors.WaitCursor;
            // The refresh runs only after a successful delete, and only when both the parent and
            // the tree are known.
            if (DeleteSPObject(spNode) && parentNode != null && treeView != null)
            {
                treeView.RefreshNode(parentNode);
                treeView.LoadDetails(parentNode);
            }
            // The default cursor comes back whether or not the delete succeeded.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// DeleteObject shows its own message on failure.
        /// </summary>
        public static bool DeleteSPObject(SharePointNode spInfo)
        {
            // Picks the action name from the node's flags. Folder is tested before library, so a
            // node flagged as both is logged as "Delete a folder"; anything else is logged as a
            // document.
            string strAction = "Delete a document";
            if (spInfo.IsFolder)
            {
                strAction = "Delete a folder";
            }
            else if (spInfo.IsLibrary)
            {
                strAction = "Delete a document library";
            }
            // No error text is passed on, so a failed row reads just "Failed".
            bool bOk = SharePointConnector.DeleteObject(spInfo);
            WriteActionLog(bOk, strAction, spInfo.FullPath, "SP", "");
            return bOk;
        }

        /// <summary>
        /// Builds the log row from the given action, path and direction. "Done" is used on success;
        /// otherwise "Failed", with the reason appended when one is known.
        /// </summary>
        private static void WriteActionLog(bool bOk, string strAction, string strPath, string strDirection, string strErrMsg)
        {
            LogListEntry loglistentry = new LogListEntry();
            string message = "Done";
            if (!bOk)
            {
                loglistentry.IsError = true;
                message = "Failed";
                if (!string.IsNullOrEmpty(strErrMsg))
                {
                    message = string.Format("Failed due to the reason: {0}", strErrMsg);
                }
            }
            loglistentry.ActionName = strAction;
            loglistentry.Direction = strDirection;
            loglistentry.StatusMessage = message;
            loglistentry.SourceFolder = strPath;

            CommonLogger.Log(loglistentry);
        }
    }
}
