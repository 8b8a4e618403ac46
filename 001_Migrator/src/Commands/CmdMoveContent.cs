/*
 * Moves SharePoint documents and folders that were marked for moving into a chosen library or
 * folder. IsEnabled checks the pointed node. Execute takes the pending list from
 * InternalClipboard, keeps only documents and folders, clears the clipboard and hands the
 * destination and list to ConnectorManager.StartMoveItemsSP on a thread-pool thread. A modal
 * ProgressWindow carries that data and blocks the UI until the work ends or the user cancels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Common;
using System.Threading;
using Migrator.Views;
using static Migrator.LicenseUtil.Configuration;
using ZetaLongPaths;

namespace Migrator.Commands
{
    /// <summary>
    /// Move SharePoint objects within SharePoint
    /// </summary>
    public class CmdMoveContent
    {
        /// <summary>
        /// Checks whether the current item could be moved.
        /// </summary>
        /// <param name="pointedElement">selected item</param>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }
            // The command is offered only while SharePointConnector.IsSPOnline is true, whatever
            // the pointed object is.
            if (SharePointConnector.IsSPOnline == false) return false;

            if (pointedElement is SharePointNode)
            {
                var spNode = pointedElement as SharePointNode;
                if (spNode.IsDocument || spNode.IsFolder)
                {
                    return true;
                }
            }
            else
                if (pointedElement is SPFolderNode)
            {
                SPFolderNode spFolderNode = pointedElement as SPFolderNode;
                if (spFolderNode.DirInfo != null)
                {
                    if (spFolderNode.DirInfo.IsDocument || spFolderNode.DirInfo.IsFolder)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Changes the parent only of the SharePoint traget items. 
        /// NOTE, the target items will be moved NOT copied, since the best practice in SharePoint 
        /// is to move the content to another folder/site/library etc. rather than contentanment
        /// </summary>
        /// <param name="destNode">Destination object</param>
        public static bool Execute(SharePointNode destNode)
        {
            if (destNode == null)
            {
                return false;
            }
            if ((destNode.IsLibrary == false) && (destNode.IsFolder == false))
            {
                return false;
            }

            List<Object> destNodes = InternalClipboard.GetList2Move();
            List<SharePointNode> tgtNodes = new List<SharePointNode>();

            // Nulls, non-SharePoint objects and nodes that are neither a document nor a folder are
            // dropped silently, so the list can end up empty.
            foreach (Object o in destNodes)
            {
                if (o != null)
                {
                    if (o is SharePointNode)
                    {
                        SharePointNode spNode = o as SharePointNode;
                        if (spNode.IsDocument || spNode.IsFolder)
                        {
                            tgtNodes.Add(spNode);
                        }
                    }
                }
            }

            // The clipboard is reset before the move starts, so the pending list is consumed even
            // if the user cancels the progress window.
            InternalClipboard.ResetList();

            // Index 0 holds the destination and index 1 the filtered list; the progress window
            // carries this array to the queued worker, which receives the window as its state
            // object.
            object[] myData = new object[2];
            myData[0] = destNode;
            myData[1] = tgtNodes;

            ProgressWindow fProgress = new ProgressWindow();
            fProgress.Text = "Move content";
            fProgress.MyData = myData;
            ThreadPool.QueueUserWorkItem(ConnectorManager.StartMoveItemsSP, fProgress);

            // ShowDialog blocks until the window closes. On Cancel the shared connector settings
            // are reset: the max count goes to zero and the progress callback is removed. Errors
            // during the reset are ignored, and the cursor ends at the default.
            if (fProgress.ShowDialog() == DialogResult.Cancel)
            {
                try
                {
                    ConnectorManager.SetMaxCount(0);
                    ConnectorManager.SetProgressCallback(null);
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                }
                catch (Exception)
                {
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }

            // True means only that the move was started; its outcome is not reported here.
            return true;
        }
    }
}
