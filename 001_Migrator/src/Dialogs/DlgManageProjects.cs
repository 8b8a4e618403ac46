/*
 * Lists the stored connection projects and lets the user create, edit, delete or open one.
 * FillList reads every project from ProjectManager into the list view, keeping each row's project
 * ID in its Tag. Delete, Edit and Open re-read the project by that ID before acting. New, Edit and
 * Delete reload the list after a successful change. Open runs a license check for the project's
 * type and closes the dialog, so the caller reads SelectedProject only after ShowDialog returns
 * OK. Header clicks re-sort the rows through a shared column sorter.
 */
using System;
using System.Windows.Forms;
using Migrator.Dialogs;
using Migrator.DataBase;
using ListViewSorter;
using System.Collections.Generic;
using Migrator.LicenseUtil;
using static Migrator.LicenseUtil.Configuration;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Form class for the database connection management
    /// </summary>
    public class DlgManageProjects : Form
    {
        // Instance variables

        /// <summary>
        /// Access to the list of projects in the settings database
        /// </summary>
        private ProjectManager m_prjManager;

        /// <summary>
        /// Currently selected project of the list view
        /// </summary>
        private Project m_SelectedProject;

        // Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView m_listViewProjects;
        private System.Windows.Forms.Button m_btnEdit;
        private System.Windows.Forms.Button m_btnNew;
        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.Button m_btnDelete;
        private System.Windows.Forms.Button m_btnOpen;
        private System.Windows.Forms.ImageList m_imageList;
        /// <summary>
        /// The same instance is installed as the list view's ListViewItemSorter, and
        /// listView_ColumnClick changes its column and order before each sort.
        /// </summary>
        private ListViewSorter.ListViewColumnSorter m_lvwColumnSorter;

        public DlgManageProjects()
        {
            // InitializeComponent does not create the image list, so it is built here and attached
            // to the list view further down.
            m_imageList = new System.Windows.Forms.ImageList();

            InitializeComponent();

            // The first, untitled column only carries the row icon, which is why FillList puts an
            // empty string in data[0].
            m_listViewProjects.Columns.Add("", 20, HorizontalAlignment.Left);
            m_listViewProjects.Columns.Add("Title", 200, HorizontalAlignment.Left);
            m_listViewProjects.Columns.Add("Local System", 220, HorizontalAlignment.Left);
            m_listViewProjects.Columns.Add("User / SOLRIFEN-Server", 165, HorizontalAlignment.Left);

            System.Drawing.Icon _ted = new System.Drawing.Icon(typeof(DlgManageProjects), "SpSiteOrg.ico");
            System.Drawing.Icon _sp = new System.Drawing.Icon(typeof(DlgManageProjects), "SpSiteOnline.ico");
            System.Drawing.Icon _ll = new System.Drawing.Icon(typeof(DlgManageProjects), "LiveLink.ico");

            // The order of these three Add calls fixes the indices 0, 1 and 2 that FillList
            // assigns to item.ImageIndex. Reordering them would show the wrong icon for each
            // project type.
            m_imageList.Images.Add(_ted); // on premises
            m_imageList.Images.Add(_ll); 
            m_imageList.Images.Add(_sp); // online

            m_listViewProjects.SmallImageList = m_imageList;

            // The sorter is attached and the column-click handler hooked before the list is
            // filled, so the first sort runs on the rows FillList adds.
            m_lvwColumnSorter = new ListViewSorter.ListViewColumnSorter();
            this.m_listViewProjects.ListViewItemSorter = m_lvwColumnSorter;
            this.m_listViewProjects.ColumnClick += new ColumnClickEventHandler(this.listView_ColumnClick);

            // No row is selected yet. m_listViewProjects_SelectedIndexChanged enables these
            // buttons once a selection exists.
            m_btnDelete.Enabled = false;
            m_btnEdit.Enabled = false;
            m_btnOpen.Enabled = false;

            // FillList depends on the manager, so it must be created before the list is first
            // filled.
            m_prjManager = new ProjectManager();

            // fill list with data from database
            FillList();

            // Adjust list columns to fit the content of the entries
            m_listViewProjects.AutoResizeColumns(System.Windows.Forms.ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        /// <summary>
        /// Access to the currently selected project
        /// </summary>
        public Project SelectedProject
        {
            get { return m_SelectedProject; }
            set { m_SelectedProject = value; }
        }


        /// <summary>
        /// Event handler for the closing button
        /// </summary>
        private void m_btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills the List with data from the database
        /// </summary>
        private void FillList()
        {
            // The wait cursor is reset to Default on both exits: the early return for an empty
            // result and the end of the loop.
            Cursor.Current = Cursors.WaitCursor;

            // load projects
            List<Project> arrProjects = m_prjManager.GetAllProjects();

            // The old rows are cleared before the empty check, so a database with no projects
            // shows an empty list and not stale rows.
            m_listViewProjects.Items.Clear();

            // add the items
            if (arrProjects == null || arrProjects.Count < 1)
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            foreach (Project prj in arrProjects)
            {
                string[] data = new string[4];
                data[0] = string.Empty;
                data[1] = prj.Title;
                data[2] = prj.SourceServer;
                if (!string.IsNullOrEmpty(prj.User))
                {
                    // For example, user "admin" and target "solrifen01" give "admin@solrifen01". Without a
                    // user, only the server is shown.
                    data[3] = string.Format("{0}@{1}", prj.User, prj.TargetServer);
                }
                else
                {
                    data[3] = prj.TargetServer;
                }

                ListViewItem item = new ListViewItem(data);
                // The ID is boxed as an int, and the Delete, Edit and Open handlers unbox it with
                // an (int) cast. Any other type stored here would make those casts throw.
                item.Tag = prj.ID;

                // Any other SOLRIFEN type (for example Veeva) keeps the default ImageIndex of -1 and
                // shows no icon.
                if (prj.RightSOLRIFENType == (int)SOLRIFENType.OpenText)
                {
                    // Index 1 is the second image added in the constructor.
                    item.ImageIndex = 1;
                }
                else if (prj.RightSOLRIFENType == (int)SOLRIFENType.SharePoint)
                {
                    // For SOLRIFENType.SharePoint, IsSPOnline picks image 2 (the third added), and
                    // any other value picks image 0.
                    if (prj.IsSPOnline)
                        item.ImageIndex = 2;
                    else
                        item.ImageIndex = 0;
                }
                
                m_listViewProjects.Items.Add(item);
            }

            // Adjust list columns to fit the content of the entries
            m_listViewProjects.AutoResizeColumns(System.Windows.Forms.ColumnHeaderAutoResizeStyle.ColumnContent);

            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Event handler for the "New" button
        /// </summary>
        private void m_btnNew_Click(object sender, System.EventArgs e)
        {
            // Create new project
            ProjectWizard dlg = new ProjectWizard();
            // With Manual positioning, the wizard opens with its top-left corner on this dialog's
            // top-left corner.
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.Location = this.Location;

            // The list is reloaded only when the wizard returns OK. On any other result the rows
            // stay as they were.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                FillList();
            }
        }


        /// <summary>
        /// Event handler for the "Delete" button
        /// </summary>
        private void m_btnDelete_Click(object sender, System.EventArgs e)
        {
            // MultiSelect is false in the designer, so at most one row can be selected here.
            if (m_listViewProjects.SelectedItems.Count == 1)
            {
                // The project is fetched again by ID instead of being taken from the row text. If
                // it no longer exists, the handler returns without a message.
                int projectID = (int)m_listViewProjects.SelectedItems[0].Tag;
                m_SelectedProject = m_prjManager.GetProjectByID(projectID);
                if (m_SelectedProject == null) return;

                // The message box offers only Yes and No, so every answer other than No goes on to
                // the delete.
                if (MessageBox.Show(
                    string.Format("Are you sure you want to delete the connection{0}\"{1}\"?", System.Environment.NewLine, m_SelectedProject.Title), 
                    "Delete a Connection",MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                
                // Project delete
                if (m_SelectedProject.Delete())
                {
                    // project deleted
                    m_SelectedProject = null;
                    // The list is reloaded only when Delete reports success. On false the row
                    // stays, and m_SelectedProject keeps the loaded project.
                    FillList();
                }
            }
        }


        /// <summary>
        /// Event handler for selection changes in the ListView
        /// </summary>
        private void m_listViewProjects_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With MultiSelect off, Count is 0 or 1, so the three buttons follow whether a row is
            // selected.
            if (m_listViewProjects.SelectedItems.Count > 0)
            {
                this.m_btnDelete.Enabled = true;
                this.m_btnEdit.Enabled = true;
                this.m_btnOpen.Enabled = true;
            }
            else
            {
                this.m_btnDelete.Enabled = false;
                this.m_btnEdit.Enabled = false;
                this.m_btnOpen.Enabled = false;
            }
        }


        /// <summary>
        /// Event handler for the "Open" button
        /// </summary>
        private void m_btnOpen_Click(object sender, System.EventArgs e)
        {
            // Each SOLRIFEN type that has its own license flag is checked here. A failed check clears
            // the selection, so the dialog closes with Cancel and callers find SelectedProject
            // null. Types without a check below pass through unchanged.
            if (m_listViewProjects.SelectedItems.Count > 0)
            {
                int projectID = (int)m_listViewProjects.SelectedItems[0].Tag;
                // A project that can no longer be found leaves m_SelectedProject null, so the
                // dialog also closes with Cancel in that case.
                m_SelectedProject = m_prjManager.GetProjectByID(projectID);

                // Own permission required
                if (m_SelectedProject != null && m_SelectedProject.RightSOLRIFENType == (int)SOLRIFENType.OpenText)
                {
                    if (!Configuration.IsLLActive())
                    {
                        m_SelectedProject = null;
                    }
                }
                // Own permission required
                if (m_SelectedProject != null && m_SelectedProject.RightSOLRIFENType == (int)SOLRIFENType.SharePoint)
                {
                    if (!Configuration.IsSPActive())
                    {
                        m_SelectedProject = null;
                    }
                }
                // Own permission required
                if (m_SelectedProject != null && m_SelectedProject.RightSOLRIFENType == (int)SOLRIFENType.Veeva)
                {
                    if (!Configuration.IsVVActive())
                    {
                        m_SelectedProject = null;
                    }
                }

                if (m_SelectedProject != null)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                
                // The DialogResult set just above is what ShowDialog returns to the caller.
                this.Close();
            }
        }


        /// <summary>
        /// Event handler for items with double click
        /// </summary>
        private void m_listViewProjects_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking a row takes the same path as the Open button, including the license
            // checks and closing the dialog.
            m_btnOpen_Click(sender, e);
        }


        /// <summary>
        /// Event handler for the "Edit" button
        /// </summary>
        private void m_btnEdit_Click(object sender, System.EventArgs e)
        {
            if (m_listViewProjects.SelectedItems.Count == 1)
            {
                int projectID = (int)m_listViewProjects.SelectedItems[0].Tag;
                m_SelectedProject = m_prjManager.GetProjectByID(projectID);
                if (m_SelectedProject == null) return;

                // An edit dialog exists only for SOLRIFENType.SharePoint. For every other type the
                // Edit button loads the project and then does nothing.
                if (m_SelectedProject.RightSOLRIFENType == (int)SOLRIFENType.SharePoint)
                {
                    // Open the dialog box for editing the connection properties
                    DlgEditSharePointProject dlg = new DlgEditSharePointProject(m_SelectedProject);
                    // CenterParent centers the editor over this dialog because it is shown with
                    // this as owner.
                    dlg.StartPosition = FormStartPosition.CenterParent;

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // The list is reloaded only when the editor returns OK.
                        FillList();
                    }
                }
            }
        }


        #region List column click

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The handler works on the sender instead of m_listViewProjects directly.
            ListView localControl = (ListView)sender;
            if (localControl == null)
                return;

            // Determine if clicked column is already the column that is being sorted.
            this.m_lvwColumnSorter = localControl.ListViewItemSorter as ListViewColumnSorter;
            // If the control's sorter is not a ListViewColumnSorter, the field becomes null, and
            // Sort below runs without changing any sort options.
            if (this.m_lvwColumnSorter != null)
            {
                // Clicking the column that is already sorted flips its direction. For example, two
                // clicks on "Title" sort it ascending and then descending.
                if (e.Column == this.m_lvwColumnSorter.SortColumn)
                {
                    // Reverse the current sort direction for this column.
                    if (this.m_lvwColumnSorter.Order == SortOrder.Ascending)
                        this.m_lvwColumnSorter.Order = SortOrder.Descending;
                    else
                        this.m_lvwColumnSorter.Order = SortOrder.Ascending;
                }
                else
                {
                    // Set the column number that is to be sorted; default to ascending.
                    this.m_lvwColumnSorter.SortColumn = e.Column;
                    // Changing to another column always restarts at ascending, whatever the
                    // previous column's order was.
                    this.m_lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }

            // Perform the sort with these new sort options.
            try
            {
                // Any exception thrown while sorting is caught and discarded, leaving the rows in
                // their current order.
                localControl.Sort();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgManageProjects));
            groupBox1 = new System.Windows.Forms.GroupBox();
            m_listViewProjects = new System.Windows.Forms.ListView();
            groupBox2 = new System.Windows.Forms.GroupBox();
            m_btnOpen = new System.Windows.Forms.Button();
            m_btnDelete = new System.Windows.Forms.Button();
            m_btnClose = new System.Windows.Forms.Button();
            m_btnEdit = new System.Windows.Forms.Button();
            m_btnNew = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox1.Controls.Add(m_listViewProjects);
            groupBox1.Controls.Add(groupBox2);
            groupBox1.Location = new System.Drawing.Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(910, 457);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Connection List";
            // 
            // m_listViewProjects
            // 
            m_listViewProjects.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_listViewProjects.FullRowSelect = true;
            m_listViewProjects.GridLines = true;
            m_listViewProjects.HideSelection = false;
            m_listViewProjects.Location = new System.Drawing.Point(6, 19);
            m_listViewProjects.MultiSelect = false;
            m_listViewProjects.Name = "m_listViewProjects";
            m_listViewProjects.Size = new System.Drawing.Size(792, 432);
            m_listViewProjects.Sorting = System.Windows.Forms.SortOrder.Ascending;
            m_listViewProjects.TabIndex = 1;
            m_listViewProjects.UseCompatibleStateImageBehavior = false;
            m_listViewProjects.View = System.Windows.Forms.View.Details;
            m_listViewProjects.SelectedIndexChanged += new System.EventHandler(m_listViewProjects_SelectedIndexChanged);
            m_listViewProjects.DoubleClick += new System.EventHandler(m_listViewProjects_DoubleClick);
            // 
            // groupBox2
            // 
            groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            groupBox2.Controls.Add(m_btnOpen);
            groupBox2.Controls.Add(m_btnDelete);
            groupBox2.Controls.Add(m_btnClose);
            groupBox2.Controls.Add(m_btnEdit);
            groupBox2.Controls.Add(m_btnNew);
            groupBox2.Location = new System.Drawing.Point(804, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(106, 457);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            // 
            // m_btnOpen
            // 
            m_btnOpen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_btnOpen.Location = new System.Drawing.Point(19, 19);
            m_btnOpen.Name = "m_btnOpen";
            m_btnOpen.Size = new System.Drawing.Size(75, 23);
            m_btnOpen.TabIndex = 4;
            m_btnOpen.Text = "Open";
            m_btnOpen.UseVisualStyleBackColor = true;
            m_btnOpen.Click += new System.EventHandler(m_btnOpen_Click);
            // 
            // m_btnDelete
            // 
            m_btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_btnDelete.Location = new System.Drawing.Point(19, 132);
            m_btnDelete.Name = "m_btnDelete";
            m_btnDelete.Size = new System.Drawing.Size(75, 23);
            m_btnDelete.TabIndex = 3;
            m_btnDelete.Text = "Delete";
            m_btnDelete.UseVisualStyleBackColor = true;
            m_btnDelete.Click += new System.EventHandler(m_btnDelete_Click);
            // 
            // m_btnClose
            // 
            m_btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_btnClose.Location = new System.Drawing.Point(19, 428);
            m_btnClose.Name = "m_btnClose";
            m_btnClose.Size = new System.Drawing.Size(75, 23);
            m_btnClose.TabIndex = 2;
            m_btnClose.Text = "Close";
            m_btnClose.UseVisualStyleBackColor = true;
            m_btnClose.Click += new System.EventHandler(m_btnClose_Click);
            // 
            // m_btnEdit
            // 
            m_btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_btnEdit.Location = new System.Drawing.Point(19, 94);
            m_btnEdit.Name = "m_btnEdit";
            m_btnEdit.Size = new System.Drawing.Size(75, 23);
            m_btnEdit.TabIndex = 1;
            m_btnEdit.Text = "Edit";
            m_btnEdit.UseVisualStyleBackColor = true;
            m_btnEdit.Click += new System.EventHandler(m_btnEdit_Click);
            // 
            // m_btnNew
            // 
            m_btnNew.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_btnNew.Location = new System.Drawing.Point(19, 55);
            m_btnNew.Name = "m_btnNew";
            m_btnNew.Size = new System.Drawing.Size(75, 23);
            m_btnNew.TabIndex = 0;
            m_btnNew.Text = "New";
            m_btnNew.UseVisualStyleBackColor = true;
            m_btnNew.Click += new System.EventHandler(m_btnNew_Click);
            // 
            // DlgManageProjects
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            CancelButton = m_btnClose;
            ClientSize = new System.Drawing.Size(934, 481);
            Controls.Add(groupBox1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(1200, 670);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(800, 500);
            Name = "DlgManageProjects";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Connection Manager";
            TopMost = true;
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
