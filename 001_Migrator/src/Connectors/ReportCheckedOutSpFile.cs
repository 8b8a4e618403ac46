/*
 * Builds a flat, string-oriented report row from a SharePointNode for a checked-out file. The
 * constructor copies most fields as they are. It derives a folder URL and reformats the two dates.
 * Each date keeps the raw node text when it cannot be parsed.
 */
using System;

namespace Migrator.Connectors
{
    public class ReportCheckedOutSpFile
    {
        private string _title;
        private string _filename;
        private string _urlPath;
        private string _createdDate;
        private string _modDate;
        private string _createdBy;
        private string _changedBy;
        private string _checkedOutBy;
        private long _fileSize;
        private string _fileSizeKB;
        private string _fileType;
        private string _versionLabel;



        public ReportCheckedOutSpFile(SharePointNode spNode)
        {
            Title = spNode.Title;
            Filename = spNode.FileName;
            // The file name is removed by cutting at the last slash, e.g. "…/Docs/f.docx" becomes
            // "…/Docs". Backslashes only count as slashes when the position is found; the
            // substring is taken from the original text, which has the same length. If there is no
            // slash, or the only slash is at position 0, the URL stays whole.
            URLPath = SharePointConnector.GetServerURL("") + spNode.URL;
            int pos = URLPath.Replace("\\", "/").LastIndexOf("/");
            if (pos > 0) { URLPath = URLPath.Substring(0, pos); }

            try
            {
                // DateTime.Parse uses the current culture and throws on null or unparsable text.
                // The catch then keeps the original string, so the column may mix the fixed
                // "yyyy-MM-dd HH:mm:ss" format with raw values.
                DateTime p = DateTime.Parse(spNode.CreatedDateListItem);
                CreatedDate = p.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception)
            {
                CreatedDate = spNode.CreatedDateListItem;
            }

            try
            {
                DateTime sp = DateTime.Parse(spNode.ModDate);
                ModDate = sp.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception)
            {
                ModDate = spNode.ModDate;
            }

            CreatedBy = spNode.Author;
            ChangedBy = spNode.Editor;
            CheckedOutBy = spNode.CheckedOutByUser;
            FileSize = spNode.Size;
            FileSizeKB = spNode.SizeKBString;
            FileType = spNode.FileType;
            VersionLabel = spNode.VersionLabel;
        }

        public string Title { get => _title; set => _title = value; }
        public string Filename { get => _filename; set => _filename = value; }
        public string URLPath { get => _urlPath; set => _urlPath = value; }
        public string CreatedDate { get => _createdDate; set => _createdDate = value; }
        public string ModDate { get => _modDate; set => _modDate = value; }
        public string CreatedBy { get => _createdBy; set => _createdBy = value; }
        public string ChangedBy { get => _changedBy; set => _changedBy = value; }
        public string CheckedOutBy { get => _checkedOutBy; set => _checkedOutBy = value; }
        public long FileSize { get => _fileSize; set => _fileSize = value; }
        public string FileSizeKB { get => _fileSizeKB; set => _fileSizeKB = value; }
        public string FileType { get => _fileType; set => _fileType = value; }
        public string VersionLabel { get => _versionLabel; set => _versionLabel = value; }
    }
}
