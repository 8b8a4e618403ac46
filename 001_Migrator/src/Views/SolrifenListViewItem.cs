using System.Windows.Forms;

namespace Migrator.Views
{
    /// <summary>
    /// One row for ViewsLoader.FillDetailListFast: the column texts, the node shown in the row and
    /// whether the row is a folder.
    /// </summary>
    public class SolrifenListViewItem : ListViewItem
    {
        public SolrifenListViewItem(string[] fieldArray, object node, bool bFolder)
            : base(fieldArray)
        {
            FieldArray = fieldArray;
            Node = node;
            IsFolder = bFolder;
        }

        public string[] FieldArray { get; set; }

        public bool IsFolder { get; set; }

        public object Node { get; set; }
    }
}
