/*
 * Runs three bulk SharePoint commands: check-in, renaming to the naming convention, and field
 * update. It also holds the enablement test they share. Each command follows the same two-pass
 * pattern. It resets InternalClipboard, runs a Prepare worker from ConnectorManager on the thread
 * pool behind a modal ProgressWindow, then reads the clipboard count to decide whether anything
 * was found. If something was found, the user confirms or fills in a dialog. The same myData
 * array, now carrying the dialog's answers in its later slots, goes to a Start worker behind a
 * second ProgressWindow. Any exception is swallowed and shows up only as a false return.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.SharePoint.Client;
using Migrator.Connectors;
using Migrator.Views;
using Migrator.Common;
using Migrator.DataBase;
using System.Windows.Forms;

namespace Migrator.Commands
{
    class CmdBulkOperations
    {
        /// <summary>
        /// Decides whether a bulk command is offered for the clicked element, and null is never
        /// enabled. A SharePointNode that is a site is refused only for SP_BULK_EDIT. An
        /// SPFolderNode needs a DirInfo that is a container and not a recycle bin, and again a site
        /// is refused only for SP_BULK_EDIT. For example, a folder node over a site container
        /// returns false for SP_BULK_EDIT but true for any other command. Recycle-bin
        /// SharePointNodes are refused, and elements of any other type return true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEnabled(object pointedElement, AbstractView.CMDs cmdID)
        {
            if (pointedElement == null)
                return false;

            // The SPFolderNode branch is the else of this test, so it runs only when the element
            // is not a SharePointNode being asked about SP_BULK_EDIT.
            if ((pointedElement is SharePointNode) && cmdID == AbstractView.CMDs.SP_BULK_EDIT)
            {
                if ((pointedElement as SharePointNode).IsSPSite)
                    return false;
            }
            else
                if (pointedElement is SPFolderNode)
                {
                    SPFolderNode node = pointedElement as SPFolderNode;
                    if ((node != null) && (node.DirInfo != null))
                        if (node.DirInfo.IsContainer && !node.DirInfo.IsRecycleBinContainer)
                        {
                            if(node.DirInfo.IsSPSite && (cmdID == AbstractView.CMDs.SP_BULK_EDIT))
                                return false;
                            return true;
                        }
                    // An SPFolderNode with no DirInfo, or whose DirInfo is not a container or is a
                    // recycle bin, is disabled.
                    return false;
                }

            // Reached by SharePointNodes that passed the site check and by elements of other
            // types; only the SharePointNode recycle-bin case is refused here.
            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                return false;

            return true;
        }

        /// <summary>
        /// Checks in the checked-out files found under the selected items. Returns true when
        /// nothing is found, when the user declines, or when both passes finish; it returns false
        /// only when an exception is caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BulkCheckIn(ref object[] items)
        {
            bool result = true;
            // Slot layout shared with the workers: [0] selected items, [1] check-in comment, [2]
            // update-required-fields flag, [3] check-in type. Slots 1 to 3 are still null while
            // the preparation pass runs.
            object[] myData = new Object[4];
            myData[0] = items;

            try
            {
                // Reset before the preparation pass so that the count read afterwards reflects
                // only this run.
                InternalClipboard.ResetList();
                ProgressWindow progressFrm = new ProgressWindow();
                progressFrm.Text = "Bulk Check in";
                progressFrm.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkCheckInSP), progressFrm);
                // ShowDialog blocks the UI thread, so the clipboard count below is read only once
                // the progress window has closed.
                progressFrm.ShowDialog();
                if (InternalClipboard.GetList().Count <= 0 )
                {
                    MessageBox.Show(
                        "No checked out files detected in the selected location(s).",
                        "Bulk check in",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return result;
                }
                string message = string.Format("{0} checked out file(s) detected in the selected location(s). Press \"Check In\" to continue.", InternalClipboard.GetList().Count);

                Migrator.Dialogs.DlgBulgCheckInConfirmation dialog = new Migrator.Dialogs.DlgBulgCheckInConfirmation();
                dialog.SetMessage(message);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    myData[1] = dialog.GetComment();
                    myData[2] = dialog.GetUpdateRequiredFields();
                    // Minor is the default check-in type; it becomes Major only when the dialog
                    // reports that major versioning is selected.
                    myData[3] = AbstractConnector.CheckInTypes.Minor;

                    if (dialog.IsMajorVersioningSelected())
                        myData[3] = AbstractConnector.CheckInTypes.Major;

                    // A fresh ProgressWindow is created for the second pass, since the first one
                    // has already returned from its modal ShowDialog. It carries the same myData
                    // array, now filled in.
                    progressFrm = new ProgressWindow();
                    progressFrm.Text = "Bulk Check in";
                    progressFrm.MyData = myData;
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkCheckInSP), progressFrm);
                    progressFrm.ShowDialog();
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Renames files and folders so their names follow the SharePoint naming convention,
        /// replacing invalid characters with the configured replacement. It uses the same two-pass
        /// flow as BulkCheckIn, but myData holds only the selected items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BulkRenameItems(ref object[] items)
        {
            bool result = true;
            object[] myData = new Object[1];
            myData[0] = items;
            try
            {
                InternalClipboard.ResetList();
                ProgressWindow progressFrm = new ProgressWindow();
                progressFrm.Text = "Enforce SharePoint Naming Convention";
                progressFrm.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkRename), progressFrm);
                progressFrm.ShowDialog();
                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No items detected in the selected location(s).",
                        "Bulk Rename Items",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return result;
                }
                // An empty or missing replacement setting is shown as the label <empty>, so the
                // confirmation text never shows a pair of blank quotes.
                string invalidCharRepl = Migrator.Settings.SettingsReader.GetSPReplacementCharacter();
                if (String.IsNullOrEmpty(invalidCharRepl))
                    invalidCharRepl = "<empty>";

                string message = string.Format(
                    "{0} items(s) detected in the selected location(s).\n\nDo you want to replace invalid characters (if applicable) in file and folder names with \"{1}\"?",
                        InternalClipboard.GetList().Count, invalidCharRepl);

                // The invalid-character list shown defaults to the SharePoint Online definition
                // and switches to the 2010/2013 definition when the current project is not SP
                // Online.
                string listInvalidChar = Migrator.Settings.SettingsReader.GetSPOnlineInvalidCharactersAsString();
                if (!ProjectManager.CurrentProject.IsSPOnline)
                    listInvalidChar = Migrator.Settings.SettingsReader.GetSP20102013InvalidCharactersAsString();

                // Button2 (No) is the default, so pressing Enter does not start the renaming.
                if (MessageBox.Show(
                    message + "\n\nThe current definition for invalid characters:\n\n" + listInvalidChar,
                    "Confirm Bulk Renaming",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    progressFrm = new ProgressWindow();
                    progressFrm.Text = "Enforce SharePoint Naming Convention";
                    progressFrm.MyData = myData;
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkRenameFilesInSP), progressFrm);
                    progressFrm.ShowDialog();
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Sets field values on the files found under the selected items. Returns false for a null
        /// or empty selection or on an exception. It returns true otherwise, including when nothing
        /// is found or the user enters no values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BulkUpdate(ref object[] items)
        {
            bool result = true;

            if (items == null || items.Length == 0)
            {
                return false;
            }

            try
            {
                // Slot layout: [0] selected items, [1] dictionary of values from the dialog, [2]
                // check-in type, [3] create-new-versions choice.
                object[] myData = new Object[4];
                myData[0] = items;
                InternalClipboard.ResetList();
                ProgressWindow progressFrm = new ProgressWindow();
                progressFrm.Text = "Bulk update";
                progressFrm.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkUpdateSP), progressFrm);
                progressFrm.ShowDialog();
                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No files detected in the selected location(s).",
                        "Bulk update",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                              
                    return result;
                }

                // Check if the folder is a library or a folder of a library
                SharePointNode dirInfo = null;
                // Only the first selected item supplies the library whose fields, context and
                // versioning settings drive the dialog. If that item is neither a SharePointNode
                // nor an SPFolderNode, dirInfo stays null. The EnableVersioning read below then
                // throws at the latest, and the catch makes the method return false.
                if (items[0] is SharePointNode)
                    dirInfo = items[0] as SharePointNode;
                else
                    if (items[0] is SPFolderNode)
                        dirInfo = (items[0] as SPFolderNode).DirInfo;

                // Get the fields
                List<Field> fields = SharePointConnector.GetFieldsFromDWS(dirInfo, false);

                string message = string.Format(
                    "Number of detected files in the selected location(s): {0}.  Set values and press \"Update\" to continue.", InternalClipboard.GetList().Count);

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show(
                        "No files detected in the selected location(s).",
                        "Bulk update",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return result;
                }
                if (InternalClipboard.GetList().Count == 0)
                {
                    return true;
                }

                Migrator.Dialogs.DlgBulkUpdateAttributes dialog = new Migrator.Dialogs.DlgBulkUpdateAttributes();
                dialog.SetMessage(message);
                dialog.SetFields(fields);
                dialog.SetClient(SharePointConnector.GetCtxForNode(dirInfo));
                if (!ProjectManager.CurrentProject.IsSPOnline)
                    dialog.SetFixCreateNewVersions();

                // The dialog follows the library. Versioning off calls EnableVersioning(false),
                // while versioning on without minor versions also restricts the dialog to major
                // versioning.
                if (dirInfo.EnableVersioning)
                {
                    if (!dirInfo.AllowMinorVersions)
                    {
                        dialog.SetMajorVersioningOnly();
                    }
                    dialog.EnableVersioning(true);
                }
                else
                    dialog.EnableVersioning(false);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Dictionary<string, object> dict = dialog.GetAttributeValues();
                    // If no values were chosen there is nothing to write, so the update pass is
                    // skipped and the method returns true.
                    if (dict == null || dict.Count == 0)
                    {
                        return result;
                    }
                    myData[1] = dict;
                    myData[2] = AbstractConnector.CheckInTypes.Minor;

                    if (dialog.IsMajorVersioningSelected())
                        myData[2] = AbstractConnector.CheckInTypes.Major;

                    myData[3] = dialog.GetCreateNewVersions();
                    progressFrm = new ProgressWindow();
                    progressFrm.Text = "Bulk update";
                    progressFrm.MyData = myData;
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.StartBulkUpdateSP), progressFrm);
                    
                    // On Cancel, ConnectorManager's maximum count is set to zero and its progress
                    // callback is cleared.
                    if (progressFrm.ShowDialog() == DialogResult.Cancel)
                    {
                        ConnectorManager.SetMaxCount(0);
                        ConnectorManager.SetProgressCallback(null);
                    }
                }

            }
            catch (Exception)
            {                
                result = false;
            }
            return result;
        }


    }
}
