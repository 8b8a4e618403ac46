/*
 * Edits the single filter of the current project: its name, an include-or-exclude switch for each
 * transfer direction, and a list of conditions per direction. The constructor loads the stored
 * filter and its conditions into the two list views and keeps each condition object in its item's
 * Tag. Choosing a direction fills the attribute combo from the filter provider, and that fills the
 * condition combo, so the three combos cascade. Add builds a condition into the view of the chosen
 * direction. Nothing is written until Save, which hands every condition of both views to
 * Filter.Store at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Migrator.Connectors;
using Migrator.DataBase;
using Migrator.LicenseUtil;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Options > Filter: the transfer filter of the current project. For each direction the
    /// conditions are included (only documents meeting all of them are transferred) or excluded
    /// (documents meeting all of them are skipped); see SharePointConnector.CheckFilterSettings.
    /// </summary>
    public class DlgManageFilters : Form
    {
        private Project m_pProject;
        private Filter m_pFilter;
        /// <summary>
        /// Supplies the attribute and condition lists, their display names and the value checks.
        /// The same provider fills the combos and renders stored conditions.
        /// </summary>
        private AbstractFilterProvider m_pProvider = new FSSPFilterProvider();

        private TextBox m_txtTitle;
        private RadioButton m_rbIncludeFS2SP;
        private RadioButton m_rbExcludeFS2SP;
        private RadioButton m_rbIncludeSP2FS;
        private RadioButton m_rbExcludeSP2FS;
        private ListView m_lvFS2SP;
        private ListView m_lvSP2FS;
        private ComboBox m_cmbDirection;
        private ComboBox m_cmbAttribute;
        private ComboBox m_cmbCondition;
        private TextBox m_txtValue;
        private TextBox m_txtCustomField;

        public DlgManageFilters()
        {
            InitializeComponent();

            // Without a current project the dialog stays blank. The direction is never selected,
            // so the attribute combo stays empty, Add returns at once, and Save returns as well.
            m_pProject = ProjectManager.CurrentProject;
            if (m_pProject == null)
            {
                return;
            }
            Text = string.Format("Filter of the Connection \"{0}\"", m_pProject.Title);
            m_pFilter = m_pProject.GetFilter();
            if (m_pFilter != null)
            {
                m_txtTitle.Text = m_pFilter.Title;
                // Include and exclude share a group box, so checking one unchecks the other. A
                // false here leaves exclude in place, which CreateDirectionGroup checks by
                // default.
                m_rbIncludeFS2SP.Checked = m_pFilter.TransferFS2SP;
                m_rbIncludeSP2FS.Checked = m_pFilter.TransferSP2FS;
                foreach (FilterCondition pCondition in m_pProject.GetFilterConditionsForProject(Configuration.SOLRIFENType.FileSystem))
                {
                    AddConditionItem(m_lvFS2SP, pCondition);
                }
                foreach (FilterCondition pCondition in m_pProject.GetFilterConditionsForProject(Configuration.SOLRIFENType.SharePoint))
                {
                    AddConditionItem(m_lvSP2FS, pCondition);
                }
            }
            // Setting the index fires m_cmbDirection_SelectedIndexChanged, which fills the
            // attributes and, through the attribute handler, the conditions.
            m_cmbDirection.SelectedIndex = 0;
        }

        private void AddConditionItem(ListView lv, FilterCondition pCondition)
        {
            string strAttribute = m_pProvider.GetFilterAttributeName(pCondition.AttributeID);
            if (!string.IsNullOrEmpty(pCondition.CustomFieldName))
            {
                // A custom column name is appended in quotes after the provider's attribute text;
                // a column named Status shows as the attribute name followed by "Status".
                strAttribute = string.Format("{0} \"{1}\"", strAttribute, pCondition.CustomFieldName);
            }
            ListViewItem item = new ListViewItem(new string[] { strAttribute, m_pProvider.GetFilterConditionName(pCondition.ConditionID), pCondition.ConditionValue });
            // Save reads conditions back only from Tag, so the visible text is never parsed.
            item.Tag = pCondition;
            lv.Items.Add(item);
        }

        /// <summary>
        /// Index 0 checks the file system documents of an upload, index 1 the SharePoint
        /// documents of a download.
        /// </summary>
        private Configuration.SOLRIFENType GetSelectedSOLRIFENType()
        {
            // Any index but 1, including -1 for no selection, maps to FileSystem.
            return m_cmbDirection.SelectedIndex == 1 ? Configuration.SOLRIFENType.SharePoint : Configuration.SOLRIFENType.FileSystem;
        }

        private void m_cmbDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_cmbAttribute.Items.Clear();
            // Each item is a KeyValuePair. DisplayMember "Value" shows its text, and the handlers
            // read its Key.
            foreach (KeyValuePair<AbstractFilterProvider.FilterAttributes, string> pair in m_pProvider.GetAttributeList(GetSelectedSOLRIFENType()))
            {
                m_cmbAttribute.Items.Add(pair);
            }
            if (m_cmbAttribute.Items.Count > 0)
            {
                m_cmbAttribute.SelectedIndex = 0;
            }
        }

        private void m_cmbAttribute_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_cmbCondition.Items.Clear();
            if (m_cmbAttribute.SelectedItem == null)
            {
                return;
            }
            // The cast holds because only such pairs are added to this combo.
            var attribute = ((KeyValuePair<AbstractFilterProvider.FilterAttributes, string>)m_cmbAttribute.SelectedItem).Key;
            foreach (KeyValuePair<AbstractFilterProvider.FilterConditions, string> pair in m_pProvider.GetConditionList(attribute))
            {
                m_cmbCondition.Items.Add(pair);
            }
            if (m_cmbCondition.Items.Count > 0)
            {
                m_cmbCondition.SelectedIndex = 0;
            }
            // The custom column box is the only input that depends on the attribute. Add uses its
            // Enabled state both to require a name and to decide whether to store one.
            m_txtCustomField.Enabled = attribute == AbstractFilterProvider.FilterAttributes.SP_CUSTOM_FIELD;
        }

        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            if (m_cmbAttribute.SelectedItem == null || m_cmbCondition.SelectedItem == null)
            {
                return;
            }
            var attribute = ((KeyValuePair<AbstractFilterProvider.FilterAttributes, string>)m_cmbAttribute.SelectedItem).Key;
            var condition = ((KeyValuePair<AbstractFilterProvider.FilterConditions, string>)m_cmbCondition.SelectedItem).Key;
            // The condition and attribute pair is checked first, then the trimmed value. Both run
            // before the custom column check, so a bad value is reported first.
            if (!m_pProvider.ValidateCondition(condition, attribute) || !m_pProvider.ValidateFilterValue(attribute, m_txtValue.Text.Trim()))
            {
                MessageBox.Show("The value is not valid for the selected attribute and condition.", "Filter",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtValue.Focus();
                return;
            }
            if (m_txtCustomField.Enabled && m_txtCustomField.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the name of the custom column!", "Filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtCustomField.Focus();
                return;
            }

            FilterCondition pCondition = new FilterCondition();
            pCondition.SOLRIFENType = (int)GetSelectedSOLRIFENType();
            pCondition.AttributeID = attribute;
            pCondition.ConditionID = condition;
            pCondition.ConditionValue = m_txtValue.Text.Trim();
            pCondition.CustomFieldName = m_txtCustomField.Enabled ? m_txtCustomField.Text.Trim() : null;
            // The view is picked by the same index as SOLRIFENType, so a condition always lands in
            // the view of its own direction. Duplicates are not checked, so the same condition can
            // be added twice.
            AddConditionItem(m_cmbDirection.SelectedIndex == 1 ? m_lvSP2FS : m_lvFS2SP, pCondition);
            // Only the value is cleared; the combos and the custom column keep their content for
            // the next condition.
            m_txtValue.Text = "";
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            // Looks in both views, so one click removes the selected conditions of both
            // directions.
            foreach (ListView lv in new ListView[] { m_lvFS2SP, m_lvSP2FS })
            {
                foreach (ListViewItem item in lv.SelectedItems)
                {
                    lv.Items.Remove(item);
                }
            }
        }

        private void m_btnSave_Click(object sender, EventArgs e)
        {
            if (m_pProject == null)
            {
                return;
            }
            if (m_txtTitle.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a name for the filter!", "Filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_txtTitle.Focus();
                return;
            }
            // With no stored filter, the first Save creates one.
            if (m_pFilter == null)
            {
                m_pFilter = new Filter();
            }
            m_pFilter.Title = m_txtTitle.Text.Trim();
            m_pFilter.TransferFS2SP = m_rbIncludeFS2SP.Checked;
            m_pFilter.TransferSP2FS = m_rbIncludeSP2FS.Checked;

            // The conditions of both views go into one list, and each keeps its own SOLRIFENType
            // for Store. Conditions loaded in the constructor go back as the same objects.
            List<FilterCondition> lstConditions = new List<FilterCondition>();
            foreach (ListViewItem item in m_lvFS2SP.Items)
            {
                lstConditions.Add((FilterCondition)item.Tag);
            }
            foreach (ListViewItem item in m_lvSP2FS.Items)
            {
                lstConditions.Add((FilterCondition)item.Tag);
            }

            // On failure the dialog stays open with all edits, so the user can retry or cancel.
            if (!m_pFilter.Store(m_pProject, lstConditions))
            {
                MessageBox.Show("The filter could not be saved.", "Filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The SharePoint mapper keeps whether the filter has custom columns; it must look again.
            AttributeMapper.ResetCustomFieldFlag();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_btnDelete_Click(object sender, EventArgs e)
        {
            // With no stored filter, nothing is asked or deleted, and the dialog just closes with
            // OK.
            if (m_pFilter != null)
            {
                // Delete runs only after a Yes, because || stops at the first true. A failed
                // Delete leaves the dialog open with no message.
                if (MessageBox.Show(string.Format("Are you sure you want to delete the filter \"{0}\"?", m_pFilter.Title), "Filter",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes || !m_pFilter.Delete())
                {
                    return;
                }
                AttributeMapper.ResetCustomFieldFlag();
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Enter triggers Save through AcceptButton; Escape and Cancel close with
        /// DialogResult.Cancel and store nothing. The direction groups at top 45 and 225, each 172
        /// high, leave gaps of 8 pixels to each other and to the condition group at 405.
        /// </summary>
        private void InitializeComponent()
        {
            Label lblTitle = new Label();
            lblTitle.Text = "Filter name:";
            lblTitle.Location = new Point(12, 15);
            lblTitle.AutoSize = true;
            m_txtTitle = new TextBox();
            m_txtTitle.Location = new Point(110, 12);
            m_txtTitle.Size = new Size(500, 20);

            GroupBox grpFS2SP = CreateDirectionGroup("File System => SharePoint (Upload)", 45, out m_rbIncludeFS2SP, out m_rbExcludeFS2SP, out m_lvFS2SP);
            GroupBox grpSP2FS = CreateDirectionGroup("SharePoint => File System (Download)", 225, out m_rbIncludeSP2FS, out m_rbExcludeSP2FS, out m_lvSP2FS);

            GroupBox grpCondition = new GroupBox();
            grpCondition.Text = "New condition";
            grpCondition.Location = new Point(12, 405);
            grpCondition.Size = new Size(598, 105);
            m_cmbDirection = CreateComboBox(grpCondition, 10, 20, 180);
            m_cmbDirection.Items.Add("File System => SharePoint");
            m_cmbDirection.Items.Add("SharePoint => File System");
            m_cmbDirection.SelectedIndexChanged += new EventHandler(m_cmbDirection_SelectedIndexChanged);
            m_cmbAttribute = CreateComboBox(grpCondition, 195, 20, 160);
            m_cmbAttribute.DisplayMember = "Value";
            m_cmbAttribute.SelectedIndexChanged += new EventHandler(m_cmbAttribute_SelectedIndexChanged);
            m_cmbCondition = CreateComboBox(grpCondition, 360, 20, 140);
            m_cmbCondition.DisplayMember = "Value";
            Label lblValue = new Label();
            lblValue.Text = "Value:";
            lblValue.Location = new Point(10, 50);
            lblValue.AutoSize = true;
            m_txtValue = new TextBox();
            m_txtValue.Location = new Point(110, 47);
            m_txtValue.Size = new Size(390, 20);
            Label lblCustomField = new Label();
            lblCustomField.Text = "Custom column:";
            lblCustomField.Location = new Point(10, 77);
            lblCustomField.AutoSize = true;
            m_txtCustomField = new TextBox();
            m_txtCustomField.Location = new Point(110, 74);
            m_txtCustomField.Size = new Size(390, 20);
            m_txtCustomField.Enabled = false;
            Button btnAdd = CreateButton(grpCondition, "Add", 510, 19, new EventHandler(m_btnAdd_Click));
            Button btnRemove = CreateButton(grpCondition, "Remove", 510, 46, new EventHandler(m_btnRemove_Click));
            grpCondition.Controls.AddRange(new Control[] { lblValue, m_txtValue, lblCustomField, m_txtCustomField });

            Button btnSave = CreateButton(this, "Save", 365, 522, new EventHandler(m_btnSave_Click));
            CreateButton(this, "Delete Filter", 450, 522, new EventHandler(m_btnDelete_Click));
            Button btnCancel = CreateButton(this, "Cancel", 535, 522, null);
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { lblTitle, m_txtTitle, grpFS2SP, grpSP2FS, grpCondition });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            ClientSize = new Size(622, 557);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Filter";
        }

        /// <summary>
        /// Gives back the group and, through the out parameters, its radio buttons and condition
        /// view, so both directions share one layout. Exclude starts checked, and a new filter
        /// keeps it.
        /// </summary>
        private GroupBox CreateDirectionGroup(string strText, int iTop, out RadioButton rbInclude, out RadioButton rbExclude, out ListView lv)
        {
            GroupBox grp = new GroupBox();
            grp.Text = strText;
            grp.Location = new Point(12, iTop);
            grp.Size = new Size(598, 172);
            rbInclude = new RadioButton();
            rbInclude.Text = "Include: transfer only documents that meet all conditions";
            rbInclude.Location = new Point(10, 18);
            rbInclude.AutoSize = true;
            rbExclude = new RadioButton();
            rbExclude.Text = "Exclude: skip documents that meet all conditions";
            rbExclude.Location = new Point(10, 40);
            rbExclude.AutoSize = true;
            rbExclude.Checked = true;
            lv = new ListView();
            lv.Location = new Point(10, 64);
            lv.Size = new Size(578, 98);
            lv.View = View.Details;
            lv.FullRowSelect = true;
            lv.GridLines = true;
            lv.HideSelection = false;
            lv.Columns.Add("Attribute", 220, HorizontalAlignment.Left);
            lv.Columns.Add("Condition", 130, HorizontalAlignment.Left);
            lv.Columns.Add("Value", 200, HorizontalAlignment.Left);
            grp.Controls.AddRange(new Control[] { rbInclude, rbExclude, lv });
            return grp;
        }

        private ComboBox CreateComboBox(Control parent, int iLeft, int iTop, int iWidth)
        {
            ComboBox cmb = new ComboBox();
            cmb.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb.Location = new Point(iLeft, iTop);
            cmb.Size = new Size(iWidth, 21);
            parent.Controls.Add(cmb);
            return cmb;
        }

        /// <summary>
        /// A null handler leaves the button without a Click handler. Cancel uses this and closes
        /// through its DialogResult instead.
        /// </summary>
        private Button CreateButton(Control parent, string strText, int iLeft, int iTop, EventHandler onClick)
        {
            Button btn = new Button();
            btn.Text = strText;
            btn.Location = new Point(iLeft, iTop);
            btn.Size = new Size(78, 23);
            if (onClick != null)
            {
                btn.Click += onClick;
            }
            parent.Controls.Add(btn);
            return btn;
        }
    }
}
