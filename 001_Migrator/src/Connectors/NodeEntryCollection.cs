/*
 * Builds a tree of recycle-bin items keyed by path segment. Each level is a dictionary from
 * segment name to node, and each node's Children holds the next level. AddEntry calls itself on
 * the child level once per segment, so a node shared by several items is created once and then
 * reused.
 */
using System;
using System.Collections.Generic;
using Microsoft.SharePoint.Client;

namespace Migrator.Connectors
{
    public class NodeEntryCollection : Dictionary<string, SharePointRecycleBinItem>
    {
        /// <summary>
        /// wBegIndex is where the current segment starts; callers pass 0 at the root. For example,
        /// DirName "a/b" and Title "c.txt" give "a/b/c.txt". This yields segment "a" (FullPath
        /// "a"), then "b" at index 2 ("a/b"), then "c.txt" at index 4. That is the last segment,
        /// which a File item marks as a document.
        /// </summary>
        public void AddEntry(RecycleBinItem recBinItem, int wBegIndex)
        {
            bool bendOfPath = false;
         
            string strRelPath = recBinItem.DirName + "/" + recBinItem.Title;
            if(String.IsNullOrEmpty(recBinItem.DirName))
            {
                strRelPath = recBinItem.Title;
            }
            if(wBegIndex < strRelPath.Length)
            {                
                string strKey;
                int wEndIndex = strRelPath.IndexOf("/", wBegIndex);
                if(wEndIndex == -1)
                {
                    bendOfPath = true;
                    wEndIndex = strRelPath.Length;
                }
                strKey = strRelPath.Substring(wBegIndex, wEndIndex - wBegIndex);
                string strFullPathTemp = strKey;
                if(wBegIndex > 0)
                {
                    strFullPathTemp = strRelPath.Substring(0, wEndIndex);
                }
             
                // An empty segment, as from a doubled slash, ends the descent for this item.
                // Descent also stops once wBegIndex reaches the end of the path.
                if(!String.IsNullOrEmpty(strKey))
                {
                    SharePointRecycleBinItem curNode;
                    // An existing node keeps the flags, FullPath and RecBinItem of the item that
                    // created it. Later items only add children below it.
                    if (ContainsKey(strKey))
                    {
                        curNode = base[strKey];                        
                    }
                    else
                    {
                        curNode = new SharePointRecycleBinItem();
                        curNode.Key = strKey;
                        curNode.IsDocument = false;
                        curNode.IsRecycleBin = false;
                        curNode.IsRecycleBinFolder = true;
                        curNode.Name = strKey;
                        curNode.FullPath = strFullPathTemp;
                        curNode.RecBinItem = recBinItem;

                        if(recBinItem.ItemType == RecycleBinItemType.List && bendOfPath)
                        {
                            curNode.IsRecycleBinDWS = true;
                            curNode.IsRecycleBinFolder = false;
                        }
                        // A Web item marks every new node on its path as a site, not only the last
                        // one.
                        if(recBinItem.ItemType == RecycleBinItemType.Web)
                        {
                            curNode.IsRecycleBinSite = true;
                            curNode.IsRecycleBinFolder = false;
                        }

                        if(recBinItem.ItemType == RecycleBinItemType.Folder
                            || recBinItem.ItemType == RecycleBinItemType.FolderWithLists)
                        {
                            curNode.IsRecycleBinFolder = true;
                        }

                        if(recBinItem.ItemType == RecycleBinItemType.File && bendOfPath)
                        {
                            curNode.IsDocument = true;
                            curNode.IsRecycleBinFolder = false;
                        }                        
                        
                        Add(strKey, curNode);
                    }
                    curNode.Children.AddEntry(recBinItem, wEndIndex + 1);
                }
            }
        }
    }
}
