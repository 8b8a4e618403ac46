/*
 * Deletes an older version of a SharePoint document and records the outcome in the common log.
 * IsEnabled decides from the node's flags whether the command is offered. Execute repeats the null
 * and document checks, calls SharePointConnector.DeleteVersion and shows an error dialog when that
 * call throws. Each attempt that reaches the connector call is logged through WriteActionLog in a
 * finally block, whether it succeeded, returned false or threw.
 */
using System;
using System.Windows.Forms;
using Migrator.Connectors;
using Migrator.Common;

namespace Migrator.Commands
{
    /// <summary>
    /// Deletes the selected version from SharePoint
    /// </summary>
    class CmdDeleteVersion
    {
        /// <summary>
        /// Checks whether the current item could be deleted.
        /// </summary>
        /// <param name="pointedElement">selected item</param>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }
            // Only a document version node that is not the current version and is flagged as a
            // version item qualifies; any other object, including a plain SharePoint node, yields
            // false.
            if (pointedElement is SharePointVersionNode)
            {
                SharePointVersionNode spversionnode = pointedElement as SharePointVersionNode;
                if (spversionnode != null && spversionnode.IsDocument)
                {
                    if (!spversionnode.IsCurrentVersion)
                    {
                        if (spversionnode.IsVersionItem)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Delete a given version and returns the result. Shows an error dialog on failure.
        /// </summary>
        /// <param name="objVersion">selected version</param>
        /// <returns>Success of deleting operation</returns>
        public static bool Execute(object objVersion)
        {
            //SharePoint
            SharePointVersionNode spversionnode = objVersion as SharePointVersionNode;
            bool bOk = false;
            string strErrMsg = "";
            string strDirection = "SP";
            string fullpath = "";
            if (spversionnode != null)
            {
                if (!spversionnode.IsDocument)
                {
                    return false;
                }
                // The path is captured before the try so that the finally block can log it even
                // when the connector call throws.
                fullpath = spversionnode.FullPath;
            }
            else
            {
                return false;
            }

            try
            {
                if (spversionnode != null)
                {
                    bOk = SharePointConnector.DeleteVersion(spversionnode);
                }
            }
            catch (Exception ex)
            {
                strErrMsg = string.Format("Cannot delete the selected version due to the reason:\n\n{0}", ex.Message);
                MessageBox.Show(strErrMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after a success, a false return and an exception alike; the early returns
                // above skip logging because they happen before the try.
                WriteActionLog(bOk, fullpath, strDirection, strErrMsg);
            }

            return bOk;
        }

        private static void WriteActionLog(bool bOk, string strPath, string strDirection, string strErrMsg)
        {
            string message = "Failed";
            string info = "";
            LogListEntry loglistentry = new LogListEntry();
            if (bOk)
            {
                message = "Done";
                info = "Ok";
            }
            else
            {
                loglistentry.IsError = true;
                info = "Failed";
            }

            loglistentry.ActionName = "Delete a document version";
            loglistentry.Direction = strDirection;
            loglistentry.SourceFolder = strPath;
            loglistentry.Info = info;

            // The detailed message is used only for a failure that carries error text. When the
            // connector returns false without throwing, strErrMsg stays empty and the status is
            // just "Failed". Because strErrMsg holds the full dialog text, an exception with
            // message X logs "Delete a document version failed due to the reason: Cannot delete
            // the selected version due to the reason:", then two line breaks and X.
            if (!string.IsNullOrEmpty(strErrMsg) && !bOk)
            {
                message = string.Format("{0} failed due to the reason: {1}", loglistentry.ActionName, strErrMsg);
            }

            loglistentry.StatusMessage = message;

            CommonLogger.Log(loglistentry);
        }

    }
}
