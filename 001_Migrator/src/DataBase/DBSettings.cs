/*
 * Reads and writes single name/value rows of the Settings table, opening a new connection from
 * ProjectManager.GetConnection for every call. The logging level is one such setting, while
 * Project and ProjectManager call the internal GetValue and SetValue directly with names such as
 * LastProjectID. Failures are logged and swallowed, so callers get null or a silent no-op instead
 * of an exception.
 */
using System;
using System.Reflection;
using Dapper;
using log4net;
using Microsoft.Data.Sqlite;

namespace Migrator.DataBase
{
    /// <summary>
    /// Name/value settings in the Settings table of the project store.
    /// </summary>
    public class DBSettings
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// "debug", "info", "warn" or "error"; null when never set.
        /// </summary>
        public string GetLoggingLevel()
        {
            return GetValue("LoggingLevel");
        }

        public void SetLoggingLevel(string logLevel)
        {
            SetValue("LoggingLevel", logLevel);
        }

        internal static string GetValue(string strName)
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                {
                    // QueryFirstOrDefault gives null for a name with no row, so an unset setting
                    // and a failed read look the same to callers.
                    return conn.QueryFirstOrDefault<string>("SELECT Value FROM Settings WHERE Name = @Name;", new { Name = strName });
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Reading the setting {0} failed: {1}", strName, ex.Message));
                return null;
            }
        }

        internal static void SetValue(string strName, string strValue)
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                {
                    // INSERT OR REPLACE overwrites an earlier value only if Name carries a unique
                    // constraint in the table; the value is written as given, null included.
                    conn.Execute("INSERT OR REPLACE INTO Settings (Name, Value) VALUES (@Name, @Value);", new { Name = strName, Value = strValue });
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Writing the setting {0} failed: {1}", strName, ex.Message));
            }
        }
    }
}
