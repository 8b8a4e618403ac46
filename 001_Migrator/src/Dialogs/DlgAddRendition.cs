/*
 * Asks for a local file to add as a new rendition. The caller presets the document name and a file
 * path. The user edits the path or browses for one, and OK checks that the file exists before
 * storing it. The caller reads SelectedFile once the dialog has returned OK.
 */
using System;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Asks for the local file that is added as a new rendition of the selected document.
    /// </summary>
    public class DlgAddRendition : Form
    {
        /// <summary>
        /// The file chosen when the dialog was closed with OK
        /// </summary>
        private string m_strSelectedFile;

        private System.ComponentModel.IContainer components = null;
        private Label m_lblDocument;
        private Label m_lblDocumentName;
        private GroupBox m_groupBox;
        private TextBox m_txtFile;
        private Button m_btnBrowse;
        private Button m_btnOk;
        private Button m_btnCancel;

        public DlgAddRendition()
        {
            // Starts empty, so SelectedFile gives an empty string rather than null after Cancel.
            m_strSelectedFile = string.Empty;
            InitializeComponent();
        }

        /// <summary>
        /// Name of the document that gets the rendition (shown only)
        /// </summary>
        public string SelectedDocumentName
        {
            get { return m_lblDocumentName.Text; }
            set { m_lblDocumentName.Text = value; }
        }

        /// <summary>
        /// The file offered when the dialog opens
        /// </summary>
        public string SelectedVersionFilePath
        {
            get { return m_txtFile.Text; }
            set { m_txtFile.Text = value; }
        }

        /// <summary>
        /// Set only by a successful OK. Unlike SelectedVersionFilePath it is trimmed, so a typed "
        /// a.txt " is read back as "a.txt".
        /// </summary>
        public string SelectedFile
        {
            get { return m_strSelectedFile; }
        }

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Select the file of the new rendition";
                // The file browser opens on the path now in the text box, and the text box changes
                // only when the browser ends with OK.
                dlg.FileName = m_txtFile.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_txtFile.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// The dialog stays open until an existing file is given.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            if (!System.IO.File.Exists(m_txtFile.Text.Trim()))
            {
                MessageBox.Show("Please select an existing file", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_txtFile.Focus();
                return;
            }
            m_strSelectedFile = m_txtFile.Text.Trim();
            // The OK button has no DialogResult of its own, so the form returns OK only from here,
            // after the check. Cancel closes through the DialogResult of its button.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_lblDocument = new Label();
            m_lblDocumentName = new Label();
            m_groupBox = new GroupBox();
            m_txtFile = new TextBox();
            m_btnBrowse = new Button();
            m_btnOk = new Button();
            m_btnCancel = new Button();
            m_groupBox.SuspendLayout();
            SuspendLayout();
            // 
            // m_lblDocument
            // 
            m_lblDocument.AutoSize = true;
            m_lblDocument.Location = new System.Drawing.Point(12, 15);
            m_lblDocument.Name = "m_lblDocument";
            m_lblDocument.Text = "Document:";
            // 
            // m_lblDocumentName
            // 
            m_lblDocumentName.AutoEllipsis = true;
            m_lblDocumentName.Location = new System.Drawing.Point(80, 15);
            m_lblDocumentName.Name = "m_lblDocumentName";
            m_lblDocumentName.Size = new System.Drawing.Size(290, 15);
            // 
            // m_groupBox
            // 
            m_groupBox.Controls.Add(m_txtFile);
            m_groupBox.Controls.Add(m_btnBrowse);
            m_groupBox.Location = new System.Drawing.Point(12, 40);
            m_groupBox.Name = "m_groupBox";
            m_groupBox.Size = new System.Drawing.Size(358, 60);
            m_groupBox.TabIndex = 0;
            m_groupBox.TabStop = false;
            m_groupBox.Text = "File of the new rendition";
            // 
            // m_txtFile
            // 
            m_txtFile.Location = new System.Drawing.Point(6, 24);
            m_txtFile.Name = "m_txtFile";
            m_txtFile.Size = new System.Drawing.Size(305, 20);
            m_txtFile.TabIndex = 0;
            // 
            // m_btnBrowse
            // 
            m_btnBrowse.Location = new System.Drawing.Point(317, 22);
            m_btnBrowse.Name = "m_btnBrowse";
            m_btnBrowse.Size = new System.Drawing.Size(35, 23);
            m_btnBrowse.TabIndex = 1;
            m_btnBrowse.Text = "...";
            m_btnBrowse.UseVisualStyleBackColor = true;
            m_btnBrowse.Click += new EventHandler(m_btnBrowse_Click);
            // 
            // m_btnOk
            // 
            m_btnOk.Location = new System.Drawing.Point(214, 112);
            m_btnOk.Name = "m_btnOk";
            m_btnOk.Size = new System.Drawing.Size(75, 23);
            m_btnOk.TabIndex = 1;
            m_btnOk.Text = "OK";
            m_btnOk.UseVisualStyleBackColor = true;
            m_btnOk.Click += new EventHandler(m_btnOk_Click);
            // 
            // m_btnCancel
            // 
            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new System.Drawing.Point(295, 112);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(75, 23);
            m_btnCancel.TabIndex = 2;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // DlgAddRendition
            // 
            AcceptButton = m_btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_btnCancel;
            ClientSize = new System.Drawing.Size(382, 147);
            Controls.Add(m_lblDocument);
            Controls.Add(m_lblDocumentName);
            Controls.Add(m_groupBox);
            Controls.Add(m_btnOk);
            Controls.Add(m_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgAddRendition";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add a new Rendition";
            m_groupBox.ResumeLayout(false);
            m_groupBox.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
