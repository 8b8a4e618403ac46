/*
 * Holds one row of an external-sharing report, with every value already turned into display text.
 * The constructor sets all eleven values, and only SharedLink and URL can be changed later. The
 * DisplayName attributes give each property a readable caption for any consumer that reads them.
 * AllowEdit holds the words "Edit" or "View" rather than a flag, so it is captioned "Access Type".
 */
using System.ComponentModel;

namespace Migrator.Connectors.Data
{
    public class ExternalSharingReportEntity
    {
        /// <summary>
        /// The parameter order differs from the property order: link becomes SharedLink and status
        /// becomes LinkStatus.
        /// </summary>
        public ExternalSharingReportEntity(string title, string objectType, string linkType, string link, string url, string allowEdit, string status, string userList, string expireDate, string siteUrl, string libUrl)
        {
            Title = title;
            ObjectType = objectType;
            LinkType = linkType;
            SharedLink = link;
            URL = url;
            AllowEdit = allowEdit;
            LinkStatus = status;
            UserList = userList;
            LinkExpireDate = expireDate;
            SiteUrl = siteUrl;
            LibraryUrl = libUrl;
        }

        public string Title { get; }

        [DisplayName("Object Type")]
        public string ObjectType { get; }

        [DisplayName("Access Type")]
        public string AllowEdit { get; }

        [DisplayName("Link Type")]
        public string LinkType { get; }

        [DisplayName("Link Status")]
        public string LinkStatus { get; }

        [DisplayName("Shared Link")] 
        public string SharedLink { get; set; }

        [DisplayName("Item URL")]
        public string URL { get; set; }

        [DisplayName("Users")]
        public string UserList { get; }

        [DisplayName("Link Expiry Date")]
        public string LinkExpireDate { get; }

        [DisplayName("Site URL")]
        public string SiteUrl { get; }

        [DisplayName("Library URL")]
        public string LibraryUrl { get; }
    }
}
