using System.Collections.Generic;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Base of the pages of the connection wizard. A page tells its wizard form its title, its
    /// Next button state and the pages that may follow it; SaveData runs when the page is left
    /// forward or the wizard is finished.
    /// </summary>
    public class ProjectWizardPage : UserControl
    {
        private ProjectWizardFormBase m_pParentWizardForm;
        private WizardPageType m_ePageType;
        private List<ProjectWizardPage> m_lstNextPages = new List<ProjectWizardPage>();
        private WizardButtonState m_eButtonStateNext = WizardButtonState.Enabled | WizardButtonState.Visible;
        private string m_strTitle = "";
        private string m_strSubtitle = "";

        public ProjectWizardPage(ProjectWizardFormBase parent)
            : this(parent, WizardPageType.Intermediate)
        {
        }

        public ProjectWizardPage(ProjectWizardFormBase parent, WizardPageType pageType)
        {
            m_pParentWizardForm = parent;
            m_ePageType = pageType;
        }

        public ProjectWizardFormBase ParentWizardForm
        {
            get { return m_pParentWizardForm; }
        }

        public WizardPageType PageType
        {
            get { return m_ePageType; }
        }

        public List<ProjectWizardPage> NextPages
        {
            get { return m_lstNextPages; }
        }

        public WizardButtonState ButtonStateNext
        {
            get { return m_eButtonStateNext; }
            set { m_eButtonStateNext = value; }
        }

        public string Title
        {
            get { return m_strTitle; }
            set { m_strTitle = value; }
        }

        public string Subtitle
        {
            get { return m_strSubtitle; }
            set { m_strSubtitle = value; }
        }

        /// <summary>
        /// The page shown after this one: the first of NextPages, or null.
        /// </summary>
        public virtual ProjectWizardPage GetNextPage()
        {
            return m_lstNextPages.Count > 0 ? m_lstNextPages[0] : null;
        }

        /// <summary>
        /// Checks and keeps the page's input; false keeps the page open.
        /// </summary>
        public virtual bool SaveData()
        {
            return true;
        }
    }
}
