/*
 * An empty child node that adds itself to the given parent.
 */
using System.Windows.Forms;

namespace Migrator.Views
{
  public class FakeChildNode : TreeNode
  {
    public FakeChildNode(TreeNode parent)
    {
      parent.Nodes.Add(this);
    }
  }
}
