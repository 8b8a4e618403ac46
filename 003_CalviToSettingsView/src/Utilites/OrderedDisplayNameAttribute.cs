using System.ComponentModel;

namespace CalviTo.Settings.Utilites
{
    /// <summary>
    /// Display name for a property grid row that keeps rows in the given order: the grid sorts
    /// names alphabetically, and leading tabs, which sort before every letter and are not drawn,
    /// put position 1 of total first.
    /// </summary>
    public class OrderedDisplayNameAttribute : DisplayNameAttribute
    {
        public OrderedDisplayNameAttribute(int position, int total, string displayName)
            : base(new string('\t', total - position) + displayName)
        {
        }
    }
}
