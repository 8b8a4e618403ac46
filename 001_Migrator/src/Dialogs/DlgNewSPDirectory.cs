/*
 * Prompts for a folder name and returns the trimmed text through FolderName after the user saves
 * with OK. DlgFolderName reads or writes the text box directly, which lets a caller pre-fill it,
 * and CaptionText replaces the window title. Blank input is refused, and the dialog stays open.
 */
using System;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Form class for the input of a folder name
    /// </summary>
    public class DlgNewSPDirectory : Form
    {
        /// <summary>
        /// Contains the name of the new folder
        /// </summary>
        private string m_strFolderName;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox m_txtFolderName;
        private System.Windows.Forms.Button m_btnSave;
        private System.Windows.Forms.Button m_btnCancel;


        /// <summary>
        /// Access to the names of the new folder
        /// </summary>
        public string FolderName
        {
            get { return m_strFolderName; }
            set { m_strFolderName = value; }
        }


        /// <summary>
        /// Unlike FolderName, this returns the raw, untrimmed text box content and works whether or
        /// not Save was pressed.
        /// </summary>
        public string DlgFolderName
        {
            get { return m_txtFolderName.Text; }
            set { m_txtFolderName.Text = value; }
        }


        public string CaptionText
        {
            set { this.Text = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DlgNewSPDirectory()
        {
            InitializeComponent();

            m_txtFolderName.Focus();
            // The text box is still empty here, so the caret goes to position 0. Text later set
            // through DlgFolderName does not move it.
            m_txtFolderName.SelectionStart = m_txtFolderName.Text.Length;
        }


        /// <summary>
        /// Event handler for the cancel button
        /// </summary>
        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            // No DialogResult is set here, so closing this modal dialog makes ShowDialog return
            // Cancel, and FolderName keeps whatever value it had.
            this.Close();
        }


        /// <summary>
        /// Event handler for the save button
        /// </summary>
        private void m_btnSave_Click(object sender, System.EventArgs e)
        {
            // Input that is empty or only whitespace is refused, and focus returns to the text
            // box.
            if (m_txtFolderName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(string.Format("Please enter a folder name"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_txtFolderName.Focus();
                return;
            }

            // FolderName is written only on this path, trimmed of surrounding whitespace.
            m_strFolderName = m_txtFolderName.Text.Trim();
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
            groupBox1 = new System.Windows.Forms.GroupBox();
            m_txtFolderName = new System.Windows.Forms.TextBox();
            m_btnSave = new System.Windows.Forms.Button();
            m_btnCancel = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(m_txtFolderName);
            groupBox1.Location = new System.Drawing.Point(13, 13);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(292, 76);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Please enter a folder name";
            // 
            // m_txtFolderName
            // 
            m_txtFolderName.Location = new System.Drawing.Point(7, 35);
            m_txtFolderName.Name = "m_txtFolderName";
            m_txtFolderName.Size = new System.Drawing.Size(279, 20);
            m_txtFolderName.TabIndex = 0;
            // 
            // m_btnSave
            // 
            m_btnSave.Location = new System.Drawing.Point(127, 105);
            m_btnSave.Name = "m_btnSave";
            m_btnSave.Size = new System.Drawing.Size(87, 23);
            m_btnSave.TabIndex = 1;
            m_btnSave.Text = "Save";
            m_btnSave.UseVisualStyleBackColor = true;
            m_btnSave.Click += new System.EventHandler(m_btnSave_Click);
            // 
            // m_btnCancel
            // 
            m_btnCancel.Location = new System.Drawing.Point(218, 105);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(87, 23);
            m_btnCancel.TabIndex = 2;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.UseVisualStyleBackColor = true;
            m_btnCancel.Click += new System.EventHandler(m_btnCancel_Click);
            // 
            // DlgNewSPDirectory
            // 
            AcceptButton = m_btnSave;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            CancelButton = m_btnCancel;
            ClientSize = new System.Drawing.Size(317, 143);
            Controls.Add(m_btnCancel);
            Controls.Add(m_btnSave);
            Controls.Add(groupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgNewSPDirectory";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Create New SharePoint Folder";
            TopMost = true;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
