namespace Migrator.Dialogs
{
    partial class ProjectWizardPageSP
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_txtPassword = new System.Windows.Forms.TextBox();
            this.m_btnTestConnection = new System.Windows.Forms.Button();
            this.m_lblPassword = new System.Windows.Forms.Label();
            this.m_txtUser = new System.Windows.Forms.TextBox();
            this.m_lblUserName = new System.Windows.Forms.Label();
            this.m_txtServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnFS = new System.Windows.Forms.Button();
            this.m_txtProjectName = new System.Windows.Forms.TextBox();
            this.m_txtFSPath = new System.Windows.Forms.TextBox();
            this.m_cmbSharePointServerVersion = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_chkBoxUseBrowserAuthentication = new System.Windows.Forms.CheckBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            label5 = new System.Windows.Forms.Label();
            groupBox2.SuspendLayout();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.AutoSize = true;
            groupBox2.Controls.Add(this.m_chkBoxUseBrowserAuthentication);
            groupBox2.Controls.Add(this.m_cmbSharePointServerVersion);
            groupBox2.Controls.Add(this.m_txtPassword);
            groupBox2.Controls.Add(this.m_txtUser);
            groupBox2.Controls.Add(this.m_txtServer);
            groupBox2.Controls.Add(this.label3);
            groupBox2.Controls.Add(this.m_btnTestConnection);
            groupBox2.Controls.Add(this.m_lblPassword);
            groupBox2.Controls.Add(this.m_lblUserName);
            groupBox2.Controls.Add(this.label2);
            groupBox2.Location = new System.Drawing.Point(15, 134);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(483, 207);
            groupBox2.TabIndex = 13;
            groupBox2.TabStop = false;
            groupBox2.Text = "SOLRIFEN (MS SharePoint)";
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Location = new System.Drawing.Point(119, 160);
            this.m_txtPassword.MaxLength = 64;
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.Size = new System.Drawing.Size(204, 20);
            this.m_txtPassword.TabIndex = 6;
            this.m_txtPassword.UseSystemPasswordChar = true;
            // 
            // m_txtUser
            // 
            this.m_txtUser.Location = new System.Drawing.Point(119, 131);
            this.m_txtUser.MaxLength = 64;
            this.m_txtUser.Name = "m_txtUser";
            this.m_txtUser.Size = new System.Drawing.Size(204, 20);
            this.m_txtUser.TabIndex = 4;
            // 
            // m_txtServer
            // 
            this.m_txtServer.Location = new System.Drawing.Point(119, 65);
            this.m_txtServer.MaxLength = 512;
            this.m_txtServer.Name = "m_txtServer";
            this.m_txtServer.Size = new System.Drawing.Size(351, 20);
            this.m_txtServer.TabIndex = 1;
            // 
            // m_btnTestConnection
            // 
            this.m_btnTestConnection.Location = new System.Drawing.Point(357, 159);
            this.m_btnTestConnection.Name = "m_btnTestConnection";
            this.m_btnTestConnection.Size = new System.Drawing.Size(113, 23);
            this.m_btnTestConnection.TabIndex = 7;
            this.m_btnTestConnection.Text = "Test Connection";
            this.m_btnTestConnection.UseVisualStyleBackColor = true;
            this.m_btnTestConnection.Click += new System.EventHandler(this.m_btnTestConnection_Click);
            // 
            // m_lblPassword
            // 
            this.m_lblPassword.AutoSize = true;
            this.m_lblPassword.BackColor = System.Drawing.SystemColors.Control;
            this.m_lblPassword.Location = new System.Drawing.Point(10, 163);
            this.m_lblPassword.Name = "m_lblPassword";
            this.m_lblPassword.Size = new System.Drawing.Size(56, 13);
            this.m_lblPassword.TabIndex = 5;
            this.m_lblPassword.Text = "Password:";
            // 
            // m_lblUserName
            // 
            this.m_lblUserName.AutoSize = true;
            this.m_lblUserName.BackColor = System.Drawing.SystemColors.Control;
            this.m_lblUserName.Location = new System.Drawing.Point(10, 134);
            this.m_lblUserName.Name = "m_lblUserName";
            this.m_lblUserName.Size = new System.Drawing.Size(58, 13);
            this.m_lblUserName.TabIndex = 3;
            this.m_lblUserName.Text = "Username:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Location = new System.Drawing.Point(10, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "SharePoint Site:";
            // 
            // m_btnFS
            // 
            this.m_btnFS.Location = new System.Drawing.Point(439, 40);
            this.m_btnFS.Name = "m_btnFS";
            this.m_btnFS.Size = new System.Drawing.Size(32, 23);
            this.m_btnFS.TabIndex = 2;
            this.m_btnFS.Text = "...";
            this.m_btnFS.UseVisualStyleBackColor = true;
            this.m_btnFS.Click += new System.EventHandler(this.m_btnFS_Click);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.BackColor = System.Drawing.SystemColors.Control;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(19, 15);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(95, 13);
            label5.TabIndex = 10;
            label5.Text = "Connection Name:";
            // 
            // m_txtProjectName
            // 
            this.m_txtProjectName.Location = new System.Drawing.Point(134, 13);
            this.m_txtProjectName.Name = "m_txtProjectName";
            this.m_txtProjectName.Size = new System.Drawing.Size(351, 20);
            this.m_txtProjectName.TabIndex = 11;
            // 
            // groupBox1
            // 
            groupBox1.AutoSize = true;
            groupBox1.Controls.Add(this.m_txtFSPath);
            groupBox1.Controls.Add(this.m_btnFS);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new System.Drawing.Point(14, 45);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(484, 82);
            groupBox1.TabIndex = 12;
            groupBox1.TabStop = false;
            groupBox1.Text = "File System";
            // 
            // m_txtFSPath
            // 
            this.m_txtFSPath.Location = new System.Drawing.Point(120, 42);
            this.m_txtFSPath.Name = "m_txtFSPath";
            this.m_txtFSPath.Size = new System.Drawing.Size(309, 20);
            this.m_txtFSPath.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.SystemColors.Control;
            label1.Location = new System.Drawing.Point(10, 44);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(76, 13);
            label1.TabIndex = 0;
            label1.Text = "Local Folder:";
            // 
            // m_cmbSharePointServerVersion
            // 
            this.m_cmbSharePointServerVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbSharePointServerVersion.FormattingEnabled = true;
            this.m_cmbSharePointServerVersion.Location = new System.Drawing.Point(119, 34);
            this.m_cmbSharePointServerVersion.Name = "m_cmbSharePointServerVersion";
            this.m_cmbSharePointServerVersion.Size = new System.Drawing.Size(351, 21);
            this.m_cmbSharePointServerVersion.TabIndex = 9;
            this.m_cmbSharePointServerVersion.SelectedIndexChanged += new System.EventHandler(this.m_cmbSharePointServerVersion_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "SharePoint Version:";
            // 
            // m_chkBoxUseBrowserAuthentication
            // 
            this.m_chkBoxUseBrowserAuthentication.AutoSize = true;
            this.m_chkBoxUseBrowserAuthentication.Enabled = false;
            this.m_chkBoxUseBrowserAuthentication.Location = new System.Drawing.Point(13, 97);
            this.m_chkBoxUseBrowserAuthentication.Name = "m_chkBoxUseBrowserAuthentication";
            this.m_chkBoxUseBrowserAuthentication.Size = new System.Drawing.Size(338, 17);
            this.m_chkBoxUseBrowserAuthentication.TabIndex = 11;
            this.m_chkBoxUseBrowserAuthentication.Text = "Use Browser Authentication (recommended when MFA is enabled)";
            this.m_chkBoxUseBrowserAuthentication.UseVisualStyleBackColor = true;
            this.m_chkBoxUseBrowserAuthentication.CheckStateChanged += new System.EventHandler(this.m_chkBoxUseBrowserAuthentication_CheckStateChanged);
            // 
            // ProjectWizardPageSP
            // 
            this.Controls.Add(this.m_txtProjectName);
            this.Controls.Add(groupBox2);
            this.Controls.Add(label5);
            this.Controls.Add(groupBox1);
            this.Name = "ProjectWizardPageSP";
            this.Size = new System.Drawing.Size(512, 354);
            this.Subtitle = "Create a new Connection to a MS SharePoint Server";
            this.Title = "File System <--> MS SharePoint";
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox m_txtPassword;
        private System.Windows.Forms.Button m_btnTestConnection;
        private System.Windows.Forms.Label m_lblPassword;
        private System.Windows.Forms.TextBox m_txtUser;
        private System.Windows.Forms.Label m_lblUserName;
        private System.Windows.Forms.TextBox m_txtServer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button m_btnFS;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_txtProjectName;
        private System.Windows.Forms.TextBox m_txtFSPath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_cmbSharePointServerVersion;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox m_chkBoxUseBrowserAuthentication;
    }
}
