using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dapper;
using log4net;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace Migrator.DataBase
{
    /// <summary>
    /// Reads the projects from the project store, the SQLite file Projects.db in the app data
    /// folder, which the pre-installer shares. Holds the project that is open.
    /// </summary>
    public class ProjectManager
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        private static Project m_pCurrentProject;
        private static bool m_bSQLiteInitialized = false;

        // The columns under the names of the Project properties; ServerName is split afterwards.
        internal const string SelectProjects = "SELECT ID, PTitle AS Title, SourceSOLRIFENType AS LeftSOLRIFENType, " +
            "TargetSOLRIFENType AS RightSOLRIFENType, FSSourcePath AS SourceServer, ServerName AS TargetServer, " +
            "UserName AS User, LPassword AS Password, UseBrowserAuth AS UserBrowserAuthentication FROM Projects";

        /// <summary>
        /// The open project. Setting it also remembers it as the last project for the next start.
        /// </summary>
        public static Project CurrentProject
        {
            get { return m_pCurrentProject; }
            set
            {
                m_pCurrentProject = value;
                if (value != null)
                {
                    DBSettings.SetValue("LastProjectID", value.ID.ToString());
                }
            }
        }

        public static string NameOfSourceSystem
        {
            get { return GetSystemName(m_pCurrentProject != null ? m_pCurrentProject.LeftSOLRIFENType : 0, false); }
        }

        public static string NameOfSourceSystemL
        {
            get { return GetSystemName(m_pCurrentProject != null ? m_pCurrentProject.LeftSOLRIFENType : 0, true); }
        }

        public static string NameOfTargetSystem
        {
            get { return GetSystemName(m_pCurrentProject != null ? m_pCurrentProject.RightSOLRIFENType : 0, false); }
        }

        public static string NameOfTargetSystemL
        {
            get { return GetSystemName(m_pCurrentProject != null ? m_pCurrentProject.RightSOLRIFENType : 0, true); }
        }

        /// <summary>
        /// The project stored or opened last, or null.
        /// </summary>
        public Project GetLastProject()
        {
            string strID = DBSettings.GetValue("LastProjectID");
            int iID;
            if (!int.TryParse(strID, out iID))
            {
                return null;
            }
            return GetProjectByID(iID);
        }

        public List<Project> GetAllProjects()
        {
            try
            {
                using (SqliteConnection conn = GetConnection())
                {
                    List<Project> lstProjects = conn.Query<Project>(SelectProjects + ";").ToList();
                    lstProjects.ForEach(p => p.SplitServerName());
                    return lstProjects;
                }
            }
            catch (Exception ex)
            {
                log.Error("GetAllProjects failed: " + ex.Message);
                return new List<Project>();
            }
        }

        public Project GetProjectByID(int projectID)
        {
            try
            {
                using (SqliteConnection conn = GetConnection())
                {
                    Project pProject = conn.QueryFirstOrDefault<Project>(SelectProjects + " WHERE ID = @ID;", new { ID = projectID });
                    if (pProject != null)
                    {
                        pProject.SplitServerName();
                    }
                    return pProject;
                }
            }
            catch (Exception ex)
            {
                log.Error("GetProjectByID failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Opens the project store as the pre-installer does (PreInstaller MigrateSQLiteHelper).
        /// The caller disposes the connection.
        /// </summary>
        internal static SqliteConnection GetConnection()
        {
            if (!m_bSQLiteInitialized)
            {
                //NOTE: Needs to be called once before calling SqliteConnection methods
                Batteries.Init();
                m_bSQLiteInitialized = true;
            }
            SqliteConnection conn = new SqliteConnection("Data Source=" + GetDBPath() + ";");
            conn.Open();
            using (SqliteCommand command = conn.CreateCommand())
            {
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

        /// <summary>
        /// A missing store is copied from the template DBTemplate\Projects.db beside the program.
        /// </summary>
        private static string GetDBPath()
        {
            // SQLite gets the path as it is, so the separators must be the system's own.
            string strAppDataFolder = Common.FSHelper.GetAppDataFolder().Replace('\\', Path.DirectorySeparatorChar);
            string strDbPath = Path.Combine(strAppDataFolder, "Projects.db");
            if (!File.Exists(strDbPath))
            {
                Directory.CreateDirectory(strAppDataFolder);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBTemplate", "Projects.db"), strDbPath, false);
            }
            return strDbPath;
        }

        private static string GetSystemName(int iSOLRIFENType, bool bLong)
        {
            switch (iSOLRIFENType)
            {
                case 1:
                    return "File System";
                case 2:
                    return bLong ? "OpenText LiveLink" : "LiveLink";
                case 3:
                    return bLong ? "MS SharePoint" : "SharePoint";
            }
            return "";
        }
    }
}
