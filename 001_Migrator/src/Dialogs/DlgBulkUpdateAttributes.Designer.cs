namespace Migrator.Dialogs
{
    partial class DlgBulkUpdateAttributes
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgBulkUpdateAttributes));
            this.m_grpBox = new System.Windows.Forms.GroupBox();
            this.m_grpBoxVersioning = new System.Windows.Forms.GroupBox();
            this.m_chkBoxCreateNewVersion = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_rbtnMajor = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.m_rbtnMinor = new System.Windows.Forms.RadioButton();
            this.m_btnRemove = new System.Windows.Forms.Button();
            this.m_btnAddToList = new System.Windows.Forms.Button();
            this.m_lblCountedDocs = new System.Windows.Forms.Label();
            this.m_lbl1 = new System.Windows.Forms.Label();
            this.m_cmbColumns_01 = new System.Windows.Forms.ComboBox();
            this.m_lstViewAttributes = new System.Windows.Forms.ListView();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnUpdate = new System.Windows.Forms.Button();
            this.m_grpBox.SuspendLayout();
            this.m_grpBoxVersioning.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBox
            // 
            this.m_grpBox.Controls.Add(this.m_grpBoxVersioning);
            this.m_grpBox.Controls.Add(this.m_btnRemove);
            this.m_grpBox.Controls.Add(this.m_btnAddToList);
            this.m_grpBox.Controls.Add(this.m_lblCountedDocs);
            this.m_grpBox.Controls.Add(this.m_lbl1);
            this.m_grpBox.Controls.Add(this.m_cmbColumns_01);
            this.m_grpBox.Controls.Add(this.m_lstViewAttributes);
            this.m_grpBox.Location = new System.Drawing.Point(13, 13);
            this.m_grpBox.Name = "m_grpBox";
            this.m_grpBox.Size = new System.Drawing.Size(683, 386);
            this.m_grpBox.TabIndex = 0;
            this.m_grpBox.TabStop = false;
            // 
            // m_grpBoxVersioning
            // 
            this.m_grpBoxVersioning.Controls.Add(this.m_chkBoxCreateNewVersion);
            this.m_grpBoxVersioning.Controls.Add(this.label2);
            this.m_grpBoxVersioning.Controls.Add(this.m_rbtnMajor);
            this.m_grpBoxVersioning.Controls.Add(this.label1);
            this.m_grpBoxVersioning.Controls.Add(this.m_rbtnMinor);
            this.m_grpBoxVersioning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_grpBoxVersioning.Location = new System.Drawing.Point(10, 44);
            this.m_grpBoxVersioning.Name = "m_grpBoxVersioning";
            this.m_grpBoxVersioning.Size = new System.Drawing.Size(667, 71);
            this.m_grpBoxVersioning.TabIndex = 2;
            this.m_grpBoxVersioning.TabStop = false;
            this.m_grpBoxVersioning.Text = "Versioning options";
            // 
            // m_chkBoxCreateNewVersion
            // 
            this.m_chkBoxCreateNewVersion.AutoSize = true;
            this.m_chkBoxCreateNewVersion.Location = new System.Drawing.Point(137, 23);
            this.m_chkBoxCreateNewVersion.Name = "m_chkBoxCreateNewVersion";
            this.m_chkBoxCreateNewVersion.Size = new System.Drawing.Size(15, 14);
            this.m_chkBoxCreateNewVersion.TabIndex = 4;
            this.m_chkBoxCreateNewVersion.UseVisualStyleBackColor = true;
            this.m_chkBoxCreateNewVersion.CheckedChanged += new System.EventHandler(this.m_chkBoxCreateNewVersion_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Create new version(s):";
            // 
            // m_rbtnMajor
            // 
            this.m_rbtnMajor.AutoSize = true;
            this.m_rbtnMajor.Location = new System.Drawing.Point(226, 46);
            this.m_rbtnMajor.Name = "m_rbtnMajor";
            this.m_rbtnMajor.Size = new System.Drawing.Size(89, 17);
            this.m_rbtnMajor.TabIndex = 7;
            this.m_rbtnMajor.Text = "Major Version";
            this.m_rbtnMajor.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Check-in files as:";
            // 
            // m_rbtnMinor
            // 
            this.m_rbtnMinor.AutoSize = true;
            this.m_rbtnMinor.Checked = true;
            this.m_rbtnMinor.Location = new System.Drawing.Point(137, 46);
            this.m_rbtnMinor.Name = "m_rbtnMinor";
            this.m_rbtnMinor.Size = new System.Drawing.Size(89, 17);
            this.m_rbtnMinor.TabIndex = 6;
            this.m_rbtnMinor.TabStop = true;
            this.m_rbtnMinor.Text = "Minor Version";
            this.m_rbtnMinor.UseVisualStyleBackColor = true;
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.Location = new System.Drawing.Point(594, 182);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(83, 23);
            this.m_btnRemove.TabIndex = 12;
            this.m_btnRemove.Text = "Remove";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            this.m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
            // 
            // m_btnAddToList
            // 
            this.m_btnAddToList.Location = new System.Drawing.Point(594, 148);
            this.m_btnAddToList.Name = "m_btnAddToList";
            this.m_btnAddToList.Size = new System.Drawing.Size(83, 23);
            this.m_btnAddToList.TabIndex = 10;
            this.m_btnAddToList.Text = "Add to the List";
            this.m_btnAddToList.UseVisualStyleBackColor = true;
            this.m_btnAddToList.Click += new System.EventHandler(this.AddToList_Click);
            // 
            // m_lblCountedDocs
            // 
            this.m_lblCountedDocs.AutoSize = true;
            this.m_lblCountedDocs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblCountedDocs.Location = new System.Drawing.Point(7, 15);
            this.m_lblCountedDocs.Name = "m_lblCountedDocs";
            this.m_lblCountedDocs.Size = new System.Drawing.Size(251, 13);
            this.m_lblCountedDocs.TabIndex = 1;
            this.m_lblCountedDocs.Text = "Number of detected files in the selected location(s): ";
            // 
            // m_lbl1
            // 
            this.m_lbl1.AutoSize = true;
            this.m_lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbl1.Location = new System.Drawing.Point(7, 128);
            this.m_lbl1.Name = "m_lbl1";
            this.m_lbl1.Size = new System.Drawing.Size(97, 13);
            this.m_lbl1.TabIndex = 8;
            this.m_lbl1.Text = "Available Attributes";
            // 
            // m_cmbColumns_01
            // 
            this.m_cmbColumns_01.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbColumns_01.FormattingEnabled = true;
            this.m_cmbColumns_01.Location = new System.Drawing.Point(7, 148);
            this.m_cmbColumns_01.Name = "m_cmbColumns_01";
            this.m_cmbColumns_01.Size = new System.Drawing.Size(276, 21);
            this.m_cmbColumns_01.TabIndex = 9;
            this.m_cmbColumns_01.SelectedIndexChanged += new System.EventHandler(this.m_cmbColumns_01_SelectedIndexChanged);
            // 
            // m_lstViewAttributes
            // 
            this.m_lstViewAttributes.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.m_lstViewAttributes.FullRowSelect = true;
            this.m_lstViewAttributes.GridLines = true;
            this.m_lstViewAttributes.HideSelection = false;
            this.m_lstViewAttributes.LabelWrap = false;
            this.m_lstViewAttributes.Location = new System.Drawing.Point(7, 182);
            this.m_lstViewAttributes.MultiSelect = false;
            this.m_lstViewAttributes.Name = "m_lstViewAttributes";
            this.m_lstViewAttributes.ShowItemToolTips = true;
            this.m_lstViewAttributes.Size = new System.Drawing.Size(580, 193);
            this.m_lstViewAttributes.TabIndex = 11;
            this.m_lstViewAttributes.UseCompatibleStateImageBehavior = false;
            this.m_lstViewAttributes.View = System.Windows.Forms.View.Details;
            this.m_lstViewAttributes.SelectedIndexChanged += new System.EventHandler(this.m_lstViewAttributes_SelectedIndexChanged);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(543, 410);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(147, 23);
            this.m_btnCancel.TabIndex = 13;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnUpdate
            // 
            this.m_btnUpdate.Location = new System.Drawing.Point(394, 410);
            this.m_btnUpdate.Name = "m_btnUpdate";
            this.m_btnUpdate.Size = new System.Drawing.Size(140, 23);
            this.m_btnUpdate.TabIndex = 14;
            this.m_btnUpdate.Text = "Update";
            this.m_btnUpdate.UseVisualStyleBackColor = true;
            this.m_btnUpdate.Click += new System.EventHandler(this.m_btnUpdate_Click);
            // 
            // DlgBulkUpdateAttributes
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(708, 445);
            this.Controls.Add(this.m_btnUpdate);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_grpBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgBulkUpdateAttributes";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bulk Update Document Attributes";
            this.m_grpBox.ResumeLayout(false);
            this.m_grpBox.PerformLayout();
            this.m_grpBoxVersioning.ResumeLayout(false);
            this.m_grpBoxVersioning.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_grpBox;
        private System.Windows.Forms.ListView m_lstViewAttributes;
        private System.Windows.Forms.Label m_lbl1;
        private System.Windows.Forms.ComboBox m_cmbColumns_01;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnUpdate;
        private System.Windows.Forms.Label m_lblCountedDocs;
        private System.Windows.Forms.Button m_btnAddToList;
        private System.Windows.Forms.Button m_btnRemove;
        private System.Windows.Forms.GroupBox m_grpBoxVersioning;
        private System.Windows.Forms.RadioButton m_rbtnMajor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton m_rbtnMinor;
        private System.Windows.Forms.CheckBox m_chkBoxCreateNewVersion;
        private System.Windows.Forms.Label label2;
    }
}
