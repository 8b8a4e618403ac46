using Migrator.Connectors;
using Migrator.Commands.Base;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Migrator.Commands
{
    /// <summary>
    /// This class provides functionality to restore an item within the SharePoint recycle bin. 
    /// </summary>
    public class CmdRestoreRecycleBinElement : CmdBaseRecycleBinOeration
    {
        /// <summary>
        /// Enabled for any recycle-bin item, container or leaf.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }
            if (!(pointedElement is SharePointRecycleBinItem))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Restores a recyle bin object at its original SharePoint location.
        /// </summary>
        /// <param name="selectedElement">Recycle bin object</param>
        /// <returns>Operation result: success or failure</returns>
        public bool Restore(SharePointRecycleBinItem selectedElement)
        {
            // Returns false for null, an exception at the top level, or a false from RestoreRecBinItem
            // for a leaf. Child failures of a container still give true.
            if (selectedElement == null) { return false; }
            return RestoreRecursively(selectedElement);
        }

        /// <summary>
        /// Restores a recyle bin object at its original SharePoint location. If the object is a container, 
        /// all its child elements will be restored too.
        /// </summary>
        /// <param name="selectedElement">Recycle bin object</param>
        /// <returns>Operation result: success or failure</returns>
        private bool RestoreRecursively(SharePointRecycleBinItem selectedElement)
        {
            try
            {
                if (selectedElement == null) { return false; }
                // Only leaves are passed to RestoreRecBinItem. A container entry is never restored
                // itself; only its children are, each to its own original location.
                if ((selectedElement.Children == null) || (selectedElement.Children.Count == 0))
                {
                    SharePointConnector spConnector = new SharePointConnector();
                    if (spConnector.RestoreRecBinItem(selectedElement.RecBinItem))
                    {
                        // A success is logged only when the connector returns true. A false return
                        // is logged as a failure and reported to the caller.
                        WriteActionLog(true, "Restore", selectedElement.RecBinItem.ItemType, selectedElement.RecBinItem.DirName + "/" + selectedElement.RecBinItem.Title, "SP", "");
                    }
                    else
                    {
                        WriteActionLog(false, "Restore", selectedElement.RecBinItem.ItemType, selectedElement.RecBinItem.DirName + "/" + selectedElement.RecBinItem.Title, "SP", "Restore failed");
                        return false;
                    }
                }
                else
                {
                    // Restore a folder
                    foreach (KeyValuePair<string, SharePointRecycleBinItem> childKVP in selectedElement.Children)
                    {
                        // Child results are ignored. A failing child logs its own error, and the
                        // remaining children are still processed.
                        RestoreRecursively(childKVP.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure entry records only DirName as the path. The success entry above adds
                // "/" and the Title.
                WriteActionLog(false, "Restore", selectedElement.RecBinItem.ItemType, selectedElement.RecBinItem.DirName, "SP", ex.Message);
                return false;
            }
            return true;
        }

    }
}
