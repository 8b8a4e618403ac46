/*
 * Defines the exception the project wizard raises when a page is set up inconsistently, such as
 * page 1 lacking exactly two next pages; it is serializable and has the usual constructors.
 */
using System;

namespace Migrator.Dialogs;

[Serializable]
public class ProjectWizardFormException : Exception
{
    public ProjectWizardFormException()
    {
    }

    public ProjectWizardFormException(string message)
        : base(message)
    {
    }

    public ProjectWizardFormException(string message, System.Exception inner)
        : base(message, inner)
    {
    }

    /// <summary>
    /// Rebuilds the exception from serialized data by passing info and context to the base.
    /// </summary>
    protected ProjectWizardFormException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
