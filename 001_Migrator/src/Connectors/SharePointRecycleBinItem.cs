/*
 * Represents a recycle-bin entry as a SharePointNode. It holds absolute and relative path strings,
 * the client-side RecycleBinItem, a key and its own Children collection, and NumChildNodes reports
 * the size of that collection.
 */
using Migrator.Common;

namespace Migrator.Connectors
{
    public class SharePointRecycleBinItem : SharePointNode
    {
        /// <summary>
        /// Paths start empty rather than null, and Children starts as an empty collection, so
        /// NumChildNodes returns zero straight away.
        /// </summary>
        public SharePointRecycleBinItem() : base()
        {
            this.m_strAbsolutePath = "";
            this.m_strRelativePath = "";
            this.Children = new NodeEntryCollection();
        }

        public string AbsolutePath
        {
            get { return m_strAbsolutePath; }
            set { m_strAbsolutePath = value; }
        }

        public string RelativePath
        {
            get { return m_strRelativePath; }
            set { m_strRelativePath = value; }
        }

        public Microsoft.SharePoint.Client.RecycleBinItem RecBinItem
        {
            get { return m_recBinItem; }
            set { m_recBinItem = value; }
        }

        #region Overrides Needed For Navigation

        /// <summary>
        /// Counts this class's Children. If the setter has assigned null, reading this property
        /// throws.
        /// </summary>
        public override int NumChildNodes
        {
            get { return Children.Count; }
        }
        #endregion

        #region Properties
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public NodeEntryCollection Children
        {
            get { return children; }
            set { children = value; }
        }
        #endregion

        #region Fields
        private string m_strAbsolutePath;
        private string m_strRelativePath;
        private Microsoft.SharePoint.Client.RecycleBinItem m_recBinItem;
        private string key;
        private NodeEntryCollection children;
        #endregion

    }
}
