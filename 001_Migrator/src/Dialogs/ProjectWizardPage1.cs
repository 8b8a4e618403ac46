/*
 * Implements the first wizard page, which lists target systems and picks the next page from the
 * selected one. Each constructor runs InitPage, which disables Next, builds the list, reports the
 * page size to the parent form and fills the list from the Configuration checks. Selecting or
 * clearing an item toggles Next and asks the parent form to refresh, and GetNextPage reads the
 * selected item's WizardType tag to choose between two next pages.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Migrator.LicenseUtil;

namespace Migrator.Dialogs;

public class ProjectWizardPage1 : ProjectWizardPage
{
    private IContainer components;

    public ProjectWizardPage1(ProjectWizardFormBase parent)
        : base(parent)
    {
        this.InitPage();
    }

    public ProjectWizardPage1(ProjectWizardFormBase parent, WizardPageType pageType)
        : base(parent, pageType)
    {
        this.InitPage();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
        this.m_lstSupportedSOLRIFEN = new System.Windows.Forms.ListView();
        this.SuspendLayout();
        // 
        // m_lstSupportedSOLRIFEN
        // 
        this.m_lstSupportedSOLRIFEN.FullRowSelect = true;
        this.m_lstSupportedSOLRIFEN.GridLines = true;
        this.m_lstSupportedSOLRIFEN.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.m_lstSupportedSOLRIFEN.HideSelection = false;
        this.m_lstSupportedSOLRIFEN.Location = new System.Drawing.Point(20, 22);
        this.m_lstSupportedSOLRIFEN.MultiSelect = false;
        this.m_lstSupportedSOLRIFEN.Name = "m_lstSupportedSOLRIFEN";
        this.m_lstSupportedSOLRIFEN.Size = new System.Drawing.Size(472, 172);
        this.m_lstSupportedSOLRIFEN.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.m_lstSupportedSOLRIFEN.TabIndex = 5;
        this.m_lstSupportedSOLRIFEN.UseCompatibleStateImageBehavior = false;
        this.m_lstSupportedSOLRIFEN.View = System.Windows.Forms.View.Details;
        this.m_lstSupportedSOLRIFEN.SelectedIndexChanged += new System.EventHandler(this.m_lstSupportedSOLRIFEN_SelectedIndexChanged);
        // 
        // ProjectWizardPage1
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.Controls.Add(this.m_lstSupportedSOLRIFEN);
        this.MinimumSize = new System.Drawing.Size(510, 260);
        this.Name = "ProjectWizardPage1";
        this.Size = new System.Drawing.Size(510, 260);
        this.Subtitle = "The list of supported SOLRIFEN depends on your current license";
        this.Title = "Select the Target Document Management System";
        this.ResumeLayout(false);

    }
    private ListView m_lstSupportedSOLRIFEN;

    public void InitPage()
    {
        //disable next button
        this.ButtonStateNext &= ~WizardButtonState.Enabled;

        this.InitializeComponent();

        //make sure the wizard form is large enough for this page
        this.Size = this.Size;
        this.ParentWizardForm.DiscoverPagePanelSize(this.Size);

        // Add the list of target SOLRIFEN
        m_lstSupportedSOLRIFEN.Columns.Add("SOLRIFEN System", 395, HorizontalAlignment.Left);

        // The list sorts ascending, so the display order follows item text, not the order items
        // are added here.
        AddSupportedSOLRIFEN();
    }



    public override bool SaveData()
    {
        // Nothing is stored here; GetNextPage reads the selection straight from the list.
        return true;
    }

    void AddSupportedSOLRIFEN()
    {
        // Each item's Tag holds the WizardType that GetNextPage casts back; if neither check
        // passes the list stays empty and Next is never enabled.
        if (Configuration.IsLLActive())
        {
            ListViewItem item = new("OpenText LiveLink");
            item.Tag = WizardType.LiveLink;
            m_lstSupportedSOLRIFEN.Items.Add(item);
        }

        if (Configuration.IsSPActive())
        {
            ListViewItem item = new("MS SharePoint");
            item.Tag = WizardType.SharePoint;
            m_lstSupportedSOLRIFEN.Items.Add(item);
        }
    }

    public override ProjectWizardPage GetNextPage()
    {
        // NextPages[0] serves SharePoint and every fallback, and NextPages[1] serves LiveLink.
        if (this.NextPages.Count != 2)
        {
            throw new ProjectWizardFormException("Page 1 expects two \"next\" pages to be specified.");
        }

        if (m_lstSupportedSOLRIFEN.SelectedItems.Count > 0)
        {
            if ((WizardType)m_lstSupportedSOLRIFEN.SelectedItems[0].Tag == WizardType.SharePoint)
            {
                return this.NextPages[0];
            }
            if ((WizardType)m_lstSupportedSOLRIFEN.SelectedItems[0].Tag == WizardType.LiveLink)
            {
                return this.NextPages[1];
            }
            return this.NextPages[0];
        }
        else
        {
            return this.NextPages[0];
        }
    }

    private void radioButton1_CheckedChanged(object sender, EventArgs e)
    {
        this.ButtonStateNext |= WizardButtonState.Enabled;
        this.ParentWizardForm.UpdateWizardForm(this);
    }

    private void radioButton2_CheckedChanged(object sender, EventArgs e)
    {
        this.ButtonStateNext |= WizardButtonState.Enabled;
        this.ParentWizardForm.UpdateWizardForm(this);

    }

    private void m_lstSupportedSOLRIFEN_SelectedIndexChanged(object sender, EventArgs e)
    {
        // MultiSelect is false, so at most one item is selected; both branches notify the parent
        // form so the button state it shows matches ButtonStateNext.
        if (m_lstSupportedSOLRIFEN.SelectedItems.Count > 0)
        {
            this.ButtonStateNext |= WizardButtonState.Enabled;
            this.ParentWizardForm.UpdateWizardForm(this);
        }
        else
        {
            this.ButtonStateNext &= ~WizardButtonState.Enabled;
            this.ParentWizardForm.UpdateWizardForm(this);
        }


    }


}
