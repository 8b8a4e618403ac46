/*
 * Maps one row of the Projects table to an object and writes it back. ProjectManager loads rows
 * through Dapper and calls SplitServerName; the caller edits properties; then Store or Update send
 * them through GetParameters, which restores the SharePoint prefix. The filter hangs off
 * Projects.FilterID: GetFilter and GetFilterConditionsForProject follow it with joins, while
 * Filter.Store and Filter.Delete change it. Store and Delete also update the LastProjectID
 * setting. Each database method opens its own connection and turns any exception into a logged
 * false, null or empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dapper;
using log4net;
using Microsoft.Data.Sqlite;
using Migrator.LicenseUtil;

namespace Migrator.DataBase
{
    /// <summary>
    /// One connection (project) of the project store. For SharePoint targets the column ServerName
    /// holds "sponline&amp;url" or "sp20102013&amp;url"; a loaded project has the bare URL in
    /// TargetServer and the prefix in IsSPOnline. The LiveLink settings (Port, HTTP tunneling) have
    /// no columns and are kept in memory only.
    /// </summary>
    public class Project
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// These are the text before the first '&amp;' in ServerName for target type 3, the type
        /// ProjectManager.GetSystemName calls SharePoint. Here sponline stands for IsSPOnline true
        /// and sp20102013 for false.
        /// </summary>
        private const string m_strSPOnlinePrefix = "sponline";
        private const string m_strSPOnPremPrefix = "sp20102013";

        private int m_iID;
        private string m_strTitle;
        private int m_iLeftSOLRIFENType;
        /// <summary>
        /// System numbers of source and target; ProjectManager names 1, 2 and 3, and only 3 turns
        /// on the ServerName prefix handling below.
        /// </summary>
        private int m_iRightSOLRIFENType;
        private string m_strSourceServer;
        private string m_strTargetServer;
        private string m_strUser;
        private string m_strPassword;
        /// <summary>
        /// Read from and written to the UseBrowserAuth column.
        /// </summary>
        private bool m_bUserBrowserAuthentication;
        private bool m_bIsSPOnline;
        /// <summary>
        /// From here to HTTPPort, no SQL in this class or in ProjectManager.SelectProjects reads or
        /// writes these fields, so a loaded project has defaults and values set in memory are not
        /// stored.
        /// </summary>
        private int m_iPort;
        private bool m_bUseHTTPTunneling;
        private string m_strCGIURL;
        private string m_strHTTPUser;
        private string m_strHTTPPassword;
        private int m_iHTTPPort;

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
        public int LeftSOLRIFENType
        {
            get { return m_iLeftSOLRIFENType; }
            set { m_iLeftSOLRIFENType = value; }
        }
        public int RightSOLRIFENType
        {
            get { return m_iRightSOLRIFENType; }
            set { m_iRightSOLRIFENType = value; }
        }
        public string SourceServer
        {
            get { return m_strSourceServer; }
            set { m_strSourceServer = value; }
        }
        public string TargetServer
        {
            get { return m_strTargetServer; }
            set { m_strTargetServer = value; }
        }
        public string User
        {
            get { return m_strUser; }
            set { m_strUser = value; }
        }
        public string Password
        {
            get { return m_strPassword; }
            set { m_strPassword = value; }
        }
        public bool UserBrowserAuthentication
        {
            get { return m_bUserBrowserAuthentication; }
            set { m_bUserBrowserAuthentication = value; }
        }
        public bool IsSPOnline
        {
            get { return m_bIsSPOnline; }
            set { m_bIsSPOnline = value; }
        }
        public int Port
        {
            get { return m_iPort; }
            set { m_iPort = value; }
        }
        public bool UseHTTPTunneling
        {
            get { return m_bUseHTTPTunneling; }
            set { m_bUseHTTPTunneling = value; }
        }
        public string CGIURL
        {
            get { return m_strCGIURL; }
            set { m_strCGIURL = value; }
        }
        public string HTTPUser
        {
            get { return m_strHTTPUser; }
            set { m_strHTTPUser = value; }
        }
        public string HTTPPassword
        {
            get { return m_strHTTPPassword; }
            set { m_strHTTPPassword = value; }
        }
        public int HTTPPort
        {
            get { return m_iHTTPPort; }
            set { m_iHTTPPort = value; }
        }

        /// <summary>
        /// Inserts the project; ID gets the new row's ID, and the project becomes the last one.
        /// </summary>
        public bool Store()
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                {
                    // FilterID starts at 0, meaning no filter. Store always inserts, so calling it
                    // on a project that is already stored adds a second row with a new ID.
                    m_iID = conn.ExecuteScalar<int>(@"INSERT INTO Projects
                        (PTitle, SourceSOLRIFENType, TargetSOLRIFENType, FSSourcePath, ServerName, UserName, LPassword, FilterID, UseBrowserAuth)
                        VALUES (@Title, @LeftSOLRIFENType, @RightSOLRIFENType, @SourceServer, @ServerName, @User, @Password, 0, @UserBrowserAuthentication);
                        SELECT last_insert_rowid();", GetParameters());
                }
                // Runs on a separate connection after the insert. If it fails, SetValue only logs
                // the error, so Store still returns true.
                DBSettings.SetValue("LastProjectID", m_iID.ToString());
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Storing the project failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the project over the row with its ID. The project's filter stays.
        /// </summary>
        public bool Update()
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                {
                    // FilterID is left out of SET, so the link made by Filter.Store survives. The
                    // affected row count is not checked: an ID with no row updates nothing and
                    // still returns true.
                    conn.Execute(@"UPDATE Projects SET PTitle = @Title, SourceSOLRIFENType = @LeftSOLRIFENType,
                        TargetSOLRIFENType = @RightSOLRIFENType, FSSourcePath = @SourceServer, ServerName = @ServerName,
                        UserName = @User, LPassword = @Password, UseBrowserAuth = @UserBrowserAuthentication WHERE ID = @ID;", GetParameters());
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Updating the project failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes the project together with its filter.
        /// </summary>
        public bool Delete()
        {
            // The filter is deleted first, in its own transaction. If that fails, the project row
            // stays and false is returned. Filter.Delete also resets FilterID on every other
            // project that pointed at the same filter.
            Filter pFilter = GetFilter();
            if (pFilter != null && !pFilter.Delete())
            {
                return false;
            }
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                {
                    conn.Execute("DELETE FROM Projects WHERE ID = @ID;", new { ID = m_iID });
                }
                // A deleted last project hands that place back to the open one.
                if (DBSettings.GetValue("LastProjectID") == m_iID.ToString() && ProjectManager.CurrentProject != null)
                {
                    // Runs only when this project was the last one and some project is open.
                    // Otherwise LastProjectID can keep the deleted ID, and GetLastProject then
                    // finds no row and returns null.
                    DBSettings.SetValue("LastProjectID", ProjectManager.CurrentProject.ID.ToString());
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Deleting the project failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The filter of the project, or null if it has none.
        /// </summary>
        public Filter GetFilter()
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                {
                    // The join goes through Projects.FilterID, so a project whose FilterID matches
                    // no Filters row (0 after Filter.Delete) gives null, the same as a read error.
                    return conn.QueryFirstOrDefault<Filter>("SELECT f.ID, f.Title, f.TransferFS2SP, f.TransferSP2FS FROM Filters f " +
                        "JOIN Projects p ON p.FilterID = f.ID WHERE p.ID = @ID;", new { ID = m_iID });
                }
            }
            catch (Exception ex)
            {
                log.Error("Reading the filter failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The conditions of the project's filter that check items of the given system.
        /// </summary>
        public List<FilterCondition> GetFilterConditionsForProject(Configuration.SOLRIFENType solrifenType)
        {
            try
            {
                using (SqliteConnection conn = ProjectManager.GetConnection())
                {
                    // ORDER BY c.ID returns conditions in the order of the list Filter.Store
                    // inserted. The enum argument is compared as its int value, and the c.*
                    // columns fill FilterCondition properties by name.
                    return conn.Query<FilterCondition>("SELECT c.* FROM FilterConditions c JOIN Projects p ON p.FilterID = c.FilterID " +
                        "WHERE p.ID = @ID AND c.SOLRIFENType = @SOLRIFENType ORDER BY c.ID;", new { ID = m_iID, SOLRIFENType = (int)solrifenType }).ToList();
                }
            }
            catch (Exception ex)
            {
                log.Error("Reading the filter conditions failed: " + ex.Message);
                return new List<FilterCondition>();
            }
        }

        /// <summary>
        /// After loading: "sponline&amp;url" gives IsSPOnline and the bare URL, as in the
        /// pre-installer's reader.
        /// </summary>
        internal void SplitServerName()
        {
            // Only target type 3 carries a prefix, and a value with no '&' has nothing to split,
            // so both cases return unchanged.
            if (m_iRightSOLRIFENType != 3 || m_strTargetServer == null || m_strTargetServer.IndexOf('&') < 0)
            {
                return;
            }
            // Example: "sponline&url" gives prefix "sponline", IsSPOnline true and TargetServer
            // "url", while "sp20102013&url" gives false and "url". Only the first '&' splits, so
            // later ones stay in the URL, and any other prefix leaves both fields unchanged.
            string strPrefix = m_strTargetServer.Substring(0, m_strTargetServer.IndexOf('&'));
            if (strPrefix == m_strSPOnlinePrefix || strPrefix == m_strSPOnPremPrefix)
            {
                m_bIsSPOnline = strPrefix == m_strSPOnlinePrefix;
                m_strTargetServer = m_strTargetServer.Substring(strPrefix.Length + 1);
            }
        }

        /// <summary>
        /// The values to write. A SharePoint URL without prefix (a loaded project) gets it back
        /// from IsSPOnline.
        /// </summary>
        private object GetParameters()
        {
            // Example: type 3, TargetServer "url" and IsSPOnline false give ServerName
            // "sp20102013&url". A value that already starts with either prefix and '&' is written
            // as it is, so split and unsplit projects store the same text.
            string strServerName = m_strTargetServer;
            if (m_iRightSOLRIFENType == 3 && strServerName != null &&
                !strServerName.StartsWith(m_strSPOnlinePrefix + "&") && !strServerName.StartsWith(m_strSPOnPremPrefix + "&"))
            {
                strServerName = string.Format("{0}&{1}", m_bIsSPOnline ? m_strSPOnlinePrefix : m_strSPOnPremPrefix, strServerName);
            }
            // Names match the @ parameters of Store and Update. The INSERT ignores ID, and
            // ServerName stands in for TargetServer, which no SQL here writes directly.
            return new { ID = m_iID, Title = m_strTitle, LeftSOLRIFENType = m_iLeftSOLRIFENType, RightSOLRIFENType = m_iRightSOLRIFENType,
                SourceServer = m_strSourceServer, ServerName = strServerName, User = m_strUser, Password = m_strPassword,
                UserBrowserAuthentication = m_bUserBrowserAuthentication };
        }
    }
}
