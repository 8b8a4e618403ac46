/*
 * Carries one FilterConditions row and has no logic of its own. Filter.Store writes it through
 * Dapper from these properties, and Project.GetFilterConditionsForProject fills it by column name,
 * so renaming a property breaks both.
 */
using Migrator.Connectors;

namespace Migrator.DataBase
{
    /// <summary>
    /// One condition of a filter: the attribute of an item (of the system SOLRIFENType), the
    /// comparison and the value. CustomFieldName names the column for SP_CUSTOM_FIELD.
    /// </summary>
    public class FilterCondition
    {
        private int m_iID;
        /// <summary>
        /// Filter.Store sets this to the owning filter's ID just before inserting, overwriting any
        /// earlier value.
        /// </summary>
        private int m_iFilterID;
        private int m_iSOLRIFENType;
        /// <summary>
        /// Dapper writes these enum fields as their integer values and converts the stored integers
        /// back into the enums when reading.
        /// </summary>
        private AbstractFilterProvider.FilterAttributes m_eAttributeID;
        private AbstractFilterProvider.FilterConditions m_eConditionID;
        private string m_strConditionValue;
        private string m_strCustomFieldName;

        public int ID
        {
            get { return m_iID; }
            set { m_iID = value; }
        }
        public int FilterID
        {
            get { return m_iFilterID; }
            set { m_iFilterID = value; }
        }
        public int SOLRIFENType
        {
            get { return m_iSOLRIFENType; }
            set { m_iSOLRIFENType = value; }
        }
        public AbstractFilterProvider.FilterAttributes AttributeID
        {
            get { return m_eAttributeID; }
            set { m_eAttributeID = value; }
        }
        public AbstractFilterProvider.FilterConditions ConditionID
        {
            get { return m_eConditionID; }
            set { m_eConditionID = value; }
        }
        public string ConditionValue
        {
            get { return m_strConditionValue; }
            set { m_strConditionValue = value; }
        }
        public string CustomFieldName
        {
            get { return m_strCustomFieldName; }
            set { m_strCustomFieldName = value; }
        }
    }
}
