using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Utilities;
using Migrator.Common;

namespace Migrator.Connectors.Extensions
{
    /// <summary>
    /// Stellt Hilfsmethoden für User Objekte bereit, die nicht von der SP API bereitgestellt werden
    /// </summary>
    public static class SharePointUserExtensions
    {
        /// <summary>
        /// Gibt den UserName oder wenn es sich um eine Gruppe handelt, den Gruppennamen zurück
        /// </summary>
        /// <param name="user">Ein via GET abgefragtes SP-User Objekt</param>
        /// <returns></returns>
        public static string GetUserName(this User user)
        {
            if (user != null)
            {
                 // The checks run in this order: users get "User: ", the three group kinds get
                 // "Group: ", and any other principal type gets its plain Title. A null user or an
                 // empty Title gives an empty string.
                 if (user.PrincipalType == PrincipalType.User && !string.IsNullOrEmpty(user.Title))
                {
                    return "User: " + user.Title;
                }

                if (user.PrincipalType == PrincipalType.SecurityGroup || user.PrincipalType == PrincipalType.SharePointGroup || user.PrincipalType == PrincipalType.DistributionList)
                {
                    if (!string.IsNullOrEmpty(user.Title))
                    {
                        return "Group: " + user.Title;   
                    }
                }

                if (!string.IsNullOrEmpty(user.Title))
                {
                    return user.Title;
                }
                
            }
            return string.Empty;
        }
    }
}
