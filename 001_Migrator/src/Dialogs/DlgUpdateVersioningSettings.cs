/*
 * Shows a modal dialog that gathers versioning choices and version limits for a bulk update, and
 * packs them into a VersioningDetails when Update is pressed. Two check boxes decide whether the
 * versioning radio buttons and the limit text boxes take part, and the CheckedChanged handlers
 * keep control enablement in step with them. ValidateLimits checks only the text boxes that are
 * enabled. A caller constructs the dialog, may append a library count with SetMessage, shows it,
 * then reads GetVersioningDetails after an OK result.
 */
using System;
using System.Windows.Forms;
using Migrator.Connectors;

namespace Migrator.Dialogs
{
    public partial class DlgUpdateVersioningSettings : Form
    {
        /// <summary>
        /// Stays null until Update passes validation, so after Cancel GetVersioningDetails returns
        /// null.
        /// </summary>
        private VersioningDetails m_verDetails;
        /// <summary>
        /// The default of 10 is replaced by the settings value in the constructor; it becomes the
        /// inclusive lower bound for the major versions limit, e.g. with 10, an entry of 5 is
        /// rejected and 10 is accepted.
        /// </summary>
        private int m_majorVersionsLimit=10;
        public DlgUpdateVersioningSettings()
        {

            InitializeComponent();
            // Must follow InitializeComponent because it sets control state and triggers the
            // CheckedChanged handlers.
            InitializeDialog();
            m_majorVersionsLimit = Settings.SettingsReader.GetMajorVersionsLimit();
        }
        public void SetMessage(string strNumber)
        {
            // Appends rather than replaces, so a second call adds the number again after the
            // first.
            m_lblLibsNumber.Text += strNumber;
        }
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void m_btnUpdate_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open with focus on the offending text box.
            if (!ValidateLimits())
                return;
           
            m_verDetails = new VersioningDetails();
            m_verDetails.ConsiderVersioning = m_chkBoxVersioning.Checked;
            m_verDetails.ConsiderLimits = m_chkBoxLimits.Checked;

            // The three radio buttons share one group box, so the final else means the drafts
            // option is selected.
            if(m_rdBtnNoVersioning.Checked == true)
            {
                m_verDetails.VersionType = VersioningDetails.VerioningType.NoVersioning;
            }
            else if (m_rdBtnMajorVersions.Checked)
            {
                m_verDetails.VersionType = VersioningDetails.VerioningType.MajorVersions;
            }
            else
            {
                m_verDetails.VersionType = VersioningDetails.VerioningType.MajorMinorVersions;
            }
          
            int numberLimitMajor;
            // Parsed whether or not the box is enabled, so a disabled box that holds a number
            // still sets the limit, and text that does not parse leaves the property unset.
            if(IsDigit(m_txtLimitMajor.Text, out numberLimitMajor))
            {
                    m_verDetails.LimitMajorVersions = numberLimitMajor;
            }

