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
  }
}
