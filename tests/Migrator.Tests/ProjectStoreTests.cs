/*
 * Exercises stored connections through the main window's menus. A Dialogs hook fills the
 * connection wizard, the connection list and the edit dialog as each one opens. The tests then
 * read the store through a new ProjectManager and the window's current connection. All tests share
 * one main window, App.Frame, and one store, so each test uses a fresh random title and finds
 * projects by that title rather than by count. Menu clicks and every read of window state go
 * through Ui.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Migrator.DataBase;
using Migrator.Dialogs;
using Migrator.Views;
using log4net.Repository.Hierarchy;
using Xunit;

namespace Migrator.Tests
{
    public class ProjectStoreTests
    {
        private static string NewTitle()
        {
            // Eight hex digits of a new Guid keep this title apart from those left in the shared
            // store by other tests.
            return "Conn " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Fills the wizard for a connection from the test folder to the test site.</summary>
        private static void FillWizard(Form wizard, string title)
        {
            // The connection type is picked and Next pressed before the connection fields are
            // typed.
            ListView types = (ListView)wizard.Controls.Find("m_lstSupportedSOLRIFEN", true).Single();
            types.Items.Cast<ListViewItem>().Single(i => i.Text == "MS SharePoint").Selected = true;
            Dialogs.Click(wizard, "Next >");
            Dialogs.Type(wizard, "m_txtProjectName", title);
            Dialogs.Type(wizard, "m_txtFSPath", App.LocalFolder);
            ((ComboBox)wizard.Controls.Find("m_cmbSharePointServerVersion", true).Single()).SelectedIndex = 1;
            Dialogs.Type(wizard, "m_txtServer", App.SiteUrl);
            Dialogs.Type(wizard, "m_txtUser", "tester");
            Dialogs.Type(wizard, "m_txtPassword", "secret");
        }

        private static ListView ProjectList(Form dlg)
        {
            return (ListView)dlg.Controls.Find("m_listViewProjects", true).Single();
        }

        private static List<string> Titles(Form dlg)
        {
            // The title sits in the second column, SubItems[1]; Select matches on the same column.
            return ProjectList(dlg).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
        }

        private static void Start(MainFrame frame, string step, params object[] args)
        {
            // Calls a private instance method of MainFrame by name through reflection. A renamed
            // method makes GetMethod return null, so the call fails with a NullReferenceException,
            // and an overloaded name throws AmbiguousMatchException.
            typeof(MainFrame).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frame, args);
        }

        private static void Select(Form dlg, string title)
        {
            // Single throws if the title is missing from the list or listed twice.
            ProjectList(dlg).Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == title).Selected = true;
        }

        [Fact]
        public void ConnectionMadeInTheWizardIsStoredAndOpens()
        {
            MainFrame frame = App.Frame;
            string title = NewTitle();
            using (new Dialogs(form => { FillWizard(form, title); Dialogs.Click(form, "Finish"); return DialogResult.None; }))
                Ui.Run(() => Menus.Click(frame.MainMenuStrip, "Create a new Connection..."));

            Project stored = new ProjectManager().GetAllProjects().Single(p => p.Title == title);
            Assert.Equal(App.SiteUrl, stored.TargetServer);
            Assert.False(stored.IsSPOnline);
            Ui.Run(() =>
            {
                // Finish both stores and opens the connection: the window and ProjectManager hold
                // its ID, and the site's Documents library shows under the first right-hand node.
                Assert.Equal(stored.ID, frame.CurrentProject.ID);
                Assert.Equal(stored.ID, ProjectManager.CurrentProject.ID);
                Assert.Contains("Documents", frame.RightTreeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            });
        }

        [Fact]
        public void ConnectionListMakesEditsAndOpensAConnection()
        {
            MainFrame frame = App.Frame;
            string title = NewTitle();
            string edited = NewTitle();
            List<string> afterNew = null, afterEdit = null;
            using (new Dialogs(form =>
            {
                // While the clicks in this branch run, the hook is called again for the wizard and
                // the edit dialog. New runs the wizard and Edit runs the edit dialog, so each list
                // read here comes after that nested dialog has finished.
                if (form is DlgManageProjects)
                {
                    Dialogs.Click(form, "New");
                    afterNew = Titles(form);
                    Select(form, title);
                    Dialogs.Click(form, "Edit");
                    afterEdit = Titles(form);
                    Select(form, edited);
                    Dialogs.Click(form, "Open");
                }
                else if (form is ProjectWizard)
                {
                    FillWizard(form, title);
                    Dialogs.Click(form, "Finish");
                }
                else if (form is DlgEditSharePointProject)
                {
                    Dialogs.Type(form, "m_txtProjectName", edited);
                    Dialogs.Click(form, "Save");
                }
                return DialogResult.None;
            }))
                Ui.Run(() => Menus.Click(frame.MainMenuStrip, "Open a Connection..."));

            Assert.Contains(title, afterNew);
            Assert.Contains(edited, afterEdit);
            // Edit renames in place: the old title is gone rather than kept beside the new one.
            Assert.DoesNotContain(title, afterEdit);
            Ui.Run(() => Assert.Equal(edited, frame.CurrentProject.Title));
            // The rename keeps the target server the wizard stored.
            Assert.Equal(App.SiteUrl, new ProjectManager().GetAllProjects().Single(p => p.Title == edited).TargetServer);
        }

        [Fact]
        public void ConnectionListDeletesAConnection()
        {
            string title = NewTitle();
            List<string> afterDelete = null;
            using (new Dialogs(form =>
            {
                if (form is DlgManageProjects)
                {
                    Dialogs.Click(form, "New");
                    Select(form, title);
                    Dialogs.Click(form, "Delete");
                    afterDelete = Titles(form);
                    return DialogResult.Cancel;
                }
                if (form is ProjectWizard)
                {
                    FillWizard(form, title);
                    Dialogs.Click(form, "Finish");
                    return DialogResult.None;
                }
                // Every other window opened during the delete is answered Yes.
                return DialogResult.Yes;
            }))
                Ui.Run(() => Menus.Click(App.Frame.MainMenuStrip, "Open a Connection..."));

            Assert.DoesNotContain(title, afterDelete);
            Assert.DoesNotContain(title, new ProjectManager().GetAllProjects().Select(p => p.Title));
            // After the delete, the window holds the connection the store reports as its last one.
            Assert.Equal(Ui.Run(() => App.Frame.CurrentProject.ID), new ProjectManager().GetLastProject().ID);
        }

        /// <summary>
        /// Each case fills a valid wizard and then overwrites one field, so the message expected
        /// belongs to that field alone; the texts are matched as written, spacing included.
        /// </summary>
        [Theory]
        [InlineData("m_txtProjectName", " ", "Please enter a name for the new project!")]
        [InlineData("m_txtFSPath", "", "Please select the path to your source content!")]
        [InlineData("m_txtFSPath", "/no/such/folder", "The entered path does not exist or is not accessible  for the current user!")]
        [InlineData("m_txtServer", "", "Please enter the URL of the target SharePoint Site!")]
        [InlineData("m_txtUser", "", "Please enter an user name!")]
        public void WizardRefusesAnEmptyOrWrongField(string field, string value, string message)
        {
            string title = NewTitle();
            Dialogs dialogs;
            using (dialogs = new Dialogs(form =>
            {
                // Message boxes raised by the refusal are answered OK; the wizard itself is
                // cancelled after one Finish.
                if (!(form is ProjectWizard))
                    return DialogResult.OK;
                FillWizard(form, title);
                Dialogs.Type(form, field, value);
                Dialogs.Click(form, "Finish");
                return DialogResult.Cancel;
            }))
                Ui.Run(() => Menus.Click(App.Frame.MainMenuStrip, "Create a new Connection..."));

            Assert.Contains(message, dialogs.Seen);
            // A refused wizard must store nothing under its title.
            Assert.DoesNotContain(title, new ProjectManager().GetAllProjects().Select(p => p.Title));
        }

        [Fact]
        public void RestartOpensTheLastConnectionWithTheChosenLoggingLevel()
        {
            MainFrame frame = App.Frame;
            // The connection already open is reopened from the list, so it is the last one opened
            // when Load runs below.
            string title = Ui.Run(() => frame.CurrentProject.Title);
            using (new Dialogs(form =>
            {
                Select(form, title);
                Dialogs.Click(form, "Open");
                return DialogResult.None;
            }))
                Ui.Run(() => Menus.Click(frame.MainMenuStrip, "Open a Connection..."));
            // The menu item stores the level; OK answers any message it shows.
            using (new Dialogs(DialogResult.OK))
                Ui.Run(() => Menus.Click(frame.MainMenuStrip, "Info Level"));
            Assert.Equal("info", new DBSettings().GetLoggingLevel());

            // What a new start does, on the one main window of the test run: the constructor resets
            // the logging level from the store, and Load opens the last connection.
            Ui.Run(() =>
            {
                // The log level and the check mark are first set away from Info, so the asserts
                // below show that ResetLoggingLevel restored both from the store.
                Hierarchy log = (Hierarchy)log4net.LogManager.GetRepository();
                log.Root.Level = log4net.Core.Level.Error;
                ToolStripMenuItem info = (ToolStripMenuItem)Menus.Find(frame.MainMenuStrip.Items, "Info Level");
                info.Checked = false;
                int open = frame.CurrentProject.ID;
                Start(frame, "ResetLoggingLevel");
                Start(frame, "MainFrame_Load", frame, EventArgs.Empty);
                Assert.Equal(open, frame.CurrentProject.ID);
                Assert.True(info.Checked);
                Assert.Equal(log4net.Core.Level.Info, log.Root.Level);
            });
            // Choosing Error Level again replaces the stored info level.
            using (new Dialogs(DialogResult.OK))
                Ui.Run(() => Menus.Click(frame.MainMenuStrip, "Error Level"));
        }
    }
}
