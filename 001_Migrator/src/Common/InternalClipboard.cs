using System.Collections.Generic;
using Migrator.Connectors;
using ZetaLongPaths;

namespace Migrator.Common
{
    /// <summary>
    /// The program's own clipboard. Data holds the items of the last Copy, which Paste and the
    /// version list read. The move list holds the items of the last Cut with the folder they were
    /// cut from. The scan list is filled by the prepare steps of the bulk operations and reports.
    /// ResetList empties the scan list and the move list.
    /// </summary>
    public static class InternalClipboard
    {
        private static object[] m_arrData = null;
        private static List<object> m_lstItems = new List<object>();
        private static List<object> m_lstItems2Move = new List<object>();
        private static object m_objParentFolder = null;

        public static object[] Data
        {
            get { return m_arrData; }
            set { m_arrData = value; }
        }

        public static bool IsEmpty()
        {
            return m_arrData == null || m_arrData.Length == 0;
        }

        public static bool Is_MultiSelected()
        {
            return m_arrData != null && m_arrData.Length > 1;
        }

        /// <summary>
        /// The kind of the copied data is the kind of its first item.
        /// </summary>
        public static bool Is_FS_Data()
        {
            return !IsEmpty() && (m_arrData[0] is ZlpFileInfo || m_arrData[0] is ZlpDirectoryInfo);
        }

        public static bool Is_FS_Doc()
        {
            return !IsEmpty() && m_arrData[0] is ZlpFileInfo;
        }

        public static bool Is_SP_Data()
        {
            return !IsEmpty() && m_arrData[0] is SharePointNode;
        }

        public static void PushBack(object nextItem)
        {
            m_lstItems.Add(nextItem);
        }

        public static List<object> GetList()
        {
            return m_lstItems;
        }

        public static void PushBack2Move(object nextItem)
        {
            m_lstItems2Move.Add(nextItem);
        }

        public static List<object> GetList2Move()
        {
            return m_lstItems2Move;
        }

        public static bool Nothing2Move()
        {
            return m_lstItems2Move.Count == 0;
        }

        public static void SetParentFolder(object parentFolder)
        {
            m_objParentFolder = parentFolder;
        }

        public static object GetParentFolder()
        {
            return m_objParentFolder;
        }

        public static void ResetList()
        {
            m_lstItems.Clear();
            m_lstItems2Move.Clear();
            m_objParentFolder = null;
        }
    }
}
