/*
 * Tree node for one LiveLink document. It takes its label from the item's Name and its icon from
 * the FileName, and attaches itself under its folder node.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using Migrator.Views;
using Migrator.Common;
using Migrator.Connectors;

namespace Migrator.Views
{
    public class LLDocumentNode : TreeNode
    {
        #region Fields

        private LiveLinkNode _fileInfo;
        private LLFolderNode _directoryNode;

        #endregion Fields

        public LLDocumentNode(LLFolderNode directoryNode, LiveLinkNode fileInfo)
        {
            _directoryNode = directoryNode;
            _fileInfo = fileInfo;
            Text = fileInfo.Name;
            // directoryNode must already be in a tree view, because its TreeView is used here for
            // the icon lookup.
            ImageIndex = directoryNode.TreeView.GetIconImageIndex(fileInfo.FileName);
            SelectedImageIndex = ImageIndex;
            // The node adds itself to the folder, so callers need not add it.
            directoryNode.Nodes.Add(this);
        }
    }
}
