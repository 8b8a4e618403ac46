using System;
using System.Windows.Forms;

using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;

namespace Migrator.Commands
{
    /// <summary>
    /// This class encapsulates an "edit properties" function.
    /// </summary>
    class CmdEditProperties
    {
 	#region Members
        
        /// <summary>
        /// Adjust dialog content based on obj node content
        /// </summary>
        private bool m_bAdjustDialog;

        /// <summary>
        /// Temp dlg title
        /// </summary>
        private string m_strDialogTitle;

    #endregion

	#region Methods

        /// <summary>
        /// Constructor, initializes the dialog title.
        /// </summary>
        public CmdEditProperties()
        {
            m_strDialogTitle = "";
        }
        
        /// <summary>
        /// Enabled for some libraries specific columns.
        /// </summary>
        /// <param name="pointedElement">Element of the container.</param>
        /// <returns>True if the element is a doc document and the function is allowed for it, otherwise false.</returns>
        public static Boolean IsEnabled(Object pointedElement)
        {
            if (pointedElement == null)
            { 
                return false;
            }
                      
            // Any non-null selection enables the command. Execute then accepts only LiveLinkNode.
            return true;
        }

        /// <summary>
        /// Gets/sets flag whether we should adjust Dialog with node properties or
        /// adjust a node with a current Dialog content.
        /// </summary>
        public bool AdjustDialog
        {
            get
            { 
                return m_bAdjustDialog; 
            }

            set 
            { 
                m_bAdjustDialog = value;
            }
        }

        /// <summary>
        /// Gets/sets title of the Dlg window.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                return m_strDialogTitle;
            }

            set
            { 
                m_strDialogTitle = value; 
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="objDoc">Currently selected element, on which the command will be executed.</param>
        public Object Execute(Object objDoc)
        {
            if (objDoc == null)
            { 
                return null; 
            }

            LiveLinkNode llNode = objDoc as LiveLinkNode;
            if (llNode == null)
            { 
                return null;
            }

            Boolean         bOK = true;
            string          strErrorMsg = "";
            LiveLinkNode    updatedNode = null;

            try
            {
                // Special use is for an adjust of Dialog's content
                // Force it to be a folder
                Boolean bFolder = llNode.IsFolder;
                // AdjustDialog forces the dialog into folder mode, whatever the node is.
                if (m_bAdjustDialog == true)
                { 
                    bFolder = true;
                }
                    
                // Make Dlg
                DlgEditPropertiesLL dlg = new DlgEditPropertiesLL(bFolder);
                dlg.NameField = llNode.Name;
                dlg.DescriptionField = llNode.Description;
                dlg.AdvancedVersioning = llNode.SupportsAdvVersioning;

                // Change only if we have a specific value
                if (m_strDialogTitle.Length > 0)
                { 
                    // An empty title keeps the dialog's own default title.
                    dlg.DlgTitle = m_strDialogTitle;
                }

                // Show dialog
                if (DialogResult.Cancel == dlg.ShowDialog())
                {
                      
                    // Do nothing
                    return null;
                }
                           
                // Set cursor
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
               
                // Execute the action
                updatedNode = new LiveLinkNode(llNode);
                // Edits a copy of the node, so the original node stays unchanged if the update
                // fails.
                updatedNode.Name = dlg.NameField;
                updatedNode.Description = dlg.DescriptionField;
                updatedNode.SupportsAdvVersioning = dlg.AdvancedVersioning;

                bOK = LiveLinkConnector.UpdateObjectInfo(updatedNode);
            }
            catch (Exception exc)
            {
                bOK = false;
                strErrorMsg = String.Format("Cannot update properties of this object (\"{0}\") due to the reason:\n\n{1}", llNode.Name, exc.Message);
                MessageBox.Show(strErrorMsg, llNode.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Reset cursor
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // AdjustDialog applies to one execution only and is reset here, also after an
                // error. On cancel, finally still runs, so the flag is reset and the action is
                // logged as successful.
                m_bAdjustDialog = false;

                // Log
                WriteActionLog(bOK, llNode.FullPath, !llNode.IsFolder, "LL", "Ok", strErrorMsg); 
            }

            // Update our GUI
            return ((bOK)?(updatedNode):(null));            
        }

        /// <summary>
        /// Writes action event into the action list.
        /// </summary>
        /// <param name="bOk">True if the operation was successful.</param>
        /// <param name="strPath">Path where the node is updated.</param>
        /// <param name="bDoc">True if the node is a document, false if it is a folder.</param>
        /// <param name="strDirection">FS or LL.</param>
        /// <param name="strNewName">New name of the node.</param>
        /// <param name="strErrMsg">Error message in the case the operation was failed.</param>
        private static void WriteActionLog(Boolean bOk, String strPath, Boolean bDoc, String strDirection, 
                                           String strNewName, String strErrMsg)
        {
            String          strMsg     = "Failed";
            String          strInfo    = "";
            LogListEntry    logEntry   = new LogListEntry();

            if (bOk)
            {
                strMsg  = "Done";
                strInfo = "Ok";
            }
            else
            {
                strInfo = "Failed";
                logEntry.IsError = true;

                if (!String.IsNullOrEmpty(strErrMsg))
                {
                    // Without an error message, a failure is logged simply as "Failed".
                    strMsg = String.Format("Failed due to the reason: {0}", strErrMsg);
                }
            }

            logEntry.ActionName    = "Edit properties of a folder";
            if (bDoc)
                logEntry.ActionName = "Edit properties of a document";
                        
            logEntry.Info          = strInfo;
            logEntry.Direction     = strDirection;
            logEntry.StatusMessage = strMsg;
            logEntry.SourceFolder  = strPath;
            CommonLogger.Log(logEntry);
        }
    #endregion
    }
}
