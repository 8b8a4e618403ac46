/*
 * Holds one filter row and writes it together with its conditions. Store does three things in one
 * transaction: it inserts or updates the Filters row, replaces the FilterConditions rows and sets
 * Projects.FilterID. Delete undoes all three in the same way. Dapper reads the @ parameters from
 * the object's own properties, so property names must match the SQL. A failure before Commit
 * leaves the transaction uncommitted when it is disposed, so the store keeps its earlier rows; the
 * error is logged and false is returned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dapper;
using log4net;
using Microsoft.Data.Sqlite;

namespace Migrator.DataBase
{
    /// <summary>
    /// The transfer filter of a project. TransferFS2SP / TransferSP2FS true: only items matching
    /// the conditions of that direction are transferred (include); false: matching items are
    /// skipped (exclude).
    /// </summary>
    public class Filter
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// 0 means the filter is not stored yet; Store replaces it with the new row's ID.
        /// </summary>
        private int m_iID;
        private string m_strTitle;
        private bool m_bTransferFS2SP;
        private bool m_bTransferSP2FS;

        public int ID
        {
            get { return m_iID; }
            set { m_iID = value; }
        }
        public string Title
        {
            get { return m_strTitle; }
            set { m_strTitle = value; }
        }
        public bool TransferFS2SP
        {
            get { return m_bTransferFS2SP; }
            set { m_bTransferFS2SP = value; }
        }
        public bool TransferSP2FS
        {
            get { return m_bTransferSP2FS; }
            set { m_bTransferSP2FS = value; }
        }

        /// <summary>
        /// Inserts (ID 0) or updates the filter, replaces its conditions with lstConditions and
        /// makes it the filter of the project.
        /// </summary>
        public bool Store(Project pProject, List<FilterCondition> lstConditions)
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                using (SqliteTransaction trans = conn.BeginTransaction())
                {
                    if (m_iID == 0)
                    {
                        // The insert and last_insert_rowid run in one command on the same
                        // connection and transaction, so the scalar is this row's ID. The
                        // conditions below need that ID before they can point at the filter.
                        m_iID = conn.ExecuteScalar<int>("INSERT INTO Filters (Title, TransferFS2SP, TransferSP2FS) VALUES (@Title, @TransferFS2SP, @TransferSP2FS); " +
                            "SELECT last_insert_rowid();", this, trans);
                    }
                    else
                    {
                        conn.Execute("UPDATE Filters SET Title = @Title, TransferFS2SP = @TransferFS2SP, TransferSP2FS = @TransferSP2FS WHERE ID = @ID;", this, trans);
                    }
                    // Old conditions are deleted and the list is inserted again, so stored
                    // conditions are replaced, not merged. An empty list leaves the filter with
                    // none, and for a new filter this delete removes nothing.
                    conn.Execute("DELETE FROM FilterConditions WHERE FilterID = @ID;", this, trans);
                    foreach (FilterCondition pCondition in lstConditions)
                    {
                        // Writes FilterID onto the caller's objects. Their own ID is not inserted,
                        // so each row gets a fresh ID, and the rows are inserted in list order.
                        pCondition.FilterID = m_iID;
                        conn.Execute("INSERT INTO FilterConditions (FilterID, SOLRIFENType, AttributeID, ConditionID, ConditionValue, CustomFieldName) " +
                            "VALUES (@FilterID, @SOLRIFENType, @AttributeID, @ConditionID, @ConditionValue, @CustomFieldName);", pCondition, trans);
                    }
                    // Runs inside the same transaction, so if setting the project link fails, the
                    // filter and condition changes are not committed either.
                    conn.Execute("UPDATE Projects SET FilterID = @FilterID WHERE ID = @ProjectID;", new { FilterID = m_iID, ProjectID = pProject.ID }, trans);
                    trans.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Storing the filter failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes the filter and its conditions; its project then has no filter.
        /// </summary>
        public bool Delete()
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                using (SqliteTransaction trans = conn.BeginTransaction())
                {
                    // Conditions first, then the filter, then every project that pointed at it,
                    // all committed together. FilterID 0 is the same value Project.Store writes
                    // for a project without a filter.
                    conn.Execute("DELETE FROM FilterConditions WHERE FilterID = @ID;", this, trans);
                    conn.Execute("DELETE FROM Filters WHERE ID = @ID;", this, trans);
                    conn.Execute("UPDATE Projects SET FilterID = 0 WHERE FilterID = @ID;", this, trans);
                    trans.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Deleting the filter failed: " + ex.Message);
                return false;
            }
        }
    }
}
