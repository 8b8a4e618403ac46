namespace Migrator.Common
{
    /// <summary>
    /// Host and URL markers of SharePoint Online: the tenant admin host, the OneDrive host and the
    /// plain tenant host.
    /// </summary>
    public static class SpConstants
    {
        public const string AdminSiteDetection = "-admin.sharepoint.com";
        public const string OneDriveDetection = "-my.sharepoint.com";
        public const string OneDriveDetectionSlash = "-my.sharepoint.com/";
        public const string SpDotCom = ".sharepoint.com";
        public const string DotCom = ".com";
        public const string HttpsPrefix = "https://";
    }
}
