using System;
using System.Collections.Generic;
using Migrator.LicenseUtil;
using Migrator.DataBase;

namespace Migrator.Connectors
{
    /// <summary>
    /// Reads filter attribute values from an item. The base returns "" for every attribute.
    /// </summary>
    public class AttributeMapper
    {
        public Dictionary<AbstractFilterProvider.FilterAttributes, AbstractFilterProvider.FilterAttributes> dicAttMap;

        protected static bool m_bCustomFilter;
        /// <summary>
        /// Shared by all instances and cleared by every constructor and by ResetCustomFieldFlag.
        /// While it is set, calls return the result of the last scan without reading the
        /// project.
        /// </summary>
        private static bool m_bCustomFilterInitialized = false;

        public AttributeMapper()
        {
            m_bCustomFilter = false;
            m_bCustomFilterInitialized = false;
        }

        public virtual void InitMapping()
        {
            if (dicAttMap == null)
            {
                dicAttMap = new Dictionary<AbstractFilterProvider.FilterAttributes, AbstractFilterProvider.FilterAttributes>();
            }
        }

        public virtual string GetAttributeValueByAttributeName(object obj, AbstractFilterProvider.FilterAttributes attrEnum, string customFiled)
        {
            return "";
        }

        public virtual bool GetProjectFilterContainsCustomFields()
        {
            if (m_bCustomFilterInitialized)
            {
                return m_bCustomFilter;
            }

            var lFiltering = ProjectManager.CurrentProject.GetFilterConditionsForProject(Configuration.SOLRIFENType.SharePoint);
            // Set before the scan, so a project without filters is also cached and is not read
            // again until the flag is cleared.
            m_bCustomFilterInitialized = true; // to avoid analysis for each item if it is not desired
            m_bCustomFilter = false;

            if (lFiltering == null || lFiltering.Count == 0)
            {
                return false;
            }

            foreach (var filter in lFiltering)
            {
                if (!String.IsNullOrEmpty(filter.CustomFieldName))
                {
                    m_bCustomFilter = true;
                    return true;
                }
            }

            return false;
        }

        public static void ResetCustomFieldFlag()
        {
            m_bCustomFilterInitialized = false;
        }
    }
}
