/*
 * Moves saved projects from an older password-protected Access file into the SQLite store, and
 * does so once. DoMigration returns early when the old file is missing, when it holds no projects,
 * or when the SQLite store already has projects. Otherwise it stores each project through
 * MigrateProject.Store and then renames the old file. GetDBPath makes sure the SQLite file exists
 * by copying a template into the shared application data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dapper;

namespace PreInstaller.Database
{
    class DbMigrationHandler
    {
        public bool DoMigration()
        {
            try
            {
                string strDbName = Path.Combine(GetAppDataFolder(), "Projects.mdb");
                if (!File.Exists(strDbName))
                {
                    // no database to migrate
                    return true;
                }
                MigrationDbConnector dbConn = new MigrationDbConnector(strDbName);
                List<MigrateProject> oAllProjects = dbConn.GetAllProjects();
                if (oAllProjects.Count == 0)
                {
                    return true;
                }
                // Called for its side effect: it creates the SQLite file from the template if the
                // file is missing, before the helper below opens it.
                GetDBPath();
                int iMigProjCnt = 0;
                MigrateSQLiteHelper migrateSQLiteHelper = new MigrateSQLiteHelper();
                if (migrateSQLiteHelper.NewDbContaisProjects())
                {
                    // new DB is not empty, do not migrate!
                    return true;
                }
                try
                {
                    foreach (MigrateProject migrateProj in oAllProjects)
                    {
                        if (migrateProj.Store(migrateSQLiteHelper))
                            iMigProjCnt++;
                    }
                }
                catch (Exception)
                {
                    // The store held no project before this run, so the rows written so far are
                    // taken back and the next run migrates every project again.
                    migrateSQLiteHelper.GetConnection().Execute("DELETE FROM Projects;");
                    throw;
                }
                if (iMigProjCnt > 0)
                {
                    // The old file is renamed rather than deleted; because the name no longer
                    // matches, the File.Exists check above ends later runs early.
                    string strMigDBPath = Path.Combine(Path.GetDirectoryName(strDbName), "Projects_migrated.mdb");
                    File.Move(strDbName, strMigDBPath);
                }
                return true;
            }
            catch (Exception ex)
            {
            }
            // Any failure, including the rethrow from the store loop, ends up here and is reported
            // only as false.
            return false;
        }

        public static string GetDBPath()
        {
            string strAppDataFolder = GetAppDataFolder();
            // When database does not exist create path to template
            string strDbPath = "";
            string strDbName = "Projects.db";
            if (Directory.Exists(strAppDataFolder))
            {
                strDbPath = Path.Combine(strAppDataFolder, strDbName);
            }
            if (!File.Exists(strDbPath))
            {
                String strTemplatePath = Directory.GetCurrentDirectory();
                // The template comes from a DBTemplate folder under the current working directory,
                // and an existing target file is never overwritten.
                File.Copy(String.Format("{0}\\DBTemplate\\{1}", strTemplatePath, strDbName), strDbPath, false);
            }
            return strDbPath;
        }

        private static string GetAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                   "\\CalviTo.com\\CalviTo";
        }
    }
}
