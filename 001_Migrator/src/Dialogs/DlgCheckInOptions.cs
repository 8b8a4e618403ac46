/*
 * Shows a check-in form with the document URL read-only, a choice of minor, major or overwrite
 * check-in, and a comment box. The constructor stores the versioning flags and the next version
 * labels. It then calls InitVersioningOptions, which must run after InitializeComponent because it
 * changes the radio buttons that method creates. After the form closes, the caller reads
 * GetCheckInType and GetCheckInComment. Check In returns OK, and Cancel relies on the DialogResult
 * that the designer gives that button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
	public class DlgCheckInOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnCheckIn;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox m_txtCurrentURL;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_txtComment;
		private System.Windows.Forms.RadioButton m_rbtnMinor;
		private System.Windows.Forms.RadioButton m_rbtnMajor;
		private System.Windows.Forms.RadioButton m_rbtnOverwrite;
		private System.Windows.Forms.Label m_lblVersioningImpossible;

		private object						m_SelectedNode;

		private string							m_strNextMajor;
		private string							m_strNextMinor;
		private bool							m_bAllowVersioning;
		private bool							m_bAllowMinorVersion;

		public DlgCheckInOptions(
			string strUrl, string strNextMajor, string strNextMinor,
			bool bAllowVersioning, bool bAllowMinorVersion)
		{
			m_strNextMajor = "";
			m_strNextMinor = "";
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_lblVersioningImpossible.Visible = false;
			m_lblVersioningImpossible.Enabled = false;
			// A null or empty URL leaves the read-only box blank.
			if (!string.IsNullOrEmpty(strUrl))
				m_txtCurrentURL.Text = strUrl;

			m_bAllowVersioning = bAllowVersioning;
			
			m_bAllowMinorVersion = bAllowMinorVersion;
			
			m_strNextMajor = strNextMajor;
			
			m_strNextMinor = strNextMinor;
			
			InitVersioningOptions();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void m_btnCheckIn_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		public void SetSelectedObject(object objDoc)
		{
			m_SelectedNode = objDoc;
		}

		/// <summary>
		/// The text is trimmed, so a comment of only spaces comes back empty; the designer limits
		/// the box to 500 characters.
		/// </summary>
		public string GetCheckInComment()
		{
			return m_txtComment.Text.Trim();
		}
		
		/// <summary>
		/// Checked is read regardless of Enabled or Visible, so a hidden button that is still
		/// checked (Minor, by default from the designer) still decides the result; None is returned
		/// only when no button is checked.
		/// </summary>
		public Migrator.Connectors.AbstractConnector.CheckInTypes GetCheckInType()
		{
			if (m_rbtnMinor.Checked) 
				return Migrator.Connectors.AbstractConnector.CheckInTypes.Minor;
			else if (m_rbtnMajor.Checked)
				return Migrator.Connectors.AbstractConnector.CheckInTypes.Major;
			else if (m_rbtnOverwrite.Checked)
				return Migrator.Connectors.AbstractConnector.CheckInTypes.Overwrite;
			else
				return Migrator.Connectors.AbstractConnector.CheckInTypes.None;
		}

		private void InitVersioningOptions()
		{
			// For a next minor value of "1.1", the text becomes "(1.1) Minor Version".
			m_rbtnMinor.Text = string.Format("({0}) Minor Version", m_strNextMinor);
			m_rbtnMajor.Text = string.Format("({0}) Major Version", m_strNextMajor);
            
			if (!m_bAllowVersioning)
			{
				m_rbtnMajor.Enabled = false;
				m_rbtnMajor.Visible = false;
				m_rbtnMinor.Enabled = false;
				m_rbtnMinor.Visible = false;
				m_rbtnOverwrite.Enabled = false;
				m_rbtnOverwrite.Visible = false;
				m_lblVersioningImpossible.Visible = true;
				m_lblVersioningImpossible.Enabled = true;
				// The message takes the place of the hidden Minor button so it appears where the
				// choices would have been.
				m_lblVersioningImpossible.Location = m_rbtnMinor.Location;
			}

			// This runs even when versioning is off; checking Major clears Minor within the same
			// group, so Major becomes the default and the Minor text drops its version number.
			if (!m_bAllowMinorVersion)
			{
				m_rbtnMinor.Enabled = false;
				m_rbtnMinor.Text = "Minor Version";
				m_rbtnMajor.Checked = true;
			}
		}

        protected override void Dispose(bool disposing)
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
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Migrator.Dialogs.DlgCheckInOptions));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_lblVersioningImpossible = new System.Windows.Forms.Label();
			this.m_rbtnOverwrite = new System.Windows.Forms.RadioButton();
			this.m_rbtnMajor = new System.Windows.Forms.RadioButton();
			this.m_rbtnMinor = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.m_txtComment = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_txtCurrentURL = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnCheckIn = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_lblVersioningImpossible);
			this.groupBox1.Controls.Add(this.m_rbtnOverwrite);
			this.groupBox1.Controls.Add(this.m_rbtnMajor);
			this.groupBox1.Controls.Add(this.m_rbtnMinor);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.m_txtComment);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.m_txtCurrentURL);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(520, 249);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// m_lblVersioningImpossible
			// 
			this.m_lblVersioningImpossible.AutoSize = true;
			this.m_lblVersioningImpossible.Location = new System.Drawing.Point(198, 88);
			this.m_lblVersioningImpossible.Name = "m_lblVersioningImpossible";
			this.m_lblVersioningImpossible.Size = new System.Drawing.Size(257, 13);
			this.m_lblVersioningImpossible.TabIndex = 8;
			this.m_lblVersioningImpossible.Text = "Versioning is disabled for the current document library";
			// 
			// m_rbtnOverwrite
			// 
			this.m_rbtnOverwrite.AutoSize = true;
			this.m_rbtnOverwrite.Location = new System.Drawing.Point(89, 129);
			this.m_rbtnOverwrite.Name = "m_rbtnOverwrite";
			this.m_rbtnOverwrite.Size = new System.Drawing.Size(145, 17);
			this.m_rbtnOverwrite.TabIndex = 7;
			this.m_rbtnOverwrite.Text = "Overwrite Current Version";
			this.m_rbtnOverwrite.UseVisualStyleBackColor = true;
			// 
			// m_rbtnMajor
			// 
			this.m_rbtnMajor.AutoSize = true;
			this.m_rbtnMajor.Location = new System.Drawing.Point(89, 108);
			this.m_rbtnMajor.Name = "m_rbtnMajor";
			this.m_rbtnMajor.Size = new System.Drawing.Size(98, 17);
			this.m_rbtnMajor.TabIndex = 6;
			this.m_rbtnMajor.Text = "() Major Version";
			this.m_rbtnMajor.UseVisualStyleBackColor = true;
			// 
			// m_rbtnMinor
			// 
			this.m_rbtnMinor.AutoSize = true;
			this.m_rbtnMinor.Checked = true;
			this.m_rbtnMinor.Location = new System.Drawing.Point(89, 87);
			this.m_rbtnMinor.Name = "m_rbtnMinor";
			this.m_rbtnMinor.Size = new System.Drawing.Size(98, 17);
			this.m_rbtnMinor.TabIndex = 5;
			this.m_rbtnMinor.TabStop = true;
			this.m_rbtnMinor.Text = "() Minor Version";
			this.m_rbtnMinor.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(13, 162);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "Comment:";
			// 
			// m_txtComment
			// 
			this.m_txtComment.Location = new System.Drawing.Point(89, 162);
			this.m_txtComment.MaxLength = 500;
			this.m_txtComment.Multiline = true;
			this.m_txtComment.Name = "m_txtComment";
			this.m_txtComment.Size = new System.Drawing.Size(410, 68);
			this.m_txtComment.TabIndex = 4;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 88);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Version:";
			// 
			// m_txtCurrentURL
			// 
			this.m_txtCurrentURL.Location = new System.Drawing.Point(89, 20);
			this.m_txtCurrentURL.Multiline = true;
			this.m_txtCurrentURL.Name = "m_txtCurrentURL";
			this.m_txtCurrentURL.ReadOnly = true;
			this.m_txtCurrentURL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_txtCurrentURL.Size = new System.Drawing.Size(410, 57);
			this.m_txtCurrentURL.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "URL:";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(290, 271);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(112, 23);
			this.m_btnCancel.TabIndex = 0;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.button1_Click);
			// 
			// m_btnCheckIn
			// 
			this.m_btnCheckIn.Location = new System.Drawing.Point(418, 271);
			this.m_btnCheckIn.Name = "m_btnCheckIn";
			this.m_btnCheckIn.Size = new System.Drawing.Size(112, 23);
			this.m_btnCheckIn.TabIndex = 1;
			this.m_btnCheckIn.Text = "Check In";
			this.m_btnCheckIn.UseVisualStyleBackColor = true;
			this.m_btnCheckIn.Click += new System.EventHandler(this.m_btnCheckIn_Click);
			// 
			// DlgCheckInOptions
			// 
			this.AcceptButton = this.m_btnCheckIn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(551, 305);
			this.Controls.Add(this.m_btnCheckIn);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgCheckInOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Check In Document";
			this.TopMost = true;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
