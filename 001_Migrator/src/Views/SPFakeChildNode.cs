using System.Windows.Forms;

namespace Migrator.Views
{
    /// <summary>
    /// Placeholder child that gives a SharePoint tree node its expander before its children are
    /// loaded. Attaches itself to the parent in the constructor, so creating one is enough.
    /// </summary>
    public class SPFakeChildNode : TreeNode
    {
        public SPFakeChildNode(TreeNode folderNode)
        {
            folderNode.Nodes.Add(this);
        }
    }
}
