namespace Migrator.Dialogs
{
    /// <summary>
    /// File > Create a new Connection: page 1 chooses the target system, the SharePoint or the
    /// LiveLink page takes the connection and stores the project. Ends with OK once it is stored.
    /// </summary>
    public class ProjectWizard : ProjectWizardFormBase
    {
        public ProjectWizard()
        {
            Text = "Create a new Connection";

            ProjectWizardPage1 page1 = new ProjectWizardPage1(this, WizardPageType.Start);
            // Page 1 expects the SharePoint page first and the LiveLink page second.
            page1.NextPages.Add(new ProjectWizardPageSP(this, WizardPageType.Stop));
            page1.NextPages.Add(new ProjectWizardPageLL(this, WizardPageType.Stop));

            StartWizard(page1);
        }
    }
}
