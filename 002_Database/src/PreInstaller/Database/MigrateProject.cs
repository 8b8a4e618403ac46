/*
 * Holds one project read from the old database and writes it as a row of the SQLite Projects
 * table. MigrationDbConnector fills the properties, turning a prefixed server name into IsSPOnline
 * plus a bare server, and Store puts the prefix back before inserting. Store returns true whenever
 * the insert does not throw. A failure propagates to DoMigration, which removes the rows already
 * written.
 */
using Dapper;
using System.Data.OleDb;

namespace PreInstaller.Database
{
    class MigrateProject
    {
        private int m_iID;
        private string m_strTitle;
        private int m_iSourceSOLRIFENType;
        private int m_iTargetSOLRIFENType;
        private string m_strFSSourcePath;
        private string m_strServer;
        private string m_strUser;
        private string m_strPwd;
        private bool m_bUseBrowserAuthentication;
        private int m_iActiveFilter;
        private bool m_bIsSPOnline;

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
        public string SourceServer
        {
            get { return m_strFSSourcePath; }
            set { m_strFSSourcePath = value; }
        }
        public int LeftSOLRIFENType
        {
            get { return m_iSourceSOLRIFENType; }
            set { m_iSourceSOLRIFENType = value; }
        }
        public int RightSOLRIFENType
        {
            get { return m_iTargetSOLRIFENType; }
            set { m_iTargetSOLRIFENType = value; }
        }
        public string TargetServer
        {
            get { return m_strServer; }
            set { m_strServer = value; }
        }
        public string User
        {
            get { return m_strUser; }
            set { m_strUser = value; }
        }
        public string Password
        {
            get { return m_strPwd; }
            set { m_strPwd = value; }
        }
        public int FilterID
        {
            get { return m_iActiveFilter; }
            set { m_iActiveFilter = value; }
        }
        public bool IsSPOnline
        {
            get { return m_bIsSPOnline; }
            set { m_bIsSPOnline = value; }
        }

        public bool UserBrowserAuthentication
        {
            get { return m_bUseBrowserAuthentication; }
            set { m_bUseBrowserAuthentication = value; }
        }

	    /// <summary>
	    /// Strings start empty rather than null, so a record that is never filled still inserts
	    /// empty text.
	    /// </summary>
	    public MigrateProject()
	    {
            m_strTitle = "";
            m_strFSSourcePath = "";
            m_strServer = "";
            m_strUser = "";
            m_strPwd = "";
	    }
        
        /// <summary>
        /// Uses whatever connection GetConnection returns, which may be a newly opened one on each
        /// call.
        /// </summary>
        public bool Store(MigrateSQLiteHelper sqliteHelper)
        {
            var targetServer = TargetServer;
            // Example: with IsSPOnline set, TargetServer "srv1" is stored as "sponline&srv1". A
            // value that already starts with "sponline&" is left alone, and without IsSPOnline the
            // server is stored bare.
            if (IsSPOnline && TargetServer != null && !TargetServer.StartsWith("sponline&"))
            {
                targetServer = $"sponline&{targetServer}";
            }

            // Values are passed as parameters rather than spliced into SQL, so quotes are stored
            // as they are; "O'Neil" is stored as "O'Neil".
            string insertStatement = @"INSERT INTO Projects 
               (PTitle, SourceSOLRIFENType, TargetSOLRIFENType, FSSourcePath, ServerName, UserName, LPassword, FilterID, UseBrowserAuth)
               VALUES 
               (@Title, @SourceSOLRIFENType, @TargetSOLRIFENType, @FSSourcePath, @ServerName, @UserName, @LPassword, @FilterID, @UseBrowserAuth);";
            
            // The Left and Right types go to the source and target columns. ID is not inserted,
            // and FilterID is written as 0 whatever value was read.
            sqliteHelper.GetConnection().Execute(insertStatement, new { Title, SourceSOLRIFENType = LeftSOLRIFENType, TargetSOLRIFENType = RightSOLRIFENType,
                FSSourcePath = SourceServer, ServerName = targetServer, UserName = User, LPassword = Password, FilterID = 0, UseBrowserAuth = UserBrowserAuthentication});
            return true;
        }
    }
}
