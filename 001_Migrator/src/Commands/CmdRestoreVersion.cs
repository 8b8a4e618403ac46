/*
 * Restores an older version of a SharePoint document through SharePointConnector.RestoreVersion
 * and logs the attempt in the common log. IsEnabled offers the command for document versions that
 * are not current. Execute checks the node again, shows an error dialog if the connector throws,
 * and logs through WriteActionLog in a finally block.
 */
using System;
using System.Windows.Forms;
using Migrator.Connectors;
using Migrator.Common;

namespace Migrator.Commands
{
    /// <summary>
    /// Restores the selected version in SharePoint
    /// </summary>
    class CmdRestoreVersion
    {
        /// <summary>
        /// Checks whether the current item could be restored.
        /// </summary>
        /// <param name="pointedElement">selected item</param>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }
            // Unlike the delete command, this check does not test the IsVersionItem flag, so any
            // document version node that is not current qualifies.
            if (pointedElement is SharePointVersionNode)
            {
                var spversionnode = pointedElement as SharePointVersionNode;
                if (spversionnode != null && spversionnode.IsDocument)
                {
                    if (!spversionnode.IsCurrentVersion)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Restore a given version and returns the result
        /// </summary>
        /// <param name="objVersion">selected version</param>
        /// <returns>Success of restoring operation</returns>
        public static bool Execute(object objVersion)
        {
            //SharePoint
            SharePointVersionNode spversionnode = objVersion as SharePointVersionNode;
            bool bOk = false;
            string strErrMsg = "";

            // A null, non-version or non-document argument returns before the try, so nothing is
            // logged for it.
            if ((spversionnode == null) || (!spversionnode.IsDocument)) { return false; }
            try
            {
                bOk = SharePointConnector.RestoreVersion(spversionnode);
            }
            catch (Exception ex)
            {
                strErrMsg = string.Format("Cannot restore the selected version due to the reason:\n\n{0}", ex.Message);
                MessageBox.Show(strErrMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after a success, a false return and an exception alike, always with the
                // version node's FullPath.
                WriteActionLog(bOk, spversionnode.FullPath, "SP", strErrMsg);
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

            loglistentry.ActionName = "Restore a document version";
            loglistentry.Direction = strDirection;
            loglistentry.SourceFolder = strPath;
            loglistentry.Info = info;

            // After an exception, the status combines the action name with the dialog text, for
            // example "Restore a document version failed due to the reason: Cannot restore the
            // selected version due to the reason:", then two line breaks and the exception
            // message. A false return without an exception leaves just "Failed".
            if (!string.IsNullOrEmpty(strErrMsg) && !bOk)
            {
                message = string.Format("{0} failed due to the reason: {1}", loglistentry.ActionName, strErrMsg);
            }

            loglistentry.StatusMessage = message;

            CommonLogger.Log(loglistentry);
        }
    }
}
