/*
 * Hosts the pages of a wizard in one form: a white header with the page's title and subtitle, the
 * page itself, and a bottom row of buttons. A subclass builds its pages and calls StartWizard with
 * the first one. Next asks the current page for its successor and runs its SaveData, then pushes
 * it on a stack and shows the successor. Back pops the stack without saving. Pages call
 * UpdateWizardForm after changing Title or ButtonStateNext.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Wizard form: a header with the page's title and subtitle, the page, and Back / Next /
    /// Finish / Cancel. Next goes to the page's GetNextPage, Back to the page shown before. Finish
    /// (on a Stop page) saves the page and closes with OK.
    /// </summary>
    public class ProjectWizardFormBase : Form
    {
        /// <summary>
        /// Both heights also enter the ClientSize computed in DiscoverPagePanelSize, so they must
        /// match the docked header and button panels.
        /// </summary>
        private const int m_iHeaderHeight = 60;
        private const int m_iButtonsHeight = 45;

        private Panel m_panelHeader;
        private Label m_lblTitle;
        private Label m_lblSubtitle;
        private Panel m_panelPage;
        private Button m_btnBack;
        private Button m_btnNext;
        private Button m_btnFinish;
        private Button m_btnCancel;

        private Size m_pagePanelSize = new Size(0, 0);
        private ProjectWizardPage m_pCurrentPage;
        /// <summary>
        /// Holds the pages left forward. Back pops them, so a page returned to is the same object,
        /// with its controls as they were left.
        /// </summary>
        private Stack<ProjectWizardPage> m_stkPreviousPages = new Stack<ProjectWizardPage>();

        public ProjectWizardFormBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            m_panelHeader = new Panel();
            m_panelHeader.Dock = DockStyle.Top;
            m_panelHeader.Height = m_iHeaderHeight;
            m_panelHeader.BackColor = Color.White;
            m_lblTitle = new Label();
            m_lblTitle.Location = new Point(12, 10);
            m_lblTitle.AutoSize = true;
            m_lblTitle.Font = new Font(Font, FontStyle.Bold);
            m_lblSubtitle = new Label();
            m_lblSubtitle.Location = new Point(24, 32);
            m_lblSubtitle.AutoSize = true;
            m_panelHeader.Controls.Add(m_lblTitle);
            m_panelHeader.Controls.Add(m_lblSubtitle);

            m_panelPage = new Panel();
            m_panelPage.Dock = DockStyle.Fill;

            FlowLayoutPanel panelButtons = new FlowLayoutPanel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = m_iButtonsHeight;
            // Runs right to left, so Cancel, added first, sits at the right edge and the row reads
            // Back, Next, Finish, Cancel.
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Padding = new Padding(8, 10, 8, 0);
            m_btnCancel = CreateButton(panelButtons, "Cancel");
            m_btnFinish = CreateButton(panelButtons, "&Finish");
            m_btnNext = CreateButton(panelButtons, "&Next >");
            m_btnBack = CreateButton(panelButtons, "< &Back");
            m_btnBack.Click += new System.EventHandler(m_btnBack_Click);
            m_btnNext.Click += new System.EventHandler(m_btnNext_Click);
            m_btnFinish.Click += new System.EventHandler(m_btnFinish_Click);
            m_btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = m_btnCancel;

            // Docking lays out controls from the last added to the first. The header and buttons
            // take their strips first, and the Fill panel, added first, gets what is left.
            Controls.Add(m_panelPage);
            Controls.Add(panelButtons);
            Controls.Add(m_panelHeader);
        }

        /// <summary>
        /// Each page reports its size; the form grows to hold the largest one.
        /// </summary>
        public void DiscoverPagePanelSize(Size size)
        {
            // The size only grows. Pages of 400x300 and then 350x320 give 400x320, and a
            // ClientSize of 400x425 with the 60 and 45 pixel strips.
            m_pagePanelSize.Width = System.Math.Max(m_pagePanelSize.Width, size.Width);
            m_pagePanelSize.Height = System.Math.Max(m_pagePanelSize.Height, size.Height);
            ClientSize = new Size(m_pagePanelSize.Width, m_pagePanelSize.Height + m_iHeaderHeight + m_iButtonsHeight);
        }

        /// <summary>
        /// Shows the page's title and sets the buttons after the page has changed its state.
        /// </summary>
        public void UpdateWizardForm(ProjectWizardPage page)
        {
            // Calls from a page that is not shown are ignored, so a page may change its state
            // while hidden.
            if (page != m_pCurrentPage)
            {
                return;
            }
            m_lblTitle.Text = page.Title;
            m_lblSubtitle.Text = page.Subtitle;
            bool bStop = page.PageType == WizardPageType.Stop;
            m_btnBack.Enabled = m_stkPreviousPages.Count > 0;
            m_btnNext.Visible = (page.ButtonStateNext & WizardButtonState.Visible) != 0;
            // Next is never enabled on a Stop page, even when its flag is set. Finish is enabled
            // only there, and Enter presses whichever one applies.
            m_btnNext.Enabled = !bStop && (page.ButtonStateNext & WizardButtonState.Enabled) != 0;
            m_btnFinish.Enabled = bStop;
            AcceptButton = bStop ? m_btnFinish : m_btnNext;
        }

        /// <summary>
        /// Shows the first page.
        /// </summary>
        protected void StartWizard(ProjectWizardPage page)
        {
            // Clears the history so Back is disabled on the first page.
            m_stkPreviousPages.Clear();
            ShowPage(page);
        }

        private void ShowPage(ProjectWizardPage page)
        {
            // Removes the previous page from the panel, so only one page is shown at a time.
            m_panelPage.Controls.Clear();
            page.Dock = DockStyle.Fill;
            m_panelPage.Controls.Add(page);
            m_pCurrentPage = page;
            UpdateWizardForm(page);
        }

        private Button CreateButton(Panel panel, string strText)
        {
            Button btn = new Button();
            btn.Text = strText;
            btn.Size = new Size(75, 23);
            panel.Controls.Add(btn);
            return btn;
        }

        private void m_btnBack_Click(object sender, System.EventArgs e)
        {
            if (m_stkPreviousPages.Count > 0)
            {
                ShowPage(m_stkPreviousPages.Pop());
            }
        }

        private void m_btnNext_Click(object sender, System.EventArgs e)
        {
            // The successor is asked for before SaveData, so a page without a next page is not
            // saved here. A false from SaveData keeps the page shown and the history unchanged.
            ProjectWizardPage nextPage = m_pCurrentPage.GetNextPage();
            if (nextPage == null || !m_pCurrentPage.SaveData())
            {
                return;
            }
            m_stkPreviousPages.Push(m_pCurrentPage);
            ShowPage(nextPage);
        }

        private void m_btnFinish_Click(object sender, System.EventArgs e)
        {
            // A false from SaveData leaves the form open on the current page.
            if (m_pCurrentPage.SaveData())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
