/*
 * Lists the stored versions of a versioned SharePoint document as a list of objects for the
 * caller. IsEnabled offers the command only for non-container SharePoint nodes with versioning
 * turned on. ListVersions forwards SharePoint nodes to ListSPVersions, which asks
 * SharePointConnector.GetVersions for the version nodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Migrator.Connectors;

namespace Migrator.Commands
{
    public class CmdGetAllVersions
    {
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }
            //SharePoint
            if (pointedElement is SharePointNode)
            {
                SharePointNode spNode = (SharePointNode)pointedElement;
                if (spNode != null && spNode.IsContainer == false)
                {
                    if (spNode.EnableVersioning)
                    {
                        return true;
                    }
                }
                return false;
            }

            return false;
        }

        public static List<Object> ListVersions(Object objNode)
        {
            if (objNode == null)
            {
                return null;
            }
            if ((objNode is SharePointNode))
            {
                return ListSPVersions(objNode);
            }
            return null;
        }

        public static List<Object> ListSPVersions(Object objNode)
        {
            if (objNode == null)
            {
                return null;
            }
            List<Object> retList = new List<object>();
            try
            {
                if ((objNode is SharePointNode))
                {
                    var spNode = (objNode as SharePointNode);
                    if (spNode != null)
                    {
                        // The node is passed by ref, so the connector may replace the local
                        // variable spNode; the caller's objNode is not affected by that.
                        List<SharePointVersionNode> restoreVersions = SharePointConnector.GetVersions(ref spNode, true);
                        foreach (SharePointVersionNode versionNode in restoreVersions)
                        {
                            retList.Add(versionNode);
                        }
                        return retList;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Null covers a null or non-SharePoint argument and any exception, including a null
            // list from GetVersions, which throws in the foreach; an empty list means the node has
            // no versions.
            return null;
        }

    }
}
