/*
 * Collects a local source folder, a SharePoint site URL, a version choice and credentials, checks
 * them, and saves them as a new Project. InitPage builds the controls and fills the version list,
 * with a placeholder at index 0 and the online entry at index 2. The selected version decides
 * whether browser authentication is allowed, and that checkbox in turn turns the user and password
 * fields on or off. SaveData and the Test Connection handler trim the URL the same way, but only
 * SaveData adds a version prefix and stores the result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Migrator.DataBase;
using Migrator.Connectors;

namespace Migrator.Dialogs
{
    public partial class ProjectWizardPageSP : ProjectWizardPage
    {
        public ProjectWizardPageSP(ProjectWizardFormBase parent) : base(parent)
        {
            // Both constructors must call InitPage, because the designer controls are created
            // there and every other member uses them.
            InitPage();
        }

        public ProjectWizardPageSP(ProjectWizardFormBase parent, WizardPageType pageType) : base (parent, pageType)
        {
            InitPage();
        }

        public void InitPage()
        {
            InitializeComponent();
            
            this.Size = this.Size;
            //Adjust Wizard Size to the biggest Page.
            ParentWizardForm.DiscoverPagePanelSize(this.Size);

            // The d format writes the date in the current culture's short date pattern, so the
            // default name depends on the machine's locale.
            m_txtProjectName.Text = string.Format("FileSystem_to_SharePoint_{0:d}", DateTime.Now.Date);

            // Item order matters: SaveData rejects index 0, and GetSharePointPrefix, the test
            // handler and the checkbox logic all look for index 2, so adding or moving an item
            // changes their results.
            m_cmbSharePointServerVersion.Items.Add(@"< Select SharePoint Version >");
            m_cmbSharePointServerVersion.Items.Add(@"SharePoint On-Premises: 2013 / 2016 / 2019");
            m_cmbSharePointServerVersion.Items.Add(@"SharePoint Online / Office 365 / OneDrive");
            // Setting this index raises SelectedIndexChanged, which disables and unchecks browser
            // authentication, so the page opens with the user and password fields enabled.
            m_cmbSharePointServerVersion.SelectedIndex = 0;
        }


        /// <summary>
        /// Checks run in a fixed order: name, folder, version, folder exists, URL, user. The first
        /// failure shows a message, focuses that control and returns false; otherwise the result of
        /// Store is returned.
        /// </summary>
        public override bool SaveData()
        {
            if (m_txtProjectName.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a name for the new project!", "New SharePoint Connection",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtProjectName.Focus();
                return false;
            }

            if (m_txtFSPath.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please select the path to your source content!", "New SharePoint Connection",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtFSPath.Focus();
                return false;
            }

            if (m_cmbSharePointServerVersion.SelectedIndex == 0)
            {
                MessageBox.Show("Please select the version of your SharePoint Server!", "New SharePoint Connection",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_cmbSharePointServerVersion.Focus();
                return false;
            }

            if (!Directory.Exists(m_txtFSPath.Text.Trim()))
            {
                MessageBox.Show("The entered path does not exist or is not accessible  for the current user!", "New SharePoint Connection",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtFSPath.Focus();
                return false;
            }

            if (m_txtServer.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the URL of the target SharePoint Site!", "New SharePoint Connection",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtServer.Focus();
                return false;
            }
            // Tests Enabled so that a missing user name is accepted while browser authentication
            // is checked, because that disables the field.
            if (m_txtUser.Enabled && m_txtUser.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter an user name!", "New SharePoint Connection",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtUser.Focus();
                return false;
            }

            //strip usual end
            string url = m_txtServer.Text.Trim();
            try
            {
                // The default.aspx check ignores case, but the Home.aspx check is case-sensitive
                // and Replace removes every match, for example ".../site/SitePages/Home.aspx"
                // becomes ".../site".
                if (url.ToLower().EndsWith("default.aspx"))
                {
                    url = url.Substring(0, url.Length - "default.aspx".Length);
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
            
            Project prj=new Project();
            prj.Title = m_txtProjectName.Text.Trim();
            prj.LeftSOLRIFENType = 1;
            prj.RightSOLRIFENType = 3;
            prj.SourceServer = m_txtFSPath.Text.Trim();

            // The prefix and the URL are joined with '&', for example "sponline&" followed by the
            // trimmed URL.
            prj.TargetServer = string.Format("{0}&{1}", GetSharePointPrefix(), url);
            prj.User = m_txtUser.Text.Trim();
              
            // Unlike the user name, the password is saved untrimmed, and it is saved even when
            // browser authentication has disabled its field.
            prj.Password = m_txtPassword.Text;
            prj.UserBrowserAuthentication = m_chkBoxUseBrowserAuthentication.Checked;

            bool result=prj.Store();
            Cursor.Current = Cursors.Default;

            return result;
        }

        private void m_btnFS_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            folderDlg.Description="Select a Folder in your File System";
            // The path field changes only when the dialog returns OK, so Cancel keeps the earlier
            // value.
            if (folderDlg.ShowDialog(this)==DialogResult.OK) m_txtFSPath.Text=folderDlg.SelectedPath;
        }

        private void m_btnTestConnection_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;


            string url = m_txtServer.Text.Trim();
            try
            {
                if (url.ToLower().EndsWith("default.aspx"))
                {
                    url = url.Substring(0, url.Length - "default.aspx".Length);
                }

                if (url.EndsWith("/SitePages/Home.aspx"))
                {
                    url = url.Replace("/SitePages/Home.aspx", "");
                }
            }
            catch (Exception)
            {
            }

            bool isSPOnline = false;
            if (m_cmbSharePointServerVersion.SelectedIndex == 2) isSPOnline = true;

            // This Project only feeds the login test and is never stored. Its URL has no version
            // prefix, the user name is not trimmed, and IsSPOnline marks the online version
            // instead.
            Project prj = new Project
            {
                TargetServer = url, User = m_txtUser.Text, Password = m_txtPassword.Text, IsSPOnline = isSPOnline,
                UserBrowserAuthentication = m_chkBoxUseBrowserAuthentication.Checked
            };

            if (SharePointConnector.Login(prj, true))
            {
                MessageBox.Show("Connection test was successful.", "Test Connection to SharePoint",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Connection to SharePoint Server failed.", "Test Connection to SharePoint",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Cursor.Current = Cursors.Default;
        }

        private string GetSharePointPrefix()
        {
            // Every index other than 2 gets the on-premises prefix. SaveData has already rejected
            // index 0 before it calls this.
            if (m_cmbSharePointServerVersion.SelectedIndex == 2) return "sponline";
            return "sp20102013";
        }

        private void m_cmbSharePointServerVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
          // Picking the online entry enables and checks browser authentication. Any other entry
          // unchecks it, which raises CheckStateChanged and enables the credential fields again.
          if (m_cmbSharePointServerVersion.SelectedIndex == 2)
          {
            m_chkBoxUseBrowserAuthentication.Enabled = true;
            m_chkBoxUseBrowserAuthentication.Checked = true;
          }
          else
          {
            m_chkBoxUseBrowserAuthentication.Enabled = false;
            m_chkBoxUseBrowserAuthentication.Checked = false;
          }
        }

        private void m_chkBoxUseBrowserAuthentication_CheckStateChanged(object sender, EventArgs e)
        {
          // When checked, the user and password fields and their labels are disabled together,
          // which also makes SaveData skip its user-name check.
          if (m_chkBoxUseBrowserAuthentication.Checked)
          {
            m_txtUser.Enabled = false;
            m_txtPassword.Enabled = false;
            m_lblUserName.Enabled = false;
            m_lblPassword.Enabled = false;
          }
          else
          {
            m_txtUser.Enabled = true;
            m_txtPassword.Enabled = true;
            m_lblUserName.Enabled = true;
            m_lblPassword.Enabled = true;
          }
        }

        protected override void Dispose( bool disposing )
        {
            // Only a call with disposing true releases the designer's components container. The
            // base class is disposed either way.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

    }
}
