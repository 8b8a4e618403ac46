/*
 * Fixed-size about dialog showing the product name and version; its single OK button answers both
 * Enter and Esc.
 */
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// About box with the program's name and version
    /// </summary>
    public class AboutCalviTo : Form
    {
        private Label m_lblName;
        private Label m_lblVersion;
        private Button m_btnOK;

        public AboutCalviTo()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            m_lblName = new Label();
            m_lblVersion = new Label();
            m_btnOK = new Button();
            SuspendLayout();
            // 
            // m_lblName
            // 
            m_lblName.Font = new System.Drawing.Font(Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            m_lblName.Location = new System.Drawing.Point(12, 15);
            m_lblName.Size = new System.Drawing.Size(296, 24);
            m_lblName.Text = Application.ProductName;
            m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lblVersion
            // 
            m_lblVersion.Location = new System.Drawing.Point(12, 45);
            m_lblVersion.Size = new System.Drawing.Size(296, 20);
            m_lblVersion.Text = "Version " + Common.Utilities.GetAppVersionSplash();
            m_lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_btnOK
            // 
            m_btnOK.DialogResult = DialogResult.OK;
            m_btnOK.Location = new System.Drawing.Point(117, 78);
            m_btnOK.Size = new System.Drawing.Size(87, 23);
            m_btnOK.TabIndex = 0;
            m_btnOK.Text = "OK";
            m_btnOK.UseVisualStyleBackColor = true;
            // 
            // AboutCalviTo
            // 
            AcceptButton = m_btnOK;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = m_btnOK;
            ClientSize = new System.Drawing.Size(320, 115);
            Controls.Add(m_lblName);
            Controls.Add(m_lblVersion);
            Controls.Add(m_btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutCalviTo";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "About";
            ResumeLayout(false);
        }
        #endregion
    }
}
