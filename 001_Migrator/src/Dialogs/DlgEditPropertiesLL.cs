/*
 * The caller sets NameField, DescriptionField and AdvancedVersioning before showing the dialog. It
 * reads them back after the dialog returns OK, which happens only once a non-blank name is
 * entered.
 */
using System;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Edits name and description of a Livelink object, and for a document whether it uses
    /// advanced versioning.
    /// </summary>
    public class DlgEditPropertiesLL : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_lblName;
        private TextBox m_txtName;
        private Label m_lblDescription;
        private TextBox m_txtDescription;
        private CheckBox m_chkAdvancedVersioning;
        private Button m_btnOk;
        private Button m_btnCancel;

        /// <summary>
        /// A folder has no versioning, so its dialog hides the versioning option.
        /// </summary>
        public DlgEditPropertiesLL(bool bFolder)
        {
            // The folder case changes the controls after InitializeComponent, which sets the title
            // to Document Properties.
            InitializeComponent();
            if (bFolder)
            {
                m_chkAdvancedVersioning.Visible = false;
                this.Text = "Folder Properties";
            }
        }

        public string NameField
        {
            // Trimmed on read, so "  Report " comes back as "Report". The description comes back
            // as typed, line breaks included.
            get { return m_txtName.Text.Trim(); }
            set { m_txtName.Text = value; }
        }

        public string DescriptionField
        {
            get { return m_txtDescription.Text; }
            set { m_txtDescription.Text = value; }
        }

        public bool AdvancedVersioning
        {
            get { return m_chkAdvancedVersioning.Checked; }
            set { m_chkAdvancedVersioning.Checked = value; }
        }

        /// <summary>
        /// Setting DlgTitle after construction replaces the folder title set in the constructor.
        /// </summary>
        public string DlgTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// The dialog stays open until a name is given.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // A name of only white space is refused, because both this check and NameField trim
            // the text.
            if (m_txtName.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please enter a valid name", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_txtName.Focus();
                return;
            }
            // OK has no DialogResult of its own, so the form returns OK only from here, after the
            // name passes.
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
            m_lblName = new Label();
            m_txtName = new TextBox();
            m_lblDescription = new Label();
            m_txtDescription = new TextBox();
            m_chkAdvancedVersioning = new CheckBox();
            m_btnOk = new Button();
            m_btnCancel = new Button();
            SuspendLayout();
            // 
            // m_lblName
            // 
            m_lblName.AutoSize = true;
            m_lblName.Location = new System.Drawing.Point(12, 15);
            m_lblName.Name = "m_lblName";
            m_lblName.Text = "Name:";
            // 
            // m_txtName
            // 
            m_txtName.Location = new System.Drawing.Point(90, 12);
            m_txtName.Name = "m_txtName";
            m_txtName.Size = new System.Drawing.Size(280, 20);
            m_txtName.TabIndex = 0;
            // 
            // m_lblDescription
            // 
            m_lblDescription.AutoSize = true;
            m_lblDescription.Location = new System.Drawing.Point(12, 41);
            m_lblDescription.Name = "m_lblDescription";
            m_lblDescription.Text = "Description:";
            // 
            // m_txtDescription
            // 
            m_txtDescription.Location = new System.Drawing.Point(90, 38);
            m_txtDescription.Multiline = true;
            m_txtDescription.Name = "m_txtDescription";
            m_txtDescription.ScrollBars = ScrollBars.Vertical;
            m_txtDescription.Size = new System.Drawing.Size(280, 80);
            m_txtDescription.TabIndex = 1;
            // 
            // m_chkAdvancedVersioning
            // 
            m_chkAdvancedVersioning.AutoSize = true;
            m_chkAdvancedVersioning.Location = new System.Drawing.Point(90, 126);
            m_chkAdvancedVersioning.Name = "m_chkAdvancedVersioning";
            m_chkAdvancedVersioning.TabIndex = 2;
            m_chkAdvancedVersioning.Text = "Advanced versioning (major and minor versions)";
            m_chkAdvancedVersioning.UseVisualStyleBackColor = true;
            // 
            // m_btnOk
            // 
            m_btnOk.Location = new System.Drawing.Point(214, 156);
            m_btnOk.Name = "m_btnOk";
            m_btnOk.Size = new System.Drawing.Size(75, 23);
            m_btnOk.TabIndex = 3;
            m_btnOk.Text = "OK";
            m_btnOk.UseVisualStyleBackColor = true;
            m_btnOk.Click += new EventHandler(m_btnOk_Click);
            // 
            // m_btnCancel
            // 
            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new System.Drawing.Point(295, 156);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(75, 23);
            m_btnCancel.TabIndex = 4;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // DlgEditPropertiesLL
            // 
            AcceptButton = m_btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_btnCancel;
            ClientSize = new System.Drawing.Size(382, 191);
            Controls.Add(m_lblName);
            Controls.Add(m_txtName);
            Controls.Add(m_lblDescription);
            Controls.Add(m_txtDescription);
            Controls.Add(m_chkAdvancedVersioning);
            Controls.Add(m_btnOk);
            Controls.Add(m_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgEditPropertiesLL";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Document Properties";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
