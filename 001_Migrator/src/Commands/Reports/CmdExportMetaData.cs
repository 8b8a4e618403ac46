/*
 * Exports the metadata of the documents under a selected SharePoint library or folder to Excel.
 * IsEnabled decides whether a tree element may start the command. Execute clears InternalClipboard
 * and queues ConnectorManager.PrepareExportMetadataSp on the thread pool while a modal
 * ProgressWindow is shown; that background step fills the clipboard. Next, a wizard dialog lets
 * the user pick columns from the library's fields. Each document node in the clipboard then
 * becomes one row through GetValueFromNode and GetStringValueFromListItem, and after a
 * confirmation the rows go to MetadataExporter as ExpandoObjects.
 */
using log4net;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Data;
using Migrator.Dialogs;
using Migrator.Settings;
using Migrator.Views;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Migrator.Commands.Reports
{
    /// <summary>
    /// Export_MetaData.CSharp.Report
    /// </summary>
    public class CmdExportMetaData
    {
        /// <summary>
        /// The declaring type is read through reflection so that the logger is named after this
        /// class.
        /// </summary>
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// Returns true for a SharePointNode that is a container but not a site or recycle bin, and
        /// for an SPFolderNode whose DirInfo meets the same rules. Null gives false, and any object
        /// of another type falls through to true.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
                return false;

            if (pointedElement is SharePointNode)
            {
                SharePointNode info = pointedElement as SharePointNode;

                // Do not allow sites or non-containers
                if (info.IsSPSite || !(info.IsContainer) )
                    return false;

            }
            else if (pointedElement is SPFolderNode)
            {
                SPFolderNode folderNode = pointedElement as SPFolderNode;
                // Null DirInfo, non-containers and recycle bins are rejected here, so the inner
                // test can only still reject a site.
                if (folderNode != null && folderNode.DirInfo != null && folderNode.DirInfo.IsContainer && !folderNode.DirInfo.IsRecycleBinContainer)
                {
                    // Do not allow sites or non-containers

                    if (folderNode.DirInfo.IsSPSite || !(folderNode.DirInfo.IsContainer))
                        return false;

                    return true;
                }
                else
                {
                    return false;
                }


            }

            // Only SharePointNode reaches this check, because every SPFolderNode path has already
            // returned.
            if (pointedElement is SharePointNode)
            {
                SharePointNode spNode = pointedElement as SharePointNode;

                // Do not allow recycle bin
                if (spNode.IsRecycleBinContainer)
                    return false;

            }

            return true;

        }

        /// <summary>
        /// Returns false for a null or empty selection and when any exception is thrown. Otherwise
        /// it returns true, including when nothing was found or the user cancels a dialog. The
        /// first item alone sets the context node used for fields, labels and the file name.
        /// </summary>
        public bool Execute(ref object[] items)
        {
            bool bResult = true;

            if (items == null || items.Length == 0)
                return false;

            try
            {

                // Prepare List of sp elements

                object[] myData = new object[4];
                // Only slot 0 is filled, with the whole selection; the array reaches the
                // background step through the window's MyData.
                myData[0] = items;

                // Fill Clipboard
                InternalClipboard.ResetList();
                // The work is queued before ShowDialog, and the modal call blocks until the window
                // closes, so the clipboard is read only after that.
                ProgressWindow wnd = new ProgressWindow();
                wnd.Text = "Export Metadata to Excel";
                wnd.MyData = myData;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Migrator.Connectors.ConnectorManager.PrepareExportMetadataSp), wnd);
                wnd.ShowDialog();

                // An empty clipboard shows an information box and ends with a true result.
                if (InternalClipboard.GetList().Count <= 0)
                {
                    // if no results - exit here
                    System.Windows.Forms.MessageBox.Show("No files detected in the selected location.", "Export Metadata to Excel", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return bResult;
                }
                // Ok - we have something to report

                // start dialog to select columns / metadata
                // get all fields minus hidden ones


                SharePointNode node = null;
                // If the first item is neither node type, node stays null and the next member
                // access throws; the catch turns that into a false result.
                if (items[0] is SharePointNode)
                {
                    node = items[0] as SharePointNode;
                }
                else if (items[0] is SPFolderNode)
                {
                    node = (items[0] as SPFolderNode).DirInfo;
                }

                // These fields become the column choices in the wizard, and the chosen Field
                // objects are later passed to GetValueFromNode.
                List<Field> fields = SharePointConnector.GetAllFieldsFromDWS(node);

                string contextType = "Document Library";
                if (node.IsFolder)
                    contextType = "Folder";

                DlgExportMetadataWizard dlg = new DlgExportMetadataWizard();
                dlg.SetData(fields);
                dlg.SetSupportVersioning(node.EnableVersioning);
                dlg.FillList();
                // The count shown covers every clipboard entry, not only the document nodes that
                // become rows.
                dlg.SetDocumentsCountLabel(InternalClipboard.GetList().Count);
                dlg.SetSelectedPath(node.FullPath);
                dlg.SetSelectedElementText(contextType);
                // Closing the wizard without OK counts as success, not failure.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return true;

                // ok, the user pressed Try to Export button

                List<Object> selectedFields = dlg.GetSelectedData();
                // The selection can mix Field objects with marker strings for built-in attributes,
                // and GetValueFromNode handles both kinds.
                if (selectedFields == null || selectedFields.Count == 0)    // nothing to export
                    return true;

                // get only document nodes
                List<object> clp = InternalClipboard.GetList();

                List<SharePointNode> spNodes = new List<SharePointNode>();


                // Only SharePointNode entries flagged as documents become rows; folders and
                // entries of other types are skipped.
                foreach (object spn in clp)
                {
                    if (spn is SharePointNode)
                    {
                        var spNode = spn as SharePointNode;
                        if (spNode.IsDocument)
                        {
                            spNodes.Add(spNode);
                        }

                    }
                }


                List<Dictionary<string, object>> items2 = new List<Dictionary<string, object>>();
                foreach (SharePointNode node1 in spNodes)
                {
                    var row = GetValueFromNode(node1, selectedFields);
                    // A node that yields no columns is dropped, so the report has no blank rows.
                    if (row != null && row.Count > 0)
                    {
                        items2.Add(row);
                    }
                }

                List<dynamic> retValue = new List<dynamic>();


                // Each row dictionary is copied into an ExpandoObject through its IDictionary
                // interface, so every column name becomes a member of a dynamic object for the
                // exporter.
                foreach (Dictionary<string, object> item2 in items2)
                {
                    var itemDynamic = new ExpandoObject() as IDictionary<string, Object>;

                    foreach (var item in item2)
                    {
                        itemDynamic.Add(item);
                    }

                    retValue.Add(itemDynamic);
                }

                #region Popup-Message

                // The count in the prompt is the clipboard size, which can be larger than the
                // number of exported rows.
                int countItems = InternalClipboard.GetList().Count;
                string additionalInfo = "";
                string msg = string.Format("Do you want to export Metadata to Excel for {0} files?", countItems);

                if (countItems > SettingsReader.GetContentReportLimitPerSheet())
                {
                    // The sheet count is rounded up. For example, 2500 items with a limit of 1000
                    // gives 2.5, truncated to 2 and then raised to 3 because the fraction is above
                    // the whole part.
                    float dSheetsCount = ((float)(countItems) / ((float)SettingsReader.GetContentReportLimitPerSheet()));
                    int sheetsCount = (int)dSheetsCount;
                    if (dSheetsCount > sheetsCount)
                        sheetsCount++;
                    additionalInfo = string.Format("\n\nNotice: The report contains more than {0} rows. It will be split into {1} Excel files.", SettingsReader.GetContentReportLimitPerSheet(), sheetsCount);
                    msg += additionalInfo;
                }

                // No is the default button, so pressing Enter does not start the export.
                if (System.Windows.Forms.MessageBox.Show(msg, "Confirmation / Export Metadata to Excel", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    string defaultFileName = "";
                    // The default file name is built only when the first item is a SharePointNode;
                    // for an SPFolderNode it stays empty. A folder named Reports gives
                    // "Export_Metadata_Folder_Reports".
                    SharePointNode firstNode = items[0] as SharePointNode;
                    if (firstNode != null)
                    {
                        string nodeName = "Doc_Library";
                        if (firstNode.IsFolder)
                            nodeName = "Folder";

                        defaultFileName = string.Format("Export_Metadata_{0}_{1}", nodeName, firstNode.Name);
                    }

                    var md_exporter = new MetadataExporter();
                    md_exporter.Export(retValue, defaultFileName);
                }
                #endregion Popup-Message

            }
            catch (Exception)
            {
                // Every exception is swallowed here, and the caller only sees a false result.
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Gets metadata for a given node
        /// </summary>
        /// <param name="spNode">node</param>
        /// <param name="selectedFields">SelectedFields</param>
        /// <returns></returns>
        static Dictionary<string, object> GetValueFromNode(SharePointNode spNode, List<object> selectedFields)
        {
            // Columns are keyed by field Title. If the Title is already taken, the StaticName is
            // used instead, and if that is taken too the value is dropped. For example, two fields
            // titled Status with static names Status and Status0 give the columns Status and
            // Status0.
            Dictionary<String, object> retValue = new Dictionary<string, object>();

            if (selectedFields == null || selectedFields.Count == 0 || spNode == null)
                return retValue;

            foreach (object field in selectedFields)
            {
                if (field is Field)
                {
                    Field myField = field as Field;
                    // Values are looked up in the node's SpNodeFieldValues by the field's
                    // StaticName, even when the column is named by Title.
                    string body = GetStringValueFromListItem(spNode.SpNodeFieldValues, myField);

                    if (retValue.ContainsKey(myField.Title))
                    {
                        // it can be dublicate, use definig column name
                        if (!retValue.ContainsKey(myField.StaticName))
                        {
                            retValue.Add(myField.StaticName, body);
                        }
                    }
                    else
                    {
                        retValue.Add(myField.Title, body);
                    }
                }
                else if (field != null && field is string)
                {
                    // Add Additional attributes

                    var s = field.ToString();

                    // Each marker string maps to a fixed column name, and a repeated marker is
                    // ignored once its column exists. The Path value is the server URL from
                    // GetServerURL("") followed by the node's URL.
                    if (s == "_calvito_url" && !retValue.ContainsKey("Path"))
                    {
                        retValue.Add("Path", SharePointConnector.GetServerURL("") + spNode.URL);
                    }

                    if (s == "_calvito_modified" && !retValue.ContainsKey("Modified"))
                    {
                        retValue.Add("Modified", GetFormatedDateTime(spNode.ModDate));
                    }

                    if (s == "_calvito_modifiedby" && !retValue.ContainsKey("Modified By"))
                    {
                        retValue.Add("Modified By", spNode.Editor);
                    }

                    if (s == "_calvito_created" && !retValue.ContainsKey("Created"))
                    {
                        // CreatedDate is used when present; otherwise the date comes from
                        // CreatedDateListItem.
                        if (!string.IsNullOrEmpty(spNode.CreatedDate))
                        {
                            retValue.Add("Created", GetFormatedDateTime(spNode.CreatedDate));
                        }
                        else
                        {
                            retValue.Add("Created", GetFormatedDateTime(spNode.CreatedDateListItem));
                        }
                    }
                    if (s == "_calvito_createdby" && !retValue.ContainsKey("Created By"))
                    {
                        retValue.Add("Created By", spNode.Author);
                    }
                    // The version label is added only for nodes with versioning enabled. If a
                    // field column already uses Version, the label goes to Version Label, and if
                    // both names are taken it goes to Version2.
                    if (s == "_calvito_version_label" && spNode.EnableVersioning)
                    {
                        if (!retValue.ContainsKey("Version"))
                        {
                            retValue.Add("Version", spNode.VersionLabel);
                        }
                        else if (!retValue.ContainsKey("Version Label"))
                        {
                            retValue.Add("Version Label", spNode.VersionLabel);
                        }
                        else
                        {
                            retValue.Add("Version2", spNode.VersionLabel);
                        }
                    }

                }

            }

            return retValue;
        }

        /// <summary>
        /// Returns "n/a" when the field is null, the value dictionary is null or empty, or the
        /// StaticName is empty. Returns "-" when the key is missing, the value is null or an
        /// exception is thrown. Otherwise it returns the value as text, choosing the conversion by
        /// the runtime type.
        /// </summary>
        static string GetStringValueFromListItem(Dictionary<string, object> fields, Field field)
        {

            if (field == null)
                return "n/a";

            string fieldName = field.StaticName;

            try
            {
                if (fields == null || fields.Count == 0 || string.IsNullOrEmpty(fieldName))
                    return "n/a";

                if (fields.ContainsKey(fieldName) == false)
                {
                    log.DebugFormat("GetStringValueFromListItem() returns an empty value for the field '{0}'", fieldName);
                    return "-";
                }

                if (fields[fieldName] == null)
                {
                    log.DebugFormat("GetStringValueFromListItem() returns an empty value for the field '{0}'", fieldName);
                    return "-";
                }

                if (fields[fieldName] is FieldUserValue)
                {
                    return (fields[fieldName] as FieldUserValue).LookupValue;
                }
                else if (fields[fieldName] is FieldLookupValue)
                {
                    return (fields[fieldName] as FieldLookupValue).LookupValue;
                }
                else if (fields[fieldName] is FieldLookupValue[])
                {
                    string val = "";
                    // Multiple lookup values are joined with ", ", so A and B give "A, B" and an
                    // empty array gives "". An empty first value is not kept, so the next value
                    // starts the text without a leading separator.
                    foreach (var fieldValue in fields[fieldName] as FieldLookupValue[])
                    {
                        if (string.IsNullOrEmpty(val))
                            val = fieldValue.LookupValue;

                        else
                            val += ", " + fieldValue.LookupValue;
                    }

                    return val;
                }
                else if (fields[fieldName] is TaxonomyFieldValue || (!string.IsNullOrEmpty(field.TypeAsString) && field.TypeAsString == "TaxonomyFieldType"))
                {
                    TaxonomyFieldValue tx = fields[fieldName] as TaxonomyFieldValue;

                    if (tx == null)
                    {
                        return ReadManagedMetadataFromFieldValues(fields[fieldName]);
                    }

                    return tx.Label;
                }
                else if (fields[fieldName] is TaxonomyFieldValueCollection || (!string.IsNullOrEmpty(field.TypeAsString) && field.TypeAsString == "TaxonomyFieldTypeMulti"))
                {
                    TaxonomyFieldValueCollection lookup = fields[fieldName] as TaxonomyFieldValueCollection;

                    if (lookup == null)
                    {
                        return ReadManagedMetadataFromFieldValues(fields[fieldName]);
                    }

                    string lbls = "";

                    foreach (TaxonomyFieldValue fv in lookup)
                    {
                        if (string.IsNullOrEmpty(lbls))
                            lbls = fv.Label;
                        else
                            lbls += ", " + fv.Label;

                    }

                    return lbls;
                }
                else if (fields[fieldName] is string[])
                {
                    // String arrays, for example multi-choice values, are joined with ", " in the
                    // same way as lookup arrays.
                    string[] fieldUserValues = fields[fieldName] as string[];

                    string val = "";

                    foreach (string fieldUserValue in fieldUserValues)
                    {
                        if (string.IsNullOrEmpty(val))
                            val = fieldUserValue;

                        else
                            val += ", " + fieldUserValue;
                    }

                    return val;
                }
                else
                {
                    // Any other type uses ToString, so a DateTime here is formatted with the
                    // current culture, not with GetFormatedDateTime.
                    return fields[fieldName].ToString();
                }

            }
            catch (Exception ex)
            {
                // A conversion failure is only logged at debug level, and the cell shows "-".
                log.DebugFormat("GetStringValueFromListItem failed for the field '{0}', exception: {1}", fieldName, ex.Message);
                return "-";
            }
        }

        /// <summary>
        /// Reads labels from a managed metadata value stored as a dictionary. Returns "-" for null,
        /// a single string Label directly, or child-item labels joined with ", ". A value that is
        /// not a dictionary, or in which nothing is found, gives "".
        /// </summary>
        private static string ReadManagedMetadataFromFieldValues(object value)
        {
            List<string> labels = new List<string>();
            string sLabels = string.Empty;

            if (value == null)
            {
                return "-";
            }

            try
            {
                // Versucht verschiedene Key-Varianten zu lesen
                if (value is Dictionary<string, object> dict)
                {
                    // Variante 1: Einfaches Label (z.B. Single Select)
                    if (dict.TryGetValue("Label", out var singleLabel))
                    {
                        // A Label entry that is not a string does not return here; the child-item
                        // lookup still runs.
                        if (singleLabel is string s) return s;
                    }

                    // Variante 2: Mehrfachauswahl (oft verschachtelt unter "_Child_Items_")
                    if (dict.TryGetValue("_Child_Items_", out var childItems))
                    {
                        // Falls es ein einzelnes Objekt ist (kommt manchmal vor)
                        if (childItems is Dictionary<string, object> childDict)
                        {
                            // A single child dictionary adds at most one label.
                            if (childDict.TryGetValue("Label", out var cLabel))
                                if (cLabel is string s) labels.Add(s);
                        }
                        // Falls es eine Liste ist (ArrayList/JArray)
                        else if (childItems is IEnumerable enumerable)
                        {
                            // Only dictionary elements with a string Label count; other elements
                            // are skipped.
                            foreach (var item in enumerable)
                            {
                                if (item is Dictionary<string, object> itemDict)
                                {
                                    if (itemDict.TryGetValue("Label", out var itemLabel))
                                    {
                                        if (itemLabel is string s) labels.Add(s);
                                    }
                                }
                            }
                        }
                    }
                    // Fallback: Wenn nichts gefunden wurde, take the first value, which is a string
                    else if (dict.Count == 1)
                    {
                        // This fallback runs only when there is no _Child_Items_ key and exactly
                        // one entry. A value like "Finance|abc" gives "Finance", and strings
                        // containing TaxonomyField are ignored.
                        var firstVal = dict.Values.First() as string;
                        if (firstVal != null && firstVal.Contains("|") && !firstVal.Contains("TaxonomyField"))
                        {
                            // Label|GUID Format splitten
                            labels.Add(firstVal.Split('|')[0]);
                        }
                    }
                }

                // Labels zusammenfügen
                foreach (var lbl in labels)
                {
                    if (string.IsNullOrEmpty(sLabels))
                        sLabels = lbl;
                    else
                        sLabels += ", " + lbl;
                }
            }
            catch (Exception)
            {
            }

            // Any exception is swallowed, so a failure returns whatever was joined before it,
            // usually "".
            return sLabels;
        }

        /// <summary>
        /// Parses with the current culture and reformats as "yyyy-MM-dd HH:mm:ss". Unparsable
        /// input, including null, is returned unchanged.
        /// </summary>
        static string GetFormatedDateTime(string strDateTitme)
        {
            try
            {
                DateTime dt = DateTime.Parse(strDateTitme);
                return dt.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception)
            {
                return strDateTitme;
            }
        }


    }
}
