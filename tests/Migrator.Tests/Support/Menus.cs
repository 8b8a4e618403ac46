using System.Linq;
using System.Windows.Forms;

namespace Migrator.Tests
{
    internal static class Menus
    {
        /// <summary>Clicks the item of a menu (or of one of its sub-menus) shown with this text.</summary>
        public static void Click(ToolStrip menu, string text)
        {
            Find(menu.Items, text).PerformClick();
        }

        /// <summary>Opens the menu of the tree's selected node, as a right-click does (opening sets what it offers), and closes it again; returns it.</summary>
        public static ContextMenuStrip OfSelectedNode(TreeView tree)
        {
            ContextMenuStrip menu = tree.SelectedNode.ContextMenuStrip;
            menu.Show(tree, tree.SelectedNode.Bounds.Location);
            menu.Close();
            return menu;
        }

        public static ToolStripItem Find(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Text.Replace("&", "") == text)
                    return item;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                ToolStripItem found = dropDown != null && dropDown.HasDropDownItems ? Find(dropDown.DropDownItems, text) : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
