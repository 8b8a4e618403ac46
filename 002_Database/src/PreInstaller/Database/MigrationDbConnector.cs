/*
 * Reads every row of the old Access Projects table through the Jet OLE DB provider and turns each
 * row into a MigrateProject. OldDBProject mirrors the old column names so Dapper can map rows by
 * name, and GetAllProjects copies those values across under the new property names. For rows with
 * target type 3, it also splits a server value of the form prefix&server into IsSPOnline and the
 * bare server name.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using Dapper;

namespace PreInstaller.Database
{
    class MigrationDbConnector
    {
        #region class DBProject

        /// <summary>
        /// Property names must match the old table's column names exactly; a property whose name
        /// matches no column stays at its default.
        /// </summary>
        internal class OldDBProject
        {
            private int m_iID = 0;
            private string m_strTitle;
            private int m_iSourceSOLRIFENType;
            private int m_iTargetSOLRIFENType;
            private string m_strFSSourcePath;
            private string m_strServer;
            private string m_strUser;
            private string m_strPwd;
            private int m_iActiveFilter;
            private bool m_bUseBrowserAuthentication;

            public int ID
            {
                get { return m_iID; }
                set { m_iID = value; }
            }

            public string PTitle
            {
                get { return m_strTitle; }
                set { m_strTitle = value; }
            }
            public int SourceSOLRIFENType
            {
                get { return m_iSourceSOLRIFENType; }
                set { m_iSourceSOLRIFENType = value; }
            }
            public int TargetSOLRIFENType
            {
                get { return m_iTargetSOLRIFENType; }
                set { m_iTargetSOLRIFENType = value; }
            }
            public string FSSourcePath
            {
                get { return m_strFSSourcePath; }
                set { m_strFSSourcePath = value; }
            }
            public string ServerName
            {
                get { return m_strServer; }
                set { m_strServer = value; }
            }
            public string UserName
            {
                get { return m_strUser; }
                set { m_strUser = value; }
            }
            public string LPassword
            {
                get { return m_strPwd; }
                set { m_strPwd = value; }
            }
            public int FilterID
            {
                get { return m_iActiveFilter; }
                set { m_iActiveFilter = value; }
            }

            public bool UseBrowserAuth
            {
                get { return m_bUseBrowserAuthentication; }
                set { m_bUseBrowserAuthentication = value; }
            }
        }

        #endregion

        #region Member
        /// <summary>
        /// This field is static, so every instance shares one connection and each new connector
        /// replaces it.
        /// </summary>
        private static OleDbConnection m_connHandle;
        private string m_strConnectionString;
        #endregion

        #region Constructor

        public MigrationDbConnector(string strDBPath)
        {
            m_strConnectionString = "";
            try
            {
                // Uses the Jet 4.0 provider together with the file's database password.
                m_strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                       "Data Source=" + strDBPath + ";" +
                                       "Jet OLEDB:Database Password=<database-password>;";
                m_connHandle = new OleDbConnection(m_strConnectionString);
            }
            catch (System.Exception)
            {
            }
        }

        #endregion

        #region Public Method

        public List<MigrateProject> GetAllProjects()
        {
            List<MigrateProject> oAllProjects = new List<MigrateProject>();
            try
            {
                String selectStatement = "SELECT * FROM Projects;";
                // Dapper opens a closed connection for this query, and the finally block closes it
                // again in any case.
                List<OldDBProject> output = m_connHandle.Query<OldDBProject>(selectStatement).ToList();

                foreach (var projectEntry in output)
                {
                    MigrateProject oProject = new MigrateProject();
                    oProject.ID = projectEntry.ID;
                    oProject.Title = projectEntry.PTitle;
                    oProject.LeftSOLRIFENType = projectEntry.SourceSOLRIFENType;
                    oProject.RightSOLRIFENType = projectEntry.TargetSOLRIFENType;
                    oProject.SourceServer = projectEntry.FSSourcePath;
                    oProject.TargetServer = projectEntry.ServerName;
                    oProject.User = projectEntry.UserName;
                    oProject.Password = projectEntry.LPassword;
                    oProject.FilterID = projectEntry.FilterID;
                    oProject.UserBrowserAuthentication = projectEntry.UseBrowserAuth;
                    int sp_solrifen_type = oProject.RightSOLRIFENType;
                    // Only target type 3 values are split. For other types, and for values without
                    // "&", ServerName is copied unchanged.
                    if (oProject.TargetServer != null && oProject.TargetServer.Contains("&") && sp_solrifen_type == 3)
                    {
                        string[] TargetServers = oProject.TargetServer.Split('&');
                        // Example: "sponline&srv1" splits into two parts, giving IsSPOnline true
                        // and TargetServer "srv1".
                        if (TargetServers != null && TargetServers.Length == 2 && TargetServers[0].CompareTo("sponline") == 0)
                        {
                            oProject.IsSPOnline = true;
                            oProject.TargetServer = TargetServers[1];
                        }
                        // With more than two parts, the server itself contains "&", so the
                        // 9-character "sponline&" prefix is cut off instead: "sponline&a&b"
                        // becomes "a&b".
                        if (TargetServers != null && TargetServers.Length > 2 && TargetServers[0].CompareTo("sponline") == 0)
                        {
                            oProject.IsSPOnline = true;
                            oProject.TargetServer = oProject.TargetServer.Substring(9);
                        }
                        // The same rule applies to "sp20102013&", which is 11 characters long:
                        // "sp20102013&a&b" becomes "a&b" with IsSPOnline false.
                        if (TargetServers != null && TargetServers.Length > 2 && TargetServers[0].CompareTo("sp20102013") == 0)
                        {
                            oProject.IsSPOnline = false;
                            oProject.TargetServer = oProject.TargetServer.Substring(11);
                        }
                        // Any other first part, such as in "other&srv1", matches no branch, so the
                        // value is kept whole with IsSPOnline false.
                        if (TargetServers != null && TargetServers.Length == 2 && TargetServers[0].CompareTo("sp20102013") == 0)
                        {
                            oProject.IsSPOnline = false;
                            oProject.TargetServer = TargetServers[1];
                        }
                    }
                    // A null ServerName skips the split, and the row is kept with its null server.
                    oAllProjects.Add(oProject);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                m_connHandle.Close();
            }
            // After any failure, the list built so far is returned; it is empty when the query
            // itself failed. DoMigration treats an empty list as nothing to migrate.
            return oAllProjects;
        }

        #endregion

    }

}
