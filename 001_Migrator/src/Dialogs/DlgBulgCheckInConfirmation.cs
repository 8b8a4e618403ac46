/*
 * Asks the user to confirm a bulk check-in. The caller can replace the info text with SetMessage,
 * shows the form, then reads the OK or Cancel result along with the version choice, the comment
 * and the required-fields flag from the getters.
 */
using System;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    public partial class DlgBulgCheckInConfirmation : Form
    {

        public DlgBulgCheckInConfirmation()
        {
            InitializeComponent();
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// OK tells the caller to go ahead with the check-in.
        /// </summary>
        private void m_btnCheckIn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        public void SetMessage(string strMsg)
        {
            m_lblInfo.Text = strMsg;
        }

        /// <summary>
        /// Minor is checked by default and both radio buttons share one group box, so this is true
        /// only when the user picked Major.
        /// </summary>
        public bool IsMajorVersioningSelected()
        {
            if (m_rbtnMajor.Checked)
                return true;
            else
                return false;
        }

        public bool MyShow(Object parent)
        {
            this.BeginInvoke(new Views.ActionLogView.ObjectPameterDelegate(o => MyShow(o)), parent);
            return false;
        }

        /// <summary>
        /// May be empty, since the comment is optional; the text box caps it at 500 characters.
        /// </summary>
        public string GetComment()
        {
            return m_txtComment.Text;
        }

        public bool GetUpdateRequiredFields()
        {
            return m_chkSetRequiredFields.Checked;
        }

    }
}
