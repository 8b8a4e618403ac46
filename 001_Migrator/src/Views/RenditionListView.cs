/*
 * Shows one of two context menus on a right-click. The item menu appears when items are selected
 * and one lies under the pointer; a second menu appears when nothing is selected. ActivateAirMenu
 * fetches both menus from MenuFarm and hooks the copy and paste items to their handlers with
 * command tags. It must run before the first right-click, because the mouse handlers call Show on
 * the menus it stores. The two handlers split on the selection count, so a right-click opens at
 * most one menu.
 */
using Migrator.Dialogs;
using Migrator.LicenseUtil;
using static Migrator.LicenseUtil.Configuration;
using static Migrator.Views.AbstractView;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Migrator.Views
{
    public class RenditionListView : MigratorListView
    {
        // LL
        private ContextMenuStrip m_cxtMenuRenditionList_LL;
        /// <summary>
        /// Menu for a right-click with nothing selected; its paste item gets the same handler and
        /// tag as the paste item of the item menu.
        /// </summary>
        private ContextMenuStrip m_cxtMenuRenditionListAir_LL;

        #region Constructors

        public RenditionListView()  : base()
        {
            MouseClick += new MouseEventHandler(RenditionView_MouseClick);
            MouseUp += new MouseEventHandler(renditionView_MouseUp);
        }
        #endregion Constructors

        #region Methods

        #region Public

        /// <summary>
        /// Items are looked up by name, and a missing item or a menu that MenuFarm returns as null
        /// is skipped without error.
        /// </summary>
        public override void ActivateAirMenu()
        {
            m_cxtMenuRenditionList_LL = MenuFarm.GetCtxMenu_LL_RenditionList();
            if(m_cxtMenuRenditionList_LL != null)
            {
                ToolStripItem item = m_cxtMenuRenditionList_LL.Items["copyRenditionMenuItem"];
                if(item != null)
                {
                    item.Click += new EventHandler(Copy_ListViewMenu_Click);
                    item.Tag = CMDs.LL_RENDITION_COPY;
                }
                ToolStripItem itemPaste = m_cxtMenuRenditionList_LL.Items["pasteRenditionCtxMenuItem"];
                if(itemPaste != null)
                {
                    itemPaste.Click += new EventHandler(Paste_List_Click);
                    itemPaste.Tag = CMDs.LL_RENDITION_NEW;
                }
            }

            m_cxtMenuRenditionListAir_LL = MenuFarm.GetCtxMenu_RenditionAir();
            if(m_cxtMenuRenditionListAir_LL != null)
            {
                ToolStripItem itemPaste = m_cxtMenuRenditionListAir_LL.Items["pasteRenditionMenuItem_Air"];
                if(itemPaste != null)
                {
                    itemPaste.Click += new EventHandler(Paste_List_Click);
                    itemPaste.Tag = CMDs.LL_RENDITION_NEW;
                }
            }
        }
        #endregion Public

        #region Private 

        /// <summary>
        /// The item menu appears only for SOLRIFENType.LiveLink, after MainController.CheckEnabler
        /// has been given the menu by ref.
        /// </summary>
        private void RenditionView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && SelectedItems.Count > 0)
            {
                ListViewItem Li = null;
                Li = GetItemAt(e.Location.X, e.Location.Y);
                if (Li != null)
                {
                    if (Li.Tag != null && SOLRIFENType == SOLRIFENType.LiveLink)
                    {
                        ToolStripItem item = ContextMenu_LL_List.Items["copyToolStripMenuItem_LL_List"];
                    }
                    if (SOLRIFENType == SOLRIFENType.LiveLink)
                    {
                        MainController.CheckEnabler(ref m_cxtMenuRenditionList_LL);
                        /*Context menu invoked on MMouse Right CLick*/
                        m_cxtMenuRenditionList_LL.Show(this, new Point(e.X, e.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Needs a ParentNode as well as an empty selection; with a selection, the click handler
        /// shows the item menu instead.
        /// </summary>
        private void renditionView_MouseUp(object sender, MouseEventArgs e)
        {
            if (ParentNode != null)
            {
                if (e.Button == MouseButtons.Right && SelectedItems.Count == 0)
                {
                    MainController.CheckEnabler(ref m_cxtMenuRenditionListAir_LL);
                    m_cxtMenuRenditionListAir_LL.Show(this, new Point(e.X, e.Y));
                }
            }
        }

        #endregion Private

        #endregion Methods
    }
}
