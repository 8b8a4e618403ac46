using System;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// The style of the wizard button.
    /// </summary>
    [Flags]
    public enum WizardButtonState
    {
        Enabled = 1,
        Visible = 2,
    }

    /// <summary>
    /// The page type of the wizard.
    /// </summary>
    public enum WizardPageType
    {
        /// <summary>
        /// Tells whether a page opens the wizard, sits between pages or ends it.
        /// </summary>
        Start,
        Intermediate,
        Stop,
    }

    /// <summary>
    /// The step type of the wizard.
    /// </summary>
    public enum WizardStepType
    {
        /// <summary>
        /// None means no step is being taken.
        /// </summary>
        None,
        Previous,
        Next,
        Finished,
    }

    /// <summary>
    /// The image position on the wizard page.
    /// </summary>
    public enum WizardImagePosition
    {
        Left,
        Center,
        Right,
        Top,
        Middle,
        Bottom,
    }
}
