/*
 * Lock and unlock commands for LiveLink document versions in the tree. IsEnabled decides whether a
 * pointed element can use them. Lock and UnLock reject null or folder nodes, attempt the
 * operation, and show an error box if it throws. They set the node's IsLocked flag only on
 * success, then pass the outcome to WriteActionLog, which builds a LogListEntry for CommonLogger.
 */
using System;
using System.Windows.Forms;
using Migrator.Common;
using System.Runtime.CompilerServices;
using Migrator.Connectors;
using Microsoft.SharePoint.Client;

namespace Migrator.Commands
{
    class CmdLockVersion
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool IsEnabled(Object pointedElement)
        {
            if (pointedElement == null)
                return false;

            if (pointedElement is LiveLinkVersionNode)
            {
                LiveLinkVersionNode version = pointedElement as LiveLinkVersionNode;
                // Only plain version nodes qualify: folders and projects are excluded, and any
                // other object type falls through to false.
                if ((version != null) && (!version.IsFolder) && (!version.IsProject))
                    return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool Lock(object objDoc)
        {
            if (objDoc == null)
                return false;

            bool bLocked = false;
            string strErrMsg = "";
            LiveLinkVersionNode version = objDoc as LiveLinkVersionNode;
            // This guard excludes folders but, unlike IsEnabled, not projects.
            if ((version == null) || (version.IsFolder))
                return false;
            
            try
            {
                //LiveLink document doesn't support locking
                bLocked = false;
                if (bLocked)
                {
                    version.IsLocked = true;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = String.Format("Cannot lock the selected version due to the reason:\n\n{0}", ex.Message);
                System.Windows.Forms.MessageBox.Show(strErrMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The log call comes after the try block, so both success and a caught exception are
            // recorded, with the error text if there is one.
            WriteActionLog(bLocked, version.FullPath, true, "LL", strErrMsg, true);

            return bLocked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool UnLock(object objDoc)
        {
            if (objDoc == null)
                return false;

            LiveLinkVersionNode version = objDoc as LiveLinkVersionNode;
            if ((version == null) || (version.IsFolder))
                return false;
            
            bool bUnLocked = false;
            string strErrMsg = "";
            try
            {
                // Success is whatever the connector reports. IsLocked is cleared only when it
                // returns true, so otherwise the tree keeps showing the lock.
                bUnLocked = LiveLinkConnector.UnLockVersion(version);
                if (bUnLocked)
                {
                    version.IsLocked = false;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = String.Format("Cannot unlock the selected version due to the reason:\n\n{0}", ex.Message);
                // The box is modal, so the log entry below is written only after the user
                // dismisses it.
                System.Windows.Forms.MessageBox.Show(strErrMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            WriteActionLog(bUnLocked, version.FullPath, true, "LL", strErrMsg, false);

            return bUnLocked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteActionLog(bool bOk, string strPath, bool bDoc, string strDirection, string strErrMsg, bool bLock)
        {
            string strState = "Failed";
            string strInfo = "";
            LogListEntry logEntry = new LogListEntry();

            // bOk sets both the status and Info, and a failure also marks the entry as an error.
            if (bOk)
            {
                strState = "Done";
                strInfo = "Ok";
            }
            else
            {
                logEntry.IsError = true;
                strInfo = "Failed";
            }

            if (bLock)
                logEntry.ActionName = "Lock a document version";
            else
                logEntry.ActionName = "Unlock a document version";

            logEntry.Direction = strDirection;
            logEntry.SourceFolder = strPath;
            logEntry.Info = strInfo;

            // A non-empty error message replaces the status: a failed unlock with message "X"
            // gives "Unlock a document version failed due to the reason: X". This relies on
            // ActionName being set above.
            if (!String.IsNullOrEmpty(strErrMsg))
            {
                strState = String.Format("{0} failed due to the reason: {1}", logEntry.ActionName, strErrMsg);
            }

            logEntry.StatusMessage = strState;

            CommonLogger.Log(logEntry);
        }
    }
}
