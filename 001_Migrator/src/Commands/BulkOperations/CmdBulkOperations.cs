/*
 * Provides three bulk SharePoint commands (check in, enforced renaming and attribute update) plus
 * the test that enables them on a node. Each command follows the same pattern. It clears the
 * shared InternalClipboard, runs a Prepare worker on the thread pool behind a modal ProgressWindow
 * to collect targets, and confirms with the user using the collected count. It then runs a Start
 * worker behind a second ProgressWindow. Parameters reach the workers only through the object
 * array in ProgressWindow.MyData, and the slot layout differs per command. A caught exception
 * makes a command return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Security;
using System.Security.Cryptography;

using ZetaLongPaths;
using Microsoft.SharePoint.Client;

using Migrator.Common;
using Migrator.DataBase;
using Migrator.Settings;
using Migrator.Connectors;
using Migrator.Views;
using Migrator.Dialogs;

namespace Migrator.Commands.BulkOperations
{
    public class CmdBulkOperations
    {
        /// <summary>
        /// Unlike the other bulk commands, this test does not filter on cmdID. The only exception
        /// is that SP_BULK_EDIT rules out sites.
        /// </summary>
        public static bool IsEnabled(object pointedElement, AbstractView.CMDs cmdID)
        {

            if (pointedElement == null)
                return false;

            // A SharePointNode that is a site is rejected only for SP_BULK_EDIT. Any other
            // SharePointNode goes on to the recycle-bin test below.
            if(pointedElement is SharePointNode && cmdID == AbstractView.CMDs.SP_BULK_EDIT)
            {
                if ((pointedElement as SharePointNode).IsSPSite)
                {
                    return false;
                }

            }else if (pointedElement is SPFolderNode)
            {
                SPFolderNode dirInfo = pointedElement as SPFolderNode;

                // A folder node needs a container that is not the recycle bin. A site container
                // passes for every command id except SP_BULK_EDIT.
                if (dirInfo != null && dirInfo.DirInfo != null && (dirInfo.DirInfo).IsContainer)
                {
                    if(dirInfo.DirInfo.IsRecycleBinContainer)
                        return false;

                    if (dirInfo.DirInfo.IsSPSite && cmdID == AbstractView.CMDs.SP_BULK_EDIT)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }

            // Nodes of unrecognised types end up enabled.
            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                return false;

            return true;
        }

        /// <summary>
        /// Does not check items for null or empty; the array goes to the prepare worker as it is.
        /// An empty scan or a declined dialog returns true.
        /// </summary>
        public static bool BulkCheckIn(ref object[] items)
        {
            bool fOk = true;

            // Slot layout for the check-in workers: 0 is items, 1 the check-in comment, 2 the
            // update-required-fields flag, 3 the check-in type. This differs from BulkUpdate,
            // which keeps the check-in type in slot 2.
            object[] myData = new object[4];
            myData[0] = items;

            try
            {
                // Clearing first is needed because the prepare worker collects checked-out files
                // into this shared list.
                InternalClipboard.ResetList();

                ProgressWindow pw = new ProgressWindow();
                pw.Text = "Bulk Check in";
                pw.MyData = myData;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkCheckInSP), pw);
                pw.ShowDialog();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show("No checked out files detected in the selected location(s).",
                        "Bulk check in",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return fOk;
                }

                // With 12 files found, the message starts '12 checked out file(s) detected'.
                string msg = string.Format("{0} checked out file(s) detected in the selected location(s). " +
                    "Press \"Check In\" to continue.", InternalClipboard.GetList().Count);

                DlgBulgCheckInConfirmation dlg = new DlgBulgCheckInConfirmation();
                dlg.SetMessage(msg);
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    myData[1] = dlg.GetComment();
                    myData[2] = dlg.GetUpdateRequiredFields();
                    // Minor is the default; choosing major versioning in the dialog overrides it.
                    myData[3] = AbstractConnector.CheckInTypes.Minor;

                    if (dlg.IsMajorVersioningSelected())
                        myData[3] = AbstractConnector.CheckInTypes.Major;

                    // A fresh window is needed because the first has already been shown and
                    // closed; the filled myData array is reused.
                    pw = new ProgressWindow();
                    pw.Text = "Bulk Check in";
                    pw.MyData = myData;

                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkCheckInSP), pw);
                    pw.ShowDialog();
                }
            }
            catch (System.Exception ex)
            {
                fOk = false;
            }
            return fOk;
        }

        public static bool BulkRenameItems(ref object[] items)
        {
            bool fOk = true;

            // Only the selection is handed to the rename workers.
            object[] myData = new object[1];
            myData[0] = items;

            try
            {
                InternalClipboard.ResetList();

                ProgressWindow pw = new ProgressWindow();
                pw.Text = "Enforce SharePoint Naming Convention";
                pw.MyData = myData;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkRename), pw);
                pw.ShowDialog();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show("No items detected in the selected location(s).",
                        "Bulk Rename Items",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    // An empty scan ends the command with success.
                    return true;
                }

                string replacementCharacter = SettingsReader.GetSPReplacementCharacter();

                // An unset replacement character is shown as '<empty>' only in the prompt.
                if(string.IsNullOrEmpty(replacementCharacter))
                {
                    replacementCharacter = "<empty>";
                }

                string msg = string.Format("{0} items(s) detected in the selected location(s)." +
                    "\n\nDo you want to replace invalid characters (if applicable) in file and folder names with \"{1}\"?",
                    InternalClipboard.GetList().Count, replacementCharacter);

                // The list shown depends on the project: the SharePoint Online list by default,
                // and the 2010/2013 list for projects that are not online.
                string invalidChars = SettingsReader.GetSPOnlineInvalidCharactersAsString();

                if (!ProjectManager.CurrentProject.IsSPOnline)
                {
                    invalidChars = SettingsReader.GetSP20102013InvalidCharactersAsString();
                }

                // The second button, No, is the default, so pressing Enter does not start the
                // renaming.
                if (MessageBox.Show(msg + "\n\nThe current definition for invalid characters:\n\n" + invalidChars,
                    "Confirm Bulk Renaming",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    pw = new ProgressWindow();
                    pw.Text = "Enforce SharePoint Naming Convention";
                    pw.MyData = myData;

                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkRenameFilesInSP), pw);
                    pw.ShowDialog();
                }
            }
            catch (System.Exception ex)
            {
                fOk = false;
            }

            return fOk;
        }

        /// <summary>
        /// Returns false for null or empty items before the clipboard is touched.
        /// </summary>
        public static bool BulkUpdate(ref object[] items)
        {
            bool fOk = true;

            if (items == null || items.Length == 0)
                return false;

            try
            {
                // Slots: 0 is items, 1 the attribute map from the dialog, 2 the check-in type, 3
                // the create-new-versions flag.
                object[] myData = new object[4];
                myData[0] = items;

                InternalClipboard.ResetList();

                ProgressWindow pw = new ProgressWindow();
                pw.Text = "Bulk update";
                pw.MyData = myData;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkUpdateSP), pw);
                pw.ShowDialog();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show("No files detected in the selected location(s).",
                        "Bulk update",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return fOk;
                }

                SharePointNode folderInfo = null;

                // The fields, client context and versioning settings come from the first selected
                // item only; later items are not consulted.
                if (items[0] is SharePointNode)
                {
                    folderInfo = items[0] as SharePointNode;
                }
                else if (items[0] is SPFolderNode)
                {
                    folderInfo = (items[0] as SPFolderNode).DirInfo;
                }

                List<Field> lstfs = SharePointConnector.GetFieldsFromDWS(folderInfo, false);
                string msg = string.Format("Number of detected files in the selected location(s): {0}.  Set values and press \"Update\" to continue.",
                        InternalClipboard.GetList().Count);

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show("No files detected in the selected location(s).",
                        "Bulk update",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return fOk;
                }

                if (InternalClipboard.GetList().Count == 0)
                    return true;

                DlgBulkUpdateAttributes dlg = new DlgBulkUpdateAttributes();
                dlg.SetMessage(msg);
                dlg.SetFields(lstfs);

                dlg.SetClient(SharePointConnector.GetCtxForNode(folderInfo));

                // For projects that are not online, the create-new-versions option is fixed
                // through SetFixCreateNewVersions.
                if (!ProjectManager.CurrentProject.IsSPOnline)
                {
                    dlg.SetFixCreateNewVersions();
                }

                // The dialog's versioning options follow the library: major-only when minor
                // versions are off, and disabled when versioning is off.
                if (folderInfo.EnableVersioning)
                {
                    if (folderInfo.AllowMinorVersions == false)
                        dlg.SetMajorVersioningOnly();

                    dlg.EnableVersioning(true);
                }
                else
                {
                    dlg.EnableVersioning(false);
                }

                var result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Dictionary<String, Object> attributes = dlg.GetAttributeValues();

                    // When no values were chosen there is nothing to write, so the update pass is
                    // skipped and the method reports success.
                    if (attributes == null || attributes.Count == 0)
                    {
                        return fOk;
                    }

                    myData[1] = attributes;
                    myData[2] = AbstractConnector.CheckInTypes.Minor;

                    if(dlg.IsMajorVersioningSelected())
                        myData[2] = AbstractConnector.CheckInTypes.Major;

                    myData[3] = dlg.GetCreateNewVersions();

                    pw = new ProgressWindow();
                    pw.Text = "Bulk update";
                    pw.MyData = myData;

                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkUpdateSP), pw);
                    // On cancel, the connector's max count and progress callback are cleared, so
                    // nothing stays tied to the closed window.
                    if (pw.ShowDialog() == DialogResult.Cancel)
                    {
                        ConnectorManager.SetMaxCount(0);
                        ConnectorManager.SetProgressCallback(null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                fOk = false;
            }
            return fOk;
        }

    }
}
