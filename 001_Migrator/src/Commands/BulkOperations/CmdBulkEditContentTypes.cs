/*
 * Lets the user assign one content type to every document found under the selected SharePoint
 * locations. IsEnabled decides whether the menu command applies to the pointed node. Execute runs
 * two thread-pool passes, each behind a modal ProgressWindow. The first pass, PrepareBulkUpdateSP,
 * fills the shared InternalClipboard list with target documents; the dialog then shows their count
 * and the library's content types. The second pass, StartBulkUpdateSP, applies the choice,
 * receiving every parameter through the object array in ProgressWindow.MyData.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;

using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;
using Migrator.Settings;
using Migrator.DataBase;

using Microsoft.SharePoint.Client;

namespace Migrator.Commands.BulkOperations
{
	public class CmdBulkEditContentTypes
	{
        /// <summary>
        /// A null node or any other command id gives false. Node types other than the two tested
        /// here fall through to true.
        /// </summary>
        public static bool IsEnabled(object pointedElement, AbstractView.CMDs cmdID)
        {
            if (pointedElement == null || cmdID != AbstractView.CMDs.SP_BULK_EDIT_CONTENT_TYPES)
            {
                return false;
            }
            else
            {
                if (pointedElement is SharePointNode)
                {
                    SharePointNode spNode = (SharePointNode)pointedElement;
                    // Sites, and nodes with content types disabled, cannot take this command.
                    if(spNode.IsSPSite == true || spNode.ContentTypesEnabled == false)
                    {
                        return false;
                    }

                }
                else if (pointedElement is SPFolderNode)
                {
                    SPFolderNode spNode = (SPFolderNode)pointedElement;

                    // A folder node qualifies only when it wraps a container that is not the
                    // recycle bin, is not a site, and has content types enabled.
                    if (spNode != null && spNode.DirInfo != null && (spNode.DirInfo).IsContainer)
                    {
                        if (spNode.DirInfo.IsRecycleBinContainer)
                            return false;

                        if (spNode.DirInfo.IsSPSite == true || spNode.DirInfo.ContentTypesEnabled == false)
                        {
                            return false;
                        }

                        return true;
                    }

                    return false;
                }

                // Only SharePointNode and unrecognised types reach this point, and a
                // SharePointNode that is the recycle bin is still excluded.
                if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Returns false only for null or empty items or when an exception is caught. An empty scan
        /// or a cancelled dialog still returns true.
        /// </summary>
        public static bool Execute(ref object[] items)
        {
            bool fOk = true;

            if (items == null || items.Length == 0)
                return false;

            try
            {
                // The workers read these slots: 0 is the selected items, 1 the attribute map, 2
                // the check-in type, 3 the create-new-versions flag. Only slot 0 is filled before
                // the scan.
                object[] myData = new object[4];
                myData[0] = items;

                // The scan collects into this shared list, so it must be cleared first or items
                // from an earlier command would be counted too.
                InternalClipboard.ResetList();

                ProgressWindow pw = new ProgressWindow();
                pw.Text = "Bulk update Content Types";
                pw.MyData = myData;

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareBulkUpdateSP), pw);
                // ShowDialog blocks until the window closes, so the clipboard list is complete
                // when its count is read below.
                pw.ShowDialog();

                if (InternalClipboard.GetList().Count <= 0)
                {
                    MessageBox.Show("No files detected in the selected location(s).",
                        "Bulk update Content Types",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return fOk;
                }


                SharePointNode folderInfo = null;

                // The first selected item alone decides which content types and versioning
                // settings are offered.
                if (items[0] is SharePointNode)
                {
                    folderInfo = items[0] as SharePointNode;
                }
                else if (items[0] is SPFolderNode)
                {
                    folderInfo = (items[0] as SPFolderNode).DirInfo;
                }

                if (InternalClipboard.GetList().Count <= 0)
                {
                   MessageBox.Show("No files detected in the selected location(s).",
                       "Bulk update Content Types",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return fOk;
                }

                Dictionary<string, string> lstts = SharePointConnector.GetContentTypesFromDWS(folderInfo);

                DlgBulkUpdateContentTypes  dlg = new DlgBulkUpdateContentTypes();
                
                dlg.SetListOfTypes(lstts);
                dlg.SetDocsCount( InternalClipboard.GetList().Count);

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
                    string selectedTypeId = dlg.GetSelectedTypeId();
                    string selectedTypeName = dlg.GetSelectedTypeName();

                    Dictionary<String, Object> attributes = new Dictionary<string, object>();

                    // Name and id are joined with a '>;<' separator, so a type named Memo with id
                    // X1 becomes 'Memo>;<X1'.
                    string foundItem = string.Format("{0}>;<{1}", selectedTypeName, selectedTypeId);
                    attributes.Add("ContentTypeId", foundItem);

                    if (attributes == null || attributes.Count == 0)
                    {
                        return fOk;
                    }

                    myData[1] = attributes;
                    myData[2] = AbstractConnector.CheckInTypes.Minor;

                    if (dlg.IsMajorVersioningSelected())
                        myData[2] = AbstractConnector.CheckInTypes.Major;

                    myData[3] = dlg.GetCreateNewVersions();

                    // A second window is created because the first has already been shown and
                    // closed; the same myData array, now filled, is reused.
                    pw = new ProgressWindow();
                    pw.Text = "Bulk update Document Content Types";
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
            catch (Exception ex)
            {
                fOk = false;
            }

            return fOk;
        }
	}
}
