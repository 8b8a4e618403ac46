using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Migrator.Dialogs
{
    /// <summary>
    /// This dialog allows the user to create a new connection which will link the local
    /// file system to a Enterprise Server (Livelink) Live Link install.
    /// </summary>
    public partial class DlgCreateFSLiveLinkProject : Form
    {

        #region PRIVATE VARIABLES

        // used to store the original project when editing an existing project
        private DataBase.Project m_pOriginalProject = null;

        #endregion // PRIVATE VARIABLES

        /// <summary>
        /// Creates a new window for the dialog.
        /// </summary>
        /// <param name="pProject">(Optional) Parameter to enable the editing of an existing project.
        /// In this case all settings will be prefilled.</param>
        public DlgCreateFSLiveLinkProject(DataBase.Project pProject)
        {
            InitializeComponent();

            // The {0:d} format gives the short date for the current culture. So the default title
            // is "FileSystem_to_LiveLink_" followed by a culture-dependent date string.
            m_txtProjectName.Text = string.Format("FileSystem_to_LiveLink_{0:d}", DateTime.Now.Date);

            // this application has been called to edit an existing project
            if(pProject != null)
            {
                m_pOriginalProject = pProject;
                // Setting the checkbox inside FillDialogFields raises CheckedChanged, which
                // enables the tunnel fields for a stored tunnel connection. The handler is already
                // wired because InitializeComponent ran first. This call also replaces the
                // generated default title with the stored one.
                FillDialogFields(pProject);
                this.Text = "Edit Connection (File System / LiveLink)";
            }
        }

        /// <summary>
        /// Fills the dialogs text fields with the provided project settings.
        /// </summary>
        /// <param name="pProject"></param>
        private void FillDialogFields(DataBase.Project pProject)
        {
            // Guards against a null project, which the constructor already filters out.
            if(pProject == null)
                return;

            m_txtProjectName.Text = pProject.Title;
            
            m_txtFSPath.Text    = pProject.SourceServer;    // Source -> in this case the local file system
            m_txtServer.Text    = pProject.TargetServer;    // Target -> Server running the Livelink Live Link service
            // Port and HTTPPort are numeric on the project and are shown as text here. They are
            // parsed back when saving.
            m_txtPort.Text      = pProject.Port.ToString();
            m_txtUser.Text      = pProject.User;
            m_txtPassword.Text  = pProject.Password;

            m_chbUseHTTPTunnel.Checked  = pProject.UseHTTPTunneling;
            m_txtCGIURL.Text            = pProject.CGIURL;
            m_txtHTTPUser.Text          = pProject.HTTPUser;
            m_txtHTTPPwd.Text           = pProject.HTTPPassword;
            m_txtHTTPPort.Text          = pProject.HTTPPort.ToString();
        }
        #region CONTROLS EVENT HANDLING
        /// <summary>
        /// Called after user selects the folder button.
        /// Used to open a folder browser and let the user select the root folder to start
        /// with the migration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnFS_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            dlg.Description = "Select a Folder in your File System";
            // open the dialogs and and only check if there's a valid path if the user chooses Ok
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // A cancelled browse leaves any path already typed unchanged.
                m_txtFSPath.Text = dlg.SelectedPath;
            }
        }

        #endregion // CONTROLS EVENT HANDLING

        private void m_btnClose_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel and makes it the form's
            // CancelButton, so Escape ends here too.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Called after user selects "Test Connection".
        /// Verify's if a conntections to the provided LiveLink server is possible.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnTestConnection_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // These fallbacks match the designer defaults (2099 and 80). A blank or non-numeric
            // port is tested with the default instead of being rejected.
            int iPort = 2099;
            try
            {
                iPort = System.Convert.ToInt32(m_txtPort.Text.Trim());
            }
            catch (Exception) { }
            int iHTTPPort = 80;
            try
            {
                iHTTPPort = System.Convert.ToInt32(m_txtHTTPPort.Text.Trim());
            }
            catch (Exception) { }

            string cConnectionType = "HTTP Tunneling";
            if (!m_chbUseHTTPTunnel.Checked)
            {
                // The message shows the port actually used, which may be the 2099 fallback rather
                // than what the user typed.
                cConnectionType = string.Format("Direct connection through the socket port {0}", iPort);
            }
            if (Migrator.Connectors.LiveLinkConnector.Login(m_txtServer.Text,
                    iPort,
                    m_txtUser.Text,
                    m_txtPassword.Text,
                    true,
                    m_chbUseHTTPTunnel.Checked,
                    m_txtCGIURL.Text.Trim(),
                    m_txtHTTPUser.Text,
                    m_txtHTTPPwd.Text,
                    iHTTPPort))
                MessageBox.Show(
                    string.Format("The connection test was successful!\n\nType of connection: {0}", cConnectionType),
                    "Test Connection to LiveLink", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);
            else
                MessageBox.Show(
                    string.Format("The connection test was not successful!\n\nType of connection: {0}", cConnectionType), 
                    "Test Connection to LiveLink",
                    MessageBoxButtons.OK,
                     MessageBoxIcon.Error);
            // The cursor is only restored after the user has dismissed the result message box.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Called after user selects "Save".
        /// Verify's if all necessary data has been entered by the user.
        /// If this check is successful the new settings will be stored persistently
        /// on this machine.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            // Checks run in on-screen order and stop at the first failure, focusing the field
            // concerned.
            if(m_txtProjectName.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a name for the new project!",
                    "New project",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                m_txtProjectName.Focus();
                return;
            }
            if(m_txtFSPath.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please select the path to your source content!",
                    "New project",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                m_txtFSPath.Focus();
                return;
            }
            // Directory.Exists also returns false when the current user cannot access the path,
            // which is why the message names both cases.
            if(!Directory.Exists(m_txtFSPath.Text.Trim()))
            {
                MessageBox.Show("The entered path does not exist or is not accessible  for the current user!",
                    "New project",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                m_txtFSPath.Focus();
                return;
            }
            if(m_txtServer.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the name of the target LiveLink server!", 
                    "New project", 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                m_txtServer.Focus();
                return;
            }
            if(m_txtPort.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the port number of the target LiveLink server!",
                    "New project",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                m_txtPort.Focus();
                return;
            }
            if(m_txtUser.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter an user name!",
                    "New project",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                m_txtUser.Focus();
                return;
            }
            // The CGI URL and HTTP port are required only for tunneling. The HTTP user and
            // password may stay empty.
            if (m_chbUseHTTPTunnel.Checked)
            {
                if (m_txtCGIURL.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Please enter a valid CGI URL!", "New Connection", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                    m_txtCGIURL.Focus();
                    return;
                }
                try
                {
                    // This parse only validates the HTTP port and the result is discarded. The
                    // check runs only while tunneling is checked.
                    String cDummy = Convert.ToInt32(m_txtHTTPPort.Text.Trim()).ToString();
                }
                catch (Exception)
                {
                    MessageBox.Show("Please enter a valid port number of web server integrated with the Livelink server!",
                        "New Connection",
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                    m_txtHTTPPort.Focus();
                    return;
                }
            }
            // The main port is parsed after the tunnel checks, so tunnel errors are reported
            // first. A blank port was already rejected above, so this catch only sees non-numeric
            // or out-of-range text.
            int iPort = 0;
            try
            {
                iPort = System.Convert.ToInt32(m_txtPort.Text.Trim());
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a valid port number of the target LiveLink server!", "New project",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtPort.Focus();
                return;
            }

            // -----------------------------------
            // ok everything is fine -> STORE IT!
            Cursor.Current = Cursors.WaitCursor;

            Migrator.DataBase.Project pPrj = new Migrator.DataBase.Project();

            pPrj.Title = m_txtProjectName.Text.Trim();
            pPrj.LeftSOLRIFENType = 1;                                                   // hard coded -> can only be local file system
            pPrj.RightSOLRIFENType = 2;                                                  // hard coded -> can only be Livelink
            pPrj.SourceServer = m_txtFSPath.Text.Trim();                            // path to the selected local folder
            pPrj.TargetServer = m_txtServer.Text.Trim();                            // name of the livelink server
            pPrj.Port = iPort;                                                      // the LiveLink port
            pPrj.User = m_txtUser.Text.Trim();                                      // Livelink user
            // Passwords are stored untrimmed so leading or trailing spaces stay part of the
            // secret.
            pPrj.Password = m_txtPassword.Text;                                     // Livelink password

            pPrj.UseHTTPTunneling = m_chbUseHTTPTunnel.Checked;
            pPrj.CGIURL = m_txtCGIURL.Text.Trim();

            try
            {
                // Convert.ToInt32 accepts surrounding whitespace, so the missing Trim does not
                // matter. When tunneling is off the HTTP port was never validated, so invalid text
                // falls back to 80 here instead of aborting the save.
                pPrj.HTTPPort = System.Convert.ToInt32(m_txtHTTPPort.Text);
            }
            catch (Exception)
            {
                // 80 matches the designer default for the HTTP port.
                pPrj.HTTPPort = 80;
            }

            pPrj.HTTPUser = m_txtHTTPUser.Text.Trim();
            // Untrimmed for the same reason as the Livelink password.
            pPrj.HTTPPassword = m_txtHTTPPwd.Text;


            Boolean bOK = false;

            //
            // check if this application has been called to modify an existing project
            //
            if (m_pOriginalProject == null)
            {
                bOK = pPrj.Store();
            }
            else
            {
                // update the ID so that the project properties of the original project (with the same title)
                // can be updated in the database
                pPrj.ID = m_pOriginalProject.ID;

                bOK = pPrj.Update();
            }
            // return
            if (bOK)
            {
                Cursor.Current = Cursors.Default;
                // DialogResult is set before Close so the caller's ShowDialog returns OK only
                // after a successful save.
                this.DialogResult = DialogResult.OK;
                Close();
            }

            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Called after user activates/deactivates the "Use HTTP Tunneling" checkbox.
        /// If checked the user needs to provide additional data to use the connection
        /// via http tunnel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chbUseHTTPTunnel_CheckedChanged(object sender, EventArgs e)
        {
            // The designer starts all tunnel labels and fields disabled, so this handler keeps
            // them in step with the checkbox.
            if(m_chbUseHTTPTunnel.Checked)
            {
                // http tunneling has been activated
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
                // http tunneling has been deactivated -> disable all specific controls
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
    }
}
