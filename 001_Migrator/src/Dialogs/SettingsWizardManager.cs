/*
 * Shows a modal dialog whose property grid edits a ViewLiveLink object, and writes the edited
 * values back to the settings store only when the user confirms with OK. InitAndOpenWizard first
 * calls LoadSettings to build a fresh object from stored values, then shows the grid, then calls
 * SaveSettings. SaveSettings stores each property under the key names SettingsReader defines.
 */
using System.Drawing;
using System.Windows.Forms;
using CalviTo.Settings.View;
using Migrator.Common;
using Migrator.Settings;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Options > Settings: shows the settings views in a property grid, filled from the settings
    /// store that SettingsReader reads, and writes them back on OK.
    /// </summary>
    public class SettingsWizardManager
    {
        /// <summary>
        /// Replaced by every LoadSettings call; the grid edits this object in place, so
        /// SaveSettings reads the user's changes from it.
        /// </summary>
        private ViewLiveLink m_viewLiveLink;

        public void InitAndOpenWizard()
        {
            LoadSettings();

            using (Form dlg = new Form())
            {
                dlg.Text = "Settings";
                dlg.ClientSize = new Size(560, 420);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ShowInTaskbar = false;

                PropertyGrid grid = new PropertyGrid();
                grid.Location = new Point(10, 10);
                grid.Size = new Size(540, 360);
                grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                // The grid changes the object's properties directly, so edits also exist after
                // Cancel, but they reach the store only through SaveSettings.
                grid.SelectedObject = m_viewLiveLink;

                Button btnOK = new Button();
                btnOK.Text = "OK";
                btnOK.Location = new Point(380, 385);
                btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                btnOK.DialogResult = DialogResult.OK;

                Button btnCancel = new Button();
                btnCancel.Text = "Cancel";
                btnCancel.Location = new Point(470, 385);
                btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                btnCancel.DialogResult = DialogResult.Cancel;

                dlg.Controls.Add(grid);
                dlg.Controls.Add(btnOK);
                dlg.Controls.Add(btnCancel);
                dlg.AcceptButton = btnOK;
                dlg.CancelButton = btnCancel;

                // Enter triggers OK through AcceptButton and Esc triggers Cancel through
                // CancelButton; any result other than OK writes nothing.
                if (dlg.ShowDialog(Program.mFrame) == DialogResult.OK)
                {
                    SaveSettings();
                }
            }
        }

        private void LoadSettings()
        {
            m_viewLiveLink = new ViewLiveLink();
            m_viewLiveLink.VersionFileNaming = SettingsReader.GetFilenamingSchemaForLLVersions();
            m_viewLiveLink.KeepModifiedCreatedDates = SettingsReader.GetLLSetLastModDate();
            // Here the fallback is the property value of the new ViewLiveLink, while the other
            // settings take the default of their SettingsReader getter.
            m_viewLiveLink.KeepAuthorAndOwner = RegistryManager.GetValueBool(SettingsReader.LLKeepAuthorAndOwner, m_viewLiveLink.KeepAuthorAndOwner);
            m_viewLiveLink.PreventPathTooLong = SettingsReader.GetLLTruncateFolderAndFileNames();
            m_viewLiveLink.UseUTF8forEncoding = RegistryManager.GetValueBool(SettingsReader.LLUseUTF8forEncoding, m_viewLiveLink.UseUTF8forEncoding);
        }

        private void SaveSettings()
        {
            // A null naming schema is written as an empty string, so the store always receives a
            // string.
            RegistryManager.SetValueString(SettingsReader.LLVersionFileNaming, m_viewLiveLink.VersionFileNaming ?? "");
            RegistryManager.SetValueBool(SettingsReader.LLKeepModifiedCreatedDates, m_viewLiveLink.KeepModifiedCreatedDates);
            RegistryManager.SetValueBool(SettingsReader.LLKeepAuthorAndOwner, m_viewLiveLink.KeepAuthorAndOwner);
            RegistryManager.SetValueBool(SettingsReader.LLPreventPathTooLong, m_viewLiveLink.PreventPathTooLong);
            RegistryManager.SetValueBool(SettingsReader.LLUseUTF8forEncoding, m_viewLiveLink.UseUTF8forEncoding);
        }
    }
}
