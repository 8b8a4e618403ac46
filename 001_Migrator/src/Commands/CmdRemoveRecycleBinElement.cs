/*
 * Removes SharePoint recycle bin entries, walking a container's children depth first. IsEnabled
 * accepts only SharePointRecycleBinItem objects, and Remove rejects null and starts
 * RemoveRecursively. Each successful removal of a leaf is logged through the WriteActionLog
 * inherited from CmdBaseRecycleBinOeration.
 */
using Migrator.Connectors;
using Migrator.Commands.Base;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Migrator.Commands
{
    /// <summary>
    /// This class provides functionality to remove one or object items of the SharePoint recycle bin
    /// </summary>
    public class CmdRemoveRecycleBinElement : CmdBaseRecycleBinOeration
    {
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null) { return false; }
            if (!(pointedElement is SharePointRecycleBinItem)) { return false; }
            return true;
        }

        public bool Remove(SharePointRecycleBinItem selectedElement)
        {
            if (selectedElement == null) { return false; }
            return RemoveRecursively(selectedElement);
        }

        /// <summary>
        /// Delete a recycle bin item. If the item is a container, all subitems will be deleted
        /// </summary>
        /// <param name="selectedElement">object to delete</param>
        /// <returns>delete result</returns>
        private bool RemoveRecursively(SharePointRecycleBinItem selectedElement)
        {
            try
            {
                if (selectedElement == null) { return false; }
                // Only leaves, meaning items without children, go to the connector; a container is
                // handled through its children alone and is never passed to RemoveRecBinItem
                // itself.
                if ((selectedElement.Children == null) || (selectedElement.Children.Count == 0))
                {
                    SharePointConnector spConnector = new SharePointConnector();
                    if (spConnector.RemoveRecBinItem(selectedElement.RecBinItem))
                    {
                        WriteActionLog(true, "Delete", selectedElement.RecBinItem.ItemType, selectedElement.RecBinItem.DirName + "/" + selectedElement.RecBinItem.Title, "SP", "");
                    }
                }
                else
                {
                    // Child results are ignored, and each child catches its own exceptions, so one
                    // failing child neither stops its siblings nor changes the parent's true
                    // result.
                    foreach (KeyValuePair<string, SharePointRecycleBinItem> childKVP in selectedElement.Children)
                    {
                        RemoveRecursively(childKVP.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message goes to the log together with the item's directory and
                // title; no dialog is shown.
                WriteActionLog(false, "Delete", selectedElement.RecBinItem.ItemType, selectedElement.RecBinItem.DirName + "/" + selectedElement.RecBinItem.Title, "SP", ex.Message);
                return false;
            }
            return true;
        }
    }
}
