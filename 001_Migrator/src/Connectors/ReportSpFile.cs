/*
 * Turns a SharePointNode into a flat set of string values for a report. The constructor copies the
 * node's title, author, editor, size text, file type, version label and parent site. It builds an
 * absolute URL and rewrites the created and modified dates into one fixed pattern when they parse.
 * Every property is a plain get/set over a private field. DocLibrary is the only one the
 * constructor never sets, so it stays null until a caller assigns it.
 */
using System;

namespace Migrator.Connectors
{
    public class ReportSpFile
    {
        /// <summary>
        /// spNode must not be null, because its Title is read at once with no check.
        /// </summary>
        public ReportSpFile(SharePointNode spNode)
        {
            this.Title = spNode.Title;
            // The server URL from SharePointConnector.GetServerURL("") and the node's URL are
            // joined as they are, with no separator added between them.
            this.URLPath = SharePointConnector.GetServerURL("") + spNode.URL;

            // DateTime.Parse uses the current culture. A value it accepts is rewritten as
            // year-month-day with 24-hour time. A null, empty or unparseable value throws, and the
            // catch stores the raw text unchanged instead.
            try
            {
                DateTime created = DateTime.Parse(spNode.CreatedDateListItem);
                this.CreatedDate = created.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception )
            {
                this.CreatedDate = spNode.CreatedDateListItem;
            }

            // Same rule as the created date: the value is reformatted when it parses, and
            // otherwise kept verbatim.
            try
            {
                DateTime mod = DateTime.Parse(spNode.ModDate);
                this.ModDate = mod.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception )
            {
                this.ModDate = spNode.ModDate;
            }

            this.CreatedBy = spNode.Author;
            this.ChangedBy = spNode.Editor;
            // SizeString is copied as given, with no conversion to kilobytes here.
            this.FileSizeKB = spNode.SizeString;
            this.FileType = spNode.FileType;
            this.VersionLabel = spNode.VersionLabel;
            this.Site = spNode.ParentSite;
        }

        public string Title
        {
            get { return m_strTitle; }
            set { m_strTitle = value; }
        }

        public string URLPath
        {
            get { return m_strURLPath; }
            set { m_strURLPath = value; }
        }

        public string Site
        {
            get { return m_strSite; }
            set { m_strSite = value; }
        }

        public string DocLibrary
        {
            get { return m_strDocLibrary; }
            set { m_strDocLibrary = value; }
        }

        public string CreatedDate
        {
            get { return m_strCreatedDate; }
            set { m_strCreatedDate = value; }
        }

        public string ModDate
        {
            get { return m_strModDate; }
            set { m_strModDate = value; }
        }

        public string CreatedBy
        {
            get { return m_strCreatedBy; }
            set { m_strCreatedBy = value; }
        }

        public string ChangedBy
        {
            get { return m_strChangedBy; }
            set { m_strChangedBy = value; }
        }

        public string FileSizeKB
        {
            get { return m_strFileSize; }
            set { m_strFileSize = value; }
        }

        public string FileType
        {
            get { return m_strFileType; }
            set { m_strFileType = value; }
        }

        public string VersionLabel
        {
            get { return m_strVersionLabel; }
            set { m_strVersionLabel = value; }
        }


        #region Members
        private string m_strTitle;
        private string m_strURLPath;
        private string m_strSite;
        private string m_strDocLibrary;
        private string m_strCreatedDate;
        private string m_strModDate;
        private string m_strCreatedBy;
        private string m_strChangedBy;
        private string m_strFileSize;
        private string m_strFileType;
        private string m_strVersionLabel;
        #endregion
    }
}
