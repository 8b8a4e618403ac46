/*
 * Exports the metadata of documents under a selected SharePoint library or folder to Excel.
 * IsEnabled decides whether the command applies to the pointed element. Execute fills a shared
 * clipboard list on a background worker behind a modal progress window, then lets the user pick
 * fields in a wizard. Each document becomes a dictionary of column name to string value, and these
 * are converted to ExpandoObjects and, after confirmation, passed to MetadataExporter.
 * GetValueFromNode builds each row from selected Field objects and marker strings, using
 * GetStringValueFromListItem to flatten SharePoint field values and GetFormatedDateTime to
 * normalise date strings.
 */
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Migrator.Commands
{
    public class CmdExportMetaData
    {
        /// <summary>
        /// Resolved through reflection so the logger below is named after this class.
        /// </summary>
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(classType);

        /// <summary>
        /// Returns false for null and for a SharePointNode that is a site, is not a container, or
        /// is a recycle bin container. An SPFolderNode is accepted only when its DirInfo is a
        /// container that is neither a site nor a recycle bin. Any other object type returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
                return false;
            if (pointedElement is SharePointNode)
            {
                SharePointNode spNode = pointedElement as SharePointNode;
                if (spNode.IsSPSite || !spNode.IsContainer)
                    return false;
            }
            else if (pointedElement is SPFolderNode)
            {
                SPFolderNode spNodeView = pointedElement as SPFolderNode;
                // Every failed condition here, including a null DirInfo, makes the command
                // unavailable for the folder view node.
                if (spNodeView != null && spNodeView.DirInfo != null && spNodeView.DirInfo.IsContainer && !spNodeView.DirInfo.IsRecycleBinContainer)
                {
                    if (spNodeView.DirInfo.IsSPSite || !spNodeView.DirInfo.IsContainer)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }

            // Reached for a SharePointNode that passed the first check or for an object of any
            // other type; only recycle bin SharePointNodes are excluded here.
            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                return false;

            return true;
        }

        /// <summary>
        /// Returns false when items is null or empty or when any step throws. Every path where
        /// nothing is found, the user cancels or declines, or no field is chosen returns true. Only
        /// items[0] decides the source node, the file name and the dialog texts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Execute(ref object[] items)
        {
            bool success = true;

            if (items == null || items.Length == 0)
                return false;

            try
            {
                // Only slot 0 is set here; the array reaches the worker through the progress
                // window's MyData.
                object[] myData = new object[4];
                myData[0] = items;

                // Reset the clipboard
                InternalClipboard.ResetList();

                // The worker gets the window as its state and fills the clipboard list. ShowDialog
                // blocks until the window closes, so the list is read only after the worker's run.
                // The reset beforehand keeps entries from an earlier run out of this count.
                ProgressWindow pw = new ProgressWindow();
                pw.Text = "Export Metadata to Excel";
                pw.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ConnectorManager.PrepareExportMetadataSp), pw);
                pw.ShowDialog();

                // Get the Clipboard
                List<object> SPNodes = InternalClipboard.GetList();
                if (SPNodes.Count <= 0) // don't progress we haven't data
                {
                    System.Windows.Forms.MessageBox.Show("No files detected in the selected location.", "Export Metadata to Excel", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return success;
                }
                else
                {
                    // For an SPFolderNode the underlying DirInfo supplies the fields, the
                    // versioning flag and the path.
                    SharePointNode spNode = null;
                    if (items[0] is SharePointNode)
                        spNode = items[0] as SharePointNode;
                    else if (items[0] is SPFolderNode)
                        spNode = (items[0] as SPFolderNode).DirInfo;

                    // The fields offered in the wizard come from this node, and its versioning
                    // flag controls whether the version option is offered.
                    List<Field> fields = SharePointConnector.GetAllFieldsFromDWS(spNode);

                    string strSelectedElementTxt = "Document Library";
                    if (spNode.IsFolder)
                        strSelectedElementTxt = "Folder";

                    DlgExportMetadataWizard dlg = new DlgExportMetadataWizard();
                    dlg.SetData(fields);
                    dlg.SetSupportVersioning(spNode.EnableVersioning);

                    dlg.FillList();

                    dlg.SetDocumentsCountLabel(InternalClipboard.GetList().Count);
                    dlg.SetSelectedPath(spNode.FullPath);
                    dlg.SetSelectedElementText(strSelectedElementTxt);
                    // Cancelling the wizard, or confirming it with no field chosen, ends with true
                    // and no export.
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        List<object> selectedFields = dlg.GetSelectedData();

                        if (selectedFields == null || selectedFields.Count == 0)
                            return true;

                        List<object> spFiles = InternalClipboard.GetList();
                        List<SharePointNode> sharePointListItems = new List<SharePointNode>();
                        // Only clipboard entries that are SharePointNode documents become rows;
                        // folders and objects of other types are skipped.
                        foreach (var item in spFiles)
                        {
                            if (item is SharePointNode)
                            {
                                SharePointNode spNodeItem = item as SharePointNode;

                                if (spNodeItem.IsDocument)
                                    sharePointListItems.Add(spNodeItem);
                            }
                        }

                        List<Dictionary<string, object>> sharePointProps = new List<Dictionary<string, object>>();
                        foreach (var item in sharePointListItems)
                        {
                            var dictFields = GetValueFromNode(item, selectedFields);
                            //Don't appent empty values, it will break the system during export.
                            if (dictFields != null && dictFields.Count > 0)
                                sharePointProps.Add(dictFields);
                        }

                        // Convert dict to ExpandoObject
                        List<object> sharePointExpando = new List<object>();
                        foreach (var item in sharePointProps)
                        {
                            dynamic expandoProps = new ExpandoObject();
                            // Casting to a collection of key/value pairs lets each dictionary
                            // entry become a dynamic member named after its column key, so a key
                            // Modified gives a member Modified.
                            var eoColl = (ICollection<KeyValuePair<string, object>>)expandoProps;

                            foreach (var kvp in item)
                            {
                                eoColl.Add(kvp);
                            }

                            dynamic eoDynamic = expandoProps;
                            sharePointExpando.Add(eoDynamic);
                        }

                        // The count shown is the whole clipboard list, which can be larger than
                        // the number of rows built above, since non-documents and empty rows are
                        // left out.
                        DialogResult diaRes = System.Windows.Forms.MessageBox.Show(string.Format("Do you want to export Metadata to Excel for {0} files?", InternalClipboard.GetList().Count), "Confirmation / Export Metadata to Excel",
                                                                           System.Windows.Forms.MessageBoxButtons.YesNo,
                                                                           System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);

                        if (diaRes == System.Windows.Forms.DialogResult.Yes)
                        {
                            // Prepare file name
                            string strExcelFileName = "";

                            // Check if selected item is SPNode.
                            SharePointNode selectedNode = items[0] as SharePointNode;
                            // A file name is built only when items[0] is a SharePointNode. For
                            // example, a library named Docs gives
                            // Export_Metadata_Doc_Library_Docs. For an SPFolderNode the name stays
                            // empty.
                            if (selectedNode != null)
                            {
                                string lib = "Doc_Library";
                                if (selectedNode.IsFolder)
                                    lib = "Folder";

                                strExcelFileName = string.Format("Export_Metadata_{0}_{1}", lib, selectedNode.Name);
                            }

                            MetadataExporter excelExporter = new MetadataExporter();
                            excelExporter.Export(sharePointExpando, strExcelFileName);
                        }
                    }
                    else
                        return true;
                }
            }
            catch (Exception)
            {
                // Any exception in the dialogs, the field lookup or the export ends here and only
                // turns into a false result; nothing is logged.
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Builds one row for a document, with column names as keys and display strings as values.
        /// Returns an empty dictionary for a null node or an empty selection, and Execute skips
        /// such rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, object> GetValueFromNode(SharePointNode spNode, List<object> selectedFields)
        {
            Dictionary<string, object> dictFields = new Dictionary<string, object>();

            if (selectedFields == null || selectedFields.Count == 0 || spNode == null)
                return dictFields;

            foreach (var v in selectedFields)
            {
                // A Field is looked up by StaticName in the node's values but keyed by Title. When
                // two fields share a title, the second uses its StaticName, and if that key is
                // taken too, its value is dropped.
                if (v is Field)
                {
                    Field f = v as Field;
                    string strValue = GetStringValueFromListItem(spNode.SpNodeFieldValues, f.StaticName);
                    if (dictFields.ContainsKey(f.Title))
                    {
                        // fall back on key with StaticName if field title already exist for ex Manufacturer & Manufacturer
                        if (!dictFields.ContainsKey(f.StaticName))
                            dictFields.Add(f.StaticName, strValue);
                    }
                    else
                        dictFields.Add(f.Title, strValue);
                }
                else if (v != null && v is string)
                {
                    // Marker strings select built-in columns. The ContainsKey checks keep
                    // Dictionary.Add from throwing when a marker repeats or a Field title already
                    // used the same column name.
                    string sp = v.ToString();
                    if (sp == "_calvito_url")
                    {
                        if (!dictFields.ContainsKey("Path"))
                            dictFields.Add("Path", SharePointConnector.GetServerURL() + spNode.URL);
                    }

                    if (sp == "_calvito_modified")
                    {
                        if (!dictFields.ContainsKey("Modified"))
                            dictFields.Add("Modified", GetFormatedDateTime(spNode.ModDate));
                    }

                    if (sp == "_calvito_modifiedby")
                    {
                        if (!dictFields.ContainsKey("Modified By"))
                            dictFields.Add("Modified By", spNode.Editor);
                    }

                    if (sp == "_calvito_created")
                    {
                        if (!dictFields.ContainsKey("Created"))
                        {
                            // Created prefers the document's CreatedDate and falls back to the
                            // list item's created date when that is null or empty.
                            if (!string.IsNullOrEmpty(spNode.CreatedDate))
                                dictFields.Add("Created", GetFormatedDateTime(spNode.CreatedDate));
                            else
                                dictFields.Add("Created", GetFormatedDateTime(spNode.CreatedDateListItem));
                        }
                    }

                    if (sp == "_calvito_createdby")
                    {
                        if (!dictFields.ContainsKey("Created By"))
                            dictFields.Add("Created By", spNode.Author);
                    }

                    // Version is added only when the node has versioning on. If Version and
                    // Version Label are already taken, for example by field titles, the key
                    // Version2 is used.
                    if (sp == "_calvito_version_label" && spNode.EnableVersioning)
                    {
                        if (!dictFields.ContainsKey("Version"))
                            dictFields.Add("Version", spNode.VersionLabel);
                        else if (!dictFields.ContainsKey("Version Label"))
                            dictFields.Add("Version Label", spNode.VersionLabel);
                        else
                            dictFields.Add("Version2", spNode.VersionLabel);
                    }
                }
            }

            return dictFields;
        }

        /// <summary>
        /// Flattens one raw field value to text. It returns n/a when the value dictionary is null
        /// or empty or the key is blank. It returns a dash when the key is missing, the value is
        /// null, or reading it throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetStringValueFromListItem(Dictionary<string, object> fields, string strKey)
        {
            try
            {
                if (fields == null || fields.Count == 0 || string.IsNullOrEmpty(strKey))
                    return "n/a";

                if (!fields.ContainsKey(strKey))
                {
                    log.DebugFormat("GetStringValueFromListItem() returns an empty value for the field '{0}'", strKey);
                    return "-";
                }

                if (fields[strKey] == null)
                {
                    log.DebugFormat("GetStringValueFromListItem() returns an empty value for the field '{0}'", strKey);
                    return "-";
                }

                // User and single lookup values give their LookupValue and taxonomy values give
                // their Label; any other type falls through to ToString.
                if (fields[strKey] is FieldUserValue)
                {
                    return (fields[strKey] as FieldUserValue).LookupValue;
                }
                else if (fields[strKey] is FieldLookupValue)
                {
                    FieldLookupValue fieldLookupValue = (FieldLookupValue)(fields[strKey]);
                    return fieldLookupValue.LookupValue;
                }
                else if (fields[strKey] is FieldLookupValue[])
                {
                    string result = "";
                    FieldLookupValue[] multiLookupField = fields[strKey] as FieldLookupValue[];
                    // Multi-value lookups are joined with a comma and a space, so values A and B
                    // give A, B; an empty array gives an empty string.
                    foreach (FieldLookupValue item in multiLookupField)
                    {
                        if (string.IsNullOrEmpty(result))
                            result = item.LookupValue;
                        else
                            result += ", " + item.LookupValue;
                    }
                    return result;
                }
                else if (fields[strKey] is TaxonomyFieldValue)
                {
                    return (fields[strKey] as TaxonomyFieldValue).Label;
                }

                return fields[strKey].ToString();
            }
            catch (Exception e)
            {
                log.DebugFormat("GetStringValueFromListItem failed for the field '{0}', exception: {1}", strKey, e.Message);
                return "-";
            }
        }

        /// <summary>
        /// Parses with DateTime.Parse under the current culture and rewrites the result as
        /// year-month-day with 24-hour time and seconds. Text that cannot be parsed, including
        /// null, is returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFormatedDateTime(string strDateTitme)
        {
            try
            {
                DateTime orgDate = DateTime.Parse(strDateTitme);
                // Format it.
                return orgDate.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception)
            {
                // Return the same value
                return strDateTitme;
            }
        }
    }
}
