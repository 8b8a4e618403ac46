/*
 * Helpers for a SharePoint Online tenant, driven by URLs. Marker constants in SpConstants classify
 * a URL as admin, OneDrive root or other, and the same markers rewrite an admin URL into the
 * tenant or OneDrive URL. Site collections and OneDrive personal sites are read page by page
 * through Tenant.GetSitePropertiesFromSharePointByFilters and turned into top-level SharePointNode
 * items. Contexts are re-authenticated through ClaimClient. Failures are swallowed: methods return
 * false, an empty string, null or the items gathered so far, and the list methods log at debug
 * level.
 */
using log4net;
using Microsoft.Online.SharePoint.TenantAdministration;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.UserProfiles;
using Migrator.ClaimsAuth;
using Migrator.Common;
using Migrator.Common.Extensions;
using ZetaLongPaths;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Migrator.Connectors
{
    public static class TenantAdminHelper
    {
        /// <summary>
        /// The declaring type is read by reflection inside the static initializer, so the logger is
        /// named after this class.
        /// </summary>
        static readonly Type classType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
        static readonly ILog s_log = LogManager.GetLogger(classType);

        /// <summary>
        /// The marker match ignores case; null or empty input counts as not admin.
        /// </summary>
        public static bool IsTenantAdminMode(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;

            if (url.ContainsNoCase(SpConstants.AdminSiteDetection))
                return true;

            return false;
        }

        /// <summary>
        /// Only matches when the URL ends with the OneDrive marker, with or without the trailing
        /// slash.
        /// </summary>
        public static bool IsOneDriveRoot(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;

            if (url.EndsWithNoCase(SpConstants.OneDriveDetectionSlash) || url.EndsWithNoCase(SpConstants.OneDriveDetection))
                return true;


            return false;
        }

        /// <summary>
        /// Unlike IsOneDriveRoot, this matches the marker anywhere, so longer URLs under the
        /// OneDrive host also count.
        /// </summary>
        public static bool IsOneDriveRootStrict(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;

            if (url.ContainsNoCase(SpConstants.OneDriveDetectionSlash) || url.ContainsNoCase(SpConstants.OneDriveDetection))
                return true;

            return false;
        }


        /// <summary>
        /// The OneDrive host is re-authenticated only when the tenant context was re-authenticated
        /// first. The result shows only that the URL is an admin URL, not whether authentication
        /// succeeded, and the new contexts are not kept after this call.
        /// </summary>
        public static bool CreateCookiesForTenantSites(string tenantAdminUrl)
        {
            if (!IsTenantAdminMode(tenantAdminUrl))
                return false;

            ClientContext clientCTX = new ClientContext(GetTenantUrl(tenantAdminUrl));
            if (ReconnectClientContext(ref clientCTX))
            {
                // Refresh also OneDrive web
                ClientContext clientCTXOd = new ClientContext(GetTenantUrl(tenantAdminUrl).ReplaceNoCase(SpConstants.SpDotCom, SpConstants.OneDriveDetection));
                ReconnectClientContext(ref clientCTXOd);
            }

            return true;
        }


        /// <summary>
        /// Returns an empty string if loading the web or current user fails for any reason.
        /// </summary>
        public static string GetCurrentUserName(ClientContext ClientCTX)
        {
            try
            {
                ClientCTX.Load(ClientCTX.Web);
                ClientCTX.Load(ClientCTX.Web.CurrentUser);
                ClientCTX.ExecuteQueryWithRetry(5, 30000, "GetCurrentUserName", false, true);
                return ClientCTX.Web.CurrentUser.LoginName;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Chains three steps: the current login name, the PeopleManager profile with its
        /// PersonalUrl, and a new authenticated context for that URL whose Web is loaded. If
        /// re-authentication fails, the plain context is still used. Any exception, including one
        /// caused by an empty login name, gives null.
        /// </summary>
        public static Web GetCurrentUserOneDriveSite(ClientContext ClientCTX)
        {
            try
            {
                Microsoft.SharePoint.Client.UserProfiles.PeopleManager pMan = new Microsoft.SharePoint.Client.UserProfiles.PeopleManager(ClientCTX);

                var personProperties = pMan.GetPropertiesFor(GetCurrentUserName(ClientCTX));
                ClientCTX.Load(personProperties, p => p.AccountName, p => p.UserProfileProperties, p => p.PersonalUrl);
                ClientCTX.ExecuteQueryWithRetry(5, 30000, "GetCurrentUserOneDriveSite", false, true);

                ClientContext OneDriveCtx = new ClientContext(personProperties.PersonalUrl);
                ReconnectClientContext(ref OneDriveCtx);

                var myweb = OneDriveCtx.Web;
                OneDriveCtx.Load(myweb);
                OneDriveCtx.ExecuteQueryWithRetry(5, 30000, "GetCurrentUserOneDriveSite", false, true);

                return myweb;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Returns an empty list unless the context URL is an admin URL. On an exception, the sites
        /// from pages already read are still returned.
        /// </summary>
        public static List<SharePointNode> GetTenantSitesByFilter(ClientContext ClientCTX)
        {
            List<SharePointNode> tenantSites = new List<SharePointNode>();

            try
            {
                if (IsTenantAdminMode(ClientCTX.Url))
                {
                    SPOSitePropertiesEnumerable spSitesEnum = null;
                    var tenant = new Tenant(ClientCTX);

                    // A null start index requests the first page; the loop ends when SharePoint
                    // returns no next index.
                    string startIndex = null;
                    string oneDriveRootUrl = GetOneDriveRootUrl(ClientCTX.Url);
                    do
                    {
                        var spoSitePropertiesEnumerableFilter = new SPOSitePropertiesEnumerableFilter()
                        {
                            IncludePersonalSite = PersonalSiteFilter.Exclude,
                            StartIndex = startIndex,
                            IncludeDetail = false
                        };
                        spSitesEnum = tenant.GetSitePropertiesFromSharePointByFilters(spoSitePropertiesEnumerableFilter);
                        ClientCTX.Load(spSitesEnum);
                        ClientCTX.ExecuteQueryWithRetry(5, 30000, "GetTenantSitesByFilter", false, true);

                        foreach (var site in spSitesEnum)
                        {
                            // Personal sites are already excluded by the filter, but URLs under
                            // the OneDrive host are also skipped here by the strict check.
                            if (!IsOneDriveRootStrict(site.Url))
                            {
                                var siteTitle = GetSiteTitle(site.Url, site.Title);
                                // Each site becomes a root-level node: parent "/", one assumed
                                // child, and both the server-relative and the full URL kept.
                                SharePointNode item = new SharePointNode(GetServerRelativeUrl(site.Url), oneDriveRootUrl, siteTitle)
                                {
                                    IsSPSite = true,
                                    ParentSite = "/",
                                    NumChildNodes = 1,
                                    ModDate = site.LastContentModifiedDate.ToString(),
                                    FullPath = site.Url,
                                };

                                tenantSites.Add(item);
                            }
                        }

                        startIndex = spSitesEnum.NextStartIndexFromSharePoint;
                    } while (startIndex != null);
                }
            }
            catch (Exception ex)
            {
                s_log.Debug("Error occurs during loading sites in the Tenant Administration '" + ClientCTX.Web.ServerRelativeUrl + "'. Exception: " + ex.Message);
            }

            return tenantSites;
        }


        /// <summary>
        /// Uses the same paging as GetTenantSitesByFilter. Here one filter object is reused and
        /// only its StartIndex changes per page.
        /// </summary>
        public static List<SharePointNode> GetOneDrivePersonalSites(ClientContext ClientCTX)
        {
            List<SharePointNode> odSites = new List<SharePointNode>();

            try
            {
                if (IsTenantAdminMode(ClientCTX.Url))
                {
                    SPOSitePropertiesEnumerable spSitesEnum;
                    var spoSitePropertiesEnumerableFilter = new SPOSitePropertiesEnumerableFilter()
                    {
                        IncludePersonalSite = PersonalSiteFilter.Include,
                        IncludeDetail = true, // Needs to get Personal URL
                        Template = "SPSPERS", // For OneDrive Sites recommended Template 
                    };

                    var tenant = new Tenant(ClientCTX);
                    string startIndex = null;
                    string oneDriveRootUrl = GetOneDriveRootUrl(ClientCTX.Url);
                    do
                    {
                        spoSitePropertiesEnumerableFilter.StartIndex = startIndex;
                        spSitesEnum = tenant.GetSitePropertiesFromSharePointByFilters(spoSitePropertiesEnumerableFilter);
                        ClientCTX.Load(spSitesEnum);
                        ClientCTX.ExecuteQueryWithRetry(5, 30000, "GetOneDrivePersonalSites", false, true);

                        foreach (var site in spSitesEnum)
                        {
                            var siteTitle = GetSiteTitle(site.Url, site.Title);
                            SharePointNode item = new SharePointNode(GetServerRelativeUrl(site.Url), oneDriveRootUrl, siteTitle)
                            {
                                IsSPSite = true,
                                ParentSite = "/",
                                NumChildNodes = 1,
                                ModDate = site.LastContentModifiedDate.ToString(),
                                FullPath = site.Url,
                            };

                            odSites.Add(item);
                        }

                        startIndex = spSitesEnum.NextStartIndexFromSharePoint;
                    } while (startIndex != null);
                }
            }
            catch (Exception ex)
            {
                s_log.Debug("Error occurs during loading OneDrive personal sites in the Tenant Administration '" + ClientCTX.Web.ServerRelativeUrl + "'. Exception: " + ex.Message);
            }

            return odSites;
        }


        /// <summary>
        /// Yields a list with at most one node. A null result from GetCurrentUserOneDriveSite
        /// throws when its Url is read, and that exception is caught, so the list stays empty.
        /// </summary>
        public static List<SharePointNode> GetCurrentOneDrivePersonalSite(ClientContext ClientCTX)
        {
            List<SharePointNode> odSites = new List<SharePointNode>();

            try
            {
                string oneDriveRootUrl = GetOneDriveRootUrl(ClientCTX.Url);                
                Web w = GetCurrentUserOneDriveSite(ClientCTX);

                SharePointNode item = new SharePointNode(GetServerRelativeUrl(w.Url), oneDriveRootUrl, w.Title)
                {
                    IsSPSite = true,
                    ParentSite = "/",
                    NumChildNodes = 1,
                    ModDate = w.LastItemModifiedDate.ToString(),
                    FullPath = w.Url,
                };

                odSites.Add(item);
            }
            catch (Exception ex)
            {
                s_log.Debug("Error occurs during loading OneDrive personal site of the current user in the Tenant Administration. Exception: " + ex.Message);
            }

            return odSites;
        }


        /// <summary>
        /// Swaps the OneDrive marker for the admin marker; any other input, including null or
        /// empty, is returned unchanged.
        /// </summary>
        public static string GetTenantAdminUrl_FromOneDriveRoot(string oneDriveRootUrl)
        {
            if (!string.IsNullOrEmpty(oneDriveRootUrl))
            {
                if (oneDriveRootUrl.ContainsNoCase(SpConstants.OneDriveDetection))
                    return oneDriveRootUrl.ReplaceNoCase(SpConstants.OneDriveDetection, SpConstants.AdminSiteDetection);
                else
                    return oneDriveRootUrl;
            }
            else
                return oneDriveRootUrl;
        }

        /// <summary>
        /// Keeps everything up to and including OneDriveDetectionSlash, minus that constant's last
        /// character.
        /// </summary>
        public static string GetOneDriveRootUrl_FromOnePersonalSiteUrl(string oneDrivePersonalUrl)
        {
            if (!string.IsNullOrEmpty(oneDrivePersonalUrl))
            {
                // Return the OneDrive root url without the trailing slash
                int pos = oneDrivePersonalUrl.IndexOf(SpConstants.OneDriveDetectionSlash);
                return oneDrivePersonalUrl.Substring(0, pos + SpConstants.OneDriveDetectionSlash.Length - 1);
            }
            else
                return oneDrivePersonalUrl;
        }


        /// <summary>
        /// Fallback order: the given title, then "OneDrive" for URLs with the OneDrive marker, then
        /// the last path segment. For example, "…/sites/Team" gives "Team", while a trailing slash
        /// gives an empty string.
        /// </summary>
        private static string GetSiteTitle(string siteUrl, string title)
        {
            if (!string.IsNullOrEmpty(title))
                return title;

            if (!string.IsNullOrEmpty(siteUrl) && siteUrl.ContainsNoCase(SpConstants.OneDriveDetection))
                return "OneDrive";

            if (!string.IsNullOrEmpty(siteUrl))
            {
                var parts = siteUrl.Split('/');
                return parts[parts.Length - 1];
            }

            return title;
        }


        private static string GetServerRelativeUrl(string fullUrl)
        {
            if (string.IsNullOrEmpty(fullUrl))
                return fullUrl;

            // Remove the host part from the url. Result looks like /sites/Page1
            var pos = fullUrl.IndexOfNoCase(SpConstants.SpDotCom);
            // When nothing follows SpDotCom, the full URL is returned unchanged rather than an
            // empty path.
            if (fullUrl.Length > pos + SpConstants.SpDotCom.Length)
                return fullUrl.Substring(pos + SpConstants.SpDotCom.Length);
            else
                return fullUrl;
        }


        /// <summary>
        /// On success the caller's variable is replaced by the authenticated context for the same
        /// URL. On an exception it is left as it was and false is returned.
        /// </summary>
        private static bool ReconnectClientContext(ref ClientContext ctx)
        {
            if (ctx == null)
                return false;

            try
            {
                ctx = ClaimClient.GetAuthenticatedContext(ctx.Url);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Turns an admin URL into the tenant URL by replacing the admin marker with SpDotCom;
        /// other input passes through.
        /// </summary>
        public static string GetTenantUrl(string tenantAdminUrl)
        {
            if (!string.IsNullOrEmpty(tenantAdminUrl))
            {
                if (tenantAdminUrl.ContainsNoCase(SpConstants.AdminSiteDetection))
                    return tenantAdminUrl.ReplaceNoCase(SpConstants.AdminSiteDetection, SpConstants.SpDotCom);
                else
                    return tenantAdminUrl;
            }
            else
                return tenantAdminUrl;
        }


        /// <summary>
        /// Same marker swap as GetTenantUrl, but the target is the OneDrive host.
        /// </summary>
        private static string GetOneDriveRootUrl(string tenantAdminUrl)
        {
            if (!string.IsNullOrEmpty(tenantAdminUrl))
            {
                if (tenantAdminUrl.ContainsNoCase(SpConstants.AdminSiteDetection))
                    return tenantAdminUrl.ReplaceNoCase(SpConstants.AdminSiteDetection, SpConstants.OneDriveDetection);
                else
                    return tenantAdminUrl;
            }
            else
                return tenantAdminUrl;
        }
    }
}
