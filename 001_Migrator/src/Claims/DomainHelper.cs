/*
 * Turns a URL into a cookie domain. It strips the HTTPS prefix, then cuts off anything after the
 * last domain suffix.
 */
using System;

using ZetaLongPaths;

using Migrator.Common;


namespace Migrator.Claims
{
    public class DomainHelper
    {
        public static string GetCookieDomain(string url)
        {
            // Null or empty input gives null, not an empty string.
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            string rest = ZlpExtensions.Replace(url, SpConstants.HttpsPrefix, string.Empty, StringComparison.InvariantCultureIgnoreCase);
            try
            {
                if (ZlpExtensions.ContainsNoCase(rest, SpConstants.DotCom) && !ZlpExtensions.EndsWithNoCase(rest, SpConstants.DotCom))
                {
                    int index = ZlpExtensions.LastIndexOfNoCase(rest, SpConstants.DotCom);
                    // Keeps four characters from where the last suffix match starts. For example,
                    // if that match starts at index 20, characters 0 to 23 are kept.
                    rest = rest.Substring(0, index + 4);
                }
            }
            catch (Exception ex)
            {
            }

            return rest;
        }
    }
}
