/*
 * Asks for one count of versions that every file keeps. The box starts with the base class's
 * m_iVersionsToRetain, and OK stores the new count there only when ReadVersionsCount accepts the
 * text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Asks how many versions every file keeps.
    /// </summary>
    public class DlgCleanUpHistory : BaseDlgCleanUpHistory
    {
        private Label m_lblVersions;
        private TextBox m_txtVersions;
        private Button m_btnOk;
        private Button m_btnCancel;

        public DlgCleanUpHistory()
        {
            InitializeComponent();
            m_txtVersions.Text = m_iVersionsToRetain.ToString();
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            int nVersions;
            // When the text is refused, the dialog stays open with the focus back on the box.
            if (!ReadVersionsCount(m_txtVersions.Text, out nVersions))
            {
                m_txtVersions.Focus();
                return;
            }
            m_iVersionsToRetain = nVersions;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            m_lblVersions = new Label();
            m_txtVersions = new TextBox();
            m_btnOk = new Button();
            m_btnCancel = new Button();
            SuspendLayout();

            m_lblVersions.Location = new Point(12, 15);
            m_lblVersions.Size = new Size(200, 20);
            m_lblVersions.Text = "Number of versions to keep per file:";

            m_txtVersions.Location = new Point(215, 12);
            m_txtVersions.Size = new Size(70, 20);
            m_txtVersions.TabIndex = 0;

            m_btnOk.Location = new Point(129, 48);
            m_btnOk.Size = new Size(75, 23);
            m_btnOk.TabIndex = 1;
            m_btnOk.Text = "OK";
            m_btnOk.Click += new EventHandler(m_btnOk_Click);

            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new Point(210, 48);
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.TabIndex = 2;
            m_btnCancel.Text = "Cancel";

            AcceptButton = m_btnOk;
            CancelButton = m_btnCancel;
            ClientSize = new Size(297, 83);
            Controls.Add(m_lblVersions);
            Controls.Add(m_txtVersions);
            Controls.Add(m_btnOk);
            Controls.Add(m_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Bulk Delete Version History";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
