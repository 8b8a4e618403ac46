/*
 * Describes one version of a SharePoint item as a SharePointNode. It adds lock and current-version
 * flags and text for the version's creation date, author and description. Both constructors set
 * the three strings to empty, so they are non-null until a caller assigns null. The flags start
 * false.
 */
using Microsoft.SharePoint.Client;
using Migrator.Common;
using System.Security;

namespace Migrator.Connectors
{
    public class SharePointVersionNode:SharePointNode
    {

        /// <summary>
        /// URL, parent URL and name are passed to the base constructor. The parameterless
        /// constructor below calls base() instead.
        /// </summary>
        public SharePointVersionNode(string strUrl, string strParentUrl, string strName)
            : base(strUrl, strParentUrl, strName)
        {
            m_strCreatedDateDate = string.Empty;
            m_strAuthorName = string.Empty;
            m_strDescription = string.Empty;
        }

        public SharePointVersionNode()
        : base()
        {
            m_strCreatedDateDate = string.Empty;
            m_strAuthorName = string.Empty;
            m_strDescription = string.Empty;
        }

        #region Properties

        public bool IsLocked
        {
            get { return m_bisLocked; }
            set { m_bisLocked = value; }
        }

        public bool IsCurrentVersion
        {
            get { return m_bisCurrentVersion; }
            set { m_bisCurrentVersion = value; }
        }
        
        /// <summary>
        /// Kept as raw text with no parsing, and separate from the inherited CreatedDate.
        /// </summary>
        public string VersionCreatedDate
        {
            get { return m_strCreatedDateDate; }
            set { m_strCreatedDateDate = value; }
        }

        public string VersionAuthor
        {
            get { return m_strAuthorName; }
            set { m_strAuthorName = value; }
        }

        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        #endregion


        #region Member

        private string m_strCreatedDateDate;

        private string m_strAuthorName;
         
        private bool m_bisLocked;

        private bool m_bisCurrentVersion;

        private string m_strDescription;

        #endregion
    }
}
