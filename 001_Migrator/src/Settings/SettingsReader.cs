using System;
using System.Collections.Generic;
using System.Linq;
using Migrator.Common;

namespace Migrator.Settings
{
    /// <summary>
    /// The application settings, read from the settings store (RegistryManager,
    /// HKCU\SOFTWARE\CalviTo). Each getter has the default that applies while the value is unset.
    /// The LiveLink values are the ones the settings editor (SettingsWizardManager) writes.
    /// </summary>
    public static class SettingsReader
    {
        internal const string LLVersionFileNaming = "LLVersionFileNaming";
        internal const string LLKeepModifiedCreatedDates = "LLKeepModifiedCreatedDates";
        internal const string LLKeepAuthorAndOwner = "LLKeepAuthorAndOwner";
        internal const string LLPreventPathTooLong = "LLPreventPathTooLong";
        internal const string LLUseUTF8forEncoding = "LLUseUTF8forEncoding";

        #region SharePoint connection

        /// <summary>
        /// "tryall": after the credentials and Windows login fail, the web-request and the forms
        /// login are tried; "formbased": only the forms login.
        /// </summary>
        public static string GetAuthMethod()
        {
            return RegistryManager.GetValueString("AuthMethod", "tryall");
        }

        public static bool UseSecurityProtocolTls2Ssl3Tls()
        {
            return RegistryManager.GetValueBool("UseSecurityProtocolTls12", true);
        }

        public static bool UseIgnoreCertificateWarnings()
        {
            return RegistryManager.GetValueBool("IgnoreCertificateWarnings", false);
        }

        #endregion

        #region Transfer

        /// <summary>
        /// What an upload does when the target file exists: "never", "always" (overwrite) or
        /// "onlynewer" (overwrite when the source is newer).
        /// </summary>
        public static string GetUploadMergeMode()
        {
            return RegistryManager.GetValueString("UploadMergeMode", "onlynewer");
        }

        /// <summary>
        /// As GetUploadMergeMode, for downloads into the file system.
        /// </summary>
        public static string GetDownloadMergeMode()
        {
            return RegistryManager.GetValueString("DownloadMergeMode", "onlynewer");
        }

        /// <summary>
        /// Keeps the created and modified dates of uploaded files (and downloaded folders).
        /// </summary>
        public static bool GetKeepOriginalDates()
        {
            return RegistryManager.GetValueBool("KeepOriginalDates", true);
        }

        /// <summary>
        /// Keeps the SharePoint dates on downloaded files.
        /// </summary>
        public static bool GetKeepOriginalFSDates()
        {
            return RegistryManager.GetValueBool("KeepOriginalFSDates", true);
        }

        /// <summary>
        /// Asks for metadata before an upload into a library with fields.
        /// </summary>
        public static bool GetEnableMetadataOnUpload()
        {
            return RegistryManager.GetValueBool("EnableMetadataOnUpload", false);
        }

        /// <summary>
        /// Buffers uploads above 100 MB in memory.
        /// </summary>
        public static bool GetAllowClientSideBuffering()
        {
            return RegistryManager.GetValueBool("AllowClientSideBuffering", false);
        }

        public static bool GetDownloadAllVersions()
        {
            return RegistryManager.GetValueBool("DownloadAllVersions", false);
        }

        /// <summary>
        /// Lists documents for a download by CAML query instead of folder by folder.
        /// </summary>
        public static bool FastDownloadDocumentsfromSPMode()
        {
            return RegistryManager.GetValueBool("FastDownloadMode", false);
        }

        /// <summary>
        /// Tries a CAML query when a folder above the list view threshold comes back empty.
        /// </summary>
        public static bool GetUseCaml()
        {
            return RegistryManager.GetValueBool("UseCaml", true);
        }

        public static string GetSPDefaultValueForMandatoryStringFields()
        {
            return RegistryManager.GetValueString("SPDefaultValueForMandatoryStringFields", "-");
        }

        public static int GetURLPathLimitForSharePointOnline()
        {
            return RegistryManager.GetValueInt32("URLPathLimitSPOnline", 400);
        }

        public static int GetURLPathLimitForSharePoint2013()
        {
            return RegistryManager.GetValueInt32("URLPathLimitSP2013", 260);
        }

        #endregion

        #region Names

        /// <summary>
        /// The characters SharePoint Online refuses in names, separated by blanks.
        /// </summary>
        public static string GetSPOnlineInvalidCharactersAsString()
        {
            return RegistryManager.GetValueString("SPOnlineInvalidCharacters", "\" * : < > ? / \\ |");
        }

        public static List<string> GetSPOnlineInvalidCharacters()
        {
            return GetSPOnlineInvalidCharactersAsString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// The characters SharePoint 2010/2013 (on-premises) refuses in names, separated by blanks.
        /// </summary>
        public static string GetSP20102013InvalidCharactersAsString()
        {
            return RegistryManager.GetValueString("SP20102013InvalidCharacters", "~ \" # % & * : < > ? / \\ { | }");
        }

        public static List<string> GetSP20102013InvalidCharacters()
        {
            return GetSP20102013InvalidCharactersAsString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public static string GetSPReplacementCharacter()
        {
            return RegistryManager.GetValueString("SPReplacementCharacter", "_");
        }

        /// <summary>
        /// The name of a downloaded SharePoint version; see Utilities.GetGestinationFileName.
        /// </summary>
        public static string GetFilenamingSchemaForSPVersions()
        {
            return RegistryManager.GetValueString("SPVersionFileNaming", "$VersionFilename$_v$VersionNumber$");
        }

        #endregion

        #region Versions, reports, recycle bin

        /// <summary>
        /// The smallest major version limit the versioning dialog accepts.
        /// </summary>
        public static int GetMajorVersionsLimit()
        {
            return RegistryManager.GetValueInt32("MajorVersionsLimit", 10);
        }

        /// <summary>
        /// Lets Delete Version History choose the file types to clean up.
        /// </summary>
        public static bool EnableAdvancedModeDeleteVersions()
        {
            return RegistryManager.GetValueBool("AdvancedModeDeleteVersions", false);
        }

        /// <summary>
        /// Rows per Excel file of a report; longer reports are split.
        /// </summary>
        public static int GetContentReportLimitPerSheet()
        {
            return RegistryManager.GetValueInt32("ContentReportLimitPerSheet", 100000);
        }

        public static int GetRecycleBinQueryLimit()
        {
            return RegistryManager.GetValueInt32("RecycleBinQueryLimit", 5000);
        }

        #endregion

        #region LiveLink

        public static string GetFilenamingSchemaForLLVersions()
        {
            return RegistryManager.GetValueString(LLVersionFileNaming, "$VersionFilename$_v$VersionNumber$");
        }

        public static bool GetLLSetLastModDate()
        {
            return RegistryManager.GetValueBool(LLKeepModifiedCreatedDates, true);
        }

        public static bool GetLLTruncateFolderAndFileNames()
        {
            return RegistryManager.GetValueBool(LLPreventPathTooLong, false);
        }

        /// <summary>
        /// Comma-separated LiveLink subtypes that count as folders besides the built-in ones.
        /// </summary>
        public static string GetLLContainerSubTypes()
        {
            return RegistryManager.GetValueString("LLContainerSubTypes", "");
        }

        #endregion
    }
}
