namespace Migrator.Dialogs
{
    partial class DlgBulgCheckInConfirmation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label m_lblInfo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtComment;
        private System.Windows.Forms.Button m_btnCheckIn;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.CheckBox m_chkSetRequiredFields;
        private System.Windows.Forms.RadioButton m_rbtnMajor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton m_rbtnMinor;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgBulgCheckInConfirmation));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_rbtnMajor = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.m_rbtnMinor = new System.Windows.Forms.RadioButton();
            this.m_chkSetRequiredFields = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtComment = new System.Windows.Forms.TextBox();
            this.m_lblInfo = new System.Windows.Forms.Label();
            this.m_btnCheckIn = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_rbtnMajor);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_rbtnMinor);
            this.groupBox1.Controls.Add(this.m_chkSetRequiredFields);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_txtComment);
            this.groupBox1.Controls.Add(this.m_lblInfo);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(468, 238);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // m_rbtnMajor
            // 
            this.m_rbtnMajor.AutoSize = true;
            this.m_rbtnMajor.Location = new System.Drawing.Point(291, 68);
            this.m_rbtnMajor.Name = "m_rbtnMajor";
            this.m_rbtnMajor.Size = new System.Drawing.Size(89, 17);
            this.m_rbtnMajor.TabIndex = 12;
            this.m_rbtnMajor.Text = "Major Version";
            this.m_rbtnMajor.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Check-in files (where applicable) as:";
            // 
            // m_rbtnMinor
            // 
            this.m_rbtnMinor.AutoSize = true;
            this.m_rbtnMinor.Checked = true;
            this.m_rbtnMinor.Location = new System.Drawing.Point(202, 68);
            this.m_rbtnMinor.Name = "m_rbtnMinor";
            this.m_rbtnMinor.Size = new System.Drawing.Size(89, 17);
            this.m_rbtnMinor.TabIndex = 10;
            this.m_rbtnMinor.TabStop = true;
            this.m_rbtnMinor.Text = "Minor Version";
            this.m_rbtnMinor.UseVisualStyleBackColor = true;
            // 
            // m_chkSetRequiredFields
            // 
            this.m_chkSetRequiredFields.AutoSize = true;
            this.m_chkSetRequiredFields.Location = new System.Drawing.Point(23, 205);
            this.m_chkSetRequiredFields.Name = "m_chkSetRequiredFields";
            this.m_chkSetRequiredFields.Size = new System.Drawing.Size(368, 17);
            this.m_chkSetRequiredFields.TabIndex = 4;
            this.m_chkSetRequiredFields.Text = "Set required document metadata (where applicable) to the default values";
            this.m_chkSetRequiredFields.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 101);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Check in comment (optional)";
            // 
            // m_txtComment
            // 
            this.m_txtComment.Location = new System.Drawing.Point(20, 121);
            this.m_txtComment.MaxLength = 500;
            this.m_txtComment.Multiline = true;
            this.m_txtComment.Name = "m_txtComment";
            this.m_txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_txtComment.Size = new System.Drawing.Size(431, 66);
            this.m_txtComment.TabIndex = 1;
            // 
            // m_lblInfo
            // 
            this.m_lblInfo.AutoSize = true;
            this.m_lblInfo.Location = new System.Drawing.Point(20, 23);
            this.m_lblInfo.Name = "m_lblInfo";
            this.m_lblInfo.Size = new System.Drawing.Size(424, 13);
            this.m_lblInfo.TabIndex = 0;
            this.m_lblInfo.Text = "77 checked out file(s) detected in the selected location(s). Press \"Check In\" to c" +
    "ontinue.";
            // 
            // m_btnCheckIn
            // 
            this.m_btnCheckIn.Location = new System.Drawing.Point(269, 260);
            this.m_btnCheckIn.Name = "m_btnCheckIn";
            this.m_btnCheckIn.Size = new System.Drawing.Size(99, 23);
            this.m_btnCheckIn.TabIndex = 1;
            this.m_btnCheckIn.Text = "Check In";
            this.m_btnCheckIn.UseVisualStyleBackColor = true;
            this.m_btnCheckIn.Click += new System.EventHandler(this.m_btnCheckIn_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(382, 260);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(99, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // DlgBulgCheckInConfirmation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(493, 296);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnCheckIn);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgBulgCheckInConfirmation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bulk Check In";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
