using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Migrator.Connectors;
using Migrator.Dialogs;

namespace Migrator.Commands
{
    /// <summary>
    /// Lists the renditions of a non-folder repository node.
    /// </summary>
    class CmdGetRenditions
    {
        /// <summary>
        /// Enabled if the selected element is a document for now (may be folder later).
        /// </summary>
        /// <param name="pointedElement">Element of the container.</param>
        /// <returns>True if the element is a doc, otherwise false.</returns>
        public static Boolean IsEnabled(Object pointedElement)
        {
            if (pointedElement == null)
            { 
                return false;
            }

            if (pointedElement is LiveLinkNode)
            {
                // Nothing if folder node is selected
                LiveLinkNode item = pointedElement as LiveLinkNode;
                
                if (item != null && !item.IsFolder)
                { 
                    return true; 
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Lists renditions for the selected "objNode".
        /// </summary>
        /// <param name="objNode">Required object.</param>
        /// <returns>List of renditions for the given version.</returns>
        public static List<Rendition> ListRenditions(Object objNode)
        {
            if (objNode == null)
            { 
                return null; 
            }

            try
            {
                if (objNode is LiveLinkNode)
                {
                    LiveLinkNode hdNode = objNode as LiveLinkNode;
                    if (hdNode != null)
                    { 
                        // The node is passed by reference, so GetRenditions may replace the local
                        // variable, but not the caller's object.
                        return LiveLinkConnector.GetRenditions(ref hdNode);
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are swallowed, so null can mean a failure, an unsupported object or null
                // input.
                exc.ToString();
            }
            return null;
        }
    }
}
