using System;
using System.Reflection;
using System.Windows.Forms;

namespace Migrator.Views
{
    /// <summary>
    /// Two-column list of the properties of one element: a row per public property holding text,
    /// a number, a flag or an id.
    /// </summary>
    public class PropertiesListView : MigratorListView
    {
        private object m_objElement = null;

        public PropertiesListView()
            : base()
        {
        }

        public object Element
        {
            get { return m_objElement; }
            set { m_objElement = value; }
        }

        public void FillData()
        {
            this.Items.Clear();
            if (m_objElement == null)
            {
                return;
            }

            foreach (PropertyInfo property in m_objElement.GetType().GetProperties())
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                object value = property.GetValue(m_objElement, null);
                if (value is string || value is ValueType)
                {
                    this.Items.Add(new ListViewItem(new string[] { property.Name, Convert.ToString(value) }));
                }
            }
        }
    }
}
