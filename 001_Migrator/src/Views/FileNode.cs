using System.Windows.Forms;

using ZetaLongPaths;

namespace Migrator.Views
{
  /// <summary>
  /// Tree node for a file. The tree's expand and select handlers return early for this type.
  /// </summary>
  public class FileNode : TreeNode
  {
    private ZlpFileInfo _fileInfo;
    private DirectoryNode _directoryNode;

    /// <summary>
    /// Adds itself to the folder node; the icon is the tree's icon for the file's extension.
    /// </summary>
    public FileNode(DirectoryNode directoryNode, ZlpFileInfo fileInfo)
      : base(fileInfo.Name)
    {
      _fileInfo = fileInfo;
      _directoryNode = directoryNode;
      ImageIndex = directoryNode.TreeView.GetIconImageIndex(fileInfo.FullName);
      SelectedImageIndex = ImageIndex;
      directoryNode.Nodes.Add(this);
    }
  }
}
