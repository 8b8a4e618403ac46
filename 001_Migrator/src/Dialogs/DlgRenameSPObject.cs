/*
 * Prompts for a new name. The caller fills the text box through DlgFolderName, shows the form, and
 * on OK reads FolderName, which Save fills with the trimmed text.
 */
using System;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    public partial class DlgRenameSPObject : Form
    {
        /// <summary>
        /// Keeps the caller's value, null by default, unless Save runs.
        /// </summary>
        private string m_strFolderName;

        public DlgRenameSPObject()
        {
            InitializeComponent();

            //focus on text box
            m_txtFolderName.Focus();
            m_txtFolderName.SelectionStart = m_txtFolderName.Text.Length;
        }

        public string FolderName
        {
            get
            {
                return m_strFolderName;
            }
            set
            {
                m_strFolderName = value;
            }
        }

        /// <summary>
        /// Untrimmed, unlike FolderName.
        /// </summary>
        public string DlgFolderName
        {
            get
            {
                return m_txtFolderName.Text;
            }
            set
            {
                m_txtFolderName.Text = value;
            }
        }

        public string CaptionText
        {
            set
            {
                Text = value;
            }
        }

        private void m_btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void m_btnSave_Click(object sender, EventArgs e)
        {
            // Trimming turns "  Reports " into "Reports"; input that is all spaces becomes an
            // empty name.
            m_strFolderName = m_txtFolderName.Text.Trim();
            // Enter also reaches this handler, because Save is the AcceptButton.
            DialogResult = DialogResult.OK;
        }
    }
}
