/*
 * Asks the user whether one conflicting target file should be overwritten. The constructor puts
 * the conflicting path into a read-only text box. The Replace button closes the form with OK and
 * the Skip button closes it with Cancel. Escape also gives Cancel, because the Skip button is the
 * form's CancelButton. After the dialog closes, the caller reads DialogResult for the choice and
 * GetDoNotAskAgain to learn whether that choice should apply to every later conflict.
 */
using System;
using System.Windows.Forms;

namespace Migrator.Common
{
    public class DlgFileConflict : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpBox;
        private System.Windows.Forms.Label m_lblLabel;
        private System.Windows.Forms.Button m_btnReplace;
        private System.Windows.Forms.Button m_btnSkip;
        private System.Windows.Forms.CheckBox m_chkBoxDoNotAskAgain;
        private TextBox m_txtBoxFilePath;
        private Label label1;

        public DlgFileConflict(string strPath)
        {
            InitializeComponent();
            SetText(strPath);
        }

        public bool GetDoNotAskAgain()
        {
            return (m_chkBoxDoNotAskAgain.Checked);
        }

        private void SetText(string strPath)
        {
            m_txtBoxFilePath.Text = strPath;
        }

        private void m_btnSkip_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close is what the caller reads after the form is gone.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void m_btnReplace_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgFileConflict));
            grpBox = new System.Windows.Forms.GroupBox();
            m_btnReplace = new System.Windows.Forms.Button();
            m_btnSkip = new System.Windows.Forms.Button();
            m_lblLabel = new System.Windows.Forms.Label();
            m_chkBoxDoNotAskAgain = new System.Windows.Forms.CheckBox();
            this.m_txtBoxFilePath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            grpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            grpBox.Controls.Add(this.label1);
            grpBox.Controls.Add(this.m_txtBoxFilePath);
            grpBox.Controls.Add(m_btnReplace);
            grpBox.Controls.Add(m_btnSkip);
            grpBox.Controls.Add(m_lblLabel);
            grpBox.Location = new System.Drawing.Point(13, 8);
            grpBox.Name = "grpBox";
            grpBox.Size = new System.Drawing.Size(408, 168);
            grpBox.TabIndex = 0;
            grpBox.TabStop = false;
            // 
            // m_btnReplace
            // 
            m_btnReplace.Location = new System.Drawing.Point(266, 133);
            m_btnReplace.Name = "m_btnReplace";
            m_btnReplace.Size = new System.Drawing.Size(136, 23);
            m_btnReplace.TabIndex = 2;
            m_btnReplace.Text = "Overwrite target file";
            m_btnReplace.UseVisualStyleBackColor = true;
            m_btnReplace.Click += new System.EventHandler(m_btnReplace_Click);
            // 
            // m_btnSkip
            // 
            m_btnSkip.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_btnSkip.Location = new System.Drawing.Point(128, 133);
            m_btnSkip.Name = "m_btnSkip";
            m_btnSkip.Size = new System.Drawing.Size(127, 23);
            m_btnSkip.TabIndex = 1;
            m_btnSkip.Text = "Skip this file";
            m_btnSkip.UseVisualStyleBackColor = true;
            m_btnSkip.Click += new System.EventHandler(m_btnSkip_Click);
            // 
            // m_lblLabel
            // 
            m_lblLabel.Location = new System.Drawing.Point(7, 16);
            m_lblLabel.Name = "m_lblLabel";
            m_lblLabel.Size = new System.Drawing.Size(395, 22);
            m_lblLabel.TabIndex = 0;
            m_lblLabel.Text = "Another file with the same name already exists in the target folder.";
            // 
            // m_chkBoxDoNotAskAgain
            // 
            m_chkBoxDoNotAskAgain.AutoSize = true;
            m_chkBoxDoNotAskAgain.Location = new System.Drawing.Point(13, 187);
            m_chkBoxDoNotAskAgain.Name = "m_chkBoxDoNotAskAgain";
            m_chkBoxDoNotAskAgain.Size = new System.Drawing.Size(186, 17);
            m_chkBoxDoNotAskAgain.TabIndex = 1;
            m_chkBoxDoNotAskAgain.Text = "Apply the selected action to all file conflicts";
            m_chkBoxDoNotAskAgain.UseVisualStyleBackColor = true;
            // 
            // m_txtBoxFilePath
            // 
            this.m_txtBoxFilePath.Location = new System.Drawing.Point(10, 46);
            this.m_txtBoxFilePath.Multiline = true;
            this.m_txtBoxFilePath.Name = "m_txtBoxFilePath";
            this.m_txtBoxFilePath.ReadOnly = true;
            this.m_txtBoxFilePath.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_txtBoxFilePath.Size = new System.Drawing.Size(392, 39);
            this.m_txtBoxFilePath.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(195, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Do you want to overwrite the target file?";
            // 
            // DlgFileConflict
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_btnSkip;
            this.ClientSize = new System.Drawing.Size(433, 214);
            this.Controls.Add(m_chkBoxDoNotAskAgain);
            this.Controls.Add(grpBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgFileConflict";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Move Files | File Conflict";
            this.TopMost = true;
            grpBox.ResumeLayout(false);
            grpBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
