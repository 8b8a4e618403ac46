namespace Migrator.Dialogs
{
    partial class DlgUpdateVersioningSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_grpBox;
        private System.Windows.Forms.Button m_btnUpdate;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Label m_lblLibsNumber;
        private System.Windows.Forms.GroupBox m_grpVersioning;
        private System.Windows.Forms.RadioButton m_rdBtnDrafts;
        private System.Windows.Forms.RadioButton m_rdBtnMajorVersions;
        private System.Windows.Forms.RadioButton m_rdBtnNoVersioning;
        private System.Windows.Forms.GroupBox m_grpLimits;
        private System.Windows.Forms.TextBox m_txtLimitDrafts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_lblLimitMajor;
        private System.Windows.Forms.TextBox m_txtLimitMajor;
        private System.Windows.Forms.CheckBox m_chkBoxVersioning;
        private System.Windows.Forms.CheckBox m_chkBoxLimits;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgUpdateVersioningSettings));
            this.m_grpBox = new System.Windows.Forms.GroupBox();
            this.m_grpLimits = new System.Windows.Forms.GroupBox();
            this.m_chkBoxLimits = new System.Windows.Forms.CheckBox();
            this.m_txtLimitDrafts = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblLimitMajor = new System.Windows.Forms.Label();
            this.m_txtLimitMajor = new System.Windows.Forms.TextBox();
            this.m_grpVersioning = new System.Windows.Forms.GroupBox();
            this.m_chkBoxVersioning = new System.Windows.Forms.CheckBox();
            this.m_rdBtnDrafts = new System.Windows.Forms.RadioButton();
            this.m_rdBtnMajorVersions = new System.Windows.Forms.RadioButton();
            this.m_rdBtnNoVersioning = new System.Windows.Forms.RadioButton();
            this.m_lblLibsNumber = new System.Windows.Forms.Label();
            this.m_btnUpdate = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_grpBox.SuspendLayout();
            this.m_grpLimits.SuspendLayout();
            this.m_grpVersioning.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBox
            // 
            this.m_grpBox.Controls.Add(this.m_grpLimits);
            this.m_grpBox.Controls.Add(this.m_grpVersioning);
            this.m_grpBox.Controls.Add(this.m_lblLibsNumber);
            this.m_grpBox.Location = new System.Drawing.Point(13, 13);
            this.m_grpBox.Name = "m_grpBox";
            this.m_grpBox.Size = new System.Drawing.Size(450, 297);
            this.m_grpBox.TabIndex = 0;
            this.m_grpBox.TabStop = false;
            // 
            // m_grpLimits
            // 
            this.m_grpLimits.Controls.Add(this.m_chkBoxLimits);
            this.m_grpLimits.Controls.Add(this.m_txtLimitDrafts);
            this.m_grpLimits.Controls.Add(this.label1);
            this.m_grpLimits.Controls.Add(this.m_lblLimitMajor);
            this.m_grpLimits.Controls.Add(this.m_txtLimitMajor);
            this.m_grpLimits.Location = new System.Drawing.Point(10, 175);
            this.m_grpLimits.Name = "m_grpLimits";
            this.m_grpLimits.Size = new System.Drawing.Size(434, 116);
            this.m_grpLimits.TabIndex = 2;
            this.m_grpLimits.TabStop = false;
            // 
            // m_chkBoxLimits
            // 
            this.m_chkBoxLimits.AutoSize = true;
            this.m_chkBoxLimits.Location = new System.Drawing.Point(7, 20);
            this.m_chkBoxLimits.Name = "m_chkBoxLimits";
            this.m_chkBoxLimits.Size = new System.Drawing.Size(226, 17);
            this.m_chkBoxLimits.TabIndex = 4;
            this.m_chkBoxLimits.Text = "Consider these settings during bulk update";
            this.m_chkBoxLimits.UseVisualStyleBackColor = true;
            this.m_chkBoxLimits.CheckedChanged += new System.EventHandler(this.m_chkBoxLimits_CheckedChanged);
            // 
            // m_txtLimitDrafts
            // 
            this.m_txtLimitDrafts.Location = new System.Drawing.Point(289, 79);
            this.m_txtLimitDrafts.Name = "m_txtLimitDrafts";
            this.m_txtLimitDrafts.Size = new System.Drawing.Size(62, 20);
            this.m_txtLimitDrafts.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(261, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Keep drafts for the following number of major versions:";
            // 
            // m_lblLimitMajor
            // 
            this.m_lblLimitMajor.AutoSize = true;
            this.m_lblLimitMajor.Location = new System.Drawing.Point(25, 54);
            this.m_lblLimitMajor.Name = "m_lblLimitMajor";
            this.m_lblLimitMajor.Size = new System.Drawing.Size(217, 13);
            this.m_lblLimitMajor.TabIndex = 1;
            this.m_lblLimitMajor.Text = "Keep the following number of major versions:";
            // 
            // m_txtLimitMajor
            // 
            this.m_txtLimitMajor.Location = new System.Drawing.Point(289, 51);
            this.m_txtLimitMajor.Name = "m_txtLimitMajor";
            this.m_txtLimitMajor.Size = new System.Drawing.Size(62, 20);
            this.m_txtLimitMajor.TabIndex = 0;
            // 
            // m_grpVersioning
            // 
            this.m_grpVersioning.Controls.Add(this.m_chkBoxVersioning);
            this.m_grpVersioning.Controls.Add(this.m_rdBtnDrafts);
            this.m_grpVersioning.Controls.Add(this.m_rdBtnMajorVersions);
            this.m_grpVersioning.Controls.Add(this.m_rdBtnNoVersioning);
            this.m_grpVersioning.Location = new System.Drawing.Point(10, 45);
            this.m_grpVersioning.Name = "m_grpVersioning";
            this.m_grpVersioning.Size = new System.Drawing.Size(434, 124);
            this.m_grpVersioning.TabIndex = 1;
            this.m_grpVersioning.TabStop = false;
            // 
            // m_chkBoxVersioning
            // 
            this.m_chkBoxVersioning.AutoSize = true;
            this.m_chkBoxVersioning.Location = new System.Drawing.Point(7, 18);
            this.m_chkBoxVersioning.Name = "m_chkBoxVersioning";
            this.m_chkBoxVersioning.Size = new System.Drawing.Size(226, 17);
            this.m_chkBoxVersioning.TabIndex = 3;
            this.m_chkBoxVersioning.Text = "Consider these settings during bulk update";
            this.m_chkBoxVersioning.UseVisualStyleBackColor = true;
            this.m_chkBoxVersioning.CheckedChanged += new System.EventHandler(this.m_chkBoxVersioning_CheckedChanged);
            // 
            // m_rdBtnDrafts
            // 
            this.m_rdBtnDrafts.AutoSize = true;
            this.m_rdBtnDrafts.Location = new System.Drawing.Point(25, 95);
            this.m_rdBtnDrafts.Name = "m_rdBtnDrafts";
            this.m_rdBtnDrafts.Size = new System.Drawing.Size(338, 17);
            this.m_rdBtnDrafts.TabIndex = 2;
            this.m_rdBtnDrafts.TabStop = true;
            this.m_rdBtnDrafts.Text = "Create major and minor (draft) versions (Example: 1.0, 1.1, 1.2, 2.0)";
            this.m_rdBtnDrafts.UseVisualStyleBackColor = true;
            this.m_rdBtnDrafts.CheckedChanged += new System.EventHandler(this.m_rdBtnDrafts_CheckedChanged);
            // 
            // m_rdBtnMajorVersions
            // 
            this.m_rdBtnMajorVersions.AutoSize = true;
            this.m_rdBtnMajorVersions.Location = new System.Drawing.Point(25, 71);
            this.m_rdBtnMajorVersions.Name = "m_rdBtnMajorVersions";
            this.m_rdBtnMajorVersions.Size = new System.Drawing.Size(222, 17);
            this.m_rdBtnMajorVersions.TabIndex = 1;
            this.m_rdBtnMajorVersions.TabStop = true;
            this.m_rdBtnMajorVersions.Text = "Create major versions (example: 1, 2, 3, 4)";
            this.m_rdBtnMajorVersions.UseVisualStyleBackColor = true;
            this.m_rdBtnMajorVersions.CheckedChanged += new System.EventHandler(this.m_rdBtnMajorVersions_CheckedChanged);
            // 
            // m_rdBtnNoVersioning
            // 
            this.m_rdBtnNoVersioning.AutoSize = true;
            this.m_rdBtnNoVersioning.Location = new System.Drawing.Point(25, 47);
            this.m_rdBtnNoVersioning.Name = "m_rdBtnNoVersioning";
            this.m_rdBtnNoVersioning.Size = new System.Drawing.Size(90, 17);
            this.m_rdBtnNoVersioning.TabIndex = 0;
            this.m_rdBtnNoVersioning.TabStop = true;
            this.m_rdBtnNoVersioning.Text = "No versioning";
            this.m_rdBtnNoVersioning.UseVisualStyleBackColor = true;
            this.m_rdBtnNoVersioning.CheckedChanged += new System.EventHandler(this.m_rdBtnNoVersioning_CheckedChanged);
            // 
            // m_lblLibsNumber
            // 
            this.m_lblLibsNumber.AutoSize = true;
            this.m_lblLibsNumber.Location = new System.Drawing.Point(7, 20);
            this.m_lblLibsNumber.Name = "m_lblLibsNumber";
            this.m_lblLibsNumber.Size = new System.Drawing.Size(324, 13);
            this.m_lblLibsNumber.TabIndex = 0;
            this.m_lblLibsNumber.Text = "Number of Document Libraries detected in the selected location(s): ";
            // 
            // m_btnUpdate
            // 
            this.m_btnUpdate.Location = new System.Drawing.Point(243, 317);
            this.m_btnUpdate.Name = "m_btnUpdate";
            this.m_btnUpdate.Size = new System.Drawing.Size(104, 23);
            this.m_btnUpdate.TabIndex = 1;
            this.m_btnUpdate.Text = "Update";
            this.m_btnUpdate.UseVisualStyleBackColor = true;
            this.m_btnUpdate.Click += new System.EventHandler(this.m_btnUpdate_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(360, 317);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(104, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // DlgUpdateVersioningSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 347);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnUpdate);
            this.Controls.Add(this.m_grpBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgUpdateVersioningSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Versioning Settings";
            this.m_grpBox.ResumeLayout(false);
            this.m_grpBox.PerformLayout();
            this.m_grpLimits.ResumeLayout(false);
            this.m_grpLimits.PerformLayout();
            this.m_grpVersioning.ResumeLayout(false);
            this.m_grpVersioning.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

 
    }
}
