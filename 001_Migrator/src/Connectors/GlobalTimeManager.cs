/*
 * Converts a UTC time to the regional time zone of a SharePoint site through a server round trip,
 * and falls back to the unchanged input on any failure.
 */
using System;
using Microsoft.SharePoint.Client;

namespace Migrator.Connectors
{
    public class GlobalTimeManager
    {
        public static DateTime GetDateTimeForSharePointSiteTimeZone(ClientContext localCtx, DateTime originalUtcDateTime)
        {
            DateTime dateTimeForSharePointSiteTimeZone = originalUtcDateTime;
            try
            {
                ClientResult<DateTime> converted = localCtx.Web.RegionalSettings.TimeZone.UTCToLocalTime(originalUtcDateTime);
                // The ClientResult holds no value until the query runs, so this call must come
                // before reading converted.Value.
                localCtx.ExecuteQuery();
                dateTimeForSharePointSiteTimeZone = converted.Value;
            }
            catch (Exception)
            {
                return originalUtcDateTime;
            }
            return dateTimeForSharePointSiteTimeZone;
        }
    }
}
