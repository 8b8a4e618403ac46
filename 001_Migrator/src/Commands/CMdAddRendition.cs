/*
 * Lets the user attach a local file as a new rendition of a Livelink document and records the
 * outcome in the action log. IsEnabled gates the command on the selected element and on
 * InternalClipboard reporting a file-system document. NewRenditionFilePath is static state that a
 * caller can set beforehand to pre-fill the dialog. Execute shows DlgAddRendition, passes the
 * chosen file to LiveLinkConnector.CreateRendition, clears the stored path and hands the result to
 * WriteActionLog.
 */
using System;
using System.Windows.Forms;

using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;

namespace Migrator.Commands
{
    class CmdAddRendition
    {
	#region Members
        /// <summary>
        /// This is static, so one value is shared by all callers. Each Execute call that reaches
        /// the dialog step resets it to an empty string, so a value set here applies to one such
        /// call only.
        /// </summary>
        private static string m_strFilePath;
    
    #endregion

	#region Methods
        /// <summary>
        /// Holds path on the local disk.
        /// </summary>
        public static String NewRenditionFilePath
        {
            get { return m_strFilePath; }
            set { m_strFilePath = value; }
        }
        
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

            // Only LiveLinkNode and Rendition selections can pass; any other object falls through
            // to false.
            if (pointedElement is LiveLinkNode ||
                pointedElement is Rendition)
            {
               
                // It has to be a local file. FS selection is enabled in this case.
                if (false == InternalClipboard.Is_FS_Doc())
                { 
                    return false;
                }

                // Nothing if folder or project node is selected
                LiveLinkNode item = pointedElement as LiveLinkNode;
                // A LiveLinkNode passes only when it is neither a folder nor a project. A folder
                // or project node then fails the Rendition test below, so false is returned.
                if (item != null && item.IsFolder == false && item.IsProject == false)
                {
                    return true;
                }

                // It cab be version of Rendition as well
                else if (pointedElement is Rendition)
                { 
                    return true;
                }

              
            }

            return false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="objDoc">Currently selected element, on which the command will be executed.</param>
        public static Boolean Execute(Object objDoc)
        {
            if (objDoc == null)
            { 
                return false;
            }

           LiveLinkNode llNode = objDoc as LiveLinkNode;         
           // Only a non-folder LiveLinkNode continues. A Rendition, which IsEnabled accepts, makes
           // Execute return false here without showing a dialog or writing a log entry.
           if (llNode == null || llNode.IsFolder == true)
           { 
                return false;
           }
                      
            bool            bOk          = true;
            string          strErrorMsg  = "";
            string          strPath      = "";
            LogListEntry.Result result;

            try
            {
                // Show dialog
                DlgAddRendition dlg = new DlgAddRendition();
                dlg.SelectedDocumentName = llNode.Name;

                // File.Exists is false for a null or empty path, so the dialog is pre-filled only
                // when the stored path names an existing file.
                if (System.IO.File.Exists(m_strFilePath))
                {
                    dlg.SelectedVersionFilePath = m_strFilePath;
                }

                if (DialogResult.OK == dlg.ShowDialog())
                {
                    strPath = dlg.SelectedFile;
                    bOk = LiveLinkConnector.CreateRendition(llNode, strPath);
                }
                else
                { 
                    // Cancelling returns before any logging, yet the finally block still runs and
                    // clears the stored path.
                    return false;
                }
            }
            catch (Exception exc)
            {
                strErrorMsg = String.Format("A new rendition cannot be created for this document due to the reason:\n\n{0}", exc.Message);
                MessageBox.Show(strErrorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bOk = false;
            }
            finally
            { 
                // This runs on success, failure and cancel alike, so a stored path never pre-fills
                // a later dialog.
                NewRenditionFilePath = ""; 
            }

            result = LogListEntry.Result.INFO;
            if(!bOk)
                result = LogListEntry.Result.ERROR;
            // strPath is still empty if the exception came before the dialog closed with OK. bDoc
            // is true so the entry gets its action name, and strInfo is passed empty because
            // WriteActionLog replaces it.
            WriteActionLog(result, strPath, llNode.FullPath, true, "FS => LL", strErrorMsg, "");

            return bOk;
        }
                
        private static void WriteActionLog(LogListEntry.Result eResult, 
                                           string strSourcePath, 
                                           string strTargetPath, 
                                           bool bDoc, 
                                           string strDirection, 
                                           string strErrMsg, 
                                           string strInfo)
        {
            string          strMsg     = "Failed";
            LogListEntry    logEntry   = new LogListEntry();

            // strInfo is replaced for the three known results. A result outside INFO, ERROR and
            // WARNING keeps the caller's strInfo and the "Failed" message, without setting an
            // error or warning flag.
            if (eResult == LogListEntry.Result.INFO)
            {
                strMsg = "Done";
                strInfo = "Ok";
            }
            else if (eResult == LogListEntry.Result.ERROR)
            {
                logEntry.IsError = true;
                strInfo = "Failed";
            }
            else if (eResult == LogListEntry.Result.WARNING)
            {
                logEntry.IsWarning = true;
                strInfo = "Warning";
            }

            // With bDoc false, ActionName keeps whatever LogListEntry sets, and the failure
            // message below embeds that value.
            if (bDoc)
                logEntry.ActionName = "Add a new document rendition";

            logEntry.Direction = strDirection;
            logEntry.TargetFolder = strTargetPath;
            logEntry.SourceFolder = strSourcePath;
            logEntry.Info = strInfo;

            // A non-empty error message overrides the status, even for an INFO result; e.g. the
            // error "Access denied" gives "Add a new document rendition failed due to the reason:
            // Access denied".
            if (!String.IsNullOrEmpty(strErrMsg))
            {
                strMsg = String.Format("{0} failed due to the reason: {1}",
                                       logEntry.ActionName, strErrMsg);
            }

            logEntry.StatusMessage = strMsg;
            CommonLogger.Log(logEntry);
        }

    #endregion
    }
}
