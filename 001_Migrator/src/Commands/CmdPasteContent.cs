/*
 * Decides whether a target in the tree can accept what InternalClipboard holds. File-system
 * targets accept copied SharePoint data, and SharePoint targets accept copied file-system data.
 * SharePoint libraries or folders also accept pending SharePoint moves. A move is allowed only
 * when the pending list has a document or folder, its first entry is on the target's site, and no
 * source is the target or one of its ancestors; the three private helpers make these checks
 * against the clipboard's move list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Migrator.Connectors;
using Migrator.Connectors.Extensions;
using Migrator.Common;
using Migrator.Dialogs;
using Migrator.Views;
using ZetaLongPaths;

namespace Migrator.Commands
{
    /// <summary>
    /// Paste operation into SharePoint from different sources (FS, SharePoint)
    /// </summary>
    public class CmdPasteContent
    {
        /// <summary>
        /// Checks whether the current item could be pasted.
        /// </summary>
        /// <param name="pointedElement">selected item</param>
        public static bool IsEnabled(object pointedElement)
        {
            // The command is off only when both the copy store and the move list are empty; if
            // either one holds data, the type checks below decide.
            if (pointedElement == null || (InternalClipboard.IsEmpty() && InternalClipboard.Nothing2Move()))
            {
                return false;
            }

            if (pointedElement is SharePointRecycleBinItem)
            {
                return false;
            }

            if (pointedElement is ZlpDirectoryInfo || pointedElement is ZlpFileInfo || pointedElement is DirectoryNode)
            {
                if (InternalClipboard.Is_SP_Data())
                {
                    return true;
                }
            }
            else
                if (pointedElement is SharePointNode || pointedElement is SPFolderNode)
            {
                // Recycle bins, their items and the root of the tenant admin site never accept a
                // paste.
                if (pointedElement is SPFolderNode spFolderNode)
                {
                    if (spFolderNode.DirInfo is SharePointRecycleBinItem
                        || spFolderNode.DirInfo.IsRecycleBin || spFolderNode.DirInfo.IsRootOfTenantAdminSite())
                    {
                        return false;
                    }
                }
                var spNode = pointedElement as SharePointNode;
                if (spNode != null && spNode.IsRecycleBinContainer)
                {
                    return false;
                }

                // Copied file-system data can be pasted into any SharePoint node that passed the
                // checks above, with no library or folder test.
                if (InternalClipboard.Is_FS_Data())
                {
                    return true;
                }
                else
                {
                    // Moves need a library or folder target; a SharePointNode and the DirInfo of
                    // an SPFolderNode are checked with the same three helpers.
                    if (!(InternalClipboard.Nothing2Move()))
                    {
                        if (spNode != null)
                        {
                            if (spNode.IsLibrary || spNode.IsFolder)
                            {
                                if (ClipBoardContainsMoveable() && SameSite(spNode) && !SourceAndTargetSame(spNode))
                                {
                                    return true;
                                }
                            }
                        }
                        if (pointedElement is SPFolderNode)
                            if ((pointedElement as SPFolderNode).DirInfo != null)
                            {
                                if ((pointedElement as SPFolderNode).DirInfo.IsLibrary || (pointedElement as SPFolderNode).DirInfo.IsFolder)
                                {
                                    if (ClipBoardContainsMoveable() && SameSite((pointedElement as SPFolderNode).DirInfo) && !SourceAndTargetSame((pointedElement as SPFolderNode).DirInfo))
                                    {
                                        return true;
                                    }
                                }
                            }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Is the current clipboard content able to be moved?
        /// </summary>
        private static bool ClipBoardContainsMoveable()
        {
            List<object> srcNodes = InternalClipboard.GetList2Move();
            if (srcNodes == null || srcNodes.Count == 0)
            {
                return false;
            }
            // One document or folder is enough for true, even when the other entries are not
            // SharePoint nodes.
            foreach (Object o in srcNodes)
            {
                if (o is SharePointNode)
                {
                    var spNode = o as SharePointNode;
                    if (spNode.IsDocument || spNode.IsFolder)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether the target and source object is the same site
        /// </summary>
        /// <param name="targetNode">Target object</param>
        private static bool SameSite(SharePointNode targetNode)
        {
            if (targetNode == null)
            {
                return false;
            }

            List<object> srcNodes = InternalClipboard.GetList2Move();
            if (srcNodes == null || srcNodes.Count == 0)
            {
                return false;
            }
            try
            {
                // Only the first pending entry is compared; if it is not a SharePointNode, the as
                // cast yields null, the member access throws and the catch returns false.
                if (targetNode.ParentSite == (srcNodes[0] as SharePointNode).ParentSite)
                {
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Does the source and target folder os the same?
        /// </summary>
        /// <param name="targetNode">Target folder/library</param>
        private static bool SourceAndTargetSame(SharePointNode targetNode)
        {
            if (targetNode == null)
            {
                return false;
            }

            // True if the target equals any source path or starts with it followed by "/". For example, source
            // "/Docs/A" and target "/Docs/A/B" give true, so a folder cannot be moved into itself
            // or its own subtree.
            List<object> srcNodes = InternalClipboard.GetList2Move();
            if (srcNodes == null || srcNodes.Count == 0)
            {
                return false;
            }
            try
            {
                // Entries that are not a SharePointNode are skipped. Trimming the slash and then
                // adding it back makes source "/Docs/A/" match target "/Docs/A/B" as well, while
                // target "/Docs/AB" does not count as inside "/Docs/A".
                foreach (object o in srcNodes)
                {
                    if (o is SharePointNode)
                    {
                        var spNode = o as SharePointNode;
                        if (spNode.FullPath == targetNode.FullPath || targetNode.FullPath.StartsWith(spNode.FullPath.TrimEnd('/') + "/"))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            { }
            // An exception, such as one from a null FullPath, ends in false, the same as when no
            // paths overlap.
            return false;
        }
    }
}
