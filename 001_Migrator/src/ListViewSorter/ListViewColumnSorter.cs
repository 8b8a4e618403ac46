using System.Collections;
using System.Windows.Forms;

namespace ListViewSorter
{
    /// <summary>
    /// Sorts list view rows by the text of one column, ignoring case. With Order None every pair
    /// compares equal, so rows keep the order they were added in.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private int m_iSortColumn;
        private SortOrder m_sortOrder;
        private CaseInsensitiveComparer m_comparer;

        public ListViewColumnSorter()
        {
            m_iSortColumn = 0;
            m_sortOrder = SortOrder.None;
            m_comparer = new CaseInsensitiveComparer();
        }

        public int SortColumn
        {
            get { return m_iSortColumn; }
            set { m_iSortColumn = value; }
        }

        public SortOrder Order
        {
            get { return m_sortOrder; }
            set { m_sortOrder = value; }
        }

        /// <summary>
        /// A row with fewer columns than SortColumn sorts as empty text.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (m_sortOrder == SortOrder.None)
                return 0;

            int iResult = m_comparer.Compare(GetText(x as ListViewItem), GetText(y as ListViewItem));
            if (m_sortOrder == SortOrder.Descending)
                return -iResult;
            return iResult;
        }

        private string GetText(ListViewItem item)
        {
            if (item == null || item.SubItems.Count <= m_iSortColumn)
                return string.Empty;
            return item.SubItems[m_iSortColumn].Text;
        }
    }
}
