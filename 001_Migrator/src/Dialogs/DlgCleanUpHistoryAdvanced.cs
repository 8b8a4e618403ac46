/*
 * Shows a grid of file types, each with a check box and a count of versions to keep.
 * SetFileTypesList fills the rows, and OK builds a map from type to count. GetFileTypes2CleanUp
 * hands that map to the caller after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Asks which file types are cleaned up and how many versions each keeps. Only checked rows
    /// are returned by GetFileTypes2CleanUp.
    /// </summary>
    public class DlgCleanUpHistoryAdvanced : BaseDlgCleanUpHistory
    {
        private Label m_lblInfo;
        private DataGridView m_gridTypes;
        private DataGridViewCheckBoxColumn m_colCleanUp;
        private DataGridViewTextBoxColumn m_colType;
        private DataGridViewTextBoxColumn m_colVersions;
        private Button m_btnOk;
        private Button m_btnCancel;

        /// <summary>
        /// Stays empty until an OK passes every checked row, so after an immediate Cancel the
        /// caller gets an empty map.
        /// </summary>
        private Dictionary<string, int> m_dicFileTypes;

        public DlgCleanUpHistoryAdvanced()
        {
            m_dicFileTypes = new Dictionary<string, int>();
            InitializeComponent();
        }

        /// <summary>
        /// One unchecked row per file type, preset to keep VersionsToRetain versions.
        /// </summary>
        public override void SetFileTypesList(List<string> lstExt)
        {
            // Clears the earlier rows, so a second call replaces the list instead of adding to it.
            m_gridTypes.Rows.Clear();
            foreach (string strExt in lstExt)
            {
                m_gridTypes.Rows.Add(false, strExt, m_iVersionsToRetain.ToString());
            }
        }

        public override Dictionary<string, int> GetFileTypes2CleanUp()
        {
            return m_dicFileTypes;
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // Commits the cell being edited, so a check box or count the user has just changed is
            // read.
            m_gridTypes.EndEdit();
            Dictionary<string, int> dicFileTypes = new Dictionary<string, int>();
            foreach (DataGridViewRow row in m_gridTypes.Rows)
            {
                if (!Convert.ToBoolean(row.Cells[0].Value))
                {
                    continue;
                }
                int nVersions;
                // One bad count stops the whole OK: the cursor moves to that cell and the stored
                // map stays as it was. A type listed twice keeps the count of its last checked
                // row.
                if (!ReadVersionsCount(Convert.ToString(row.Cells[2].Value), out nVersions))
                {
                    m_gridTypes.CurrentCell = row.Cells[2];
                    return;
                }
                dicFileTypes[row.Cells[1].Value.ToString()] = nVersions;
            }
            m_dicFileTypes = dicFileTypes;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            m_lblInfo = new Label();
            m_gridTypes = new DataGridView();
            m_colCleanUp = new DataGridViewCheckBoxColumn();
            m_colType = new DataGridViewTextBoxColumn();
            m_colVersions = new DataGridViewTextBoxColumn();
            m_btnOk = new Button();
            m_btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)m_gridTypes).BeginInit();
            SuspendLayout();

            m_lblInfo.Location = new Point(12, 9);
            m_lblInfo.Size = new Size(360, 20);
            m_lblInfo.Text = "Check the file types to clean up and the number of versions to keep:";

            m_colCleanUp.HeaderText = "Clean up";
            m_colCleanUp.Width = 60;
            m_colType.HeaderText = "File type";
            m_colType.ReadOnly = true;
            m_colType.Width = 170;
            m_colVersions.HeaderText = "Versions to keep";
            m_colVersions.Width = 100;

            m_gridTypes.AllowUserToAddRows = false;
            m_gridTypes.AllowUserToDeleteRows = false;
            m_gridTypes.RowHeadersVisible = false;
            m_gridTypes.Columns.AddRange(new DataGridViewColumn[] { m_colCleanUp, m_colType, m_colVersions });
            m_gridTypes.Location = new Point(12, 32);
            m_gridTypes.Size = new Size(360, 200);
            m_gridTypes.TabIndex = 0;

            m_btnOk.Location = new Point(216, 244);
            m_btnOk.Size = new Size(75, 23);
            m_btnOk.TabIndex = 1;
            m_btnOk.Text = "OK";
            m_btnOk.Click += new EventHandler(m_btnOk_Click);

            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new Point(297, 244);
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.TabIndex = 2;
            m_btnCancel.Text = "Cancel";

            CancelButton = m_btnCancel;
            ClientSize = new Size(384, 279);
            Controls.Add(m_lblInfo);
            Controls.Add(m_gridTypes);
            Controls.Add(m_btnOk);
            Controls.Add(m_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Bulk Delete Version History (Advanced)";
            ((System.ComponentModel.ISupportInitialize)m_gridTypes).EndInit();
            ResumeLayout(false);
        }
    }
}
