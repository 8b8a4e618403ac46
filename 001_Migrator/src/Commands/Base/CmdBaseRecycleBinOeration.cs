using Microsoft.SharePoint.Client;
using Migrator.Common;

namespace Migrator.Commands.Base
{
    /// <summary>
    /// Base of the recycle bin commands; writes their action log rows.
    /// </summary>
    public abstract class CmdBaseRecycleBinOeration
    {
        /// <summary>
        /// strAction is "Delete" or "Restore". The item type goes to Info, e.g. "Item type: File".
        /// </summary>
        public void WriteActionLog(bool bOk, string strAction, RecycleBinItemType itemType, string strPath, string strDirection, string strErrMsg)
        {
            LogListEntry loglistentry = new LogListEntry();
            string message = "Done";
            if (!bOk)
            {
                loglistentry.IsError = true;
                message = "Failed";
                if (!string.IsNullOrEmpty(strErrMsg))
                {
                    message = string.Format("Failed due to the reason: {0}", strErrMsg);
                }
            }
            loglistentry.ActionName = string.Format("{0} a recycle bin item", strAction);
            loglistentry.Direction = strDirection;
            loglistentry.StatusMessage = message;
            loglistentry.SourceFolder = strPath;
            loglistentry.Info = string.Format("Item type: {0}", itemType);

            CommonLogger.Log(loglistentry);
        }
    }
}
