/*
 * Keeps one process-wide list of integer subtypes that count as folders. The list starts with
 * fixed values and adds any comma-separated integers from SettingsReader.GetLLContainerSubTypes.
 * It answers membership checks and builds an OR-joined SubType filter string. GetInstance must run
 * before the instance methods, since it creates and fills the static list they read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Migrator.Settings;

namespace Migrator.Common
{
    public class FolderSubtypeManager
    {
        private static FolderSubtypeManager s_instance = null;
        
        private static List<int> m_lstFolderSubtypes;

        private static string s_query = string.Empty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FolderSubtypeManager()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FolderSubtypeManager GetInstance()
        {
            // The list is created and filled only on the first call; later calls return the same
            // instance and list.
            if (s_instance == null)
            {
                s_instance = new FolderSubtypeManager();
                m_lstFolderSubtypes = new List<int>();
                PopulateList();
            }

            return s_instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsFoldertype(int type)
        {
            if (m_lstFolderSubtypes.Contains(type))
            {
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFolderSubtypesQuery()
        {
            string subTypes = string.Empty;
            // The string is built once and cached in s_query, so list {0, 202} gives "SubType=0 OR
            // SubType=202" on every call. An empty list yields an empty string, which leaves the
            // cache unset and is rebuilt each time.
            if (string.IsNullOrEmpty(s_query))
            {
                foreach (int subType in m_lstFolderSubtypes)
                {
                    if (string.IsNullOrEmpty(subTypes))
                    {
                        subTypes = "SubType=" + subType.ToString();
                    }
                    else
                    {
                        subTypes = subTypes + " OR SubType=" + subType.ToString();
                    }
                }
                s_query = subTypes;
            }

            return s_query;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PopulateList()
        {
            m_lstFolderSubtypes.Add(0);
            m_lstFolderSubtypes.Add(202);
            m_lstFolderSubtypes.Add(31288);
            m_lstFolderSubtypes.Add(899);
            m_lstFolderSubtypes.Add(751);
            m_lstFolderSubtypes.Add(557);

            //get from settingsreader
            string subTypesCSV = SettingsReader.GetLLContainerSubTypes();
            // A null or empty setting leaves only the fixed values.
            if (!string.IsNullOrEmpty(subTypesCSV))
            {
                string[] splitSubtypes = subTypesCSV.Split(',');

                foreach (string type in splitSubtypes)
                {
                    try
                    {
                        // Pieces that fail to convert, such as "abc" or the empty piece from ",,",
                        // are skipped silently; duplicates of existing values are still added.
                        int subid = Convert.ToInt32(type);
                        m_lstFolderSubtypes.Add(subid);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
