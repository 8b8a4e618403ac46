/*
 * Turns one list item's sharing information into report rows. GetExternSharedObject returns an
 * empty list when either input is null. It returns null when the object is not shared with a
 * guest. Otherwise it returns one row per Direct, AnonymousView or AnonymousEdit link that has a
 * URL. The private helpers map each link's kind, expiry, item path and users to display text. For
 * Direct links, the helpers can also send a permission query to the server through the given
 * context.
 */
using Migrator.Connectors.Data;
using Microsoft.SharePoint.Client;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Migrator.Connectors.Extensions
{
    public static class ExternalSharingHelper
    {
        public static List<ExternalSharingReportEntity> GetExternSharedObject(ClientContext ctx, ObjectSharingInformation sharedObject, ListItem listItem, SharePointNode spLibNode)
        {
            List<ExternalSharingReportEntity> result = new List<ExternalSharingReportEntity>();

            if (sharedObject == null || listItem == null)
                return result;

            // Callers must handle both results: an empty list at 71 and null here.
            if (!sharedObject.IsSharedWithGuest)
                return null;

            string url = spLibNode.URL;
            string parentSite = spLibNode.ParentSite;

            bool objectHasExternLinks = false;
            bool isFolder = sharedObject.IsFolder;
            string title = "-";

            // Either anonymous link marks the object as externally linked, and that suppresses its
            // Direct links at 99.
            if (!String.IsNullOrEmpty(sharedObject.AnonymousEditLink) || !String.IsNullOrEmpty(sharedObject.AnonymousViewLink))
                objectHasExternLinks = true;

            if (listItem != null && !String.IsNullOrEmpty(listItem.DisplayName))
                title = listItem.DisplayName;

            if (sharedObject.SharingLinks != null)
            {
                foreach (SharingLinkInfo link in sharedObject.SharingLinks)
                {
                    if (link.LinkKind == SharingLinkKind.Direct || link.LinkKind == SharingLinkKind.AnonymousView || link.LinkKind == SharingLinkKind.AnonymousEdit)
                    {
                        if (string.IsNullOrEmpty(link.Url))
                            continue;

                        // For example, if an item has an AnonymousViewLink and also a Direct link,
                        // only the anonymous row is reported.
                        if (objectHasExternLinks && link.LinkKind == SharingLinkKind.Direct)
                            continue;

                        // Access starts from the link's own flag. For a Direct link that has an
                        // external user, the effective permissions of that user replace it.
                        bool allowEdit = link.IsEditLink;
                        string userList = "-";

                        if (link.LinkKind == SharingLinkKind.Direct)
                        {
                            // Only the first external user decides the access level. If there is
                            // no external user, access keeps IsEditLink and the user list stays
                            // "-".
                            foreach (ObjectSharingInformationUser user in sharedObject.SharedWithUsersCollection)
                            {
                                if (user.IsExternalUser)
                                {
                                    // Each qualifying Direct link costs one server round trip.
                                    allowEdit = UserHasEditRights(ctx, listItem, user);
                                    userList = GetUserList(sharedObject.SharedWithUsersCollection);
                                    break;
                                }
                            }
                        }

                        string sharedLink = link.Url;
                        string objectType = isFolder ? "Folder" : "File";
                        string accessType = allowEdit ? "Edit" : "View";
                        string linkStatus = "Active";

                        if (IsExpired(link))
                            linkStatus = "Expired";

                        string linkType = GetLinkType(link.LinkKind);
                        // When FileRef cannot be read, GetUrl supplies "-", so the URL ends in
                        // "-".
                        string itemUrl = SharePointConnector.GetServerURL("") + GetUrl(listItem);
                        string expireDate = GetExpireDate(link);
                        ExternalSharingReportEntity resultEntry = new ExternalSharingReportEntity(title, objectType, linkType, sharedLink, itemUrl, accessType, linkStatus, userList, expireDate, parentSite, url);

                        result.Add(resultEntry);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Any kind other than the three handled ones would show "-".
        /// </summary>
        private static string GetLinkType(SharingLinkKind type)
        {
            string result = "-";

            if (type == SharingLinkKind.Direct)
            {
                result = "Specific people";
            } else if (type == SharingLinkKind.AnonymousEdit || type == SharingLinkKind.AnonymousView)
            {
                result = "Everyone";
            }

            return result;
        }

        /// <summary>
        /// FileRef must have been loaded on the item. Any exception here, including a null value,
        /// yields "-".
        /// </summary>
        private static string GetUrl(ListItem listItem)
        {
            try
            {
                return listItem["FileRef"].ToString();
            }
            catch (Exception)
            { }

            return "-";
        }

        private static string GetExpireDate(SharingLinkInfo linkInfo)
        {
            string expireDate = "-";

            if (!String.IsNullOrEmpty(linkInfo.Expiration))
            {
                expireDate = FormatDate(linkInfo.Expiration);
            }

            return expireDate;
        }

        /// <summary>
        /// The input is read as UTC and shown in the machine's local time. For example, 10:00 UTC
        /// on a UTC+1 machine reads 11:00 in dd.MM.yyyy HH:mm form. Text that cannot be parsed is
        /// returned unchanged.
        /// </summary>
        private static string FormatDate(string date)
        {
            try
            {
                var udate = DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                var localDate = udate.ToLocalTime();

                return localDate.ToString("dd.MM.yyyy HH:mm");
            }
            catch (Exception)
            { }

            return date;
        }

        /// <summary>
        /// Either EditListItems or ManagePermissions counts as Edit. Any failure, such as an
        /// unknown login or a failed query, reports View. ExecuteQuery also runs any other requests
        /// already queued on ctx.
        /// </summary>
        private static bool UserHasEditRights(ClientContext ctx, ListItem item, ObjectSharingInformationUser user)
        {
            try
            {
                ClientResult<BasePermissions> permissions = item.GetUserEffectivePermissions(user.LoginName);
                ctx.ExecuteQuery();

                return permissions.Value.Has(PermissionKind.EditListItems) || permissions.Value.Has(PermissionKind.ManagePermissions);
            }
            catch (Exception)
            { }

            return false;
        }

        private static bool IsExpired(SharingLinkInfo link)
        {
            if (TryGetExpirationUtc(link, out var expiration))
            {
                // An expiry equal to the current instant already counts as expired.
                return expiration <= DateTime.UtcNow;
            }

            // No expiry known -> treat as not expired
            return false;
        }

        private static bool TryGetExpirationUtc(SharingLinkInfo link, out DateTime expirationUtc)
        {
            // An empty, null or unparsable Expiration makes this return false, so the link reads
            // as Active.
            return DateTime.TryParse(link.Expiration, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out expirationUtc);
        }

        /// <summary>
        /// Joins the emails of external users with ", ". External users without an email are
        /// skipped and do not count toward the limit. If enumeration throws, the emails gathered so
        /// far are kept.
        /// </summary>
        private static string GetUserList(ObjectSharingInformationUserCollection userCollection)
        {
            var users = string.Empty;
            int count = 0;
            try
            {
                foreach (var user in userCollection)
                {
                    if (user.IsExternalUser)
                    {
                        // The check comes before adding. With 25 external users who all have
                        // emails, only the first 20 are listed.
                        if (count >= 20)
                            break;

                        if (!string.IsNullOrEmpty(user.Email))
                        {
                            count++;
                            if (string.IsNullOrEmpty(users))
                            {
                                users = user.Email;
                            }
                            else
                            {
                                users = users + ", " + user.Email;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }

            if (string.IsNullOrEmpty(users))
                return "-";

            return users;
        }
    }
}
