using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Migrator.Common;
using Migrator.Connectors;
using ZetaLongPaths;

namespace Migrator.Prevalidator
{
    /// <summary>
    /// Checks an upload from the file system to SharePoint before it starts: every file whose
    /// target server-relative URL would be longer than the limit is a finding.
    /// </summary>
    public class FS2SPValidator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FS2SPValidator));

        private List<string> m_lstFiles = new List<string>();
        private string m_strSourceFolder = string.Empty;
        private string m_strTargetUrl = string.Empty;
        private int m_iLimit = 0;
        private int m_iFindings = 0;

        public FS2SPValidator()
        {
        }

        /// <summary>
        /// Full local paths of all files to upload, those inside selected folders included.
        /// </summary>
        public void SetFileList(List<string> fileInfoList)
        {
            m_lstFiles = fileInfoList ?? new List<string>();
        }

        /// <summary>
        /// A selected file or folder; its parent folder is where the relative paths start, so a
        /// selected folder's name becomes part of the target URL.
        /// </summary>
        public void SetFileSystemLocation(object p0)
        {
            IZlpFileSystemInfo fsInfo = p0 as IZlpFileSystemInfo;
            if (fsInfo != null)
            {
                m_strSourceFolder = ZlpPathHelper.GetDirectoryPathNameFromFilePath(fsInfo.FullName) ?? string.Empty;
            }
        }

        /// <summary>
        /// The SharePoint node the items are uploaded into. A root node holds an absolute URL, of
        /// which only the path counts.
        /// </summary>
        public void SetTargetNode(object p0)
        {
            SharePointNode spNode = p0 as SharePointNode;
            if (spNode == null || string.IsNullOrEmpty(spNode.URL))
            {
                return;
            }
            m_strTargetUrl = spNode.URL;
            if (m_strTargetUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                m_strTargetUrl = new Uri(m_strTargetUrl).AbsolutePath;
            }
            m_strTargetUrl = m_strTargetUrl.TrimEnd('/');
        }

        public void SetLimit(int limit)
        {
            m_iLimit = limit;
        }

        /// <summary>
        /// Each finding is written to the action log. With findings the user decides whether the
        /// upload starts anyway; false means it does not.
        /// </summary>
        public bool Validate()
        {
            m_iFindings = 0;
            List<string> lstFindings = new List<string>();
            foreach (string strFile in m_lstFiles)
            {
                string strRelative = strFile;
                if (!string.IsNullOrEmpty(m_strSourceFolder) && strFile.StartsWith(m_strSourceFolder, StringComparison.OrdinalIgnoreCase))
                {
                    strRelative = strFile.Substring(m_strSourceFolder.Length);
                }
                string strTargetUrl = m_strTargetUrl + "/" + strRelative.Replace('\\', '/').TrimStart('/');
                if (strTargetUrl.Length > m_iLimit)
                {
                    m_iFindings++;
                    lstFindings.Add(strTargetUrl);
                    string strMessage = string.Format("the target URL path has {0} characters, the limit is {1}", strTargetUrl.Length, m_iLimit);
                    AbstractConnector.WriteActionLog(LogListEntry.Result.WARNING, strFile, strTargetUrl, "FS => SP", "Validate URL path length", strMessage, "Upload");
                }
            }

            if (m_iFindings == 0)
            {
                return true;
            }

            log.InfoFormat("Validate URL path length: {0} findings, limit {1}", m_iFindings, m_iLimit);
            string strList = string.Join("\n", lstFindings.Take(10));
            if (m_iFindings > 10)
            {
                strList += "\n...";
            }
            return MessageBox.Show(string.Format("{0} file(s) would get a URL path longer than {1} characters in SharePoint:\n\n{2}\n\nThe session log lists all of them. Do you want to start the upload anyway?",
                m_iFindings, m_iLimit, strList), "Validate URL path length", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        public int GetFindingsCount()
        {
            return m_iFindings;
        }
    }
}
