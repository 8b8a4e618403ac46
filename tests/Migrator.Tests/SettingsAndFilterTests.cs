/*
 * Drives the Settings and Filter dialogs from the main menu and checks what the program then reads
 * or does. Each test wraps the menu click in a Dialogs answerer that fills the form through the
 * helpers. Setting edits a property of the settings grid's selected object, and AddCondition fills
 * in a filter condition and clicks Add. Results are checked through the settings reader, the
 * status bar, an upload with the filter active and the messages Dialogs records.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Migrator.DataBase;
using Migrator.Dialogs;
using Migrator.Settings;
using Migrator.Views;
using Xunit;

namespace Migrator.Tests
{
    public class SettingsAndFilterTests
    {
        /// <summary>
        /// The message shown for each refused value in the first three filter cases.
        /// </summary>
        private const string InvalidValue = "The value is not valid for the selected attribute and condition.";

        /// <summary>
        /// Returns the property descriptor and, through view, the object it acts on. A name that is
        /// not on that object gives null.
        /// </summary>
        private static PropertyDescriptor Setting(Form settings, string name, out object view)
        {
            view = Dialogs.All(settings).OfType<PropertyGrid>().Single().SelectedObject;
            return TypeDescriptor.GetProperties(view)[name];
        }

        [Fact]
        public void SettingChangedInSettingsIsWhatTheProgramReadsAndIsKept()
        {
            // A unique value, so a match cannot come from a setting left by an earlier run.
            string schema = "$VersionFilename$_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (new Dialogs(form =>
            {
                Setting(form, "VersionFileNaming", out object view).SetValue(view, schema);
                Dialogs.Click(form, "OK");
                return DialogResult.None;
            }))
                Ui.Run(() => Menus.Click(App.Frame.MainMenuStrip, "Settings..."));
            // After OK, the program reads the new schema back at once.
            Assert.Equal(schema, SettingsReader.GetFilenamingSchemaForLLVersions());

            object shown = null;
            using (new Dialogs(form =>
            {
                PropertyDescriptor setting = Setting(form, "VersionFileNaming", out object view);
                shown = setting.GetValue(view);
                // This change is dropped by Cancel. The stored value must stay the one shown when
                // the dialog opened.
                setting.SetValue(view, "cancelled");
                return DialogResult.Cancel;
            }))
                Ui.Run(() => Menus.Click(App.Frame.MainMenuStrip, "Settings..."));
            Assert.Equal(schema, shown);
            Assert.Equal(schema, SettingsReader.GetFilenamingSchemaForLLVersions());
        }

        /// <summary>In the filter dialog: direction, attribute and value of a new condition, then Add.</summary>
        private static void AddCondition(Form dlg, int direction, string attribute, string value)
        {
            ComboBox[] combos = Dialogs.All(dlg).OfType<ComboBox>().ToArray();
            // The first combo takes the direction by index and the second the attribute, chosen by
            // its shown text. Single fails if no item has that text.
            combos[0].SelectedIndex = direction;
            combos[1].SelectedItem = combos[1].Items.Cast<object>().Single(i => combos[1].GetItemText(i) == attribute);
            FilterText(dlg, 1).Text = value;
            Dialogs.Click(dlg, "Add");
        }

        /// <summary>The filter dialog's text boxes: 0 name, 1 value, 2 custom column.</summary>
        private static TextBox FilterText(Form dlg, int index)
        {
            // The index follows the order in which Dialogs.All yields the text boxes, so
            // reordering the form's controls shifts it.
            return Dialogs.All(dlg).OfType<TextBox>().ElementAt(index);
        }

        private static int ConditionCount(Form dlg)
        {
            // Summed over all list views of the dialog, and compared before and after Add to see
            // whether a condition was taken.
            return Dialogs.All(dlg).OfType<ListView>().Sum(l => l.Items.Count);
        }

        private static string FilterStatus(MainFrame frame)
        {
            // The filter state is the text of the status strip's last item.
            return Dialogs.All(frame).OfType<StatusStrip>().Single().Items.Cast<ToolStripItem>().Last().Text;
        }

        [Fact]
        public void FilterShowsInTheStatusBarAndKeepsAnExcludedFileFromAnUpload()
        {
            MainFrame frame = App.Frame;
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            // Both names share the random id, so the filter matches only this test's excluded
            // file.
            string kept = "kept-" + id + ".txt", excluded = "excluded-" + id + ".txt";
            File.WriteAllText(Path.Combine(App.LocalFolder, kept), kept);
            File.WriteAllText(Path.Combine(App.LocalFolder, excluded), excluded);
            using (new Dialogs(form =>
            {
                FilterText(form, 0).Text = "Filter " + id;
                // One condition on File Name equal to the excluded file, under the unique filter
                // name. Save stores it and turns it on, as the status check shows.
                AddCondition(form, 0, "File Name", excluded);
                Dialogs.Click(form, "Save");
                return DialogResult.None;
            }))
                Ui.Run(() => Menus.Click(frame.MainMenuStrip, "Filter..."));
            // The leading space and the name in brackets are part of the expected text.
            Ui.Run(() => Assert.Equal(" Filter enabled (Filter " + id + ")", FilterStatus(frame)));

            using (new Dialogs(form => DialogResult.None))
            {
                Ui.Run(() =>
                {
                    FileSystemTreeView local = (FileSystemTreeView)frame.LeftTreeView;
                    // Loads the details of the local folder's root, so the two new files are in
                    // the left list before they are selected.
                    local.LoadDetails((DirectoryNode)local.Nodes[0]);
                    // Both files are selected; the filter must drop only the excluded one during
                    // the paste.
                    foreach (ListViewItem item in frame.LeftListView.Items)
                        item.Selected = item.Text == kept || item.Text == excluded;
                    Menus.Click(frame.LeftListView.ContextMenu_FS_List, "Copy");
                    MigratorTreeView site = (MigratorTreeView)frame.RightTreeView;
                    site.SelectedNode = site.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Documents");
                    Menus.Click(Menus.OfSelectedNode(site), "Paste");
                });
            }
            string library = Path.Combine(Places.SiteFolder(App.SiteUrl), "Documents");
            Assert.True(File.Exists(Path.Combine(library, kept)));
            Assert.False(File.Exists(Path.Combine(library, excluded)));

            using (new Dialogs(form =>
            {
                // Other forms, such as the confirmation asked on deleting the filter, are answered
                // Yes.
                if (!(form is DlgManageFilters))
                    return DialogResult.Yes;
                Dialogs.Click(form, "Delete Filter");
                return DialogResult.None;
            }))
                Ui.Run(() => Menus.Click(frame.MainMenuStrip, "Filter..."));
            // With no filter, the status item is empty.
            Ui.Run(() => Assert.Equal("", FilterStatus(frame)));
        }

        [Theory]
        [InlineData(0, "File Size", "ten", InvalidValue)]
        [InlineData(0, "Created Date", "someday", InvalidValue)]
        [InlineData(0, "File Name", " ", InvalidValue)]
        [InlineData(1, "Custom Column", "Approved", "Please enter the name of the custom column!")]
        public void FilterDialogRefusesACondition(int direction, string attribute, string value, string message)
        {
            // Stays -1 if the filter dialog never opened, which also fails the check below.
            int added = -1;
            Dialogs dialogs;
            using (dialogs = new Dialogs(form =>
            {
                // Message boxes, such as the refusal, are answered OK. This leaves the filter
                // dialog open for the count taken after Add.
                if (!(form is DlgManageFilters))
                    return DialogResult.OK;
                int before = ConditionCount(form);
                AddCondition(form, direction, attribute, value);
                added = ConditionCount(form) - before;
                return DialogResult.Cancel;
            }))
                Ui.Run(() => Menus.Click(App.Frame.MainMenuStrip, "Filter..."));

            // The exact text must have been shown, for each of the four cases.
            Assert.Contains(message, dialogs.Seen);
            Assert.Equal(0, added);
        }

        [Fact]
        public void FilterWithoutANameIsNotSaved()
        {
            // ?. gives null when the project has no filter, so the comparison also works from that
            // state.
            string before = Ui.Run(() => ProjectManager.CurrentProject.GetFilter()?.Title);
            Dialogs dialogs;
            using (dialogs = new Dialogs(form =>
            {
                if (!(form is DlgManageFilters))
                    return DialogResult.OK;
                FilterText(form, 0).Text = "";
                AddCondition(form, 0, "File Extension", "tmp");
                Dialogs.Click(form, "Save");
                // Cancel after the refused Save closes the dialog without storing anything.
                return DialogResult.Cancel;
            }))
                Ui.Run(() => Menus.Click(App.Frame.MainMenuStrip, "Filter..."));

            Assert.Contains("Please enter a name for the filter!", dialogs.Seen);
            Assert.Equal(before, Ui.Run(() => ProjectManager.CurrentProject.GetFilter()?.Title));
        }
    }
}
