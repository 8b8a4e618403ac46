namespace Migrator.Dialogs
{
    /// <summary>
    /// The kind of connection chosen on the first page of the connection wizard.
    /// </summary>
    public enum WizardType
    {
        SharePoint,
        LiveLink
    }
}
