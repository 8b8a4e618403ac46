/*
 * Windows Forms dialog that creates or edits a migration project pairing a local folder source
 * with a SharePoint target site. The constructor fills the version list and, when given an
 * existing project, copies its values into the fields and keeps it, so Save updates that record by
 * ID instead of storing a new one. Picking Online enables the browser-authentication box, and
 * checking it disables the user and password inputs, which also lifts the user name check in Save.
 * Test Connection and Save strip a trailing page name from the site URL, and Save stores the
 * target as prefix&url. The dialog closes with OK only when storing or updating succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Migrator.DataBase;
using Migrator.Connectors;
using System.IO;

namespace Migrator.Dialogs
{
    public class DlgEditSharePointProject : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.TextBox m_txtPassword;
        private System.Windows.Forms.Button m_btnTestConnection;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_txtUser;
        private System.Windows.Forms.Button m_btnSave;
        private System.Windows.Forms.Label m_lblPassword;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button m_btnFS;
        private System.Windows.Forms.TextBox m_txtFSPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label m_lblUsername;
        private System.Windows.Forms.TextBox m_txtServer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtProjectName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox m_cmbSharePointServerVersion;
        private System.Windows.Forms.CheckBox m_chkBoxUseBrowserAuthentication;
        /// <summary>
        /// Null in create mode and set only by the constructor when a project is passed; Save
        /// checks it to choose between Store and Update and copies its ID.
        /// </summary>
        private Migrator.DataBase.Project m_pOriginalProject;

        public DlgEditSharePointProject(Project pProject)
        {
            InitializeComponent();
            // The default title uses the short date pattern of the current culture and is
            // overwritten by FillDialogFields when editing.
            this.m_txtProjectName.Text = string.Format("FileSystem_to_SharePoint_{0:d}",DateTime.Now.Date);

            // The item order is a contract: index 0 is the placeholder, 1 is on-premises and 2 is
            // Online. Save, test, prefix and checkbox logic all compare against these numbers, so
            // reordering breaks them. The fields are only filled when a project is passed in.
            this.m_cmbSharePointServerVersion.Items.Add("< Select SharePoint Version >");
            this.m_cmbSharePointServerVersion.Items.Add("SharePoint On-Premises: 2013 / 2016 / 2019");
            this.m_cmbSharePointServerVersion.Items.Add("SharePoint Online / Office 365 / OneDrive");
            // Moving from -1 to 0 raises SelectedIndexChanged, which is wired in
            // InitializeComponent, so the browser-authentication box starts disabled and unchecked
            // until Online is picked.
            m_cmbSharePointServerVersion.SelectedIndex = 0;

            if (pProject != null)
            {
                this.m_pOriginalProject = pProject;
                this.FillDialogFields(pProject);

                this.Text = "Edit Connection (File System / MS SharePoint)";
            }
        }

        /// <summary>
        /// Fill dialog fields with the given connection settings
        /// </summary>
        /// <param name="pProject"></param>
        private void FillDialogFields(Project pProject)
        {
            if (pProject == null)
            {
                return;
            }

            this.m_txtProjectName.Text  = pProject.Title;
            this.m_txtFSPath.Text       = pProject.SourceServer;
            this.m_txtServer.Text       = pProject.TargetServer;
            this.m_txtUser.Text         = pProject.User;
            this.m_txtPassword.Text     = pProject.Password;
            // The box is checked only for Online projects, and checking it raises
            // CheckStateChanged, which disables the credential fields. The combo index is set
            // afterwards: index 2 enables the box and keeps its state, while index 1 unchecks it,
            // which matches the false already set.
            if (pProject.IsSPOnline && pProject.UserBrowserAuthentication)
            {
                this.m_chkBoxUseBrowserAuthentication.Checked = true;
            }
            else
            {
                this.m_chkBoxUseBrowserAuthentication.Checked = false;
            }
            if (pProject.IsSPOnline)
            {
                this.m_cmbSharePointServerVersion.SelectedIndex = 2;
            }
            else
            {
                this.m_cmbSharePointServerVersion.SelectedIndex = 1;
            }
        }

        private void m_btnFS_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog browseFolderDlg = new FolderBrowserDialog();
            browseFolderDlg.Description = "Select a Folder in your File System";
            
            // Only OK replaces the path text, so cancelling keeps whatever path was typed.
            if (browseFolderDlg.ShowDialog(this) == DialogResult.OK)
            {
                this.m_txtFSPath.Text = browseFolderDlg.SelectedPath;
            }
        }

        private void m_btnTestConnection_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string url = this.m_txtServer.Text.Trim();

            // Handle legacy connections
            try
            {
                if (url.ToLower().EndsWith("default.aspx"))
                {
                    url = url.Replace("default.aspx", "");
                }
                if (url.EndsWith("/SitePages/Home.aspx"))
                {
                    url = url.Replace("/SitePages/Home.aspx", "");
                }
            }
            catch (Exception)
            {
            }
            bool isSPO = false;
            // The placeholder at index 0 is not rejected here, so testing without choosing a
            // version runs as on-premises.
            if (this.m_cmbSharePointServerVersion.SelectedIndex == 2)   // SPO
            {
                isSPO = true;
            }
            // Login gets a temporary Project built from the current, unsaved fields, and its URL
            // carries no version prefix, unlike the TargetServer that Save stores.
            bool connSuccess = SharePointConnector.Login(new Project { TargetServer= url, User= this.m_txtUser.Text, Password= this.m_txtPassword.Text, IsSPOnline= isSPO, UserBrowserAuthentication= this.m_chkBoxUseBrowserAuthentication.Checked}, true);
            if (connSuccess)
            {
                MessageBox.Show("Connection test was successful", "Test Connection to SharePoint", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Connection to SharePoint Server failed.", "Test Connection to SharePoint", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached only after the message box is closed, so the wait cursor stays during the
            // whole login attempt.
            Cursor.Current = Cursors.Default;
        }

        private void m_btnClose_Click(object sender, System.EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel, so the outcome is Cancel by
            // either route.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_btnSave_Click(object sender, System.EventArgs e)
        {
            // The checks run in order, and the first one that fails shows a message, focuses the
            // field at fault and returns before anything is saved.
            if (this.m_txtProjectName.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a name for the new project!", "New project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_txtProjectName.Focus();
                return;
            }

            if (this.m_txtFSPath.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please select the path to your source content!", "New project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_txtFSPath.Focus();
                return;
            }

            // Directory.Exists also returns false when the path cannot be accessed, which is why
            // the message covers both cases.
            if (!Directory.Exists(this.m_txtFSPath.Text.Trim()))
            {
                MessageBox.Show("The entered path does not exist or is not accessible  for the current user!", "New project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_txtFSPath.Focus();
                return;
            }

            // Rejecting the placeholder here means GetSharePointPrefix only ever sees index 1 or 2
            // when Save calls it.
            if (this.m_cmbSharePointServerVersion.SelectedIndex == 0)
            {
                MessageBox.Show("Please select the version of your SharePoint Server!", "New SharePoint Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_cmbSharePointServerVersion.Focus();
                return;
            }

            if (this.m_txtServer.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the URL of the target SharePoint Site!", "New Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_txtServer.Focus();
                return;
            }
            // A user name is required only while its box is enabled, and browser authentication
            // disables it. The password is never required and, unlike the user name, is kept
            // untrimmed.
            if (this.m_txtUser.Enabled && this.m_txtUser.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter an user name!", "New Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_txtUser.Focus();
                return;
            }
            string url = this.m_txtServer.Text.Trim();
            // Handle legacy connections
            try
            {
                if (url.ToLower().EndsWith("default.aspx"))
                {
                    url = url.Replace("default.aspx", "");
                }
                if (url.EndsWith("/SitePages/Home.aspx"))
                {
                    url = url.Replace("/SitePages/Home.aspx", "");
                }
            }
            catch (Exception)
            {
            }
            Cursor.Current = Cursors.WaitCursor;

            Project pNewProject = new Project();
            pNewProject.Title = this.m_txtProjectName.Text.Trim();
            pNewProject.LeftSOLRIFENType = 1; // File System
            pNewProject.RightSOLRIFENType = 3; // SharePoint
            pNewProject.SourceServer = this.m_txtFSPath.Text.Trim();
            pNewProject.TargetServer = $"{GetSharePointPrefix()}&{url}";
            pNewProject.User = this.m_txtUser.Text.Trim();
            pNewProject.Password = this.m_txtPassword.Text;
            // IsSPOnline is not assigned here. Of the values set, only the TargetServer prefix
            // records the version choice.
            pNewProject.UserBrowserAuthentication = this.m_chkBoxUseBrowserAuthentication.Checked;

            bool success = false;

            // create new project
            if(this.m_pOriginalProject == null)
            {
                success = pNewProject.Store();
            }
            else // Update existing project
            {
                // Reusing the original ID makes Update overwrite that record with the values built
                // above.
                pNewProject.ID = this.m_pOriginalProject.ID;
                success = pNewProject.Update();
            }

            // On failure the dialog stays open without a message, so the user can correct the
            // fields and save again.
            if (success)
            {
                Cursor.Current = Cursors.Default;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

            // Runs on both paths, including after Close, so the cursor is always restored.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Return the source server prefix based on the selected version of the SharePoint
        /// </summary>
        /// <returns></returns>
        private string GetSharePointPrefix()
        {
            // Only index 2 maps to Online; every other index, including the placeholder, falls
            // through to the on-premises prefix.
            if (this.m_cmbSharePointServerVersion.SelectedIndex == 2) // SPO
            {
                return "sponline";
            }
            return "sp20102013";
        }

        private void m_cmbSharePointServerVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Leaving Online unchecks the box, and through CheckStateChanged this re-enables the
            // user and password fields, so Save checks the user name again.
            if(this.m_cmbSharePointServerVersion.SelectedIndex == 2)
            {
                // SPO
                this.m_chkBoxUseBrowserAuthentication.Enabled = true;
            }
            else
            {
                this.m_chkBoxUseBrowserAuthentication.Enabled = false;
                this.m_chkBoxUseBrowserAuthentication.Checked = false;
            }
        }

        private void m_chkBoxUseBrowserAuthentication_CheckStateChanged(object sender, EventArgs e)
        {
            // Save reads this enabled state to decide whether a user name is required.
            if(m_chkBoxUseBrowserAuthentication.Checked)
            {
                this.m_txtUser.Enabled = false;
                this.m_txtPassword.Enabled = false;
                this.m_lblUsername.Enabled = false;
                this.m_lblPassword.Enabled = false;
            }
            else
            {
                this.m_txtUser.Enabled = true;
                this.m_txtPassword.Enabled = true;
                this.m_lblUsername.Enabled = true;
                this.m_lblPassword.Enabled = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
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
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_txtPassword = new System.Windows.Forms.TextBox();
            this.m_btnTestConnection = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.m_txtUser = new System.Windows.Forms.TextBox();
            this.m_btnSave = new System.Windows.Forms.Button();
            this.m_lblPassword = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_btnFS = new System.Windows.Forms.Button();
            this.m_txtFSPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_chkBoxUseBrowserAuthentication = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cmbSharePointServerVersion = new System.Windows.Forms.ComboBox();
            this.m_lblUsername = new System.Windows.Forms.Label();
            this.m_txtServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtProjectName = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Location = new System.Drawing.Point(418, 322);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 10;
            this.m_btnClose.Text = "Cancel";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Location = new System.Drawing.Point(106, 163);
            this.m_txtPassword.MaxLength = 64;
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.Size = new System.Drawing.Size(220, 20);
            this.m_txtPassword.TabIndex = 6;
            this.m_txtPassword.UseSystemPasswordChar = true;
            // 
            // m_btnTestConnection
            // 
            this.m_btnTestConnection.Location = new System.Drawing.Point(349, 162);
            this.m_btnTestConnection.Name = "m_btnTestConnection";
            this.m_btnTestConnection.Size = new System.Drawing.Size(131, 23);
            this.m_btnTestConnection.TabIndex = 7;
            this.m_btnTestConnection.Text = "Test Connection";
            this.m_btnTestConnection.UseVisualStyleBackColor = true;
            this.m_btnTestConnection.Click += new System.EventHandler(this.m_btnTestConnection_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.SystemColors.Control;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(17, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Connection Title:";
            // 
            // m_txtUser
            // 
            this.m_txtUser.Location = new System.Drawing.Point(106, 134);
            this.m_txtUser.MaxLength = 64;
            this.m_txtUser.Name = "m_txtUser";
            this.m_txtUser.Size = new System.Drawing.Size(220, 20);
            this.m_txtUser.TabIndex = 4;
            // 
            // m_btnSave
            // 
            this.m_btnSave.Location = new System.Drawing.Point(335, 322);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(75, 23);
            this.m_btnSave.TabIndex = 11;
            this.m_btnSave.Text = "Save";
            this.m_btnSave.UseVisualStyleBackColor = true;
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // m_lblPassword
            // 
            this.m_lblPassword.AutoSize = true;
            this.m_lblPassword.BackColor = System.Drawing.SystemColors.Control;
            this.m_lblPassword.Location = new System.Drawing.Point(5, 166);
            this.m_lblPassword.Name = "m_lblPassword";
            this.m_lblPassword.Size = new System.Drawing.Size(56, 13);
            this.m_lblPassword.TabIndex = 5;
            this.m_lblPassword.Text = "Password:";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_btnFS);
            this.groupBox1.Controls.Add(this.m_txtFSPath);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(492, 55);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "File System";
            // 
            // m_btnFS
            // 
            this.m_btnFS.Location = new System.Drawing.Point(449, 20);
            this.m_btnFS.Name = "m_btnFS";
            this.m_btnFS.Size = new System.Drawing.Size(32, 23);
            this.m_btnFS.TabIndex = 2;
            this.m_btnFS.Text = "...";
            this.m_btnFS.UseVisualStyleBackColor = true;
            this.m_btnFS.Click += new System.EventHandler(this.m_btnFS_Click);
            // 
            // m_txtFSPath
            // 
            this.m_txtFSPath.Location = new System.Drawing.Point(107, 22);
            this.m_txtFSPath.Name = "m_txtFSPath";
            this.m_txtFSPath.Size = new System.Drawing.Size(334, 20);
            this.m_txtFSPath.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(5, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Local Folder:";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.m_chkBoxUseBrowserAuthentication);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.m_cmbSharePointServerVersion);
            this.groupBox2.Controls.Add(this.m_btnTestConnection);
            this.groupBox2.Controls.Add(this.m_txtPassword);
            this.groupBox2.Controls.Add(this.m_lblPassword);
            this.groupBox2.Controls.Add(this.m_txtUser);
            this.groupBox2.Controls.Add(this.m_lblUsername);
            this.groupBox2.Controls.Add(this.m_txtServer);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(13, 112);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(491, 198);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SOLRIFEN (MS SharePoint)";
            // 
            // m_chkBoxUseBrowserAuthentication
            // 
            this.m_chkBoxUseBrowserAuthentication.AutoSize = true;
            this.m_chkBoxUseBrowserAuthentication.Location = new System.Drawing.Point(8, 97);
            this.m_chkBoxUseBrowserAuthentication.Name = "m_chkBoxUseBrowserAuthentication";
            this.m_chkBoxUseBrowserAuthentication.Size = new System.Drawing.Size(288, 17);
            this.m_chkBoxUseBrowserAuthentication.TabIndex = 10;
            this.m_chkBoxUseBrowserAuthentication.Text = "Use Browser Authentication (required if MFA is enabled)";
            this.m_chkBoxUseBrowserAuthentication.UseVisualStyleBackColor = true;
            this.m_chkBoxUseBrowserAuthentication.CheckStateChanged += new System.EventHandler(this.m_chkBoxUseBrowserAuthentication_CheckStateChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "SharePoint Version:";
            // 
            // m_cmbSharePointServerVersion
            // 
            this.m_cmbSharePointServerVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbSharePointServerVersion.FormattingEnabled = true;
            this.m_cmbSharePointServerVersion.Location = new System.Drawing.Point(106, 31);
            this.m_cmbSharePointServerVersion.Name = "m_cmbSharePointServerVersion";
            this.m_cmbSharePointServerVersion.Size = new System.Drawing.Size(374, 21);
            this.m_cmbSharePointServerVersion.TabIndex = 8;
            this.m_cmbSharePointServerVersion.SelectedIndexChanged += new System.EventHandler(this.m_cmbSharePointServerVersion_SelectedIndexChanged);
            // 
            // m_lblUsername
            // 
            this.m_lblUsername.AutoSize = true;
            this.m_lblUsername.BackColor = System.Drawing.SystemColors.Control;
            this.m_lblUsername.Location = new System.Drawing.Point(5, 137);
            this.m_lblUsername.Name = "m_lblUsername";
            this.m_lblUsername.Size = new System.Drawing.Size(58, 13);
            this.m_lblUsername.TabIndex = 3;
            this.m_lblUsername.Text = "Username:";
            // 
            // m_txtServer
            // 
            this.m_txtServer.Location = new System.Drawing.Point(106, 62);
            this.m_txtServer.MaxLength = 512;
            this.m_txtServer.Name = "m_txtServer";
            this.m_txtServer.Size = new System.Drawing.Size(374, 20);
            this.m_txtServer.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Location = new System.Drawing.Point(5, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "SP Site:";
            // 
            // m_txtProjectName
            // 
            this.m_txtProjectName.Location = new System.Drawing.Point(119, 14);
            this.m_txtProjectName.Name = "m_txtProjectName";
            this.m_txtProjectName.Size = new System.Drawing.Size(374, 20);
            this.m_txtProjectName.TabIndex = 7;
            // 
            // DlgEditSharePointProject
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(516, 357);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.m_txtProjectName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgEditSharePointProject";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit a Connection (File System / SharePoint)";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
