/*
 * Collects values for a bulk attribute update of documents, one value per field, together with the
 * versioning choices, and hands them back to the caller. The caller lists the available fields
 * with SetFields and gives the client context with SetClient, which must come before any managed
 * metadata or lookup entry because those queries use m_ClientCtx. Choosing a field in the combo
 * box swaps in one input control named m_Field_02 that suits the field's type. Add to the List
 * reads that control, turns its text into the value to store and records it in m_dicField2Value
 * under the field's StaticName, along with a matching list view row. Managed metadata fields
 * instead open a term browser that adds the chosen term or terms itself, and after the dialog
 * closes GetAttributeValues, GetCreateNewVersions and IsMajorVersioningSelected return the
 * results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;

using Migrator.Common;
using Migrator.Connectors;

namespace Migrator.Dialogs
{
    public partial class DlgBulkUpdateAttributes : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the list passed to SetFields; combo box entries reach its fields through
        /// m_dicFields.
        /// </summary>
        private List<Field> m_lstFields;
        /// <summary>
        /// Maps a combo box index to its field. SetFields fills it with the index that Items.Add
        /// returns, so SelectedIndex finds the field directly.
        /// </summary>
        private Dictionary<int, Field> m_dicFields =
                         new Dictionary<int, Field>();

        // Provide access to the selected fields and user inputs
        Dictionary<string, Object> m_dicField2Value =
                         new Dictionary<string, Object>();

        /// <summary>
        /// Context for every SharePoint query in this dialog: loading the term store, the term
        /// browser and resolving lookups. It stays null until SetClient is called.
        /// </summary>
        private ClientContext m_ClientCtx;

        // Used in case of Taxonomy/Managed metadata fields
        Dictionary<string, Object> m_dicTaxonomyName2GUID =
                        new Dictionary<string, object>();

        /// <summary>
        /// Indicate whether the form have been initialized during loading
        /// </summary>
        private bool m_bRadioButtonsInitState = true;

        /// <summary>
        /// This flag will force the creation of a new version for any item 
        /// </summary>
        private bool m_bFixCreateNewVersions = false;

        /// <summary>
        /// Customization for on the fly selection during an import
        /// </summary>
        private bool m_bDuringUploadMode;

        /// <summary>
        /// Sets up the attribute table and the initial button states. All later enabling depends on
        /// how the list and the check box change.
        /// </summary>
        public DlgBulkUpdateAttributes()
        {
            // Must run first, because every following line uses controls that it creates.
            InitializeComponent();
            
            // Fill headers of the table
            m_lstViewAttributes.Columns.Add("Attribute Name", 200, HorizontalAlignment.Left);
            // The two column widths add up to 570, which fits inside the 580-pixel-wide list view.
            m_lstViewAttributes.Columns.Add("Attribute Value", 370, HorizontalAlignment.Left);
            // Details view is needed for the two column headers and the sub-item text to show.
            m_lstViewAttributes.View = System.Windows.Forms.View.Details;

            // Init buttons
            m_btnRemove.Enabled = false;
            // Update stays disabled until at least one attribute row exists. The add handlers
            // enable it, and m_btnRemove_Click disables it again when the list becomes empty.
            m_btnUpdate.Enabled = false;
            // The version radio buttons only become usable once the create-new-version box is
            // checked, through m_chkBoxCreateNewVersion_CheckedChanged.
            m_rbtnMinor.Enabled = false;
            m_rbtnMajor.Enabled = false;
        }
        public void SetClient(ClientContext ctx)
        {
            // Stored for later queries only; nothing is loaded here.
            m_ClientCtx = ctx;
        }
        /// <summary>
        /// Changes only the button captions. Both buttons still set DialogResult to Cancel or OK,
        /// so the caller reads Skip as Cancel and Continue as OK.
        /// </summary>
        public void SetUploadMode(bool bUpload)
        {
            m_bDuringUploadMode = bUpload;
            if(m_bDuringUploadMode)
            {
                m_btnCancel.Text = "Skip";
                m_btnUpdate.Text = "Continue";
            }
            else
            {
                m_btnCancel.Text = "Cancel";
                m_btnUpdate.Text = "Update";
            }
        }
        public void EnableVersioning(bool bEnable)
        {
            // Once SetFixCreateNewVersions has locked the check box, enabling leaves it locked.
            if(!m_bFixCreateNewVersions)
                m_chkBoxCreateNewVersion.Enabled = bEnable;
            // Disabling overrides everything, including the fixed flag: the check box is disabled
            // and unchecked, and the group title says why.
            if(!bEnable)
            {
                m_rbtnMinor.Enabled = false;
                m_rbtnMajor.Enabled = false;
                m_chkBoxCreateNewVersion.Enabled = false;
                // Unchecking raises CheckedChanged, which disables the radio buttons again through
                // its handler.
                m_chkBoxCreateNewVersion.Checked = false;
            }

            if (bEnable)
                m_grpBoxVersioning.Text = "Versioning options";
            else
                m_grpBoxVersioning.Text = "Versioning options (disabled for the current document library)";
        }
        /// <summary>
        /// Forces major versions and locks both radio buttons.
        /// </summary>
        public void SetMajorVersioningOnly()
        {
            m_rbtnMinor.Checked = false;
            m_rbtnMajor.Checked = true;
            m_rbtnMinor.Enabled = false;
            m_rbtnMajor.Enabled = false;

            // Clearing this flag stops the check box handler from enabling the radio buttons again
            // later.
            m_bRadioButtonsInitState = false;
        }
        /// <summary>
        /// Reports the radio state whether or not new versions are requested, so the caller
        /// combines it with GetCreateNewVersions. Minor is checked in the designer, so this is
        /// false unless the user or SetMajorVersioningOnly picks major.
        /// </summary>
        public bool IsMajorVersioningSelected()
        {
            return m_rbtnMajor.Checked;
        }
        /// <summary>
        /// Rebuilds the single dynamic input control whenever a different field is picked, choosing
        /// the control type from the field's kind.
        /// </summary>
        private void m_cmbColumns_01_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is Control)
            {
                // This index equals the key in m_dicFields because SetFields stored Items.Add
                // results. An index of -1, meaning no selection, finds no entry and nothing
                // changes.
                int selectedIndex = m_cmbColumns_01.SelectedIndex;
                Field f = null;

                // Custom controls for specific fields
                if (m_dicFields.TryGetValue(selectedIndex, out f))
                {
                    // Every dynamic control gets this tab index and the same position, and they
                    // share one name, so only one of them exists at a time.
                    const int ciTab = 2;

                    switch (f.FieldTypeKind)
                    {
                        case FieldType.Note:
                        case FieldType.Text:
                        case  FieldType.Integer:
                        case FieldType.Number:
                        // User names are typed as text; AddToList_Click later resolves the name to
                        // the user's ID.
                        case FieldType.User:
                            CreateTextFieldControl(new Point(310, 148), ciTab);
                            break;

                        case FieldType.Choice:
                        {
                            // The field's own choices become the dropdown items, and the selected
                            // text is what gets stored.
                            FieldChoice fc = f as FieldChoice;
                            CreateChoiceFieldControl(new Point(310, 148), ciTab,
                                fc.Choices);
                        }
                        break;

                        // A Boolean is offered as two strings, so the stored value is the text
                        // "True" or "False", not a bool.
                        case FieldType.Boolean:
                            CreateChoiceFieldControl(new Point(310, 148), ciTab,
                                new string[] { "True", "False" });
                            break;

                        case FieldType.DateTime:
                        {
                            // A field that shows date and time gets a picker with time; a
                            // date-only field gets a long date picker.
                            FieldDateTime fd = f as FieldDateTime;
                            CreateDateTimeFieldControl(new Point(310, 148), ciTab,
                                (fd.DisplayFormat == DateTimeFieldFormatType.DateTime));
                                break;
                        }
                        // Fields of kind Invalid are told apart by TypeAsString. Both taxonomy
                        // type names, compared without regard to case, get the term store button;
                        // any other type gets a notice label.
                        case FieldType.Invalid: 
                            if(string.Compare(f.TypeAsString, "TaxonomyFieldTypeMulti", true) == 0 ||
                               string.Compare(f.TypeAsString, "TaxonomyFieldType", true) == 0)
                            {
                                CreateButtonForTermStoreBrowser(new Point(310, 148), ciTab, f);
                            }
                            else
                            {
                                string strMsg = @"This type of field is not supported yet";

                                CreateLabelControl(new Point(310, 148), ciTab, strMsg);
                            }
                            break;
                        // A lookup value is typed as the display text; AddToList_Click then
                        // searches the related list for its ID.
                        case FieldType.Lookup:
                            CreateTextFieldControl(new Point(310, 148), ciTab);
                            break;
                        default:
                        {
                            string strMsg = @"This type of field is not supported yet";

                            CreateLabelControl(new Point(310, 148), ciTab, strMsg);
                        }
                        break;
                    }
                }
            }
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets a caller using ShowDialog see Cancel.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_btnUpdate_Click(object sender, EventArgs e)
        {
            // The caller reads OK and then collects the values through GetAttributeValues.
            DialogResult = DialogResult.OK;
            this.Close();
        }
        public bool GetCreateNewVersions()
        {
            // Under SetFixCreateNewVersions this is always true unless EnableVersioning(false)
            // unchecks it afterwards.
            return m_chkBoxCreateNewVersion.Checked;
        }

        #region methods_for_dynamic_controls

        /// <summary>
        /// This is the term overload. It registers each term name in m_dicTaxonomyName2GUID, so
        /// AddToList_Click can swap the chosen name for its Term object. On duplicate names the
        /// first term is kept. A null or empty collection returns false, and the previous input
        /// control is left in place.
        /// </summary>
        private bool CreateChoiceFieldControl(Point location, int iTab, TermCollection terms, TaxonomyField field)
        {
            if(terms == null || terms.Count == 0)
                return false;

            m_btnAddToList.Enabled = true;
            // The array is sized to the term count, and i tracks the next free slot while the
            // collection is enumerated.
            string[] arrChioces = new string[terms.Count];
            int i = 0;
            foreach (Term t in terms)
            {
                arrChioces[i] = t.Name;
                ++i;

                object tterm = null;
                if (!m_dicTaxonomyName2GUID.TryGetValue(t.Name, out tterm))
                    m_dicTaxonomyName2GUID.Add(t.Name, t);
            }

            // The names go to the string overload, which builds the actual dropdown.
            return CreateChoiceFieldControl(location, iTab, arrChioces);
        }

        /// <summary>
        /// Builds a read-only dropdown of the given strings as the input control. Add stays enabled
        /// because its text is readable.
        /// </summary>
        private bool CreateChoiceFieldControl(Point location, int iTab, string[] choices)
        {
            m_btnAddToList.Enabled = true;

            const string cstrControlName = @"m_Field_02";

            // Added 26.04.2019 to avoid issue in case of exception
            try
            {
                // Removes the previous input control of the same name, so that Controls.Find in
                // AddToList_Click sees only the current one.
                m_grpBox.Controls.RemoveByKey(cstrControlName);
            }
            catch(Exception)
            {

            }
            ComboBox c1 = new ComboBox();
            m_grpBox.Controls.Add(c1);

            c1.DropDownStyle = ComboBoxStyle.DropDownList;
            c1.FormattingEnabled = true;
            c1.Location = location;
            // This name is how AddToList_Click finds the control; all dynamic controls must share
            // it.
            c1.Name = cstrControlName;
            c1.Size = new System.Drawing.Size(265, 20);
            c1.TabIndex = iTab;

            foreach (String str in choices)
            {
                c1.Items.Add(str);
            }

            return true;
        }
        /// <summary>
        /// Plain text input, used for text, note, number, integer, user and lookup fields.
        /// Conversion happens only when the value is added.
        /// </summary>
        private bool CreateTextFieldControl(Point location, int iTab)
        {
            m_btnAddToList.Enabled = true;

            const string cstrControlName = @"m_Field_02";
            // Added 26.04.2019 to avoid issue in case of exception
            try
            {
                m_grpBox.Controls.RemoveByKey(cstrControlName);
            }
            catch(Exception)
            {

            }
            TextBox tb = new TextBox();
            m_grpBox.Controls.Add(tb);

            tb.Location = location;
            tb.Name = cstrControlName;
            tb.Size = new System.Drawing.Size(265, 20);
            tb.TabIndex = iTab;
            
            return true;
        }
        /// <summary>
        /// Builds the date picker. The time flag chooses between the custom format with time and a
        /// long date only.
        /// </summary>
        private bool CreateDateTimeFieldControl(Point location, int iTab, bool time)
        {
            m_btnAddToList.Enabled = true;

            const string cstrControlName = @"m_Field_02";
            // Added 26.04.2019 to avoid issue in case of exception
            try
            {
                m_grpBox.Controls.RemoveByKey(cstrControlName);
            }
            catch(Exception)
            {

            }
            DateTimePicker dtPicker = new DateTimePicker();

            // The custom format is day.month.year with 24-hour hours and minutes. It only takes
            // effect when Format is Custom, so date-only pickers ignore it.
            dtPicker.CustomFormat = "dd.MM.yyyy HH:mm";
            dtPicker.Location = location;
            dtPicker.Name = cstrControlName;
            dtPicker.Size = new System.Drawing.Size(200, 20);
            dtPicker.TabIndex = iTab;
            if (time)
            {
                dtPicker.Format = DateTimePickerFormat.Custom;
            }
            else
            {
                dtPicker.Format = DateTimePickerFormat.Long;
            }


            // Added last, after all properties are set; the name still lets AddToList_Click find
            // it.
            m_grpBox.Controls.Add(dtPicker);

            return true;
        }
        /// <summary>
        /// Shows a notice for unsupported field types. Add is disabled, because otherwise
        /// AddToList_Click would read the notice text as a value.
        /// </summary>
        private bool CreateLabelControl(Point location, int iTab, string strMsg)
        {
            m_btnAddToList.Enabled = false;

            const string cstrControlName = @"m_Field_02";
            // Added 26.04.2019 to avoid issue in case of exception
            try
            {
                m_grpBox.Controls.RemoveByKey(cstrControlName);
            }
            catch(Exception)
            {

            }
            System.Windows.Forms.Label l1 = new System.Windows.Forms.Label();
            m_grpBox.Controls.Add(l1);

            l1.Location = location;
            l1.Name = cstrControlName;
            l1.Size = new System.Drawing.Size(265, 20);
            l1.TabIndex = iTab;
            l1.Text = strMsg;

            return true;
        }

        // Overload when field is actually a managed metadata field
        private bool CreateComboBoxForManagedData(Field field)
        {
            // Loads the taxonomy session and its term stores, picks the store whose Id equals the
            // field's SspId, loads the term set and its terms, and then builds the dropdown
            // through the term overload. Any exception is logged and the method returns false.
            try
            {
                m_btnAddToList.Enabled = true;

                TaxonomyField tf = field as TaxonomyField;

                // Retrieve the list of keywords from the managed metadata store
                TaxonomySession taxonomySession =
                    TaxonomySession.GetTaxonomySession(m_ClientCtx);

                m_ClientCtx.Load(taxonomySession);
                m_ClientCtx.Load(taxonomySession.TermStores);
                // Load only queues the request; ExecuteQuery sends the batch, and only after it
                // can TermStores be enumerated.
                m_ClientCtx.ExecuteQuery();

                TermStore termStore = null;
                foreach(TermStore ts in taxonomySession.TermStores)
                {
                    if(ts.Id == tf.SspId)
                    {
                        termStore = ts;
                        break;
                    }
                }
                TermSet termSet = termStore.GetTermSet(tf.TermSetId);
                m_ClientCtx.Load(termSet);
                m_ClientCtx.Load(termSet.Terms);
                // This is a second round trip, needed because the term set can only be requested
                // once its store is known.
                m_ClientCtx.ExecuteQuery();

                CreateChoiceFieldControl(new Point(310, 148), 2, termSet.Terms, tf);

                return true;
            }
            catch(Exception ex)
            {
                Migrator.Common.CommonLogger.Log2File(new Migrator.Common.LogListEntry
                {
                    Direction = "n/a",
                    ActionName = "Init",
                    StatusMessage = "Error during the initialization of the Bulk-Edit Dialog",
                    Info = ex.Message
                });
                return false;
            }
        }
        /// <summary>
        /// Puts a button in place of the input control. Its Tag carries the field, so
        /// m_btnTermStore_Click knows which field to fill.
        /// </summary>
        private bool CreateButtonForTermStoreBrowser(Point location, int iTab, Field field)
        {
            const string cstrControlName = @"m_Field_02";

            Button btn = new Button();
            btn.Tag = field;

            // Added 26.04.2019 to avoid issue in case of exception
            try
            {
                m_grpBox.Controls.RemoveByKey(cstrControlName);
            }
            catch(Exception)
            {

            }
            btn.Name = cstrControlName;
            btn.Location = location;
            btn.Size = new System.Drawing.Size(265, 22);
            btn.TabIndex = 2;
            btn.Text = "Select a term from the Term Store";
            btn.UseVisualStyleBackColor = true;
            btn.Click += new System.EventHandler(this.m_btnTermStore_Click);

            m_grpBox.Controls.Add(btn);

            // Add is disabled because the term store handler adds its own rows.
            m_btnAddToList.Enabled = false;
            return true;
        }

        /// <summary>
        /// Opens the term browser for the field on the clicked button and records the chosen term,
        /// or terms for a multi-value field, directly in the attribute list.
        /// </summary>
        private void m_btnTermStore_Click(object sender, EventArgs e)
        {
            try
            {
                Field f = ((sender as Button).Tag as Field);

                // If GetTermSet returned null, enumerating it below throws, and the catch block
                // reports this to the user.
                TermCollection tc = GetTermSet(f);

                bool bMultiValue = false;
                if(string.Compare(f.TypeAsString, @"TaxonomyFieldTypeMulti", true) == 0)
                    bMultiValue = true;

                // The terms are copied into a List because TermsBrowser takes a list.
                List<Term> terms = new List<Term>();
                foreach(Term t in tc)
                {
                    terms.Add(t);
                }

                TermStoreBrowser.TermsBrowser ttb = new TermStoreBrowser.TermsBrowser(m_ClientCtx, f.Title, terms, bMultiValue);
                if (ttb.ShowDialog() == DialogResult.OK)
                {
                    Term t = ttb.GetSelectedTerm();

                    // A single-value field needs one selected term and a multi-value field needs a
                    // non-empty list. Otherwise OK adds nothing.
                    if (t == null && !bMultiValue)
                        return;

                    List<Term> tlst = ttb.GetSelectedTerms();
                    if ((tlst == null || tlst.Count == 0) && bMultiValue)
                        return;

                    object tterm = null;
                    // Only one entry is allowed per StaticName; a second one is refused with a
                    // warning.
                    if (!m_dicField2Value.TryGetValue(f.StaticName, out tterm))
                    {
                        string strValue = @"n/a";

                        if (!bMultiValue)
                        {
                            strValue = t.Name;
                            // A single value stores a Term and a multi value stores a List<Term>,
                            // so readers of GetAttributeValues must handle both types.
                            m_dicField2Value.Add(f.StaticName, t);
                        }
                        else
                        {
                            strValue = GetFieldValueByValueCollection(tlst);
                            m_dicField2Value.Add(f.StaticName, tlst);
                        }
                        // The first column shows the StaticName here, but the combo box caption in
                        // AddToList_Click. In both cases the Tag holds the StaticName, which
                        // removal relies on.
                        ListViewItem itmNotEqual = new ListViewItem(new[] { f.StaticName, strValue });
                        itmNotEqual.Tag = f.StaticName;

                        m_lstViewAttributes.Items.Add(itmNotEqual);
                        if (m_lstViewAttributes.Items.Count > 0)
                            m_btnUpdate.Enabled = true;
                    }
                    else
                    {
                        string strMsg = string.Format("The attribute list already contains an entry for the field '{0}'.", f.StaticName);

                        MessageBox.Show(strMsg, @"", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch(Exception ex)
            {
                string stMsg = string.Format("Cannot open the Term Store Browser due to the exception: {0}", ex.Message);
                MessageBox.Show(stMsg, @"", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                Migrator.Common.CommonLogger.Log2File(new Migrator.Common.LogListEntry
                {
                    Direction = "n/a",
                    ActionName = "Init",
                    StatusMessage = stMsg,
                    Info = ex.Message,
                    IsError = true
                });
            }
        }

        /// <summary>
        /// Takes the same two query steps as CreateComboBoxForManagedData but returns the loaded
        /// terms. On any exception it logs and returns null.
        /// </summary>
        private TermCollection GetTermSet(Field field)
        {
            try
            {
                TaxonomyField tf = field as TaxonomyField;

                // Retrieve the list of keywords from the managed metadata store
                TaxonomySession taxonomySession = TaxonomySession.GetTaxonomySession(m_ClientCtx);

                m_ClientCtx.Load(taxonomySession);
                m_ClientCtx.Load(taxonomySession.TermStores);
                m_ClientCtx.ExecuteQuery();

                TermStore termStore = null;
                foreach(TermStore ts in taxonomySession.TermStores)
                {
                    if(ts.Id == tf.SspId)
                    {
                        termStore = ts;
                        break;
                    }
                }
                TermSet termSet = termStore.GetTermSet(tf.TermSetId);
                m_ClientCtx.Load(termSet);
                m_ClientCtx.Load(termSet.Terms);
                m_ClientCtx.ExecuteQuery();

                return termSet.Terms;
            }
            catch(Exception ex)
            {
                Migrator.Common.CommonLogger.Log2File(new Migrator.Common.LogListEntry
                {
                    Direction = "n/a",
                    ActionName = "Init",
                    StatusMessage = "Error during the initialization of the Bulk-Edit Dialog",
                    Info = ex.Message,
                    IsError = true
                });
                return null;
            }
        }
        #endregion methods_for_dynamic_controls

        /// <summary>
        /// Appends one combo box entry per field, in the form title plus type and requirement. For
        /// example, a required field titled Title of type Text shows as "Title (Text, mandatory)".
        /// A null list leaves the combo box as it was.
        /// </summary>
        public void SetFields(List<Field> lstFields)
        {
            m_lstFields = lstFields;
            if(m_lstFields != null)
            {
                int iComboIndex = -1;
                foreach(Field f in m_lstFields)
                {
                    string opt = "optional";
                    if(f.Required)
                        opt = "mandatory";
                    // The combo box is not sorted, so Items.Add returns the position the entry was
                    // appended at, and that position becomes the key in m_dicFields.
                    iComboIndex = m_cmbColumns_01.Items.Add(f.Title + string.Format(" ({0}, {1})", f.TypeAsString, opt));

                    m_dicFields.Add(iComboIndex, f);
                }
            }
        
            // Selecting index 0 raises SelectedIndexChanged, so the input control for the first
            // field is built right away.
            if (m_cmbColumns_01.Items != null &&
                m_cmbColumns_01.Items.Count > 0)
                m_cmbColumns_01.SelectedIndex = 0;
        }
        /// <summary>
        /// Returns the live dictionary, not a copy. Keys are StaticNames. Values can be text, a
        /// user ID string, a DateTime, a Term, a List&lt;Term&gt; or a FieldLookupValue.
        /// </summary>
        public Dictionary<string,object> GetAttributeValues()
        {
            return m_dicField2Value;
        }
        public void SetMessage(string strMsg)
        {
            // Overwrites the designer text of the count label completely.
            m_lblCountedDocs.Text = strMsg;
        }
        public void SetAlternativeCaption(string strCaption)
        {
            // A null or empty caption keeps the current window title.
            if (string.IsNullOrEmpty(strCaption))
                return;

            Text = strCaption;
        }
        /// <summary>
        /// Checking the box raises CheckedChanged, which enables the radio buttons according to
        /// m_bRadioButtonsInitState. The flag keeps EnableVersioning(true) from enabling the box
        /// again.
        /// </summary>
        public void SetFixCreateNewVersions()
        {
            m_chkBoxCreateNewVersion.Checked = true;
            m_chkBoxCreateNewVersion.Enabled = false;
            m_bFixCreateNewVersions = true;
        }
        /// <summary>
        /// Reads the current input control, converts its text by field type, and stores the result
        /// once per field in m_dicField2Value, together with a row in the list view.
        /// </summary>
        private void AddToList_Click(object sender, EventArgs e)
        {
            int sindex = m_cmbColumns_01.SelectedIndex;
            Field field = null;
            object valueToStore = @"";

            // Take the current (visible) custom input field
            var controls = m_grpBox.Controls.Find(@"m_Field_02", true);
            // Nothing is added while no input control has been created yet.
            if (controls.Length == 0)
                return;

            string strInternalName = string.Empty;
            // This is the text shown in the list row; user and lookup fields use or replace it
            // during conversion.
            string strRelatedInput = controls[0].Text;

            // Conversion and storing happen only when the selected field is known and exactly one
            // input control is found.
            if (m_dicFields.TryGetValue(sindex, out field)
                        && controls.Length == 1)
            {
                object tval = null;
                if (!m_dicField2Value.TryGetValue(field.StaticName, out tval))
                {
                    valueToStore = controls[0].Text;
                    strInternalName = field.StaticName;

                    if(field.FieldTypeKind == FieldType.User)
                    {
                        // Check validity of the User SID
                        SharePointConnector spc = new SharePointConnector();
                        // An unknown name shows a warning and stores nothing. A known user is
                        // stored by ID as a string and shown by its Title.
                        var usr = spc.GetSPUserIDbyName(controls[0].Text);
                        if(usr == null)
                        {
                            string strMsg = string.Format(@"The user with name '{0}' is unknown in this site.", controls[0].Text) + "\n\n" +
                                @"Please enter the correct name of the user.";

                            MessageBox.Show(strMsg, @"Validate SharePoint user name",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        valueToStore = usr.Id.ToString();
                        strRelatedInput = usr.Title;
                    }
                    // A Custom format means the field includes time, so the full value is stored.
                    // For a date-only field the time is dropped, so a value picked at 14:05 is
                    // stored at midnight of that day.
                    if(field.FieldTypeKind == FieldType.DateTime)
                    {
                        // The picker's own value is stored; date-only fields keep the date
                        // without time. Other controls fall back to parsing the text.
                        if(controls[0] is DateTimePicker dtp)
                            valueToStore = dtp.Format == DateTimePickerFormat.Custom ? dtp.Value : dtp.Value.Date;
                        else if(DateTime.TryParse(controls[0].Text, out DateTime dt))
                            valueToStore = dt;
                    }
                    else if(field.FieldTypeKind == FieldType.Invalid)
                    {
                        // Only single-value taxonomy fields are swapped. A name registered by the
                        // term overload is replaced by its Term; otherwise the text stays.
                        if(string.Compare(field.TypeAsString, "TaxonomyFieldType", true) == 0)
                        {
                            object tgstr = null;

                            if(m_dicTaxonomyName2GUID.TryGetValue(valueToStore as string, out tgstr))
                                valueToStore = tgstr;
                        }
                    }
                    else if(field.FieldTypeKind == FieldType.Lookup)
                    {
                        // Take the Lookup ID from the related SharePoint list
                        FieldLookup fldLookup = field as FieldLookup;

                        // LookupList holds the list's ID as text, which is parsed into a Guid. The
                        // typed text is searched in the LookupField column, and only a positive ID
                        // counts as found.
                        int id = SharePointConnector.GetLookupIDFromList(m_ClientCtx, new Guid(fldLookup.LookupList), fldLookup.LookupField, strRelatedInput);
                        if(id > 0)
                        {
                            // Only the ID is set on the lookup value; the typed text appears just
                            // in the list row.
                            valueToStore = new FieldLookupValue()
                            {
                                LookupId = id
                            };
                        }
                        else
                        {
                            // When the value is not found, nothing is stored and no row is added.
                            string strMsg = string.Format(@"The value '{0}' was not found in the related lookup list.", controls[0].Text) + "\n\n" +
                                @"Please enter an existing value.";

                            MessageBox.Show(strMsg, @"Validate a value for a lookup field",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Stored under the StaticName, the same key that the duplicate check and
                    // removal use.
                    m_dicField2Value.Add(strInternalName, valueToStore);
                }
                else
                {
                    string strMsg = string.Format("The attribute list already contains an entry for the field '{0}'.", field.StaticName);

                    MessageBox.Show(strMsg, @"", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The row shows the combo box caption and the display input. Its Tag, the StaticName,
            // lets m_btnRemove_Click delete the matching dictionary entry.
            ListViewItem itm = new ListViewItem(new [] { m_cmbColumns_01.SelectedItem.ToString(), strRelatedInput });
            itm.Tag = field.StaticName;

            m_lstViewAttributes.Items.Add(itm);

            if (m_lstViewAttributes.Items.Count > 0)
                m_btnUpdate.Enabled = true;
        }

        /// <summary>
        /// Removes the selected row together with its dictionary entry. MultiSelect is off, so at
        /// most one row is selected.
        /// </summary>
        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            if (m_lstViewAttributes.SelectedItems.Count > 0 &&
                m_lstViewAttributes.SelectedItems[0] != null)
            {
                // The Tag is the StaticName set when the row was added, so this key matches the
                // stored value.
                m_dicField2Value.Remove(m_lstViewAttributes.SelectedItems[0].Tag.ToString());
                m_lstViewAttributes.Items.RemoveAt(m_lstViewAttributes.SelectedItems[0].Index);
            }

            // Update is enabled exactly while rows remain.
            if (m_lstViewAttributes.Items.Count > 0)
                m_btnUpdate.Enabled = true;
            else
                m_btnUpdate.Enabled = false;
        }

        private void m_lstViewAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove is enabled only when exactly one row is selected.
            if(m_lstViewAttributes.SelectedItems.Count == 1)
                m_btnRemove.Enabled = true;
            else
                m_btnRemove.Enabled = false;
        }

        /// <summary>
        /// The radio buttons follow the check box, but only while m_bRadioButtonsInitState is true.
        /// After SetMajorVersioningOnly they stay disabled.
        /// </summary>
        private void m_chkBoxCreateNewVersion_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_chkBoxCreateNewVersion.Checked)
            {
                m_rbtnMajor.Enabled = false;
                m_rbtnMinor.Enabled = false;
            }
            else
            {
                m_rbtnMajor.Enabled = m_bRadioButtonsInitState;
                m_rbtnMinor.Enabled = m_bRadioButtonsInitState;
            }
        }
        /// <summary>
        /// Joins term names with ", " for display. For example, terms Red and Blue give "Red,
        /// Blue", and a null or empty list gives "".
        /// </summary>
        private string GetFieldValueByValueCollection(List<Term> selectedTerms)
        {
            if (selectedTerms == null || selectedTerms.Count == 0)
                return "";

            string strValueCol = "";
            foreach(Term term in selectedTerms)
            {
                // The first name gets no leading separator; each later one is appended after a
                // comma and space.
                if(string.IsNullOrEmpty(strValueCol))
                    strValueCol = string.Format("{0}", term.Name);
                else
                    strValueCol += string.Format(", {0}", term.Name);
            }

            return strValueCol;
        }
    }
}
