/*
 * Collects a source folder and LiveLink server settings for a new file system to LiveLink project
 * and stores them as a Project record. InitPage builds the controls and proposes a name dated
 * today. SaveData checks the fields in a fixed order and stores the project only when every check
 * passes. The Test Connection button tries a login with the current field text without saving
 * anything. The tunneling checkbox enables or disables the HTTP fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Migrator.Connectors;
using Migrator.LicenseUtil;

using log4net;

namespace Migrator.Dialogs
{
	/// <summary>
	/// Wizard page for a connection from the file system to LiveLink.
	/// </summary>
	public class ProjectWizardPageLL : ProjectWizardPage
	{
		#region Private Members

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button m_btnFS;
		private System.Windows.Forms.TextBox m_txtFSPath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox m_txtProjectName;
		private System.Windows.Forms.TextBox m_txtHTTPPort;
		private System.Windows.Forms.Label m_lblHTTPPort;
		private System.Windows.Forms.Label m_lblHTTPPwd;
		private System.Windows.Forms.Button m_btnTestConnection;
		private System.Windows.Forms.Label m_lblHTTPUser;
		private System.Windows.Forms.Label m_lbl_CGI;
		private System.Windows.Forms.CheckBox m_chbUseHTTPTunnel;
		private System.Windows.Forms.TextBox m_txtHTTPPwd;
		private System.Windows.Forms.TextBox m_txtHTTPUser;
		private System.Windows.Forms.TextBox m_txtCGIURL;
		private System.Windows.Forms.TextBox m_txtPassword;
		private System.Windows.Forms.Label lPassword;
		private System.Windows.Forms.TextBox m_txtUser;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox m_txtPort;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_txtServer;
		private System.Windows.Forms.Label label2;
		#endregion
		#region Public Methods

		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectWizardPageLL(ProjectWizardFormBase parent)
			:base(parent)
		{
			// Runs after the base constructor, so the parent wizard form is already available to
			// InitPage.
			InitPage();
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectWizardPageLL(ProjectWizardFormBase parent,WizardPageType pageType)
			:base(parent,pageType)
		{
			InitPage();
		}
		/// <summary>
		/// Initialize the wizard page.
		/// </summary>
		public void InitPage()
		{
			InitializeComponent();
			Size=Size;
			// Passes the designer size of the page (520 by 403) to the parent wizard so it can
			// size its panel.
			ParentWizardForm.DiscoverPagePanelSize(Size);
			// The "d" format gives the current culture's short date, and .Date drops the time of
			// day.
			m_txtProjectName.Text = string.Format("FileSystem_to_LiveLink_{0:d}", DateTime.Now.Date);
		}

		#region Action for Controls of the Page
		/// <summary>
		/// The first failed check shows a message, moves focus to the field at fault and returns
		/// false before anything is stored. The checks run in this order: name, folder, folder
		/// exists, server, port, user, tunnel fields, then port as a number.
		/// </summary>
		public override bool SaveData()
		{
			if (m_txtProjectName.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a name for the new connection!", "New Connection"
					, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				m_txtProjectName.Focus();
				return false;
			}
			if (m_txtFSPath.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please select the path to your source content!", "New Connection"
					, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				m_txtFSPath.Focus();
				return false;
			}
			// Directory.Exists also returns false when the folder exists but the current user
			// cannot reach it.
			if (!Directory.Exists(m_txtFSPath.Text.Trim()))
			{
				MessageBox.Show("The entered path does not exist or is not accessible  for the current user!"
					, "New Connection", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				m_txtFSPath.Focus();
				return false;
			}
			if (m_txtServer.Text.Trim().Length == 0)
			{
					MessageBox.Show("Please enter the name of the target LiveLink server!"
						, "New Connection", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					m_txtServer.Focus();
					return false;
			}
			if (m_txtPort.Text.Trim().Length == 0)
			{
					MessageBox.Show("Please enter the port number of the target LiveLink server!"
						, "New Connection", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					m_txtPort.Focus();
					return false;
			}
			if (m_txtUser.Text.Trim().Length == 0)
			{
					MessageBox.Show("Please enter an user name!", "New Connection", MessageBoxButtons.OK
						, MessageBoxIcon.Stop);
					m_txtUser.Focus();
					return false;
			}
			// The CGI URL and HTTP port are required only while tunneling is checked. The HTTP
			// user and password stay optional.
			if (m_chbUseHTTPTunnel.Checked)
			{
				if (m_txtCGIURL.Text.Trim().Length == 0)
				{
					MessageBox.Show("Please enter a valid CGI URL!", "New Connection", MessageBoxButtons.OK
						, MessageBoxIcon.Stop);
					m_txtCGIURL.Focus();
					return false;
				}
				try
				{
					Convert.ToInt32(m_txtHTTPPort.Text.Trim());
				}
				catch (Exception)
				{
					MessageBox.Show("Please enter a valid port number of web server integrated with the Livelink server!"
						, "New Connection", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					m_txtHTTPPort.Focus();
					return false;
				}
			}

			// The earlier check only rejected empty text, so a value such as "20x9" fails here. No
			// range is checked; MaxLength 7 allows up to 9999999.
			int port = 0;
			try
			{
				port = Convert.ToInt32(m_txtPort.Text.Trim());
			}
			catch (Exception)
			{
				MessageBox.Show("Please enter a valid port number of the target LiveLink server!", "New project", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				m_txtPort.Focus();
				return false;
			}

			Cursor.Current=Cursors.WaitCursor;

			Migrator.DataBase.Project po = new Migrator.DataBase.Project();
			po.Title			= m_txtProjectName.Text.Trim();
			// The stored SOLRIFEN types mark this project as file system on the left and LiveLink on
			// the right.
			po.LeftSOLRIFENType		= 1;
			po.RightSOLRIFENType		= 2;
			po.SourceServer		= m_txtFSPath.Text.Trim();
			po.TargetServer		= m_txtServer.Text.Trim();
			po.Port				= port;
			po.User				= m_txtUser.Text.Trim();
			// The passwords are stored untrimmed, unlike the other fields, so leading and trailing
			// spaces are kept.
			po.Password			= m_txtPassword.Text;
			po.UseHTTPTunneling	= m_chbUseHTTPTunnel.Checked;
			po.CGIURL			= m_txtCGIURL.Text.Trim();
			// With tunneling on, this port has already parsed. The fallback of 80 applies only
			// when tunneling is off and the field is blank or invalid.
			try
			{
				po.HTTPPort = Convert.ToInt32(m_txtHTTPPort.Text);
			}
			catch (Exception)
			{
				po.HTTPPort = 80;
			}
			po.HTTPUser			= m_txtHTTPUser.Text.Trim();
			po.HTTPPassword		= m_txtHTTPPwd.Text;

			// The wait cursor is reset before the result of Store is returned.
			bool doSave			= po.Store();
			Cursor.Current		= Cursors.Default;
			return doSave;
		}

		private void m_btnFS_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			folderDialog.Description = "Select a Folder in your File System";
			// Only OK replaces the path; Cancel leaves the typed text as it was.
			if (folderDialog.ShowDialog(this) == DialogResult.OK)
			{
				m_txtFSPath.Text = folderDialog.SelectedPath;
			}
		}

		/// <summary>
		/// Unparseable ports fall back silently to 2099 and 80, the designer defaults, and the text
		/// is passed untrimmed. A test can therefore succeed or fail on input that SaveData would
		/// treat differently.
		/// </summary>
		private void m_btnTestConnection_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			int port = 2099;

			try
			{
				port = Convert.ToInt32(m_txtPort.Text);
			}
			catch (Exception) { }

			int HTTPPort = 80;
			try
			{
				HTTPPort = Convert.ToInt32(m_txtHTTPPort.Text);
			}
			catch (Exception) { }

			if (LiveLinkConnector.Login(m_txtServer.Text, port, m_txtUser.Text, m_txtPassword.Text, true,
				m_chbUseHTTPTunnel.Checked, m_txtCGIURL.Text, m_txtHTTPUser.Text, m_txtHTTPPwd.Text, HTTPPort))
				MessageBox.Show("The connection test is successful", "Test Connection to LiveLink", MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
				MessageBox.Show("The connection test is not successful", "Test Connection to LiveLink", MessageBoxButtons.OK, MessageBoxIcon.Error);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// The designer starts all eight HTTP controls disabled, which matches the checkbox
		/// starting unchecked.
		/// </summary>
		private void m_chbUseHTTPTunnel_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_chbUseHTTPTunnel.Checked)
			{
				m_lbl_CGI.Enabled = true;
				m_lblHTTPUser.Enabled = true;
				m_lblHTTPPwd.Enabled = true;
				m_lblHTTPPort.Enabled = true;
				m_txtCGIURL.Enabled = true;
				m_txtHTTPUser.Enabled = true;
				m_txtHTTPPwd.Enabled = true;
				m_txtHTTPPort.Enabled = true;
			}
			else
			{
				m_lbl_CGI.Enabled = false;
				m_lblHTTPUser.Enabled = false;
				m_lblHTTPPwd.Enabled = false;
				m_lblHTTPPort.Enabled = false;
				m_txtCGIURL.Enabled = false;
				m_txtHTTPUser.Enabled = false;
				m_txtHTTPPwd.Enabled = false;
				m_txtHTTPPort.Enabled = false;
			}
		}
		#endregion
		#endregion

		#region Generated Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so the null check keeps disposal from
			// failing. Child controls are disposed by base.Dispose.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label5 = new System.Windows.Forms.Label();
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
			this.m_txtProjectName = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.SystemColors.Control;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(20, 17);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(95, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Connection Name:";
			// 
			// groupBox1
			// 
			this.groupBox1.AutoSize = true;
			this.groupBox1.Controls.Add(this.m_btnFS);
			this.groupBox1.Controls.Add(this.m_txtFSPath);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(15, 47);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(489, 81);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "File System";
			// 
			// m_btnFS
			// 
			this.m_btnFS.Location = new System.Drawing.Point(446, 39);
			this.m_btnFS.Name = "m_btnFS";
			this.m_btnFS.Size = new System.Drawing.Size(32, 23);
			this.m_btnFS.TabIndex = 2;
			this.m_btnFS.Text = "...";
			this.m_btnFS.UseVisualStyleBackColor = true;
			this.m_btnFS.Click += new System.EventHandler(this.m_btnFS_Click);
			// 
			// m_txtFSPath
			// 
			this.m_txtFSPath.Location = new System.Drawing.Point(114, 41);
			this.m_txtFSPath.Name = "m_txtFSPath";
			this.m_txtFSPath.Size = new System.Drawing.Size(324, 20);
			this.m_txtFSPath.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			this.label1.Location = new System.Drawing.Point(16, 43);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Select Folder:";
			// 
			// groupBox2
			// 
			this.groupBox2.AutoSize = true;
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
			this.groupBox2.Location = new System.Drawing.Point(16, 136);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(488, 250);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "SOLRIFEN (LiveLink)";
			// 
			// m_txtHTTPPort
			// 
			this.m_txtHTTPPort.Enabled = false;
			this.m_txtHTTPPort.Location = new System.Drawing.Point(383, 153);
			this.m_txtHTTPPort.Name = "m_txtHTTPPort";
			this.m_txtHTTPPort.Size = new System.Drawing.Size(54, 20);
			this.m_txtHTTPPort.TabIndex = 12;
			this.m_txtHTTPPort.Text = "80";
			// 
			// m_lblHTTPPort
			// 
			this.m_lblHTTPPort.AutoSize = true;
			this.m_lblHTTPPort.Enabled = false;
			this.m_lblHTTPPort.Location = new System.Drawing.Point(354, 155);
			this.m_lblHTTPPort.Name = "m_lblHTTPPort";
			this.m_lblHTTPPort.Size = new System.Drawing.Size(29, 13);
			this.m_lblHTTPPort.TabIndex = 11;
			this.m_lblHTTPPort.Text = "Port:";
			// 
			// m_lblHTTPPwd
			// 
			this.m_lblHTTPPwd.AutoSize = true;
			this.m_lblHTTPPwd.Enabled = false;
			this.m_lblHTTPPwd.Location = new System.Drawing.Point(12, 210);
			this.m_lblHTTPPwd.Name = "m_lblHTTPPwd";
			this.m_lblHTTPPwd.Size = new System.Drawing.Size(88, 13);
			this.m_lblHTTPPwd.TabIndex = 15;
			this.m_lblHTTPPwd.Text = "HTTP Password:";
			// 
			// m_btnTestConnection
			// 
			this.m_btnTestConnection.Location = new System.Drawing.Point(383, 205);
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
			this.m_lblHTTPUser.Location = new System.Drawing.Point(12, 183);
			this.m_lblHTTPUser.Name = "m_lblHTTPUser";
			this.m_lblHTTPUser.Size = new System.Drawing.Size(90, 13);
			this.m_lblHTTPUser.TabIndex = 13;
			this.m_lblHTTPUser.Text = "HTTP Username:";
			// 
			// m_lbl_CGI
			// 
			this.m_lbl_CGI.AutoSize = true;
			this.m_lbl_CGI.Enabled = false;
			this.m_lbl_CGI.Location = new System.Drawing.Point(12, 156);
			this.m_lbl_CGI.Name = "m_lbl_CGI";
			this.m_lbl_CGI.Size = new System.Drawing.Size(65, 13);
			this.m_lbl_CGI.TabIndex = 9;
			this.m_lbl_CGI.Text = "LL-CGI URL";
			// 
			// m_chbUseHTTPTunnel
			// 
			this.m_chbUseHTTPTunnel.AutoSize = true;
			this.m_chbUseHTTPTunnel.Location = new System.Drawing.Point(15, 128);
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
			this.m_txtHTTPPwd.Location = new System.Drawing.Point(113, 207);
			this.m_txtHTTPPwd.Name = "m_txtHTTPPwd";
			this.m_txtHTTPPwd.Size = new System.Drawing.Size(235, 20);
			this.m_txtHTTPPwd.TabIndex = 16;
			this.m_txtHTTPPwd.UseSystemPasswordChar = true;
			// 
			// m_txtHTTPUser
			// 
			this.m_txtHTTPUser.Enabled = false;
			this.m_txtHTTPUser.Location = new System.Drawing.Point(113, 180);
			this.m_txtHTTPUser.Name = "m_txtHTTPUser";
			this.m_txtHTTPUser.Size = new System.Drawing.Size(235, 20);
			this.m_txtHTTPUser.TabIndex = 14;
			// 
			// m_txtCGIURL
			// 
			this.m_txtCGIURL.Enabled = false;
			this.m_txtCGIURL.Location = new System.Drawing.Point(113, 153);
			this.m_txtCGIURL.Name = "m_txtCGIURL";
			this.m_txtCGIURL.Size = new System.Drawing.Size(235, 20);
			this.m_txtCGIURL.TabIndex = 10;
			// 
			// m_txtPassword
			// 
			this.m_txtPassword.Location = new System.Drawing.Point(113, 93);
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
			this.lPassword.Location = new System.Drawing.Point(12, 96);
			this.lPassword.Name = "lPassword";
			this.lPassword.Size = new System.Drawing.Size(71, 13);
			this.lPassword.TabIndex = 6;
			this.lPassword.Text = "LL-Password:";
			// 
			// m_txtUser
			// 
			this.m_txtUser.Location = new System.Drawing.Point(113, 64);
			this.m_txtUser.MaxLength = 64;
			this.m_txtUser.Name = "m_txtUser";
			this.m_txtUser.Size = new System.Drawing.Size(235, 20);
			this.m_txtUser.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.BackColor = System.Drawing.SystemColors.Control;
			this.label4.Location = new System.Drawing.Point(12, 67);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "LL-Username:";
			// 
			// m_txtPort
			// 
			this.m_txtPort.Location = new System.Drawing.Point(383, 35);
			this.m_txtPort.MaxLength = 7;
			this.m_txtPort.Name = "m_txtPort";
			this.m_txtPort.Size = new System.Drawing.Size(54, 20);
			this.m_txtPort.TabIndex = 3;
			this.m_txtPort.Text = "2099";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(354, 38);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Port:";
			// 
			// m_txtServer
			// 
			this.m_txtServer.Location = new System.Drawing.Point(113, 35);
			this.m_txtServer.MaxLength = 512;
			this.m_txtServer.Name = "m_txtServer";
			this.m_txtServer.Size = new System.Drawing.Size(235, 20);
			this.m_txtServer.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.Location = new System.Drawing.Point(12, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "LL-Server:";
			// 
			// m_txtProjectName
			// 
			this.m_txtProjectName.Location = new System.Drawing.Point(129, 15);
			this.m_txtProjectName.Name = "m_txtProjectName";
			this.m_txtProjectName.Size = new System.Drawing.Size(326, 20);
			this.m_txtProjectName.TabIndex = 1;
			// 
			// ProjectWizardPageLL
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.m_txtProjectName);
			this.Name = "ProjectWizardPageLL";
			this.Size = new System.Drawing.Size(520, 403);
			this.Subtitle = "Create a new Connection to a LiveLink Server";
			this.Title = "File System <--> LiveLink";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion Generated Code
	}
}
