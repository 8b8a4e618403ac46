/*
 * Lists three formatting choices: CommaDigit, Number and NoFormat.
 */
namespace Migrator.Commands.Reports
{
    public enum FormatType
    {
        CommaDigit,
        Number,
        NoFormat,
    }
}
