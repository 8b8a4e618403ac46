/*
 * Opens a SharePoint library or folder in the default browser. IsEnabled offers the command only
 * for container nodes. Execute builds the address from the node, either starting FullPath as given
 * or prefixing it with the server URL from SharePointConnector.
 */
using Migrator.Common;
using Migrator.Connectors;
using System;
using System.Diagnostics;
using ZetaLongPaths;

namespace Migrator.Commands
{
    public class CmdOpenInBrowser
    {
        /// <summary>
        /// Is the selected element a folder of library in SharePoint
        /// </summary>
        /// <param name="pointedElement">selected element</param>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null) return false;
            bool IsActive = false;
            if (pointedElement is SharePointNode)
            {
                if ((pointedElement as SharePointNode).IsContainer)
                {
                    IsActive = true;
                }
                else IsActive = false;
            }
            return IsActive;
        }

        /// <summary>
        /// Open a SharePoint container in the browser
        /// </summary>
        public bool Execute(object objSelectedElement)
        {
            if (objSelectedElement == null) return false;
            try
            {
                if (((objSelectedElement as SharePointNode) != null) && (objSelectedElement as SharePointNode).IsContainer)
                {
                    string urlPath = (objSelectedElement as SharePointNode).FullPath;
                    // An empty ParentURL means FullPath is taken to be a complete address.
                    if (string.IsNullOrEmpty((objSelectedElement as SharePointNode).ParentURL))
                    {
                        // direct link
                        _ = Process.Start(urlPath);

                        return true;
                    }
                    else
                    {
                        string strFullUrl = SharePointConnector.GetServerURL("") + urlPath;
                        if (!string.IsNullOrEmpty(urlPath))
                        {
                            if (urlPath.StartsWithNoCase("https://"))
                            {
                                strFullUrl = urlPath;
                            }
                        }
                        // direct link
                        _ = Process.Start(strFullUrl);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Also true when the element is not a container and nothing was started; only an
            // exception gives false.
            return true;
        }
    }
}
