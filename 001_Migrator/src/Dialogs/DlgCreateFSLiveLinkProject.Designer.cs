namespace Migrator.Dialogs
{
    partial class DlgCreateFSLiveLinkProject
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_btnFS = new System.Windows.Forms.Button();
            this.m_txtFSPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_txtHTTPPort = new System.Windows.Forms.TextBox();
            this.m_lblHTTPPort = new System.Windows.Forms.Label();
            this.m_lblHTTPPwd = new System.Windows.Forms.Label();
            this.m_btnTestConnection = new System.Windows.Forms.Button();
            this.m_lblHTTPUser = new System.Windows.Forms.Label();
            this.m_lbl_CGI = new System.Windows.Forms.Label();
            this.m_chbUseHTTPTunnel = new System.Windows.Forms.CheckBox();
            this.m_txtHTTPPwd = new System.Windows.Forms.TextBox();
            this.m_txtHTTPUser = new System.Windows.Forms.TextBox();
            this.m_txtCGIURL = new System.Windows.Forms.TextBox();
            this.m_txtPassword = new System.Windows.Forms.TextBox();
            this.lPassword = new System.Windows.Forms.Label();
            this.m_txtUser = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_txtPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_txtServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnSave = new System.Windows.Forms.Button();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.m_txtProjectName = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_btnFS);
            this.groupBox1.Controls.Add(this.m_txtFSPath);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 53);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(490, 55);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "File System";
            // 
            // m_btnFS
            // 
            this.m_btnFS.Location = new System.Drawing.Point(447, 20);
            this.m_btnFS.Name = "m_btnFS";
            this.m_btnFS.Size = new System.Drawing.Size(32, 23);
            this.m_btnFS.TabIndex = 2;
            this.m_btnFS.Text = "...";
            this.m_btnFS.UseVisualStyleBackColor = true;
            this.m_btnFS.Click += new System.EventHandler(this.m_btnFS_Click);
            // 
            // m_txtFSPath
            // 
            this.m_txtFSPath.Location = new System.Drawing.Point(115, 22);
            this.m_txtFSPath.Name = "m_txtFSPath";
            this.m_txtFSPath.Size = new System.Drawing.Size(324, 20);
            this.m_txtFSPath.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(11, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Folder:";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.m_txtHTTPPort);
            this.groupBox2.Controls.Add(this.m_lblHTTPPort);
            this.groupBox2.Controls.Add(this.m_lblHTTPPwd);
            this.groupBox2.Controls.Add(this.m_btnTestConnection);
            this.groupBox2.Controls.Add(this.m_lblHTTPUser);
            this.groupBox2.Controls.Add(this.m_lbl_CGI);
            this.groupBox2.Controls.Add(this.m_chbUseHTTPTunnel);
            this.groupBox2.Controls.Add(this.m_txtHTTPPwd);
            this.groupBox2.Controls.Add(this.m_txtHTTPUser);
            this.groupBox2.Controls.Add(this.m_txtCGIURL);
            this.groupBox2.Controls.Add(this.m_txtPassword);
            this.groupBox2.Controls.Add(this.lPassword);
            this.groupBox2.Controls.Add(this.m_txtUser);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.m_txtPort);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.m_txtServer);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(13, 117);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(489, 235);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SOLRIFEN (LiveLink)";
            // 
            // m_txtHTTPPort
            // 
            this.m_txtHTTPPort.Enabled = false;
            this.m_txtHTTPPort.Location = new System.Drawing.Point(384, 146);
            this.m_txtHTTPPort.Name = "m_txtHTTPPort";
            this.m_txtHTTPPort.Size = new System.Drawing.Size(54, 20);
            this.m_txtHTTPPort.TabIndex = 12;
            this.m_txtHTTPPort.Text = "80";
            // 
            // m_lblHTTPPort
            // 
            this.m_lblHTTPPort.AutoSize = true;
            this.m_lblHTTPPort.Enabled = false;
            this.m_lblHTTPPort.Location = new System.Drawing.Point(355, 149);
            this.m_lblHTTPPort.Name = "m_lblHTTPPort";
            this.m_lblHTTPPort.Size = new System.Drawing.Size(29, 13);
            this.m_lblHTTPPort.TabIndex = 11;
            this.m_lblHTTPPort.Text = "Port:";
            // 
            // m_lblHTTPPwd
            // 
            this.m_lblHTTPPwd.AutoSize = true;
            this.m_lblHTTPPwd.Enabled = false;
            this.m_lblHTTPPwd.Location = new System.Drawing.Point(13, 203);
            this.m_lblHTTPPwd.Name = "m_lblHTTPPwd";
            this.m_lblHTTPPwd.Size = new System.Drawing.Size(88, 13);
            this.m_lblHTTPPwd.TabIndex = 15;
            this.m_lblHTTPPwd.Text = "HTTP Password:";
            // 
            // m_btnTestConnection
            // 
            this.m_btnTestConnection.Location = new System.Drawing.Point(384, 198);
            this.m_btnTestConnection.Name = "m_btnTestConnection";
            this.m_btnTestConnection.Size = new System.Drawing.Size(94, 23);
            this.m_btnTestConnection.TabIndex = 17;
            this.m_btnTestConnection.Text = "Test Connection";
            this.m_btnTestConnection.UseVisualStyleBackColor = true;
            this.m_btnTestConnection.Click += new System.EventHandler(this.m_btnTestConnection_Click);
            // 
            // m_lblHTTPUser
            // 
            this.m_lblHTTPUser.AutoSize = true;
            this.m_lblHTTPUser.Enabled = false;
            this.m_lblHTTPUser.Location = new System.Drawing.Point(13, 176);
            this.m_lblHTTPUser.Name = "m_lblHTTPUser";
            this.m_lblHTTPUser.Size = new System.Drawing.Size(90, 13);
            this.m_lblHTTPUser.TabIndex = 13;
            this.m_lblHTTPUser.Text = "HTTP Username:";
            // 
            // m_lbl_CGI
            // 
            this.m_lbl_CGI.AutoSize = true;
            this.m_lbl_CGI.Enabled = false;
            this.m_lbl_CGI.Location = new System.Drawing.Point(13, 149);
            this.m_lbl_CGI.Name = "m_lbl_CGI";
            this.m_lbl_CGI.Size = new System.Drawing.Size(65, 13);
            this.m_lbl_CGI.TabIndex = 9;
            this.m_lbl_CGI.Text = "LL-CGI URL";
            // 
            // m_chbUseHTTPTunnel
            // 
            this.m_chbUseHTTPTunnel.AutoSize = true;
            this.m_chbUseHTTPTunnel.Location = new System.Drawing.Point(16, 121);
            this.m_chbUseHTTPTunnel.Name = "m_chbUseHTTPTunnel";
            this.m_chbUseHTTPTunnel.Size = new System.Drawing.Size(127, 17);
            this.m_chbUseHTTPTunnel.TabIndex = 8;
            this.m_chbUseHTTPTunnel.Text = "Use HTTP Tunneling";
            this.m_chbUseHTTPTunnel.UseVisualStyleBackColor = true;
            this.m_chbUseHTTPTunnel.CheckedChanged += new System.EventHandler(this.m_chbUseHTTPTunnel_CheckedChanged);
            // 
            // m_txtHTTPPwd
            // 
            this.m_txtHTTPPwd.Enabled = false;
            this.m_txtHTTPPwd.Location = new System.Drawing.Point(114, 200);
            this.m_txtHTTPPwd.Name = "m_txtHTTPPwd";
            this.m_txtHTTPPwd.Size = new System.Drawing.Size(235, 20);
            this.m_txtHTTPPwd.TabIndex = 16;
            this.m_txtHTTPPwd.UseSystemPasswordChar = true;
            // 
            // m_txtHTTPUser
            // 
            this.m_txtHTTPUser.Enabled = false;
            this.m_txtHTTPUser.Location = new System.Drawing.Point(114, 173);
            this.m_txtHTTPUser.Name = "m_txtHTTPUser";
            this.m_txtHTTPUser.Size = new System.Drawing.Size(235, 20);
            this.m_txtHTTPUser.TabIndex = 14;
            // 
            // m_txtCGIURL
            // 
            this.m_txtCGIURL.Enabled = false;
            this.m_txtCGIURL.Location = new System.Drawing.Point(114, 146);
            this.m_txtCGIURL.Name = "m_txtCGIURL";
            this.m_txtCGIURL.Size = new System.Drawing.Size(235, 20);
            this.m_txtCGIURL.TabIndex = 10;
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Location = new System.Drawing.Point(114, 90);
            this.m_txtPassword.MaxLength = 64;
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.Size = new System.Drawing.Size(235, 20);
            this.m_txtPassword.TabIndex = 7;
            this.m_txtPassword.UseSystemPasswordChar = true;
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.BackColor = System.Drawing.SystemColors.Control;
            this.lPassword.Location = new System.Drawing.Point(13, 93);
            this.lPassword.Name = "lPassword";
            this.lPassword.Size = new System.Drawing.Size(71, 13);
            this.lPassword.TabIndex = 6;
            this.lPassword.Text = "LL-Password:";
            // 
            // m_txtUser
            // 
            this.m_txtUser.Location = new System.Drawing.Point(114, 61);
            this.m_txtUser.MaxLength = 64;
            this.m_txtUser.Name = "m_txtUser";
            this.m_txtUser.Size = new System.Drawing.Size(235, 20);
            this.m_txtUser.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.SystemColors.Control;
            this.label4.Location = new System.Drawing.Point(13, 64);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "LL-Username:";
            // 
            // m_txtPort
            // 
            this.m_txtPort.Location = new System.Drawing.Point(384, 32);
            this.m_txtPort.MaxLength = 7;
            this.m_txtPort.Name = "m_txtPort";
            this.m_txtPort.Size = new System.Drawing.Size(54, 20);
            this.m_txtPort.TabIndex = 3;
            this.m_txtPort.Text = "2099";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(355, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Port:";
            // 
            // m_txtServer
            // 
            this.m_txtServer.Location = new System.Drawing.Point(114, 32);
            this.m_txtServer.MaxLength = 512;
            this.m_txtServer.Name = "m_txtServer";
            this.m_txtServer.Size = new System.Drawing.Size(235, 20);
            this.m_txtServer.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Location = new System.Drawing.Point(13, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "LL-Server:";
            // 
            // m_btnSave
            // 
            this.m_btnSave.Location = new System.Drawing.Point(344, 361);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(75, 23);
            this.m_btnSave.TabIndex = 4;
            this.m_btnSave.Text = "Save";
            this.m_btnSave.UseVisualStyleBackColor = true;
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Location = new System.Drawing.Point(425, 361);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 5;
            this.m_btnClose.Text = "Cancel";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.SystemColors.Control;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(17, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Connection Title:";
            // 
            // m_txtProjectName
            // 
            this.m_txtProjectName.Location = new System.Drawing.Point(127, 18);
            this.m_txtProjectName.Name = "m_txtProjectName";
            this.m_txtProjectName.Size = new System.Drawing.Size(324, 20);
            this.m_txtProjectName.TabIndex = 1;
            // 
            // DlgCreateFSLiveLinkProject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(514, 392);
            this.Controls.Add(this.m_txtProjectName);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCreateFSLiveLinkProject";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create a New Connection (File System / LiveLink)";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtFSPath;
        private System.Windows.Forms.Button m_btnFS;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox m_txtPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_txtServer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtPassword;
        private System.Windows.Forms.Label lPassword;
        private System.Windows.Forms.TextBox m_txtUser;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button m_btnSave;
        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.Button m_btnTestConnection;
        private System.Windows.Forms.TextBox m_txtProjectName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox m_chbUseHTTPTunnel;
        private System.Windows.Forms.TextBox m_txtHTTPPwd;
        private System.Windows.Forms.TextBox m_txtHTTPUser;
        private System.Windows.Forms.TextBox m_txtCGIURL;
        private System.Windows.Forms.Label m_lbl_CGI;
        private System.Windows.Forms.Label m_lblHTTPPwd;
        private System.Windows.Forms.Label m_lblHTTPUser;
        private System.Windows.Forms.TextBox m_txtHTTPPort;
        private System.Windows.Forms.Label m_lblHTTPPort;
    }
}
