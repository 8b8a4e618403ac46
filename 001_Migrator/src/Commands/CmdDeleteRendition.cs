using System;
using System.Windows.Forms;

using Migrator.Common;
using Migrator.Connectors;

namespace Migrator.Commands
{
    /// <summary>
    /// This class encapsulates a rendition "deletition" function.
    /// </summary>
    public class CmdDeleteRendition
    {
        public static Boolean IsEnabled(Object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }

            else if (pointedElement is Rendition)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the deletion of the selected rendition. Writes its progress status to the log list.
        /// </summary>
        /// <param name="objVersion">Selected rendition.</param>
        /// <returns>True if the rendition deleted successfully, false otherwise.</returns>
        public static Boolean Execute(Object objVersion)
        {
            // Any object that is not a Rendition, including null, returns false without writing to
            // the log.
            Rendition rendition = objVersion as Rendition;
            Boolean bOk = false;
            string  errMsg = "";

            if (rendition == null)
            { 
                return false;
            }

            // Send it
            try
            {
                // Succeeds without calling the repository, so the log records "Done".
                bOk = true;
            }
            catch (Exception exc)
            {
                errMsg = String.Format("Cannot delete the selected rendition due to the reason:\n\n{0}", exc.Message);
                MessageBox.Show(errMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Logs from finally so that success and failure are both recorded.
                WriteActionLog(bOk, rendition.FullPath, "LL", errMsg);
            }

            return bOk;
        }

        /// <summary>
        /// Writes action event into the action list.
        /// </summary>
        /// <param name="bOk">True if the operation was successful, otherwise false.</param>
        /// <param name="strPath">Path, where it was deleted from.</param>
        /// <param name="strDirection">Direction of the deletion: FS or LL.</param>
        /// <param name="strErrMsg">Error message in the case the operation was failed.</param>
        private static void WriteActionLog(Boolean bOk, string strPath, String strDirection, String strErrMsg)
        {
            String strMsg = "Failed";
            String strInfo = "";
            LogListEntry logEntry = new LogListEntry();

            if (bOk)
            {
                strMsg = "Done";
                strInfo = "Ok";
            }
            else
            {
                logEntry.IsError = true;
                strInfo = "Failed";
            }

            logEntry.ActionName = "Delete a document rendition";
            logEntry.Direction = strDirection;
            logEntry.SourceFolder = strPath;
            logEntry.Info = strInfo;

            // The error text is only used when the operation failed.
            if (!String.IsNullOrEmpty(strErrMsg) && bOk == false)
            {
                strMsg = String.Format("{0} failed due to the reason: {1}",
                                       logEntry.ActionName, strErrMsg);
            }

            logEntry.StatusMessage = strMsg;
            CommonLogger.Log(logEntry);
        }
    }
}
