/*
 * These tests run the pre-installer's entry point and check that a project stored through
 * MigrateSQLiteHelper is read back, with the same values, by ProjectManager.
 */
using System;
using System.IO;
using System.Linq;
using Migrator.Common;
using Migrator.DataBase;
using PreInstaller.Database;
using Xunit;

namespace Migrator.Tests
{
    public class PreInstallerTests
    {
        [Fact]
        public void MainSucceedsWithoutAnOldProjectFile()
        {
            Assert.False(File.Exists(FSHelper.GetAppDataFolder() + "\\Projects.mdb"));
            // Invoking with null arguments works only for a parameterless Main; a return value of
            // 0 means success.
            Assert.Equal(0, typeof(DbMigrationHandler).Assembly.EntryPoint.Invoke(null, null));
        }

        /// <summary>
        /// The second case puts apostrophes in the title, user and password, so quoted values must
        /// survive the round trip.
        /// </summary>
        [Theory]
        [InlineData("Migrated ", "user", "pass")]
        [InlineData("O'Neil's ", "o'neil", "pa's")]
        public void ProjectTheMigrationStoresIsListedByTheProgram(string strTitle, string strUser, string strPassword)
        {
            // The old program's folder, where the pre-installer finds its old file and puts the new store.
            Directory.CreateDirectory(FSHelper.GetAppDataFolder().Replace('\\', Path.DirectorySeparatorChar));
            // The GUID suffix makes the title unique, so Single finds only this project even if
            // earlier runs left others.
            string title = strTitle + Guid.NewGuid().ToString("N").Substring(0, 8);
            MigrateProject project = new MigrateProject
            {
                Title = title,
                LeftSOLRIFENType = 1,
                RightSOLRIFENType = 3,
                SourceServer = Places.NewFolder(),
                TargetServer = "https://tenant.example/sites/a&b",
                IsSPOnline = true,
                User = strUser,
                Password = strPassword
            };
            Assert.True(project.Store(new MigrateSQLiteHelper()));

            Project listed = new ProjectManager().GetAllProjects().Single(p => p.Title == title);
            Assert.True(listed.IsSPOnline);
            // The "&" in the target URL has to come back unchanged.
            Assert.Equal("https://tenant.example/sites/a&b", listed.TargetServer);
            Assert.Equal(project.SourceServer, listed.SourceServer);
            Assert.Equal(strUser, listed.User);
            Assert.Equal(strPassword, listed.Password);
        }
    }
}
