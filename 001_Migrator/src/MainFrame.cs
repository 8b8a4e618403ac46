/*
 * Main window of a two-pane transfer tool. On load, or after a connection is created or picked,
 * OpenProject stores the project and sets the target type, and InitViews then logs into the source
 * and target systems through ConnectorManager and has ViewsLoader fill the left and right tree and
 * list panes. The right pane's list slot is swapped at run time among the detail list, a version
 * list and a properties list, and m_CurrentListView plus two flags record which one is docked. The
 * logging level is read from DBSettings when the window is built and written back whenever the
 * user picks a level. OpenProject must run before InitViews, because InitViews does nothing while
 * m_pProject is null.
 */
using ClosedXML.Excel;
using log4net;
using Migrator.Connectors;
using Migrator.DataBase;
using Migrator.Dialogs;
using Migrator.LicenseUtil;
using Migrator.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Migrator
{
    /// <summary>
    /// Besides handling its own menus, the form exposes its panes, tab pages and location boxes as
    /// properties so that ViewsLoader and the list views can fill and update them.
    /// </summary>
    public class MainFrame : System.Windows.Forms.Form
    {
        #region internal members

        /// <summary>
        /// Project currently shown; it stays null until OpenProject finds one. The close prompts,
        /// InitViews and the filter status all check or read it.
        /// </summary>
        private DataBase.Project m_pProject;
        /// <summary>
        /// Built on the first ShowVersionList call and kept afterwards; later calls reset its
        /// contents instead of building a new one.
        /// </summary>
        private MigratorListView m_versionsListView;
        /// <summary>
        /// Rebuilt from scratch on each ShowPropertiesList call that is not ignored.
        /// </summary>
        private PropertiesListView m_propertiesListView;
        private ViewsLoader m_pViewsLoader;
        /// <summary>
        /// Set by ShowVersionList and cleared only by ShowDetailList. The tree toggle uses it to
        /// decide which list to move.
        /// </summary>
        bool m_bRightVersionViewActive;
        /// <summary>
        /// Set by ShowPropertiesList and cleared only by ShowDetailList. While it is set, further
        /// ShowPropertiesList calls are ignored.
        /// </summary>
        bool m_bRightPropertiesViewActive;
        /// <summary>
        /// Taken by reflection so that the logger below is named after this class without a typed
        /// literal.
        /// </summary>
        static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        static readonly ILog log = LogManager.GetLogger(classType);

        #endregion

        #region Windows Form Designer generated code
        #region internal members
        /// <summary>
        /// Second status-bar field showing the active filter. It is created in code by
        /// CreateAdditionalStatusLabel, not by the designer, so it can be null.
        /// </summary>
        private ToolStripStatusLabel m_filterStatus;
        #endregion
        #region Windows member
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip m_menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_SettingsMainMenu;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStrip m_MainToolBar;
        private System.Windows.Forms.StatusStrip m_statusBar;
        private System.Windows.Forms.SplitContainer m_splitContainerHorizontal;
        private System.Windows.Forms.TabControl m_tabControlDown;
        private System.Windows.Forms.TabPage m_tabPageTransfers;
        private ActionLogView m_listViewActionLog;
        private System.Windows.Forms.SplitContainer m_splitContainerVertical;
        private System.Windows.Forms.TabControl m_tabControlSource;
        private System.Windows.Forms.TabPage m_tabPageSource;
        private System.Windows.Forms.TabControl m_tabControlTarget;
        private System.Windows.Forms.TabPage m_tabPageTarget;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createNewProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_tsbCreateProject;
        private System.Windows.Forms.ToolStripMenuItem openAProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton m_tsbOpenProject;
        private ToolStripStatusLabel m_statusLabel;
        private ToolStripMenuItem m_ShowLeftTreeMenuItem;
        private ToolStripMenuItem m_ShowRightTreeMenuItem;
        private SplitContainer m_splitContainerLeft;
        private SplitContainer m_splitContainerSource;
        private TreeView m_LeftTreeView;
        private MigratorListView m_LeftListView;
        private TextBox m_txtLocationLeft;
        private Button m_btnLeftBack;
        private SplitContainer m_splitContainerRight;
        private SplitContainer m_splitContainerTarget;
        private TreeView m_treeViewDestination;
        private MigratorListView m_RightListView;
        /// <summary>
        /// Whichever list currently sits in the right list slot. The Show methods remove this
        /// control before docking another, so it must always point at the docked list.
        /// </summary>
        private ListView m_CurrentListView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_tsbFilter;
        private System.Windows.Forms.ToolStripMenuItem aboutCalviToToolStripMenuItem;
        private ToolStripMenuItem m_filterMenuItem;
        private Button m_btnBackRight;
        private TextBox m_txtLocationRight;
        private ToolStripMenuItem licenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webSiteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem m_menuItemLogFile;
        private ToolStripMenuItem infoLevelToolStripMenuItem;
        private ToolStripMenuItem warningLevelToolStripMenuItem;
        private ToolStripMenuItem errorToolStripMenuItem;
        private ToolStripMenuItem showLogFileToolStripMenuItem;
        private ToolStripMenuItem debugToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton m_tsbSettings;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem toolStripMenuItemHelp;
        private ToolStripSeparator toolStripSeparator8;
        /// <summary>
        /// Constructor
        /// </summary>
        public MainFrame()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Filter commands stay disabled until OpenProject has a project whose filter they can
            // edit.
            m_tsbFilter.Enabled = false;
            // Kept in step with the toolbar button; OpenProject enables both together.
            m_filterMenuItem.Enabled = false;

            // The loader gets this form so it can reach the panes through the public properties
            // below.
            m_pViewsLoader = new ViewsLoader(this);

            // Create the detail info for the target compare view

            InitDetailsListViews();

            // Must follow InitializeComponent, because it sets the Checked state of the logging
            // menu items created there.
            ResetLoggingLevel();

            // Create addinational status label
            CreateAdditionalStatusLabel();
        }

        #endregion

        /// <summary>
        /// True while a version or properties list replaces the normal right detail list.
        /// </summary>
        public bool AdditionalViewsActive()
        {
            return m_bRightVersionViewActive || m_bRightPropertiesViewActive;
        }

        #region Init views

        /// <summary>
        /// Columns, multi-select and the back-reference are set only when the configured source
        /// type is FileSystem; for other types both lists keep the designer state, where MainFrame
        /// is null.
        /// </summary>
        private void InitDetailsListViews()
        {
            var sourceSOLRIFENType = Configuration.GetSourceSolrifenType();
            if (sourceSOLRIFENType == Configuration.SOLRIFENType.FileSystem)
            {
                LeftListView.MainFrame = this;
                LeftListView.Columns.Add("Name", 200, HorizontalAlignment.Left);
                LeftListView.Columns.Add("Last Modified Date", 115, HorizontalAlignment.Left);
                LeftListView.Columns.Add("Size", 80, HorizontalAlignment.Right);

                LeftListView.MultiSelect = true;
                RightListView.MainFrame = this;
                RightListView.Columns.Add("Name", 200, HorizontalAlignment.Left);
                RightListView.Columns.Add("Last Modified Date", 115, HorizontalAlignment.Left);
                RightListView.Columns.Add("Size", 80, HorizontalAlignment.Right);
                RightListView.MultiSelect = true;
            }

            // The right detail list starts as the docked list, so the first ShowVersionList or
            // ShowPropertiesList call removes it.
            m_CurrentListView = m_RightListView;
        }
        /// <summary>
        /// Connects both sides of the current project in turn and loads each pane whose login
        /// succeeded. Panes whose login failed are cleared and their tab title is marked as not
        /// connected.
        /// </summary>
        private void InitViews()
        {
            var sourceSOLRIFENType = Configuration.GetSourceSolrifenType();
            bool bLeftConnSucceeded = false;
            // With no project open, nothing is connected and the panes keep whatever they already
            // show.
            if (m_pProject != null)
            {
                string nameOfSourceSystem = ProjectManager.NameOfSourceSystem;

                LeftTabPage.Text = String.Format("SOLRIFEN: {0}", nameOfSourceSystem);

                // The wait cursor covers the login call, which blocks the UI thread until it
                // returns.
                Cursor.Current = Cursors.WaitCursor;
                SetStatusBar(String.Format("Connecting to the {0}-Server: {1}...", ProjectManager.NameOfSourceSystemL, m_pProject.SourceServer));
                // Login receives the project's left type and the whole project, and its boolean
                // result decides whether the left pane is loaded or cleared.
                bLeftConnSucceeded = ConnectorManager.Login(m_pProject.LeftSOLRIFENType, m_pProject);
                Cursor.Current = Cursors.Default;

                // On success the status bar walks through loading and ends at "Ready"; on failure
                // it keeps the failure text.
                if (bLeftConnSucceeded)
                {
                    SetStatusBar(String.Format("Load the {0} Tree in the target view...", ProjectManager.NameOfSourceSystemL));
                    m_pViewsLoader.LoadLeftViews();
                    SetStatusBar("Ready");
                }
                else
                {
                    LeftTabPage.Text = String.Format("SOLRIFEN: {0} (not connected)", ProjectManager.NameOfSourceSystem);
                    SetStatusBar(String.Format("Connecting to the {0}-Server: {1} failed", ProjectManager.NameOfSourceSystemL, m_pProject.SourceServer));
                }

                // The target side is tried whatever the source result, so one unreachable server
                // does not block the other pane.
                string nameOfTargetSystem = ProjectManager.NameOfTargetSystem;

                TargetTabPage.Text = String.Format("SOLRIFEN: {0}", nameOfTargetSystem);

                Cursor.Current = Cursors.WaitCursor;
                SetStatusBar(String.Format("Connecting to the {0}-Server: {1}...", ProjectManager.NameOfTargetSystemL, m_pProject.TargetServer));
                // Same pattern as the left login, using the project's right type.
                bool bRightConnSucceeded = ConnectorManager.Login(m_pProject.RightSOLRIFENType, m_pProject);
                Cursor.Current = Cursors.Default;

                if (bRightConnSucceeded)
                {
                    SetStatusBar(String.Format("Load the {0} Tree in the target view...", ProjectManager.NameOfTargetSystemL));
                    m_pViewsLoader.LoadRightViews();
                    SetStatusBar("Ready");
                }
                else
                {
                    TargetTabPage.Text = String.Format("SOLRIFEN: {0} (not connected)", ProjectManager.NameOfTargetSystem);
                    SetStatusBar(String.Format("Connecting to the {0}-Server: {1} failed", ProjectManager.NameOfTargetSystemL, m_pProject.TargetServer));
                }

                // Clearing waits until both logins have been attempted, so the status bar still
                // shows the last connection message.
                if (!bLeftConnSucceeded)
                {
                    m_pViewsLoader.ClearLeftViews();
                    // Empties the read-only path box above the left list; the setter repaints it
                    // at once.
                    this.LocationLeft = string.Empty;
                }

                if (!bRightConnSucceeded)
                {
                    m_pViewsLoader.ClearRightViews();
                    this.LocationRight = string.Empty;
                }
            }
        }

        #endregion

        #region file menu events

        /// <summary>
        /// Asks for confirmation only while a project is open; with none open, the window closes
        /// straight away.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_pProject != null)
            {
                // Display the appropriate icon and text.
                DialogResult result = MessageBox.Show("Are you sure you want to close the current connection and exit CalviTo?",
                                      "Closing CalviTo", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // Any answer other than Yes keeps the window open.
                if (result != DialogResult.Yes)
                    return;
            }
            Close();
        }

        // opens already existing project
        private void OpenProject(DataBase.Project pProject)
        {
            // A null argument means "reopen the last project", which ProjectManager supplies and
            // which may itself be null.
            ProjectManager pProjectManager = new ProjectManager();
            if (pProject == null)
            {
                m_pProject = pProjectManager.GetLastProject();
            }
            else
            {
                m_pProject = pProject;
            }

            // fills up structures of shown project
            if (m_pProject != null)
            {
                // Title and status reflect the project before any login happens; InitViews does
                // the actual connecting.
                this.Text = String.Format("SOLRIFEN Shuttle | Connected to {0}", m_pProject.Title);
                SetStatusBar(String.Format("Connecting to {0}", m_pProject.Title));

                // sets up current project
                ProjectManager.CurrentProject = m_pProject;

                // Filter commands are enabled only once a project exists, because GetFilterStatus
                // reads it.
                m_tsbFilter.Enabled = true;
                m_filterMenuItem.Enabled = true;

                // The stored right type is cast to the enum and saved as the global target type,
                // which ShowVersionList reads later when it builds its list.
                var solrifenType = (Configuration.SOLRIFENType)m_pProject.RightSOLRIFENType;
                Configuration.SetTargetSolrifenType(solrifenType);

                // Shows the open project's filter title, or clears the label, in the extra status
                // field.
                GetFilterStatus();
            }
        }

        /// <summary>
        /// Null until a project has been opened.
        /// </summary>
        public DataBase.Project CurrentProject
        {
            get
            {
                return m_pProject;
            }
        }

        public TreeView LeftTreeView
        {
            get
            {
                return m_LeftTreeView;
            }
            set
            {
                m_LeftTreeView = value;
            }
        }

        public MigratorListView LeftListView
        {
            get
            {
                return m_LeftListView;
            }
            set
            {
                m_LeftListView = value;
            }

        }

        /// <summary>
        /// ViewsLoader created in the constructor; other code may replace it through the setter.
        /// </summary>
        public Views.ViewsLoader MainViewLoader
        {
            get
            {
                return m_pViewsLoader;
            }
            set
            {
                m_pViewsLoader = value;
            }
        }

        public MigratorListView RightVersionList
        {
            get
            {
                return m_versionsListView;
            }
            set
            {
                m_versionsListView = value;
            }
        }

        public MigratorListView RightListView
        {
            get
            {
                return m_RightListView;
            }
            set
            {
                m_RightListView = value;
            }
        }

        public TreeView RightTreeView
        {
            get
            {
                return m_treeViewDestination;
            }
            set
            {
                m_treeViewDestination = value;
            }
        }
        public TabControl SourceTabControl
        {
            get
            {
                return m_tabControlSource;
            }
            set
            {
                m_tabControlSource = value;
            }

        }
        public TabPage LeftTabPage
        {
            get
            {
                return m_tabPageSource;
            }
            set
            {
                m_tabPageSource = value;
            }
        }

        public TabPage TargetTabPage
        {
            get
            {
                return m_tabPageTarget;
            }
            set
            {
                m_tabPageTarget = value;
            }
        }


        /// <summary>
        /// Read-only access to the split that holds the left tree and list, used when the list slot
        /// is rearranged elsewhere.
        /// </summary>
        public SplitContainer LeftSplitContainer
        {
            get
            {
                return m_splitContainerSource;
            }
        }

        public SplitContainer RightSplitContainer
        {
            get
            {
                return m_splitContainerTarget;
            }
        }

        /// <summary>
        /// Text of the read-only path box over the left list.
        /// </summary>
        public string LocationLeft
        {
            get { return m_txtLocationLeft.Text; }
            set
            {
                // Refresh forces an immediate repaint so the path shows even while a long load
                // blocks the UI thread.
                m_txtLocationLeft.Text = value;
                m_txtLocationLeft.Refresh();
            }
        }

        /// <summary>
        /// Path box over the right list; it works the same way as LocationLeft.
        /// </summary>
        public string LocationRight
        {
            get { return m_txtLocationRight.Text; }
            set
            {
                m_txtLocationRight.Text = value;
                m_txtLocationRight.Refresh();
            }
        }

        public ActionLogView ActionLogView
        {
            get
            {
                return m_listViewActionLog;
            }
        }

        /// <summary>
        /// When the wizard returns OK, the project reported as the last one is opened and
        /// connected; Cancel leaves the current state untouched.
        /// </summary>
        private void createNewProjectToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ProjectWizard wizard = new ProjectWizard();
            wizard.StartPosition = FormStartPosition.CenterParent;
            DialogResult result = wizard.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                OpenProject(null);
                InitViews();
            }
        }

        /// <summary>
        /// At start the last connection opens again; with none stored nothing is opened.
        /// </summary>
        private void MainFrame_Load(object sender, System.EventArgs e)
        {
            // OpenProject must come first, because InitViews returns at once when m_pProject is
            // still null.
            OpenProject(null);
            InitViews();
        }

        private void openAProjectToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Lets the user pick one of the stored projects; its selection is read only when the
            // dialog returns OK.
            DlgManageProjects dlgSel = new DlgManageProjects();
            dlgSel.StartPosition = FormStartPosition.CenterParent;
            Cursor.Current = Cursors.WaitCursor;
            DialogResult result = dlgSel.ShowDialog(this);
            Cursor.Current = Cursors.Default;
            if (result == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                // Passes the chosen project directly, so OpenProject does not fall back to the
                // last project unless the selection is null.
                OpenProject(dlgSel.SelectedProject);
                InitViews();
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region member functions

        /// <summary>
        /// The toolbar button reuses the menu handler, so both go through the same wizard flow.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            createNewProjectToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Mirrors the open-project menu item.
        /// </summary>
        private void tsbOpenProject_Click(object sender, System.EventArgs e)
        {
            openAProjectToolStripMenuItem_Click(sender, e);
        }


        /// <summary>
        /// Adds the filter field to the status bar at run time; it does nothing if the designer
        /// status bar is missing.
        /// </summary>
        private void CreateAdditionalStatusLabel()
        {
            if (m_statusBar == null) return;

            m_filterStatus = new ToolStripStatusLabel();
            // AutoSize is off so that the fixed width below holds whatever filter title is shown.
            m_filterStatus.AutoSize = false;
            m_filterStatus.Text = "";
            m_filterStatus.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
            m_filterStatus.TextAlign = ContentAlignment.MiddleLeft;
            m_filterStatus.Anchor = AnchorStyles.Right;
            m_filterStatus.DisplayStyle = ToolStripItemDisplayStyle.Text;
            m_filterStatus.BorderStyle = Border3DStyle.SunkenInner;
            m_filterStatus.Width = 270;

            // Appended after the designer's label, so it appears to the right of the general
            // status text.
            m_statusBar.Items.Add(m_filterStatus);
        }


        /// <summary>
        /// Silently does nothing if the filter field was never created.
        /// </summary>
        private void SetFilterStatusBar(string strMsg)
        {
            if (m_filterStatus == null) return;

            m_filterStatus.Text = strMsg;
        }

        /// <summary>
        /// Refreshing the strip repaints the label at once, which InitViews relies on to show
        /// progress between blocking logins.
        /// </summary>
        private void SetStatusBar(string strMsg)
        {
            m_statusLabel.Text = strMsg;
            m_statusBar.Refresh();
        }

        /// <summary>
        /// Returns false only when the license dialog reports Expired or when setting it up throws;
        /// every other run type counts as usable. With bShowInfo the dialog is shown for
        /// information, as from the License menu.
        /// </summary>
        public bool CheckProbStart(bool bShowInfo)
        {
            try
            {
                // Both license files are looked up in the application data folder returned by
                // FSHelper.
                ConfigSetup configSetup = new ConfigSetup(Configuration.GetAppVersionLabel(),
                                                      Common.FSHelper.GetAppDataFolder() + "\\License.key",
                                                      Common.FSHelper.GetAppDataFolder() + "\\AppSettings.key",
                                                      "LICENSE_PASSWORD_PLACEHOLDER", 15, 10, "273");
                // placeholder: supply the license key bytes
                byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                             0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                             0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                configSetup.TripleDESKey = key;

                // The dialog's result decides the outcome; nothing else about the license is
                // checked here.
                if (configSetup.ShowDialog(bShowInfo) == ConfigSetup.RunTypes.Expired)
                    return (false);

                return true;
            }
            catch (Exception exp)
            {
                // The inner exception's message is appended when present, otherwise an empty
                // string, so the log line keeps the same shape.
                string message = String.Format("Error occurs during checking license key. The exception: {0}, {1}", exp.Message,
                                               exp.InnerException != null ? exp.InnerException.Message : string.Empty);
                log.Error(message);
                // The user sees only a generic message, while the details go to the log.
                MessageBox.Show("No valid license found for this product.");
                return false;
            }
        }

        #endregion

        #region view

        /// <summary>
        /// CheckOnClick has already flipped Checked, so it holds the new state. Hiding the tree
        /// lifts the left list out of the nested split into the outer panel; in every other case
        /// the nested split is put back and the list returns to its right half.
        /// </summary>
        private void m_ShowLeftTreeMenuItem_Click(object sender, EventArgs e)
        {
            // The parent test makes hiding apply only while the nested split is still in place, so
            // a second hide does not remove it twice.
            if (m_ShowLeftTreeMenuItem.Checked == false && m_splitContainerSource.Parent == m_splitContainerLeft.Panel2)
            {
                m_splitContainerLeft.Panel2.Controls.Remove(m_splitContainerSource);
                m_splitContainerLeft.Panel2.Controls.Add(m_LeftListView);
            }
            else
            {
                m_splitContainerLeft.Panel2.Controls.Remove(m_LeftListView);
                m_splitContainerLeft.Panel2.Controls.Add(m_splitContainerSource);
                m_splitContainerSource.Panel2.Controls.Add(m_LeftListView);
            }
        }

        /// <summary>
        /// Right-side version of the tree toggle. It moves whichever list is currently active: the
        /// detail list, the version list or the properties list, checked in that order.
        /// </summary>
        private void m_ShowRightTreeMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding happens only while the nested target split is still inside the outer panel.
            if (m_ShowRightTreeMenuItem.Checked == false && m_splitContainerTarget.Parent == m_splitContainerRight.Panel2)
            {
                if (m_bRightVersionViewActive == false && m_bRightPropertiesViewActive == false)
                {
                    m_splitContainerRight.Panel2.Controls.Remove(m_splitContainerTarget);
                    m_splitContainerRight.Panel2.Controls.Add(m_RightListView);
                }
                else if (m_bRightVersionViewActive)
                {
                    m_splitContainerRight.Panel2.Controls.Remove(m_splitContainerTarget);
                    m_splitContainerRight.Panel2.Controls.Add(m_versionsListView);
                }
                else if (m_bRightPropertiesViewActive)
                {
                    m_splitContainerRight.Panel2.Controls.Remove(m_splitContainerTarget);
                    m_splitContainerRight.Panel2.Controls.Add(m_propertiesListView);
                }
            }
            else
            {
                // When showing, the nested split is put back into the outer panel first and the
                // active list is then placed in its right half.
                if (m_bRightVersionViewActive == false && m_bRightPropertiesViewActive == false)
                {
                    m_splitContainerRight.Panel2.Controls.Remove(m_RightListView);
                    m_splitContainerRight.Panel2.Controls.Add(m_splitContainerTarget);
                    m_splitContainerTarget.Panel2.Controls.Add(m_RightListView);
                }
                else if (m_bRightVersionViewActive)
                {
                    m_splitContainerRight.Panel2.Controls.Remove(m_versionsListView);
                    m_splitContainerRight.Panel2.Controls.Add(m_splitContainerTarget);
                    m_splitContainerTarget.Panel2.Controls.Add(m_versionsListView);
                }
                else if (m_bRightPropertiesViewActive)
                {
                    m_splitContainerRight.Panel2.Controls.Remove(m_propertiesListView);
                    m_splitContainerRight.Panel2.Controls.Add(m_splitContainerTarget);
                    m_splitContainerTarget.Panel2.Controls.Add(m_propertiesListView);
                }
            }
        }

        ///
        /// Show the version properties
        ///
        public void ShowPropertiesList(object objElement)
        {
            if (m_bRightPropertiesViewActive ||
                objElement == null)
                return;

            // A new view is created on every call that gets this far; the previous properties list
            // is simply no longer referenced here.
            m_propertiesListView = new PropertiesListView();

            m_propertiesListView.AllowDrop = false;
            m_propertiesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            m_propertiesListView.FullRowSelect = true;
            m_propertiesListView.HideSelection = false;
            m_propertiesListView.Location = new System.Drawing.Point(0, 0);
            m_propertiesListView.MainFrame = this;
            m_propertiesListView.MultiSelect = true;
            m_propertiesListView.Name = "propertiesListView";
            m_propertiesListView.ParentNode = null;
            m_propertiesListView.Size = new System.Drawing.Size(320, 292);
            m_propertiesListView.TabIndex = 0;
            m_propertiesListView.UseCompatibleStateImageBehavior = false;
            m_propertiesListView.View = System.Windows.Forms.View.Details;
            // Two columns: property name and value, 140 and 185 pixels wide.
            m_propertiesListView.Columns.Add("Property Name", 140, HorizontalAlignment.Left);
            m_propertiesListView.Columns.Add("Value", 185, HorizontalAlignment.Left);
            m_propertiesListView.Items.Clear();

            // The list goes into the nested split when the right tree is visible, and straight
            // into the outer panel when it is hidden.
            if (m_splitContainerTarget.Parent == m_splitContainerRight.Panel2)
            {
                m_splitContainerTarget.Panel2.Controls.Remove(m_CurrentListView);
                m_splitContainerTarget.Panel2.Controls.Add(m_propertiesListView);
            }
            else
            {
                m_splitContainerRight.Panel2.Controls.Remove(m_CurrentListView);
                m_splitContainerRight.Panel2.Controls.Add(m_propertiesListView);
            }

            // Recorded as the docked list before it is filled, so ShowDetailList can find it and
            // swap it back out.
            m_CurrentListView = m_propertiesListView;
            m_propertiesListView.Element = objElement;
            // Element must be assigned before FillData, which builds the rows from it.
            m_propertiesListView.FillData();
            // Setting this flag makes later calls return early until ShowDetailList clears it.
            m_bRightPropertiesViewActive = true;
        }

        /// <summary>
        /// Swaps the right list slot to the version list. It builds that list once, resets it on
        /// later calls, and returns at once if it is already shown.
        /// </summary>
        public void ShowVersionList()
        {
            //
            // Init the versions view
            // once
            //
            if (m_bRightVersionViewActive)
                return;

            // The version list is built only once; its SOLRIFENType comes from the target type
            // that OpenProject set.
            if (m_versionsListView == null)
            {
                m_versionsListView = new VersionListView();

                m_versionsListView.IsVersionView = true;
                m_versionsListView.AllowDrop = true;
                // The target SOLRIFEN type is read once, here. It is set by OpenProject, so a project
                // must be open before the first version list is built.
                m_versionsListView.SOLRIFENType = Configuration.GetTargetSolrifenType();
                m_versionsListView.Dock = System.Windows.Forms.DockStyle.Fill;
                m_versionsListView.FullRowSelect = true;
                m_versionsListView.HideSelection = false;
                m_versionsListView.IsLeftOrientation = false;
                m_versionsListView.Location = new System.Drawing.Point(0, 0);
                m_versionsListView.MainFrame = null;
                m_versionsListView.MultiSelect = true;
                m_versionsListView.Name = "versionsListView";
                m_versionsListView.ParentNode = null;
                m_versionsListView.Size = new System.Drawing.Size(320, 292);
                m_versionsListView.TabIndex = 0;
                m_versionsListView.UseCompatibleStateImageBehavior = false;
                m_versionsListView.View = System.Windows.Forms.View.Details;

                m_versionsListView.MainFrame = this;
                // Six columns: name, version number, created date, size, owner and description.
                m_versionsListView.Columns.Add("Version Name", 165, HorizontalAlignment.Left);
                m_versionsListView.Columns.Add("Version", 50, HorizontalAlignment.Center);
                m_versionsListView.Columns.Add("Created Date", 115, HorizontalAlignment.Left);
                m_versionsListView.Columns.Add("Size", 70, HorizontalAlignment.Right);
                m_versionsListView.Columns.Add("Owner", 55, HorizontalAlignment.Right);
                m_versionsListView.Columns.Add("Description", 45, HorizontalAlignment.Left);

                // Enables the list's own context menu, a step done only on this first build.
                m_versionsListView.ActivateAirMenu();
            }
            else
            {
                // The list is reused, so its earlier rows are cleared before the caller fills it
                // again.
                m_versionsListView.ResetVersionList();
            }

            // Check where is place to add the new list view
            if (m_splitContainerTarget.Parent == m_splitContainerRight.Panel2)
            {
                // Check wheater the RIGHT detail view is active
                if (m_CurrentListView == null)
                    m_splitContainerTarget.Panel2.Controls.Remove(m_RightListView);
                else
                    m_splitContainerTarget.Panel2.Controls.Remove(m_CurrentListView);

                // Docked into the nested split because the right tree is currently visible.
                m_splitContainerTarget.Panel2.Controls.Add(m_versionsListView);
            }
            else
            {
                // Check wheater the RIGHT detail view is active
                if (m_CurrentListView == null)
                    m_splitContainerRight.Panel2.Controls.Remove(m_RightListView);
                else
                    m_splitContainerRight.Panel2.Controls.Remove(m_CurrentListView);

                // With the tree hidden, the version list goes straight into the outer panel.
                m_splitContainerRight.Panel2.Controls.Add(m_versionsListView);
            }
            // Both the flag and the current-list pointer are updated, so ShowDetailList and the
            // tree toggle can find the list.
            m_bRightVersionViewActive = true;
            m_CurrentListView = m_versionsListView;

        }
        /// <summary>
        /// Restores the normal right detail list in place of a version or properties list. It
        /// returns early if neither alternative list exists or neither is active, and a false
        /// argument changes nothing.
        /// </summary>
        public void ShowDetailList(bool bRight)
        {
            if ((m_versionsListView == null && m_propertiesListView == null) ||
                (m_bRightVersionViewActive == false && m_bRightPropertiesViewActive == false))
                return;
            //
            // Switch to detail view
            //
            if (bRight)
            {
                // The detail list goes back to wherever the replaced list was: inside the nested
                // split or directly in the outer panel.
                if (m_splitContainerTarget.Parent == m_splitContainerRight.Panel2)
                {
                    m_splitContainerTarget.Panel2.Controls.Remove(m_CurrentListView);
                    m_splitContainerTarget.Panel2.Controls.Add(m_RightListView);
                }
                else
                {
                    m_splitContainerRight.Panel2.Controls.Remove(m_CurrentListView);
                    m_splitContainerRight.Panel2.Controls.Add(m_RightListView);
                }

                // Both alternative lists are emptied, but kept, so the next Show call starts
                // clean.
                if (m_versionsListView != null)
                    m_versionsListView.ResetVersionList();

                if (m_propertiesListView != null)
                    m_propertiesListView.Items.Clear();

                // Clearing both flags lets ShowPropertiesList and ShowVersionList swap again next
                // time.
                m_bRightVersionViewActive = false;
                m_bRightPropertiesViewActive = false;
                m_CurrentListView = m_RightListView;
            }
        }
        #endregion

        /// <summary>
        /// Moves the left list up one level. It reloads the parent of the node being shown,
        /// provided that parent exists and is a DirectoryNode, and does nothing at the root.
        /// </summary>
        private void m_btnLeftBack_Click(object sender, EventArgs e)
        {
            // ParentNode is the tree node whose children the list currently shows.
            if (this.LeftListView.ParentNode == null)
                return;

            System.Windows.Forms.TreeNode pCurrentNode = (System.Windows.Forms.TreeNode)(this.LeftListView.ParentNode);

            if (pCurrentNode == null)
                return;

            // A root node has no parent, so there is nothing above it to show.
            if (pCurrentNode.Parent == null)
                return;

            //get the parent node of current node
            System.Windows.Forms.TreeNode pPNode = pCurrentNode;
            pCurrentNode = pCurrentNode.Parent;
            System.Windows.Forms.TreeView pTreeView = pCurrentNode.TreeView;

            // Only a DirectoryNode parent is loaded; a parent of any other node type leaves the
            // list unchanged.
            DirectoryNode pDNode = pCurrentNode as DirectoryNode;
            if (pDNode != null)
            {
                this.LeftListView.LoadParentNode(pTreeView, pDNode);
                // Collapses the node just left, so the tree matches the level now listed.
                pPNode.Collapse();
                return;
            }
        }

        /// <summary>
        /// Moves the right list up one level for either a DirectoryNode or an SPFolderNode parent.
        /// While a version or properties list is shown, it instead returns to the detail list of
        /// the folder that was being shown.
        /// </summary>
        private void m_btnBackRight_Click(object sender, EventArgs e)
        {
            if (this.RightListView.ParentNode == null)
                return;

            System.Windows.Forms.TreeNode pCurrentNode = (System.Windows.Forms.TreeNode)(this.RightListView.ParentNode);

            if (pCurrentNode == null)
                return;

            if (pCurrentNode.Parent == null)
                return;

            //get the parent node of current node
            System.Windows.Forms.TreeNode pPNode = pCurrentNode;
            pCurrentNode = pCurrentNode.Parent;
            System.Windows.Forms.TreeView pTreeView = pCurrentNode.TreeView;

            DirectoryNode pDNode = null;
            if (pCurrentNode is DirectoryNode)
            {
                pDNode = pCurrentNode as DirectoryNode;
                // For a directory parent the list reloads the parent and the child node is left
                // expanded.
                this.RightListView.LoadParentNode(pTreeView, pDNode);
                return;
            }
            else if (pDNode == null && pCurrentNode is SPFolderNode)
            {
                SPFolderNode pFDNode = pCurrentNode as SPFolderNode;
                if (pFDNode != null)
                {
                    // With a version or properties list docked, the button first restores the
                    // detail view of the current folder rather than moving up.
                    if (m_bRightPropertiesViewActive || m_bRightVersionViewActive)
                    {
                        SPFolderNode pFolderNode = this.RightListView.ParentNode as SPFolderNode;
                        if (pFolderNode != null)
                        {
                            // The path box shows the current folder's full tree path, since that
                            // is the folder being reloaded.
                            this.LocationRight = pFolderNode.FullPath;
                        }
                        this.ShowDetailList(true);
                        this.RightListView.LoadParentNode(pTreeView, pFolderNode);
                    }
                    else
                    {
                        // Ordinary case: list the parent folder and collapse the child node that
                        // was left.
                        RightListView.LoadParentNode(pTreeView, pFDNode);
                        pPNode.Collapse();
                    }
                    return;
                }
            }
        }

        private void aboutCalviToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutCalviTo aboutWnd = new AboutCalviTo();
            aboutWnd.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            aboutWnd.ShowDialog(this);
        }

        /// <summary>
        /// Whatever the dialog's result, the status field is refreshed afterwards, because filters
        /// may have changed.
        /// </summary>
        private void tsbFilter_Click(object sender, EventArgs e)
        {
            DlgManageFilters uiDlgManageFilters = new DlgManageFilters();
            uiDlgManageFilters.ShowDialog(this);

            GetFilterStatus();
        }

        /// <summary>
        /// Shows " Filter enabled (title)" when the open project has a filter, for example " Filter
        /// enabled (Docs)", and clears the field otherwise. Any exception leaves the field as it
        /// was.
        /// </summary>
        private void GetFilterStatus()
        {
            try
            {
                var filter = m_pProject.GetFilter();
                if (filter != null)
                {
                    string str = string.Format(" Filter enabled ({0})", filter.Title);
                    SetFilterStatusBar(str);
                }
                else
                    SetFilterStatusBar("");
            }
            catch (Exception) { }
        }

        private void m_filterMenuItem_Click(object sender, EventArgs e)
        {
            tsbFilter_Click(sender, e);
        }

        /// <summary>
        /// Passes true so the license dialog is shown even when the license is valid; the boolean
        /// result is not used here.
        /// </summary>
        private void licenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.CheckProbStart(true);
        }

        /// <summary>
        /// Opens the product web site with the shell's default handler.
        /// </summary>
        private void webSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://vendor.example");
        }

        /// <summary>
        /// Finds the first FileAppender on the log4net root logger and opens its file in Notepad.
        /// With no file appender the path is empty, File.Exists fails and nothing opens.
        /// </summary>
        private void m_menuItemLogFile_Click(object sender, EventArgs e)
        {
            try
            {
                var fileAppender = ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository())
                    .Root.Appenders.OfType<log4net.Appender.FileAppender>().FirstOrDefault();
                string path = fileAppender != null ? fileAppender.File : string.Empty;
                if (File.Exists(path))
                {
                    Process.Start("notepad.exe", path);
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Sets the root logger to Info and raises ConfigurationChanged so the new level takes
        /// effect. It then ticks only this menu item and stores "info" in the settings database.
        /// </summary>
        private void infoLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool setLogLevelSucceeded = true;
            try
            {
                ((log4net.Repository.Hierarchy.Hierarchy)(LogManager.GetRepository())).Root.Level = log4net.Core.Level.Info;
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                errorToolStripMenuItem.Checked = false;
                warningLevelToolStripMenuItem.Checked = false;
                debugToolStripMenuItem.Checked = false;
                infoLevelToolStripMenuItem.Checked = true;
                StoreLogLevelInDb("info");
            }
            catch (Exception)
            {
                setLogLevelSucceeded = false;
            }
            finally
            {
                // The confirmation appears only if every step succeeded; any exception ends the
                // handler silently.
                if (setLogLevelSucceeded)
                {
                    String txt = "The logging level is set to 'INFO'";
                    MessageBox.Show(txt, "Set Logging Level", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Logged at Error level, so the note reaches the log file at any chosen
                    // threshold.
                    log.Error(txt);
                }

            }
        }

        /// <summary>
        /// Same steps as the Info handler, for Warn, storing "warn".
        /// </summary>
        private void warningLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool setLogLevelSucceeded = true;
            try
            {
                ((log4net.Repository.Hierarchy.Hierarchy)(LogManager.GetRepository())).Root.Level = log4net.Core.Level.Warn;
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                errorToolStripMenuItem.Checked = false;
                infoLevelToolStripMenuItem.Checked = false;
                debugToolStripMenuItem.Checked = false;
                warningLevelToolStripMenuItem.Checked = true;
                StoreLogLevelInDb("warn");
            }
            catch (Exception)
            {
                setLogLevelSucceeded = false;
            }
            finally
            {
                if (setLogLevelSucceeded)
                {
                    String txt = "The logging level is set to 'WARNING'";
                    MessageBox.Show(txt, "Set Logging Level", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    log.Error(txt);
                }

            }
        }

        /// <summary>
        /// Same steps as the Info handler, for Debug, storing "debug".
        /// </summary>
        private void debugLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool setLogLevelSucceeded = true;
            try
            {
                ((log4net.Repository.Hierarchy.Hierarchy)(LogManager.GetRepository())).Root.Level = log4net.Core.Level.Debug;
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                errorToolStripMenuItem.Checked = false;
                infoLevelToolStripMenuItem.Checked = false;
                warningLevelToolStripMenuItem.Checked = false;
                debugToolStripMenuItem.Checked = true;
                StoreLogLevelInDb("debug");
            }
            catch (Exception)
            {
                setLogLevelSucceeded = false;
            }
            finally
            {
                if (setLogLevelSucceeded)
                {
                    String txt = "The logging level is set to 'DEBUG'";
                    MessageBox.Show(txt, "Set Logging Level", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    log.Error(txt);
                }

            }
        }

        /// <summary>
        /// Same steps as the Info handler, for Error, storing "error".
        /// </summary>
        private void errorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool setLogLevelSucceeded = true;
            try
            {
                ((log4net.Repository.Hierarchy.Hierarchy)(LogManager.GetRepository())).Root.Level = log4net.Core.Level.Error;
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                debugToolStripMenuItem.Checked = false;
                infoLevelToolStripMenuItem.Checked = false;
                warningLevelToolStripMenuItem.Checked = false;
                errorToolStripMenuItem.Checked = true;
                StoreLogLevelInDb("error");
            }
            catch (Exception)
            {
                setLogLevelSucceeded = false;
            }
            finally
            {
                if (setLogLevelSucceeded)
                {
                    String txt = "The logging level is set to 'ERROR'";
                    MessageBox.Show(txt, "Set Logging Level", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    log.Error(txt);
                }
            }
        }



        /// <summary>
        /// Runs on every close path. While a project is open, any answer other than Yes cancels the
        /// close.
        /// </summary>
        void MainFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_pProject != null)
            {
                // Display the appropriate icon and text.
                DialogResult result = MessageBox.Show("Are you sure you want to close the current connection and exit CalviTo?",
                                      "Closing CalviTo", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result != DialogResult.Yes)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Each click creates a fresh wizard manager; nothing is kept between openings.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SettingsWizardManager pSettingsWMgr = new SettingsWizardManager();
            pSettingsWMgr.InitAndOpenWizard();
        }

        /// <summary>
        /// Toolbar twin of the Settings menu item, with the same behavior.
        /// </summary>
        private void m_tsbSettings_Click(object sender, EventArgs e)
        {
            SettingsWizardManager pSettingsWMgr = new SettingsWizardManager();
            pSettingsWMgr.InitAndOpenWizard();
        }

        /// <summary>
        /// If the documentation page cannot be opened, the failure is ignored.
        /// </summary>
        private void toolStripMenuItemHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("https://vendor.example/documentation/");
            }
            catch (Exception)
            {
            }

        }

        // Reset the logging level in the log4net config
        private void ResetLoggingLevel()
        {
            // The database read happens outside the try, so a failure here propagates to the
            // constructor.
            var db = new DBSettings();

            var loggingLevel = db.GetLoggingLevel();

            try
            {
                // Error is the fallback for any stored value other than "warn", "info" or "debug",
                // including null. The comparisons are case-sensitive.
                var logger = log4net.Core.Level.Error;

                // Example: a stored "warn" selects Level.Warn and ticks only the Warning item.
                if (loggingLevel == "warn")
                {
                    logger = log4net.Core.Level.Warn;
                    errorToolStripMenuItem.Checked = false;
                    infoLevelToolStripMenuItem.Checked = false;
                    warningLevelToolStripMenuItem.Checked = true;
                    debugToolStripMenuItem.Checked = false;
                }
                else
                if (loggingLevel == "info")
                {
                    logger = log4net.Core.Level.Info;
                    errorToolStripMenuItem.Checked = false;
                    warningLevelToolStripMenuItem.Checked = false;
                    infoLevelToolStripMenuItem.Checked = true;
                    debugToolStripMenuItem.Checked = false;
                }
                else
                if (loggingLevel == "debug")
                {
                    logger = log4net.Core.Level.Debug;
                    debugToolStripMenuItem.Checked = true;
                    warningLevelToolStripMenuItem.Checked = false;
                    infoLevelToolStripMenuItem.Checked = false;
                    errorToolStripMenuItem.Checked = false;

                }
                else
                {
                    // Fallback branch: the level stays at Error and only the Error item is ticked.
                    errorToolStripMenuItem.Checked = true;
                    warningLevelToolStripMenuItem.Checked = false;
                    infoLevelToolStripMenuItem.Checked = false;
                    debugToolStripMenuItem.Checked = false;
                }


                ((log4net.Repository.Hierarchy.Hierarchy)(LogManager.GetRepository())).Root.Level = logger;
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);

            }
            catch (Exception)
            {
                ;     // do nothing
            }
        }

        /// <summary>
        /// Persists the level string that ResetLoggingLevel reads back at the next start; a null or
        /// empty value is ignored.
        /// </summary>
        private void StoreLogLevelInDb(string logLevel)
        {
            if (String.IsNullOrEmpty(logLevel)) return;

            DataBase.DBSettings db = new DataBase.DBSettings();
            db.SetLoggingLevel(logLevel);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components held in the container are disposed here; the base call
            // releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrame));
            this.m_menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openAProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ShowLeftTreeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ShowRightTreeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_SettingsMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_menuItemLogFile = new System.Windows.Forms.ToolStripMenuItem();
            this.infoLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.warningLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.errorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.showLogFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.webSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutCalviToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_MainToolBar = new System.Windows.Forms.ToolStrip();
            this.m_tsbCreateProject = new System.Windows.Forms.ToolStripButton();
            this.m_tsbOpenProject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tsbFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tsbSettings = new System.Windows.Forms.ToolStripButton();
            this.m_statusBar = new System.Windows.Forms.StatusStrip();
            this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_splitContainerHorizontal = new System.Windows.Forms.SplitContainer();
            this.m_splitContainerVertical = new System.Windows.Forms.SplitContainer();
            this.m_tabControlSource = new System.Windows.Forms.TabControl();
            this.m_tabPageSource = new System.Windows.Forms.TabPage();
            this.m_splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.m_btnLeftBack = new System.Windows.Forms.Button();
            this.m_txtLocationLeft = new System.Windows.Forms.TextBox();
            this.m_splitContainerSource = new System.Windows.Forms.SplitContainer();
            this.m_LeftTreeView = new System.Windows.Forms.TreeView();
            this.m_LeftListView = new Migrator.Views.MigratorListView();
            this.m_tabControlTarget = new System.Windows.Forms.TabControl();
            this.m_tabPageTarget = new System.Windows.Forms.TabPage();
            this.m_splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.m_btnBackRight = new System.Windows.Forms.Button();
            this.m_txtLocationRight = new System.Windows.Forms.TextBox();
            this.m_splitContainerTarget = new System.Windows.Forms.SplitContainer();
            this.m_treeViewDestination = new System.Windows.Forms.TreeView();
            this.m_RightListView = new Migrator.Views.MigratorListView();
            this.m_tabControlDown = new System.Windows.Forms.TabControl();
            this.m_tabPageTransfers = new System.Windows.Forms.TabPage();
            this.m_listViewActionLog = new Migrator.Views.ActionLogView();
            this.m_menuStrip.SuspendLayout();
            this.m_MainToolBar.SuspendLayout();
            this.m_statusBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerHorizontal)).BeginInit();
            this.m_splitContainerHorizontal.Panel1.SuspendLayout();
            this.m_splitContainerHorizontal.Panel2.SuspendLayout();
            this.m_splitContainerHorizontal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerVertical)).BeginInit();
            this.m_splitContainerVertical.Panel1.SuspendLayout();
            this.m_splitContainerVertical.Panel2.SuspendLayout();
            this.m_splitContainerVertical.SuspendLayout();
            this.m_tabControlSource.SuspendLayout();
            this.m_tabPageSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).BeginInit();
            this.m_splitContainerLeft.Panel1.SuspendLayout();
            this.m_splitContainerLeft.Panel2.SuspendLayout();
            this.m_splitContainerLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerSource)).BeginInit();
            this.m_splitContainerSource.Panel1.SuspendLayout();
            this.m_splitContainerSource.Panel2.SuspendLayout();
            this.m_splitContainerSource.SuspendLayout();
            this.m_tabControlTarget.SuspendLayout();
            this.m_tabPageTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerRight)).BeginInit();
            this.m_splitContainerRight.Panel1.SuspendLayout();
            this.m_splitContainerRight.Panel2.SuspendLayout();
            this.m_splitContainerRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerTarget)).BeginInit();
            this.m_splitContainerTarget.Panel1.SuspendLayout();
            this.m_splitContainerTarget.Panel2.SuspendLayout();
            this.m_splitContainerTarget.SuspendLayout();
            this.m_tabControlDown.SuspendLayout();
            this.m_tabPageTransfers.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_menuStrip
            // 
            this.m_menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.m_SettingsMainMenu,
            this.aboutToolStripMenuItem});
            this.m_menuStrip.Location = new System.Drawing.Point(0, 0);
            this.m_menuStrip.Name = "m_menuStrip";
            this.m_menuStrip.Size = new System.Drawing.Size(1077, 24);
            this.m_menuStrip.TabIndex = 0;
            this.m_menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createNewProjectToolStripMenuItem,
            this.openAProjectToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // createNewProjectToolStripMenuItem
            // 
            this.createNewProjectToolStripMenuItem.Image = global::Migrator.Properties.Resources.new_project32_2;
            this.createNewProjectToolStripMenuItem.Name = "createNewProjectToolStripMenuItem";
            this.createNewProjectToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            this.createNewProjectToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.createNewProjectToolStripMenuItem.Text = "Create a new Connection...";
            this.createNewProjectToolStripMenuItem.Click += new System.EventHandler(this.createNewProjectToolStripMenuItem_Click);
            // 
            // openAProjectToolStripMenuItem
            // 
            this.openAProjectToolStripMenuItem.Image = global::Migrator.Properties.Resources.open_folder24;
            this.openAProjectToolStripMenuItem.Name = "openAProjectToolStripMenuItem";
            this.openAProjectToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.openAProjectToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.openAProjectToolStripMenuItem.Text = "Open a Connection...";
            this.openAProjectToolStripMenuItem.Click += new System.EventHandler(this.openAProjectToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(258, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::Migrator.Properties.Resources.exit;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ShowLeftTreeMenuItem,
            this.m_ShowRightTreeMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // m_ShowLeftTreeMenuItem
            // 
            this.m_ShowLeftTreeMenuItem.Checked = true;
            this.m_ShowLeftTreeMenuItem.CheckOnClick = true;
            this.m_ShowLeftTreeMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ShowLeftTreeMenuItem.Name = "m_ShowLeftTreeMenuItem";
            this.m_ShowLeftTreeMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_ShowLeftTreeMenuItem.Text = "Left Tree View";
            this.m_ShowLeftTreeMenuItem.Click += new System.EventHandler(this.m_ShowLeftTreeMenuItem_Click);
            // 
            // m_ShowRightTreeMenuItem
            // 
            this.m_ShowRightTreeMenuItem.Checked = true;
            this.m_ShowRightTreeMenuItem.CheckOnClick = true;
            this.m_ShowRightTreeMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ShowRightTreeMenuItem.Name = "m_ShowRightTreeMenuItem";
            this.m_ShowRightTreeMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_ShowRightTreeMenuItem.Text = "Right Tree View";
            this.m_ShowRightTreeMenuItem.Click += new System.EventHandler(this.m_ShowRightTreeMenuItem_Click);
            // 
            // m_SettingsMainMenu
            // 
            this.m_SettingsMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_filterMenuItem,
            this.toolStripSeparator3,
            this.m_menuItemLogFile,
            this.toolStripSeparator5,
            this.settingsToolStripMenuItem});
            this.m_SettingsMainMenu.Name = "m_SettingsMainMenu";
            this.m_SettingsMainMenu.Size = new System.Drawing.Size(61, 20);
            this.m_SettingsMainMenu.Text = "Options";
            // 
            // m_filterMenuItem
            // 
            this.m_filterMenuItem.Image = global::Migrator.Properties.Resources.filter24;
            this.m_filterMenuItem.Name = "m_filterMenuItem";
            this.m_filterMenuItem.Size = new System.Drawing.Size(163, 22);
            this.m_filterMenuItem.Text = "Filter...";
            this.m_filterMenuItem.Click += new System.EventHandler(this.m_filterMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(160, 6);
            // 
            // m_menuItemLogFile
            // 
            this.m_menuItemLogFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.debugToolStripMenuItem,
            this.infoLevelToolStripMenuItem,
            this.warningLevelToolStripMenuItem,
            this.errorToolStripMenuItem,
            this.toolStripSeparator4,
            this.showLogFileToolStripMenuItem});
            this.m_menuItemLogFile.Name = "m_menuItemLogFile";
            this.m_menuItemLogFile.Size = new System.Drawing.Size(163, 22);
            this.m_menuItemLogFile.Text = "Logging Options";
            // 
            // infoLevelToolStripMenuItem
            // 
            this.infoLevelToolStripMenuItem.CheckOnClick = true;
            this.infoLevelToolStripMenuItem.Name = "infoLevelToolStripMenuItem";
            this.infoLevelToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.infoLevelToolStripMenuItem.Text = "Info Level";
            this.infoLevelToolStripMenuItem.Click += new System.EventHandler(this.infoLevelToolStripMenuItem_Click);
            // 
            // warningLevelToolStripMenuItem
            // 
            this.warningLevelToolStripMenuItem.Checked = true;
            this.warningLevelToolStripMenuItem.CheckOnClick = true;
            this.warningLevelToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.warningLevelToolStripMenuItem.Name = "warningLevelToolStripMenuItem";
            this.warningLevelToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.warningLevelToolStripMenuItem.Text = "Warning Level";
            this.warningLevelToolStripMenuItem.Click += new System.EventHandler(this.warningLevelToolStripMenuItem_Click);
            // 
            // errorToolStripMenuItem
            // 
            this.errorToolStripMenuItem.CheckOnClick = true;
            this.errorToolStripMenuItem.Name = "errorToolStripMenuItem";
            this.errorToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.errorToolStripMenuItem.Text = "Error Level";
            this.errorToolStripMenuItem.Click += new System.EventHandler(this.errorToolStripMenuItem_Click);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.Checked = true;
            this.debugToolStripMenuItem.CheckOnClick = true;
            this.debugToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            this.debugToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.debugToolStripMenuItem.Text = "Debug Level";
            this.debugToolStripMenuItem.Click += new System.EventHandler(this.debugLevelToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(197, 6);
            // 
            // showLogFileToolStripMenuItem
            // 
            this.showLogFileToolStripMenuItem.Name = "showLogFileToolStripMenuItem";
            this.showLogFileToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L;
            this.showLogFileToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.showLogFileToolStripMenuItem.Text = "Show Log-File...";
            this.showLogFileToolStripMenuItem.Click += new System.EventHandler(this.m_menuItemLogFile_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(160, 6);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Image = global::Migrator.Properties.Resources.gear161;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.settingsToolStripMenuItem.Text = "Settings...";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.licenseToolStripMenuItem,
            this.toolStripSeparator7,
            this.webSiteToolStripMenuItem,
            this.toolStripMenuItemHelp,
            this.toolStripSeparator8,
            this.aboutCalviToToolStripMenuItem});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.aboutToolStripMenuItem.Text = "Help";
            // 
            // licenseToolStripMenuItem
            // 
            this.licenseToolStripMenuItem.Image = global::Migrator.Properties.Resources.key;
            this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
            this.licenseToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.licenseToolStripMenuItem.Text = "License...";
            this.licenseToolStripMenuItem.Click += new System.EventHandler(this.licenseToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(181, 6);
            // 
            // webSiteToolStripMenuItem
            // 
            this.webSiteToolStripMenuItem.Image = global::Migrator.Properties.Resources.info;
            this.webSiteToolStripMenuItem.Name = "webSiteToolStripMenuItem";
            this.webSiteToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.webSiteToolStripMenuItem.Text = "Product Web Site";
            this.webSiteToolStripMenuItem.Click += new System.EventHandler(this.webSiteToolStripMenuItem_Click);
            // 
            // toolStripMenuItemHelp
            // 
            this.toolStripMenuItemHelp.Image = global::Migrator.Properties.Resources.help;
            this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
            this.toolStripMenuItemHelp.Size = new System.Drawing.Size(184, 22);
            this.toolStripMenuItemHelp.Text = "Online Help";
            this.toolStripMenuItemHelp.Click += new System.EventHandler(this.toolStripMenuItemHelp_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(181, 6);
            // 
            // aboutCalviToToolStripMenuItem
            // 
            this.aboutCalviToToolStripMenuItem.Image = global::Migrator.Properties.Resources.newCalviTo32;
            this.aboutCalviToToolStripMenuItem.Name = "aboutCalviToToolStripMenuItem";
            this.aboutCalviToToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.aboutCalviToToolStripMenuItem.Text = "About SOLRIFEN Shuttle...";
            this.aboutCalviToToolStripMenuItem.Click += new System.EventHandler(this.aboutCalviToToolStripMenuItem_Click);
            // 
            // m_MainToolBar
            // 
            this.m_MainToolBar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_MainToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsbCreateProject,
            this.m_tsbOpenProject,
            this.toolStripSeparator2,
            this.m_tsbFilter,
            this.toolStripSeparator6,
            this.m_tsbSettings});
            this.m_MainToolBar.Location = new System.Drawing.Point(0, 24);
            this.m_MainToolBar.Name = "m_MainToolBar";
            this.m_MainToolBar.Size = new System.Drawing.Size(1077, 27);
            this.m_MainToolBar.TabIndex = 1;
            this.m_MainToolBar.Text = "m_MainToolBar";
            // 
            // m_tsbCreateProject
            // 
            this.m_tsbCreateProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbCreateProject.Image = global::Migrator.Properties.Resources.new_project32_2;
            this.m_tsbCreateProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbCreateProject.Name = "m_tsbCreateProject";
            this.m_tsbCreateProject.Size = new System.Drawing.Size(24, 24);
            this.m_tsbCreateProject.Text = "Create a new Connection";
            this.m_tsbCreateProject.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // m_tsbOpenProject
            // 
            this.m_tsbOpenProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbOpenProject.Image = global::Migrator.Properties.Resources.open_folder24;
            this.m_tsbOpenProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbOpenProject.Name = "m_tsbOpenProject";
            this.m_tsbOpenProject.Size = new System.Drawing.Size(24, 24);
            this.m_tsbOpenProject.Text = "Open Connection List";
            this.m_tsbOpenProject.Click += new System.EventHandler(this.tsbOpenProject_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // m_tsbFilter
            // 
            this.m_tsbFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbFilter.Image = global::Migrator.Properties.Resources.filter24;
            this.m_tsbFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbFilter.Name = "m_tsbFilter";
            this.m_tsbFilter.Size = new System.Drawing.Size(24, 24);
            this.m_tsbFilter.Text = "Open Filter Settings";
            this.m_tsbFilter.Click += new System.EventHandler(this.tsbFilter_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 27);
            // 
            // m_tsbSettings
            // 
            this.m_tsbSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbSettings.Image = global::Migrator.Properties.Resources.gear32;
            this.m_tsbSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbSettings.Name = "m_tsbSettings";
            this.m_tsbSettings.Size = new System.Drawing.Size(24, 24);
            this.m_tsbSettings.Text = "Edit Settings";
            this.m_tsbSettings.Click += new System.EventHandler(this.m_tsbSettings_Click);
            // 
            // m_statusBar
            // 
            this.m_statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel});
            this.m_statusBar.Location = new System.Drawing.Point(0, 570);
            this.m_statusBar.Name = "m_statusBar";
            this.m_statusBar.Size = new System.Drawing.Size(1077, 22);
            this.m_statusBar.TabIndex = 2;
            this.m_statusBar.Text = "Status";
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.AutoSize = false;
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.Size = new System.Drawing.Size(510, 17);
            this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_splitContainerHorizontal
            // 
            this.m_splitContainerHorizontal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_splitContainerHorizontal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerHorizontal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_splitContainerHorizontal.Location = new System.Drawing.Point(0, 51);
            this.m_splitContainerHorizontal.Name = "m_splitContainerHorizontal";
            this.m_splitContainerHorizontal.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_splitContainerHorizontal.Panel1
            // 
            this.m_splitContainerHorizontal.Panel1.Controls.Add(this.m_splitContainerVertical);
            // 
            // m_splitContainerHorizontal.Panel2
            // 
            this.m_splitContainerHorizontal.Panel2.Controls.Add(this.m_tabControlDown);
            this.m_splitContainerHorizontal.Size = new System.Drawing.Size(1077, 519);
            this.m_splitContainerHorizontal.SplitterDistance = 357;
            this.m_splitContainerHorizontal.SplitterWidth = 5;
            this.m_splitContainerHorizontal.TabIndex = 3;
            // 
            // m_splitContainerVertical
            // 
            this.m_splitContainerVertical.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_splitContainerVertical.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerVertical.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainerVertical.Name = "m_splitContainerVertical";
            // 
            // m_splitContainerVertical.Panel1
            // 
            this.m_splitContainerVertical.Panel1.Controls.Add(this.m_tabControlSource);
            // 
            // m_splitContainerVertical.Panel2
            // 
            this.m_splitContainerVertical.Panel2.Controls.Add(this.m_tabControlTarget);
            this.m_splitContainerVertical.Size = new System.Drawing.Size(1077, 357);
            this.m_splitContainerVertical.SplitterDistance = 530;
            this.m_splitContainerVertical.SplitterWidth = 5;
            this.m_splitContainerVertical.TabIndex = 0;
            // 
            // m_tabControlSource
            // 
            this.m_tabControlSource.Controls.Add(this.m_tabPageSource);
            this.m_tabControlSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabControlSource.Location = new System.Drawing.Point(0, 0);
            this.m_tabControlSource.Name = "m_tabControlSource";
            this.m_tabControlSource.SelectedIndex = 0;
            this.m_tabControlSource.Size = new System.Drawing.Size(528, 355);
            this.m_tabControlSource.TabIndex = 0;
            // 
            // m_tabPageSource
            // 
            this.m_tabPageSource.Controls.Add(this.m_splitContainerLeft);
            this.m_tabPageSource.Location = new System.Drawing.Point(4, 22);
            this.m_tabPageSource.Name = "m_tabPageSource";
            this.m_tabPageSource.Padding = new System.Windows.Forms.Padding(3);
            this.m_tabPageSource.Size = new System.Drawing.Size(520, 329);
            this.m_tabPageSource.TabIndex = 0;
            this.m_tabPageSource.Text = "SOLRIFEN 1";
            this.m_tabPageSource.UseVisualStyleBackColor = true;
            // 
            // m_splitContainerLeft
            // 
            this.m_splitContainerLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_splitContainerLeft.IsSplitterFixed = true;
            this.m_splitContainerLeft.Location = new System.Drawing.Point(3, 3);
            this.m_splitContainerLeft.Name = "m_splitContainerLeft";
            this.m_splitContainerLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_splitContainerLeft.Panel1
            // 
            this.m_splitContainerLeft.Panel1.Controls.Add(this.m_btnLeftBack);
            this.m_splitContainerLeft.Panel1.Controls.Add(this.m_txtLocationLeft);
            // 
            // m_splitContainerLeft.Panel2
            // 
            this.m_splitContainerLeft.Panel2.Controls.Add(this.m_splitContainerSource);
            this.m_splitContainerLeft.Size = new System.Drawing.Size(514, 323);
            this.m_splitContainerLeft.SplitterDistance = 25;
            this.m_splitContainerLeft.TabIndex = 1;
            // 
            // m_btnLeftBack
            // 
            this.m_btnLeftBack.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnLeftBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_btnLeftBack.Image = global::Migrator.Properties.Resources.GoToParent1;
            this.m_btnLeftBack.Location = new System.Drawing.Point(482, 0);
            this.m_btnLeftBack.Name = "m_btnLeftBack";
            this.m_btnLeftBack.Size = new System.Drawing.Size(25, 23);
            this.m_btnLeftBack.TabIndex = 1;
            this.m_btnLeftBack.UseVisualStyleBackColor = true;
            this.m_btnLeftBack.Click += new System.EventHandler(this.m_btnLeftBack_Click);
            // 
            // m_txtLocationLeft
            // 
            this.m_txtLocationLeft.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_txtLocationLeft.BackColor = System.Drawing.SystemColors.Control;
            this.m_txtLocationLeft.Location = new System.Drawing.Point(3, 1);
            this.m_txtLocationLeft.Name = "m_txtLocationLeft";
            this.m_txtLocationLeft.ReadOnly = true;
            this.m_txtLocationLeft.Size = new System.Drawing.Size(475, 20);
            this.m_txtLocationLeft.TabIndex = 0;
            // 
            // m_splitContainerSource
            // 
            this.m_splitContainerSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerSource.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainerSource.Name = "m_splitContainerSource";
            // 
            // m_splitContainerSource.Panel1
            // 
            this.m_splitContainerSource.Panel1.Controls.Add(this.m_LeftTreeView);
            // 
            // m_splitContainerSource.Panel2
            // 
            this.m_splitContainerSource.Panel2.Controls.Add(this.m_LeftListView);
            this.m_splitContainerSource.Size = new System.Drawing.Size(512, 292);
            this.m_splitContainerSource.SplitterDistance = 188;
            this.m_splitContainerSource.TabIndex = 1;
            // 
            // m_LeftTreeView
            // 
            this.m_LeftTreeView.AllowDrop = true;
            this.m_LeftTreeView.CheckBoxes = true;
            this.m_LeftTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_LeftTreeView.FullRowSelect = true;
            this.m_LeftTreeView.HideSelection = false;
            this.m_LeftTreeView.Location = new System.Drawing.Point(0, 0);
            this.m_LeftTreeView.Name = "m_LeftTreeView";
            this.m_LeftTreeView.Size = new System.Drawing.Size(188, 292);
            this.m_LeftTreeView.TabIndex = 0;
            // 
            // m_LeftListView
            // 
            this.m_LeftListView.AirContextMenuActivated = false;
            this.m_LeftListView.AllowDrop = true;
            this.m_LeftListView.ContextMenu_SP_List = null;
            this.m_LeftListView.ContextMenuActivated = false;
            this.m_LeftListView.SOLRIFENType = Configuration.SOLRIFENType.FileSystem;
            this.m_LeftListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_LeftListView.FullRowSelect = true;
            this.m_LeftListView.HideSelection = false;
            this.m_LeftListView.IsLeftOrientation = true;
            this.m_LeftListView.IsRenditionView = false;
            this.m_LeftListView.IsVersionView = false;
            this.m_LeftListView.Location = new System.Drawing.Point(0, 0);
            this.m_LeftListView.MainFrame = null;
            this.m_LeftListView.MultiSelect = false;
            this.m_LeftListView.Name = "m_LeftListView";
            this.m_LeftListView.ParentNode = null;
            this.m_LeftListView.ParentNodeWithOutLoad = null;
            this.m_LeftListView.Size = new System.Drawing.Size(320, 292);
            this.m_LeftListView.TabIndex = 0;
            this.m_LeftListView.UseCompatibleStateImageBehavior = false;
            this.m_LeftListView.View = System.Windows.Forms.View.Details;
            // 
            // m_tabControlTarget
            // 
            this.m_tabControlTarget.Controls.Add(this.m_tabPageTarget);
            this.m_tabControlTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabControlTarget.Location = new System.Drawing.Point(0, 0);
            this.m_tabControlTarget.Name = "m_tabControlTarget";
            this.m_tabControlTarget.SelectedIndex = 0;
            this.m_tabControlTarget.Size = new System.Drawing.Size(540, 355);
            this.m_tabControlTarget.TabIndex = 0;
            // 
            // m_tabPageTarget
            // 
            this.m_tabPageTarget.Controls.Add(this.m_splitContainerRight);
            this.m_tabPageTarget.Location = new System.Drawing.Point(4, 22);
            this.m_tabPageTarget.Name = "m_tabPageTarget";
            this.m_tabPageTarget.Padding = new System.Windows.Forms.Padding(3);
            this.m_tabPageTarget.Size = new System.Drawing.Size(532, 329);
            this.m_tabPageTarget.TabIndex = 0;
            this.m_tabPageTarget.Text = "SOLRIFEN 2";
            this.m_tabPageTarget.UseVisualStyleBackColor = true;
            // 
            // m_splitContainerRight
            // 
            this.m_splitContainerRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerRight.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_splitContainerRight.IsSplitterFixed = true;
            this.m_splitContainerRight.Location = new System.Drawing.Point(3, 3);
            this.m_splitContainerRight.Name = "m_splitContainerRight";
            this.m_splitContainerRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_splitContainerRight.Panel1
            // 
            this.m_splitContainerRight.Panel1.Controls.Add(this.m_btnBackRight);
            this.m_splitContainerRight.Panel1.Controls.Add(this.m_txtLocationRight);
            // 
            // m_splitContainerRight.Panel2
            // 
            this.m_splitContainerRight.Panel2.Controls.Add(this.m_splitContainerTarget);
            this.m_splitContainerRight.Size = new System.Drawing.Size(526, 323);
            this.m_splitContainerRight.SplitterDistance = 25;
            this.m_splitContainerRight.TabIndex = 1;
            // 
            // m_btnBackRight
            // 
            this.m_btnBackRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnBackRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_btnBackRight.Image = global::Migrator.Properties.Resources.GoToParent1;
            this.m_btnBackRight.Location = new System.Drawing.Point(494, 0);
            this.m_btnBackRight.Name = "m_btnBackRight";
            this.m_btnBackRight.Size = new System.Drawing.Size(25, 23);
            this.m_btnBackRight.TabIndex = 3;
            this.m_btnBackRight.UseVisualStyleBackColor = true;
            this.m_btnBackRight.Click += new System.EventHandler(this.m_btnBackRight_Click);
            // 
            // m_txtLocationRight
            // 
            this.m_txtLocationRight.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_txtLocationRight.BackColor = System.Drawing.SystemColors.Control;
            this.m_txtLocationRight.Location = new System.Drawing.Point(3, 1);
            this.m_txtLocationRight.Name = "m_txtLocationRight";
            this.m_txtLocationRight.ReadOnly = true;
            this.m_txtLocationRight.Size = new System.Drawing.Size(487, 20);
            this.m_txtLocationRight.TabIndex = 2;
            // 
            // m_splitContainerTarget
            // 
            this.m_splitContainerTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerTarget.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainerTarget.Name = "m_splitContainerTarget";
            // 
            // m_splitContainerTarget.Panel1
            // 
            this.m_splitContainerTarget.Panel1.Controls.Add(this.m_treeViewDestination);
            // 
            // m_splitContainerTarget.Panel2
            // 
            this.m_splitContainerTarget.Panel2.Controls.Add(this.m_RightListView);
            this.m_splitContainerTarget.Size = new System.Drawing.Size(524, 292);
            this.m_splitContainerTarget.SplitterDistance = 191;
            this.m_splitContainerTarget.TabIndex = 1;
            // 
            // m_treeViewDestination
            // 
            this.m_treeViewDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeViewDestination.Location = new System.Drawing.Point(0, 0);
            this.m_treeViewDestination.Name = "m_treeViewDestination";
            this.m_treeViewDestination.Size = new System.Drawing.Size(191, 292);
            this.m_treeViewDestination.TabIndex = 0;
            // 
            // m_RightListView
            // 
            this.m_RightListView.AirContextMenuActivated = false;
            this.m_RightListView.AllowDrop = true;
            this.m_RightListView.ContextMenu_SP_List = null;
            this.m_RightListView.ContextMenuActivated = false;
            this.m_RightListView.SOLRIFENType = Configuration.SOLRIFENType.FileSystem;
            this.m_RightListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RightListView.FullRowSelect = true;
            this.m_RightListView.HideSelection = false;
            this.m_RightListView.IsLeftOrientation = false;
            this.m_RightListView.IsRenditionView = false;
            this.m_RightListView.IsVersionView = false;
            this.m_RightListView.Location = new System.Drawing.Point(0, 0);
            this.m_RightListView.MainFrame = null;
            this.m_RightListView.MultiSelect = false;
            this.m_RightListView.Name = "m_RightListView";
            this.m_RightListView.ParentNode = null;
            this.m_RightListView.ParentNodeWithOutLoad = null;
            this.m_RightListView.Size = new System.Drawing.Size(329, 292);
            this.m_RightListView.TabIndex = 0;
            this.m_RightListView.UseCompatibleStateImageBehavior = false;
            this.m_RightListView.View = System.Windows.Forms.View.Details;
            // 
            // m_tabControlDown
            // 
            this.m_tabControlDown.Controls.Add(this.m_tabPageTransfers);
            this.m_tabControlDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabControlDown.Location = new System.Drawing.Point(0, 0);
            this.m_tabControlDown.Name = "m_tabControlDown";
            this.m_tabControlDown.SelectedIndex = 0;
            this.m_tabControlDown.Size = new System.Drawing.Size(1075, 155);
            this.m_tabControlDown.TabIndex = 0;
            // 
            // m_tabPageTransfers
            // 
            this.m_tabPageTransfers.Controls.Add(this.m_listViewActionLog);
            this.m_tabPageTransfers.Location = new System.Drawing.Point(4, 22);
            this.m_tabPageTransfers.Name = "m_tabPageTransfers";
            this.m_tabPageTransfers.Padding = new System.Windows.Forms.Padding(3);
            this.m_tabPageTransfers.Size = new System.Drawing.Size(1067, 129);
            this.m_tabPageTransfers.TabIndex = 0;
            this.m_tabPageTransfers.Text = "Session Log";
            this.m_tabPageTransfers.UseVisualStyleBackColor = true;
            // 
            // m_listViewActionLog
            // 
            this.m_listViewActionLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listViewActionLog.FullRowSelect = true;
            this.m_listViewActionLog.GridLines = true;
            this.m_listViewActionLog.HideSelection = false;
            this.m_listViewActionLog.Location = new System.Drawing.Point(3, 3);
            this.m_listViewActionLog.Name = "m_listViewActionLog";
            this.m_listViewActionLog.Size = new System.Drawing.Size(1061, 123);
            this.m_listViewActionLog.TabIndex = 0;
            this.m_listViewActionLog.UseCompatibleStateImageBehavior = false;
            this.m_listViewActionLog.View = System.Windows.Forms.View.Details;
            // 
            // MainFrame
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1077, 592);
            this.Controls.Add(this.m_splitContainerHorizontal);
            this.Controls.Add(this.m_statusBar);
            this.Controls.Add(this.m_MainToolBar);
            this.Controls.Add(this.m_menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.m_menuStrip;
            this.MinimumSize = new System.Drawing.Size(800, 500);
            this.Name = "MainFrame";
            this.Text = "CalviTo";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrame_FormClosing);
            this.Load += new System.EventHandler(this.MainFrame_Load);
            this.m_menuStrip.ResumeLayout(false);
            this.m_menuStrip.PerformLayout();
            this.m_MainToolBar.ResumeLayout(false);
            this.m_MainToolBar.PerformLayout();
            this.m_statusBar.ResumeLayout(false);
            this.m_statusBar.PerformLayout();
            this.m_splitContainerHorizontal.Panel1.ResumeLayout(false);
            this.m_splitContainerHorizontal.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerHorizontal)).EndInit();
            this.m_splitContainerHorizontal.ResumeLayout(false);
            this.m_splitContainerVertical.Panel1.ResumeLayout(false);
            this.m_splitContainerVertical.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerVertical)).EndInit();
            this.m_splitContainerVertical.ResumeLayout(false);
            this.m_tabControlSource.ResumeLayout(false);
            this.m_tabPageSource.ResumeLayout(false);
            this.m_splitContainerLeft.Panel1.ResumeLayout(false);
            this.m_splitContainerLeft.Panel1.PerformLayout();
            this.m_splitContainerLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).EndInit();
            this.m_splitContainerLeft.ResumeLayout(false);
            this.m_splitContainerSource.Panel1.ResumeLayout(false);
            this.m_splitContainerSource.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerSource)).EndInit();
            this.m_splitContainerSource.ResumeLayout(false);
            this.m_tabControlTarget.ResumeLayout(false);
            this.m_tabPageTarget.ResumeLayout(false);
            this.m_splitContainerRight.Panel1.ResumeLayout(false);
            this.m_splitContainerRight.Panel1.PerformLayout();
            this.m_splitContainerRight.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerRight)).EndInit();
            this.m_splitContainerRight.ResumeLayout(false);
            this.m_splitContainerTarget.Panel1.ResumeLayout(false);
            this.m_splitContainerTarget.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerTarget)).EndInit();
            this.m_splitContainerTarget.ResumeLayout(false);
            this.m_tabControlDown.ResumeLayout(false);
            this.m_tabPageTransfers.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
