/*
 * Creates a folder in one of two places: the local file system below a DirectoryNode, or
 * SharePoint below an SPFolderNode. Both paths follow the same order. First a null guard, then the
 * name dialog (cancelling ends the call silently). Then the create inside a try: an exception
 * shows a message box, and the finally block writes one action log row whatever the outcome. Last,
 * the parent node and its details are refreshed, but only when creation succeeded. IsEnabled
 * decides which of the two entry points the UI may offer.
 */
using System;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;

namespace Migrator.Commands
{
    /// <summary>
    /// Creates a folder in the file system or in SharePoint below the given tree node, then
    /// refreshes that node and the list.
    /// </summary>
    public static class CmdCreateNewFolder
    {
        /// <summary>
        /// Enabled for an existing local folder, and for a SharePoint library or folder outside the
        /// recycle bin.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
        {
            // A null element is never enabled.
            if (pointedElement == null)
            {
                return false;
            }
            if (pointedElement is DirectoryNode)
            {
                DirectoryNode dirNode = (DirectoryNode)pointedElement;
                // A local folder counts only if it still exists on disk when the check runs.
                return dirNode.DirInfo != null && dirNode.DirInfo.Exists;
            }

            SharePointNode spNode = pointedElement as SharePointNode;
            // A SharePoint tree node wraps its SharePointNode in DirInfo. Unwrapping it lets tree
            // nodes and list items be judged by the same flags. A null DirInfo falls through to
            // false.
            if (pointedElement is SPFolderNode)
            {
                spNode = (pointedElement as SPFolderNode).DirInfo;
            }
            // Containers inside the recycle bin are excluded even when they are libraries or
            // folders.
            if (spNode == null || spNode.IsRecycleBinContainer)
            {
                return false;
            }
            return spNode.IsLibrary || spNode.IsFolder;
        }

        public static void CreateFSFolder(DirectoryNode parentFolder)
        {
            // Invalid input returns here without a dialog and without a log row.
            if (parentFolder == null || parentFolder.DirInfo == null)
            {
                return;
            }
            DlgNewFSDirectory newDirDlg = new DlgNewFSDirectory();
            // Cancelling the dialog leaves no log row.
            if (newDirDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            bool bOk = false;
            string error = "";
            try
            {
                // If CreateNewFolder returns false without throwing, no message box appears, and
                // the log row says only "Failed".
                bOk = FSHelper.CreateNewFolder(parentFolder.DirInfo.FullName, newDirDlg.NewFolder);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                ShowError(ex.Message);
            }
            finally
            {
                // The logged path joins the parent folder and the new name with a backslash, e.g.
                // C:\Data plus New gives C:\Data\New. It is logged for success and failure alike.
                WriteActionLog(bOk, parentFolder.DirInfo.FullName + "\\" + newDirDlg.NewFolder, "FS", error);
            }

            // Refreshes only on success, and only when the node still belongs to a tree.
            // RefreshNode reloads the node, then LoadDetails shows its content in the list.
            if (bOk && parentFolder.TreeView != null)
            {
                parentFolder.TreeView.RefreshNode(parentFolder);
                parentFolder.TreeView.LoadDetails(parentFolder);
            }
        }

        public static void CreateSPFolder(SPFolderNode spParentFolder)
        {
            if (spParentFolder == null || spParentFolder.DirInfo == null)
            {
                return;
            }
            DlgNewSPDirectory newDirDlg = new DlgNewSPDirectory();
            if (newDirDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            bool bOk = false;
            string error = "";
            try
            {
                // The wait cursor is set inside the try, so the finally block restores it even
                // when the connector throws.
                Cursor.Current = Cursors.WaitCursor;
                bOk = SharePointConnector.CreateFolder(spParentFolder.DirInfo, newDirDlg.FolderName);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                ShowError(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                // The SharePoint path joins the parent URL and the name with '/', e.g.
                // /sites/a/Docs plus New gives /sites/a/Docs/New.
                WriteActionLog(bOk, spParentFolder.DirInfo.URL + "/" + newDirDlg.FolderName, "SP", error);
            }

            // Same refresh rule as on the file system side: only after success and only inside a
            // tree.
            if (bOk && spParentFolder.TreeView != null)
            {
                spParentFolder.TreeView.RefreshNode(spParentFolder);
                spParentFolder.TreeView.LoadDetails(spParentFolder);
            }
        }

        /// <summary>
        /// Both create methods use this one text for thrown errors.
        /// </summary>
        private static void ShowError(string strMessage)
        {
            MessageBox.Show(string.Format("The folder cannot be created in the selected location\n due to the reason:\n\n{0}", strMessage), "",
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Fills the action name, direction, status and path. "Done" is used on success; otherwise
        /// "Failed", with the reason appended when one is known.
        /// </summary>
        private static void WriteActionLog(bool bOk, string strPath, string strDirection, string strErrMsg)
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
            loglistentry.ActionName = "Create a folder";
            loglistentry.Direction = strDirection;
            loglistentry.StatusMessage = message;
            loglistentry.SourceFolder = strPath;

            CommonLogger.Log(loglistentry);
        }
    }
}
