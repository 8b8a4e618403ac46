/*
 * Asks for a folder name, or a file name after SetFileMode, and hands the trimmed entry back
 * through NewFolder when the dialog returns OK. The two-argument constructor with bRename true
 * pre-fills the box from an existing name and retitles the window. Save rejects blank input and
 * keeps the dialog open.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Migrator.Common;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Form class for creating a folder in the file system
    /// </summary>
    public class DlgNewFSDirectory : Form
    {
        /// <summary>
        /// Contains the name of the new folder
        /// </summary>
        private string m_strFolder;

        /// <summary>
        /// Which object should be renamed (File or Folder)
        /// </summary>
        private string m_strObjectName;

        /// <summary>
        /// Rename mode for existing folders
        /// </summary>
        private bool m_bRenameMode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_groupBox;
        private System.Windows.Forms.TextBox m_txtFolderName;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnSave;

        /// <summary>
        /// Activates the rename mode for a folder
        /// </summary>
        public bool RenameMode
        {
            get { return m_bRenameMode; }
            set { m_bRenameMode = value; }
        }


        /// <summary>
        /// Returns the name of the new folder
        /// </summary>
        public string NewFolder
        {
            get { return m_strFolder; }
            set { m_strFolder = value; }
        }


        public DlgNewFSDirectory()
        {
            // NewFolder stays empty until Save succeeds, so after Cancel the caller reads an empty
            // string.
            m_strFolder = string.Empty;
            // This word is inserted into the validation message in m_btnSave_Click. SetFileMode
            // switches it to "file".
            m_strObjectName = "folder";

            InitializeComponent();

            m_txtFolderName.Focus();
        }


        /// <summary>
        /// Constructs the object depending on rename mode
        /// </summary>
        public DlgNewFSDirectory(bool bRename, string strFolder)
        {
            m_strFolder = string.Empty;
            m_strObjectName = "folder";

            InitializeComponent();

            if (bRename)
            {
                // The box is pre-filled from strFolder through FSHelper only when bRename is true.
                // Otherwise strFolder is ignored and the box starts empty.
                m_txtFolderName.Text = FSHelper.GetFileNameWithoutExtensionSafe(strFolder);
                this.Text = "Rename Folder";
            }

            m_txtFolderName.Focus();
            // This puts the caret after the pre-filled name so the user can continue typing at its
            // end.
            m_txtFolderName.SelectionStart = m_txtFolderName.Text.Length;
        }


        /// <summary>
        /// Kind of object to be dealt with is file
        /// </summary>
        public void SetFileMode()
        {
            // Call this after construction: it overwrites the caption and group text set by
            // InitializeComponent and by the rename constructor.
            m_strObjectName = "file";

            m_groupBox.Text = "Please enter a File Name";

            this.Text = "Rename the selected file";
        }


        /// <summary>
        /// Event handler for the cancel button
        /// </summary>
        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        /// <summary>
        /// Event handler for the save button
        /// </summary>
        private void m_btnSave_Click(object sender, System.EventArgs e)
        {
            // Input that is empty or only whitespace is rejected with a message, and the dialog
            // stays open for another try.
            if (m_txtFolderName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(string.Format("Please enter a valid {0} name", m_strObjectName), 
                    "", MessageBoxButtons.OK,MessageBoxIcon.Information);
                m_txtFolderName.Focus();
                return;
            }

            // The stored name is trimmed, so an entry of "  Docs " is returned as "Docs".
            m_strFolder = m_txtFolderName.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_groupBox = new System.Windows.Forms.GroupBox();
            m_txtFolderName = new System.Windows.Forms.TextBox();
            m_btnCancel = new System.Windows.Forms.Button();
            m_btnSave = new System.Windows.Forms.Button();
            m_groupBox.SuspendLayout();
            SuspendLayout();
            // 
            // m_groupBox
            // 
            m_groupBox.Controls.Add(m_txtFolderName);
            m_groupBox.Location = new System.Drawing.Point(12, 12);
            m_groupBox.Name = "m_groupBox";
            m_groupBox.Size = new System.Drawing.Size(273, 67);
            m_groupBox.TabIndex = 0;
            m_groupBox.TabStop = false;
            m_groupBox.Text = "Please enter a Folder Name";
            // 
            // m_txtFolderName
            // 
            m_txtFolderName.Location = new System.Drawing.Point(6, 27);
            m_txtFolderName.Name = "m_txtFolderName";
            m_txtFolderName.Size = new System.Drawing.Size(261, 20);
            m_txtFolderName.TabIndex = 0;
            // 
            // m_btnCancel
            // 
            m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_btnCancel.Location = new System.Drawing.Point(204, 92);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(75, 23);
            m_btnCancel.TabIndex = 2;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.UseVisualStyleBackColor = true;
            m_btnCancel.Click += new System.EventHandler(m_btnCancel_Click);
            // 
            // m_btnSave
            // 
            m_btnSave.Location = new System.Drawing.Point(123, 92);
            m_btnSave.Name = "m_btnSave";
            m_btnSave.Size = new System.Drawing.Size(75, 23);
            m_btnSave.TabIndex = 1;
            m_btnSave.Text = "Save";
            m_btnSave.UseVisualStyleBackColor = true;
            m_btnSave.Click += new System.EventHandler(m_btnSave_Click);
            // 
            // DlgNewFSDirectory
            // 
            AcceptButton = m_btnSave;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            CancelButton = m_btnCancel;
            ClientSize = new System.Drawing.Size(297, 125);
            Controls.Add(m_btnSave);
            Controls.Add(m_btnCancel);
            Controls.Add(m_groupBox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgNewFSDirectory";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Create New Folder";
            TopMost = true;
            m_groupBox.ResumeLayout(false);
            m_groupBox.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
