/*
 * Shows a modal checklist of columns for a metadata export and hands the caller's choice back. The
 * caller feeds it with SetData and SetSupportVersioning and then calls FillList. FillList reads
 * both, so the order matters. If FillList runs first, the list is built from the empty default
 * field list and has no version column. The path, count and element setters only change labels.
 * After the dialog closes, GetSelectedData reads the checked entries. Export and Cancel both just
 * close with their DialogResult, so the caller must check which one came back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.SharePoint.Client;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Column picker of the metadata export. The list holds the built-in columns (keys the export
    /// command reads, such as "_calvito_url") and the library's fields by title; GetSelectedData
    /// returns the checked keys and Field objects in list order.
    /// </summary>
    public class DlgExportMetadataWizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// One list entry: the text shown and the key or Field handed back.
        /// </summary>
        private class ColumnItem
        {
            public string Text;
            /// <summary>
            /// Either a string key or a Field, depending on which AddColumn call made the entry.
            /// </summary>
            public object Data;

            /// <summary>
            /// CheckedListBox shows an item by its ToString when no DisplayMember is set, so this
            /// is the visible text.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        private Label m_lblSelected;
        private TextBox m_txtPath;
        private Label m_lblDocuments;
        private Label m_lblColumns;
        private CheckedListBox m_lstColumns;
        private CheckBox m_chkSelectAll;
        private Button m_btnExport;
        private Button m_btnCancel;

        private List<Field> m_lstFields;
        private bool m_bSupportVersioning;

        public DlgExportMetadataWizard()
        {
            m_lstFields = new List<Field>();
            InitializeComponent();
        }

        public void SetData(List<Field> fields)
        {
            // A null argument keeps the current list, which is the empty one from the constructor
            // unless a list was set before.
            if (fields != null)
            {
                m_lstFields = fields;
            }
        }

        /// <summary>
        /// The version column is offered only for a library with versioning.
        /// </summary>
        public void SetSupportVersioning(bool bSupportVersioning)
        {
            m_bSupportVersioning = bSupportVersioning;
        }

        /// <summary>
        /// The built-in columns come first and are checked; the fields follow unchecked.
        /// </summary>
        public void FillList()
        {
            // Clearing first lets FillList run again without doubling entries; any checks made
            // before are lost.
            m_lstColumns.Items.Clear();
            AddColumn("Path", "_calvito_url", true);
            AddColumn("Modified", "_calvito_modified", true);
            AddColumn("Modified By", "_calvito_modifiedby", true);
            AddColumn("Created", "_calvito_created", true);
            AddColumn("Created By", "_calvito_createdby", true);
            if (m_bSupportVersioning)
            {
                AddColumn("Version", "_calvito_version_label", true);
            }
            foreach (Field field in m_lstFields)
            {
                AddColumn(field.Title, field, false);
            }
        }

        public void SetDocumentsCountLabel(int nCount)
        {
            m_lblDocuments.Text = string.Format("Documents found: {0}", nCount);
        }

        public void SetSelectedPath(string strPath)
        {
            m_txtPath.Text = strPath;
        }

        /// <summary>
        /// "Document Library" or "Folder".
        /// </summary>
        public void SetSelectedElementText(string contextType)
        {
            m_lblSelected.Text = string.Format("Selected {0}:", contextType);
        }

        public List<object> GetSelectedData()
        {
            List<object> lstSelected = new List<object>();
            foreach (object item in m_lstColumns.CheckedItems)
            {
                // Yields a mix of strings and Field objects. The list is empty if nothing is
                // checked, because Export closes the dialog without checking the selection.
                lstSelected.Add((item as ColumnItem).Data);
            }
            return lstSelected;
        }

        private void AddColumn(string strText, object data, bool bChecked)
        {
            m_lstColumns.Items.Add(new ColumnItem { Text = strText, Data = data }, bChecked);
        }

        private void m_chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Sets every entry, the built-in ones too, to the box's state, so unchecking the box
            // clears the default checks. The box starts unchecked although the built-in columns
            // start checked.
            for (int i = 0; i < m_lstColumns.Items.Count; i++)
            {
                m_lstColumns.SetItemChecked(i, m_chkSelectAll.Checked);
            }
        }

        private void InitializeComponent()
        {
            m_lblSelected = new Label();
            m_txtPath = new TextBox();
            m_lblDocuments = new Label();
            m_lblColumns = new Label();
            m_lstColumns = new CheckedListBox();
            m_chkSelectAll = new CheckBox();
            m_btnExport = new Button();
            m_btnCancel = new Button();
            SuspendLayout();

            m_lblSelected.Location = new Point(12, 12);
            m_lblSelected.Size = new Size(360, 16);
            m_lblSelected.Text = "Selected:";

            m_txtPath.Location = new Point(12, 30);
            m_txtPath.ReadOnly = true;
            m_txtPath.Size = new Size(360, 20);
            m_txtPath.TabStop = false;

            m_lblDocuments.Location = new Point(12, 58);
            m_lblDocuments.Size = new Size(360, 16);

            m_lblColumns.Location = new Point(12, 82);
            m_lblColumns.Size = new Size(360, 16);
            m_lblColumns.Text = "Columns to export:";

            m_lstColumns.CheckOnClick = true;
            m_lstColumns.Location = new Point(12, 100);
            m_lstColumns.Size = new Size(360, 229);
            m_lstColumns.TabIndex = 0;

            m_chkSelectAll.Location = new Point(12, 338);
            m_chkSelectAll.Size = new Size(120, 20);
            m_chkSelectAll.TabIndex = 1;
            m_chkSelectAll.Text = "Select all";
            m_chkSelectAll.CheckedChanged += new EventHandler(m_chkSelectAll_CheckedChanged);

            m_btnExport.DialogResult = DialogResult.OK;
            m_btnExport.Location = new Point(216, 336);
            m_btnExport.Size = new Size(75, 23);
            m_btnExport.TabIndex = 2;
            m_btnExport.Text = "Export";

            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new Point(297, 336);
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.TabIndex = 3;
            m_btnCancel.Text = "Cancel";

            AcceptButton = m_btnExport;
            CancelButton = m_btnCancel;
            ClientSize = new Size(384, 371);
            Controls.Add(m_lblSelected);
            Controls.Add(m_txtPath);
            Controls.Add(m_lblDocuments);
            Controls.Add(m_lblColumns);
            Controls.Add(m_lstColumns);
            Controls.Add(m_chkSelectAll);
            Controls.Add(m_btnExport);
            Controls.Add(m_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Export Metadata to Excel";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
