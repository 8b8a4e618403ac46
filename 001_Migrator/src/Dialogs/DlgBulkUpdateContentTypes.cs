/*
 * Provides a form where the user picks one content type from a list and sets versioning options
 * for a bulk update. Before the form is shown, the caller fills the list with SetListOfTypes,
 * shows the file count with SetDocsCount, and can narrow the versioning choices with
 * EnableVersioning, SetMajorVersioningOnly and SetFixCreateNewVersions. Update stays disabled
 * until a list item is selected. On Update, the selected id and name are copied into fields that
 * the caller reads after the form closes. The Major and Minor buttons are enabled only while the
 * create-new-version box is checked and m_bRadioButtonsInitState is still true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace Migrator.Dialogs
{
	public class DlgBulkUpdateContentTypes : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListBox m_lstBoxTypes;
		private System.Windows.Forms.Label m_lblText;
		private System.Windows.Forms.Button m_btnUpdateTypes;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// The id and name stay empty strings unless Update is pressed while an item is selected,
		/// so after Cancel they are still empty.
		/// </summary>
		private string						m_strSelectedTypeId;
		private string						m_strSelectedTypeName;
		private System.Windows.Forms.GroupBox m_grpBoxVersioning;
		private System.Windows.Forms.RadioButton m_rbtnMajor;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton m_rbtnMinor;
		private System.Windows.Forms.CheckBox m_chkBoxCreateNewVersion;
		private System.Windows.Forms.Label label3;

		private long					m_lDocsCounted;
		/// <summary>
		/// Set by SetFixCreateNewVersions so that a later EnableVersioning(true) does not re-enable
		/// the locked checkbox.
		/// </summary>
		private bool					m_bFixCreateNewVersions;
		/// <summary>
		/// Cleared by SetMajorVersioningOnly so that checking the box again cannot unlock the Major
		/// and Minor buttons.
		/// </summary>
		private bool					m_bRadioButtonsInitState;

		public DlgBulkUpdateContentTypes()
		{
			m_strSelectedTypeId = "";
			m_strSelectedTypeName = "";
			m_bRadioButtonsInitState = true;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The checkbox starts unchecked, so the buttons start disabled to match the state that
			// CheckedChanged would produce.
			m_btnUpdateTypes.Enabled = false;
			m_rbtnMinor.Enabled = false;
			m_rbtnMajor.Enabled = false;
		}

		public void SetListOfTypes(Dictionary<string, string> dicTypes)
		{
			// A null or empty dictionary leaves the list empty, so Update can never become
			// enabled.
			if (dicTypes == null || dicTypes.Count == 0)
				return;
			
			try 
			{

				// Build list of pairs <type name> - <type id>
				List<object> lstSource = new List<object>();

				// Each entry becomes an object with the key as id and the value as the shown text;
				// for example the pair "A1" and "Invoice" shows "Invoice" and carries "A1".
				foreach (KeyValuePair<string, string> item in dicTypes)
				{ lstSource.Add(new { id = item.Key, value = item.Value }); }

                m_lstBoxTypes.DataSource = lstSource;

                // These member names must match the property names of the anonymous objects built
                // above.
                m_lstBoxTypes.DisplayMember = "value";
                m_lstBoxTypes.ValueMember = "id";

                // Make sure that no item is selected
                m_lstBoxTypes.SelectedItem = null;
			}
			catch (System.Exception) 
			{
			}
		}

		public void SetDocsCount(long lCount)
		{
			m_lDocsCounted = lCount;
			m_lblText.Text = "Number of files detected in the " +
				"selected Location(s): " + m_lDocsCounted.ToString();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void m_btnUpdateTypes_Click(object sender, System.EventArgs e)
		{
			// This is set before reading the selection, so the form returns OK even if no item is
			// selected.
			DialogResult = System.Windows.Forms.DialogResult.OK;

			if (m_lstBoxTypes.SelectedItem != null)
			{
                //Get item using specified id field from ListBox
                try
                {
                    // The items are anonymous objects, so the id is read by reflection on the
                    // property name; if that fails, the field keeps its earlier value.
                    string id = (string)m_lstBoxTypes.SelectedItem.GetType().GetProperty("id").GetValue(m_lstBoxTypes.SelectedItem, null);
                    m_strSelectedTypeId = id;

                }
                catch (Exception)
                {
                }

                try
                {
                    string value = (string)m_lstBoxTypes.SelectedItem.GetType().GetProperty("value").GetValue(m_lstBoxTypes.SelectedItem, null);
                    m_strSelectedTypeName = value;
                }
                catch (Exception)
                {
                }
            }

			Close();
		}

		private void m_lstBoxTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_lstBoxTypes.SelectedItem != null)
            {
                m_btnUpdateTypes.Enabled = true;
                return;
            }

            m_btnUpdateTypes.Enabled = false;
		}

		public string GetSelectedTypeId()
		{
			return m_strSelectedTypeId;
		}

		public string GetSelectedTypeName()
		{
			return m_strSelectedTypeName;
		}

		public bool IsMajorVersioningSelected()
		{
			return m_rbtnMajor.Checked;
		}

		public void EnableVersioning(bool bEnable)
		{
			if (!m_bFixCreateNewVersions)
				m_chkBoxCreateNewVersion.Enabled = bEnable;

			// Unchecking the box raises CheckedChanged, which disables the buttons again;
			// afterwards GetCreateNewVersions returns false even if the box was fixed.
			if (!bEnable) 
			{
				m_rbtnMajor.Enabled = false;
				m_rbtnMinor.Enabled = false;
				m_chkBoxCreateNewVersion.Enabled = false;
				m_chkBoxCreateNewVersion.Checked = false;
			}
			
			if (bEnable)
				m_grpBoxVersioning.Text = "Versioning options";
			else
				m_grpBoxVersioning.Text = "Versioning options " +
					"(disabled for the current document library)";
		}

		/// <summary>
		/// Checking Major clears Minor, and both buttons are locked; the cleared flag keeps them
		/// locked whenever the checkbox changes later.
		/// </summary>
		public void SetMajorVersioningOnly()
		{
			m_rbtnMinor.Checked = false;
			m_rbtnMajor.Checked = true;
			m_rbtnMajor.Enabled = false;
			m_rbtnMinor.Enabled = false;
			m_bRadioButtonsInitState = false;
		}

		public bool GetCreateNewVersions()
		{
			return m_chkBoxCreateNewVersion.Checked;
		}

		public void SetFixCreateNewVersions()
		{
			// Setting Checked raises CheckedChanged, which enables the buttons only if
			// SetMajorVersioningOnly has not run.
			m_chkBoxCreateNewVersion.Checked = true;
			m_chkBoxCreateNewVersion.Enabled = false;
			m_bFixCreateNewVersions = true;
		}

		private void m_chkBoxCreateNewVersion_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_chkBoxCreateNewVersion.Checked) {
				m_rbtnMajor.Enabled = false;
				m_rbtnMinor.Enabled = false;
			}
			else {
				m_rbtnMajor.Enabled = m_bRadioButtonsInitState;
				m_rbtnMinor.Enabled = m_bRadioButtonsInitState;
				
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Migrator.Dialogs.DlgBulkUpdateContentTypes));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_grpBoxVersioning = new System.Windows.Forms.GroupBox();
			this.m_chkBoxCreateNewVersion = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_rbtnMajor = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.m_rbtnMinor = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.m_lstBoxTypes = new System.Windows.Forms.ListBox();
			this.m_lblText = new System.Windows.Forms.Label();
			this.m_btnUpdateTypes = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.m_grpBoxVersioning.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_grpBoxVersioning);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.m_lstBoxTypes);
			this.groupBox1.Controls.Add(this.m_lblText);
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(475, 269);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// m_grpBoxVersioning
			// 
			this.m_grpBoxVersioning.Controls.Add(this.m_chkBoxCreateNewVersion);
			this.m_grpBoxVersioning.Controls.Add(this.label3);
			this.m_grpBoxVersioning.Controls.Add(this.m_rbtnMajor);
			this.m_grpBoxVersioning.Controls.Add(this.label2);
			this.m_grpBoxVersioning.Controls.Add(this.m_rbtnMinor);
			this.m_grpBoxVersioning.Location = new System.Drawing.Point(10, 72);
			this.m_grpBoxVersioning.Name = "m_grpBoxVersioning";
			this.m_grpBoxVersioning.Size = new System.Drawing.Size(448, 74);
			this.m_grpBoxVersioning.TabIndex = 13;
			this.m_grpBoxVersioning.TabStop = false;
			this.m_grpBoxVersioning.Text = "Versioning options";
			// 
			// m_chkBoxCreateNewVersion
			// 
			this.m_chkBoxCreateNewVersion.AutoSize = true;
			this.m_chkBoxCreateNewVersion.Location = new System.Drawing.Point(133, 24);
			this.m_chkBoxCreateNewVersion.Name = "m_chkBoxCreateNewVersion";
			this.m_chkBoxCreateNewVersion.Size = new System.Drawing.Size(15, 14);
			this.m_chkBoxCreateNewVersion.TabIndex = 17;
			this.m_chkBoxCreateNewVersion.UseVisualStyleBackColor = true;
			this.m_chkBoxCreateNewVersion.CheckedChanged += new System.EventHandler(this.m_chkBoxCreateNewVersion_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(14, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "Create new version(s):";
			// 
			// m_rbtnMajor
			// 
			this.m_rbtnMajor.AutoSize = true;
			this.m_rbtnMajor.Location = new System.Drawing.Point(222, 43);
			this.m_rbtnMajor.Name = "m_rbtnMajor";
			this.m_rbtnMajor.Size = new System.Drawing.Size(89, 17);
			this.m_rbtnMajor.TabIndex = 15;
			this.m_rbtnMajor.Text = "Major Version";
			this.m_rbtnMajor.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(14, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(87, 13);
			this.label2.TabIndex = 14;
			this.label2.Text = "Check-in files as:";
			// 
			// m_rbtnMinor
			// 
			this.m_rbtnMinor.AutoSize = true;
			this.m_rbtnMinor.Checked = true;
			this.m_rbtnMinor.Location = new System.Drawing.Point(133, 43);
			this.m_rbtnMinor.Name = "m_rbtnMinor";
			this.m_rbtnMinor.Size = new System.Drawing.Size(89, 17);
			this.m_rbtnMinor.TabIndex = 13;
			this.m_rbtnMinor.TabStop = true;
			this.m_rbtnMinor.Text = "Minor Version";
			this.m_rbtnMinor.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(362, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select a Content Type from the List and press \"Update\" button to continue.";
			// 
			// m_lstBoxTypes
			// 
			this.m_lstBoxTypes.FormattingEnabled = true;
			this.m_lstBoxTypes.HorizontalScrollbar = true;
			this.m_lstBoxTypes.Location = new System.Drawing.Point(10, 152);
			this.m_lstBoxTypes.Name = "m_lstBoxTypes";
			this.m_lstBoxTypes.Size = new System.Drawing.Size(448, 108);
			this.m_lstBoxTypes.Sorted = true;
			this.m_lstBoxTypes.TabIndex = 1;
			this.m_lstBoxTypes.SelectedIndexChanged += new System.EventHandler(this.m_lstBoxTypes_SelectedIndexChanged);
			// 
			// m_lblText
			// 
			this.m_lblText.AutoSize = true;
			this.m_lblText.Location = new System.Drawing.Point(7, 20);
			this.m_lblText.Name = "m_lblText";
			this.m_lblText.Size = new System.Drawing.Size(255, 13);
			this.m_lblText.TabIndex = 0;
			this.m_lblText.Text = "Number of files detected in the selected Location(s): ";
			// 
			// m_btnUpdateTypes
			// 
			this.m_btnUpdateTypes.Location = new System.Drawing.Point(280, 292);
			this.m_btnUpdateTypes.Name = "m_btnUpdateTypes";
			this.m_btnUpdateTypes.Size = new System.Drawing.Size(96, 23);
			this.m_btnUpdateTypes.TabIndex = 1;
			this.m_btnUpdateTypes.Text = "Update";
			this.m_btnUpdateTypes.UseVisualStyleBackColor = true;
			this.m_btnUpdateTypes.Click += new System.EventHandler(this.m_btnUpdateTypes_Click);
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Location = new System.Drawing.Point(392, 292);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 23);
			this.button1.TabIndex = 2;
			this.button1.Text = "Cancel";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// DlgBulkUpdateContentTypes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.button1;
			this.ClientSize = new System.Drawing.Size(500, 326);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.m_btnUpdateTypes);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgBulkUpdateContentTypes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Bulk Update Content Types";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.m_grpBoxVersioning.ResumeLayout(false);
			this.m_grpBoxVersioning.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
