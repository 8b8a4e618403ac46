using System.ComponentModel;

namespace Migrator.Connectors.Data
{
    /// <summary>
    /// One row of the storage usage report per site. The property order gives the column order of
    /// the sheet: the report formats column 4 (bytes) and column 5 (MB) as numbers.
    /// </summary>
    public class StorageUsageSite
    {
        public StorageUsageSite(string name, string url, long storageUsageBytes, string owner)
        {
            SiteName = name;
            Url = url;
            Owner = owner;
            StorageUsageCurrentBytes = storageUsageBytes;
        }

        [DisplayName("Site Name")]
        public string SiteName { get; }

        /// <summary>
        /// Settable, so the report can make the server-relative URL absolute.
        /// </summary>
        [DisplayName("URL")]
        public string Url { get; set; }

        public string Owner { get; }

        [DisplayName("Storage Usage (Bytes)")]
        public long StorageUsageCurrentBytes { get; set; }

        /// <summary>
        /// Rounded to two places, always with '.' as decimal separator, as in StorageUsageLibrary.
        /// </summary>
        [DisplayName("Storage Usage (MB)")]
        public string StorageUsageMB
        {
            get
            {
                var inMB = System.Math.Round(StorageUsageCurrentBytes / (1024 * 1024.0), 2);
                System.Globalization.NumberFormatInfo invariantNumberProvider = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };
                return inMB.ToString(invariantNumberProvider);
            }
        }
    }
}
