/*
 * Adds a new version of a SharePoint document by uploading a local file over it. The local path
 * sits in a static property that all callers share: Execute reads it, and it stays set afterwards
 * until someone assigns it again. Once its checks pass, Execute builds a folder node as the upload
 * target, uploads, and writes exactly one action log row.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Migrator.Common;
using Migrator.Connectors;

namespace Migrator.Commands
{
    /// <summary>
    /// Uploads a local file over a SharePoint document, which adds a new version of it. The
    /// callers hand the local path over in NewVersionFilePath before Execute.
    /// </summary>
    public static class CmdAddVersion
    {
        private static string m_strNewVersionFilePath = string.Empty;

        public static string NewVersionFilePath
        {
            get { return m_strNewVersionFilePath; }
            set { m_strNewVersionFilePath = value; }
        }

        /// <summary>
        /// Anything that is not a SharePointNode gives false, and so does a document in the recycle
        /// bin.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
        {
            SharePointNode spNode = pointedElement as SharePointNode;
            if (spNode == null || spNode.IsRecycleBinDoc)
            {
                return false;
            }
            return spNode.IsDocument;
        }

        /// <summary>
        /// The upload keeps the document's name: a local file with another name is first copied
        /// to a temporary folder under the document's name.
        /// </summary>
        public static bool Execute(object spNode)
        {
            SharePointNode spDocNode = spNode as SharePointNode;
            // This guard stays outside the try on purpose. The finally block reads
            // spDocNode.FullPath, so a null node must never reach it. Calls rejected here write no
            // log row.
            if (spDocNode == null || !spDocNode.IsDocument || string.IsNullOrEmpty(m_strNewVersionFilePath))
            {
                return false;
            }

            bool bOk = false;
            string strErrMsg = "";
            try
            {
                string strUploadPath = m_strNewVersionFilePath;
                // The name comparison ignores case, so "Report.DOCX" and "report.docx" count as
                // the same and the original file is uploaded. If the names differ, for example
                // draft.docx against report.docx, the file is copied as report.docx into the
                // temporary folder. That copy overwrites any file left there by an earlier call.
                if (string.Compare(FSHelper.GetFileNameSafe(strUploadPath), spDocNode.FileName, true) != 0)
                {
                    strUploadPath = FSHelper.GetTempDirectory("NewVersion") + spDocNode.FileName;
                    File.Copy(m_strNewVersionFilePath, strUploadPath, true);
                }

                // The document's folder, as the upload target.
                SharePointNode spFolderNode = new SharePointNode();
                spFolderNode.IsFolder = true;
                // Cuts at the last '/', so "/sites/a/Docs/sub/report.docx" gives
                // "/sites/a/Docs/sub". A URL without '/' makes Substring throw, and the catch
                // below logs that as a failure.
                spFolderNode.URL = spDocNode.URL.Substring(0, spDocNode.URL.LastIndexOf('/'));
                spFolderNode.FullPath = spFolderNode.URL;
                // The site, workspace id, versioning and check-out settings are copied from the
                // document, so the folder target carries the same values as the document.
                spFolderNode.ParentSite = spDocNode.ParentSite;
                spFolderNode.ParentDWSId = spDocNode.ParentDWSId;
                spFolderNode.EnableVersioning = spDocNode.EnableVersioning;
                spFolderNode.AllowMinorVersions = spDocNode.AllowMinorVersions;
                spFolderNode.ForceCheckOut = spDocNode.ForceCheckOut;

                // Only the INFO result counts as success. Any other result is a failure, and
                // strErrMsg then holds the connector's message.
                bOk = SharePointConnector.UploadFileToSP(spFolderNode, strUploadPath, true, out strErrMsg,
                    AbstractConnector.CheckInTypes.Minor, "", false) == LogListEntry.Result.INFO;
            }
            catch (Exception ex)
            {
                // The exception text is both shown to the user and passed to the log row in the
                // finally block.
                strErrMsg = ex.Message;
                MessageBox.Show(string.Format("Cannot add a new version due to the reason:\n\n{0}", ex.Message), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The row records the path the user chose, not the temporary copy.
                WriteActionLog(bOk, m_strNewVersionFilePath, spDocNode.FullPath, strErrMsg);
            }
            return bOk;
        }

        /// <summary>
        /// The row has a fixed action name, direction FS =&gt; SP, the local file as source and the
        /// document as target. A failure without a message reads just "Failed".
        /// </summary>
        private static void WriteActionLog(bool bOk, string strSourcePath, string strTargetPath, string strErrMsg)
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
            loglistentry.ActionName = "Add a document version";
            loglistentry.Direction = "FS => SP";
            loglistentry.StatusMessage = message;
            loglistentry.SourceFolder = strSourcePath;
            loglistentry.TargetFolder = strTargetPath;

            CommonLogger.Log(loglistentry);
        }
    }
}
