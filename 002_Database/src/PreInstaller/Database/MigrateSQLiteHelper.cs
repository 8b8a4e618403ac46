/*
 * Opens connections to the encrypted SQLite store at the path GetDBPath yields, and reports
 * whether that store already has projects. Each new connection is opened and then given its key
 * and cipher settings before it is returned. An already open cached connection is reused as it is.
 */
using Dapper;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PreInstaller.Database
{
    class MigrateSQLiteHelper
    {
        private readonly string m_DbPath;
        private SqliteConnection m_DbConnection;

        public MigrateSQLiteHelper()
        {
            try
            { 
                // SQLite gets the path as it is, so the separators must be the system's own.
                m_DbPath = DbMigrationHandler.GetDBPath().Replace('\\', System.IO.Path.DirectorySeparatorChar);
                //NOTE: Needs to be called once before calling SqliteConnection methods
                Batteries.Init();
                m_DbConnection = GetConnection();
            }
            catch(Exception exc)
            {
            }
        }

        public SqliteConnection GetConnection()
        {
            // Only the connection opened in the constructor is cached. Connections made here are
            // not stored, so once the cached one is closed, every call opens and configures a new
            // one.
            if (m_DbConnection != null && m_DbConnection.State == System.Data.ConnectionState.Open)
            {
                return m_DbConnection;
            }
            else
            {
                SqliteConnection conn = new SqliteConnection("Data Source=" + m_DbPath + ";");
                conn.Open();
                using (SqliteCommand command = conn.CreateCommand())
                {
                    // These settings come right after Open and before any query, because the pages
                    // can only be read once the key and cipher parameters match those the file was
                    // written with.
                    command.CommandText = "PRAGMA cipher_compatibility = 3;";
                    command.ExecuteNonQuery();
                    command.CommandText = "PRAGMA key = '<database-key>';" + 
                        "PRAGMA kdf_iter = 64000;" +
                        "PRAGMA cipher_kdf_algorithm = PBKDF2_HMAC_SHA1;" +
                        "PRAGMA cipher_hmac_algorithm = HMAC_SHA1;" +
                        "PRAGMA cipher_page_size = 1024;";
                    command.ExecuteNonQuery();
                }
                return conn;
            }
        }


        public bool NewDbContaisProjects()
        {
            try
            {
                String selectStatement = "SELECT * FROM Projects;";
                // Rows are mapped only so they can be counted. If the query throws, for example
                // because the table is missing, the catch leaves the result false and migration
                // goes ahead.
                List<MigrateProject> selectResults = GetConnection().Query<MigrateProject>(selectStatement).ToList();
                if (selectResults.Count > 0)
                {
                    return true;
                }
            }
            catch (Exception exc)
            {
            }
            finally
            {
                GetConnection().Close();
            }
            return false;
        }
    }
}