            int numberLimitDrafts;
            if(IsDigit(m_txtLimitDrafts.Text, out numberLimitDrafts))
            {
                m_verDetails.LimitDratfs = numberLimitDrafts;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        public VersioningDetails GetVersioningDetails()
        {
            return m_verDetails;
        }

        private void InitializeDialog()
        {
            
            // A radio choice is made before the check box toggles so the handlers have a selection
            // to act on.
            m_rdBtnMajorVersions.Checked = true;
            //Code added here to enable to the user to uncheck the limits and the settings
            m_chkBoxVersioning.Checked = true;
            // Ticking then unticking each box runs both branches of its handler; tracing them
            // leaves the radio buttons, both text boxes and Update disabled.
            m_chkBoxLimits.Checked = true;
            m_chkBoxVersioning.Checked = false;
            m_chkBoxLimits.Checked = false;

             m_btnUpdate.Enabled = false;

        }

        /// <summary>
        /// When No versioning is selected, Major versions is unchecked, so both limit boxes are
        /// disabled; only the major box is re-enabled here when Major versions is checked.
        /// </summary>
        private void m_rdBtnNoVersioning_CheckedChanged(object sender, EventArgs e)
        {
            if (m_chkBoxLimits.Checked == false)
                return;

            if (m_rdBtnMajorVersions.Checked == false)
            {
                m_txtLimitMajor.Enabled = false;
                m_txtLimitDrafts.Enabled = false;
                return;
            }

            m_txtLimitMajor.Enabled = true;
        }

        private bool ValidateLimits()
        {
            // The major limit's lower bound comes from settings, while the drafts limit always
            // starts at 1.
            string strErrorMajor = string.Format("You must enter a number between {0} and 50000.",m_majorVersionsLimit);
            string strError = "You must enter a number between 1 and 50000.";

            if(m_txtLimitMajor.Enabled == true)
            {
                int num;
                // A signed entry such as "-5" parses but fails the range check, giving the same
                // message as non-numeric text.
                if (!IsDigit(m_txtLimitMajor.Text.Trim(), out num) || !CheckRange(num,m_majorVersionsLimit))
                {
                    MessageBox.Show(strErrorMajor, "Validation issue", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_txtLimitMajor.Focus();
                    return false;
                }
            }
            if(m_txtLimitDrafts.Enabled == true)
            {
                int num;
                if(!IsDigit(m_txtLimitDrafts.Text.Trim(),out num) || !CheckRange(num,1))
                {
                    MessageBox.Show(strError, "Validation issue", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_txtLimitDrafts.Focus();
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Fails for non-integers such as "12.5" or values beyond Int32, leaving n at 0.
        /// </summary>
        private bool IsDigit(string number,out int n)
        {
            return Int32.TryParse(number.Trim(), out n);
        }
        /// <summary>
        /// Both bounds are inclusive: with lowLimit 1, 1 and 50000 pass while 0 and 50001 fail.
        /// </summary>
        private bool CheckRange(int num,int lowLimit)
        {
            if (num < lowLimit)
                return false;
            if (num > 50000)
                return false;
            return true;
        }

        private void m_rdBtnDrafts_CheckedChanged(object sender, EventArgs e)
        {
            if (m_chkBoxLimits.Checked == false)
                return;

            // Only the drafts box is disabled here; the major box's state is left to the handler
            // of the newly selected option.
            if (m_rdBtnDrafts.Checked == false)
            {
                m_txtLimitDrafts.Enabled = false;
                return;
            }

            m_txtLimitMajor.Enabled = true;
            m_txtLimitDrafts.Enabled = true;
        }

        private void m_rdBtnMajorVersions_CheckedChanged(object sender, EventArgs e)
        {
            if (m_chkBoxLimits.Checked == false)
                return;

            // Acts only when this option becomes checked, not when it is cleared.
            if (m_rdBtnMajorVersions.Checked == true)
            {
                m_txtLimitMajor.Enabled = true;
                m_txtLimitDrafts.Enabled = false;
            }
        }

        private void m_chkBoxVersioning_CheckedChanged(object sender, EventArgs e)
        {
            if (m_chkBoxVersioning.Checked == true)
            {
                m_rdBtnNoVersioning.Enabled = true;
                m_rdBtnMajorVersions.Enabled = true;
                m_rdBtnDrafts.Enabled = true;

                if (m_chkBoxLimits.Checked == true)
                {
                    if (m_rdBtnNoVersioning.Checked == true)
                    {
                        m_txtLimitMajor.Enabled = false;
                        m_txtLimitDrafts.Enabled = false;
                    }
                    else if (m_rdBtnMajorVersions.Checked == true)
                    {
                        m_txtLimitMajor.Enabled = true;
                        m_txtLimitDrafts.Enabled = false;
                    }
                    else
                    {
                        m_txtLimitMajor.Enabled = true;
                        m_txtLimitDrafts.Enabled = true;
                    }
                }

                // Update is enabled whenever either check box is ticked and disabled only when
                // both are clear.
                m_btnUpdate.Enabled = true;
            }
            else
            {
                m_rdBtnNoVersioning.Enabled = false;
                m_rdBtnMajorVersions.Enabled = false;
                m_rdBtnDrafts.Enabled = false;
                // With versioning not considered, the radio choice no longer restricts limits, so
                // both boxes open.
                if (m_chkBoxLimits.Checked == true)
                {
                    m_txtLimitMajor.Enabled = true;
                    m_txtLimitDrafts.Enabled = true;
                }
                if (m_chkBoxLimits.Checked == false)
                    m_btnUpdate.Enabled = false;

            }
        }

        /// <summary>
        /// Mirrors the versioning handler: limit boxes follow the radio choice only while
        /// versioning is also considered.
        /// </summary>
        private void m_chkBoxLimits_CheckedChanged(object sender, EventArgs e)
        {
            if (m_chkBoxLimits.Checked == true)
            {
                if (m_chkBoxVersioning.Checked == false)
                {
                    m_txtLimitMajor.Enabled = true;
                    m_txtLimitDrafts.Enabled = true;
                }
                else
                {
                    if (m_rdBtnNoVersioning.Checked == true)
                    {
                        m_txtLimitMajor.Enabled = false;
                        m_txtLimitDrafts.Enabled = false;
                    }
                    else if (m_rdBtnMajorVersions.Checked == true)
                    {
                        m_txtLimitMajor.Enabled = true;
                        m_txtLimitDrafts.Enabled = false;
                    }
                    else
                    {
                        m_txtLimitMajor.Enabled = true;
                        m_txtLimitDrafts.Enabled = true;
                    }
                }

                m_btnUpdate.Enabled = true;
            }
            else
            {
                m_txtLimitMajor.Enabled = false;
                m_txtLimitDrafts.Enabled = false;
                if (m_chkBoxVersioning.Checked == false)
                    m_btnUpdate.Enabled = false;
            }

        }
    }
}
