/*
 * Gathers static helpers for the application: the executing assembly's version in plain and
 * splash-screen form, loading of SharePoint assemblies found beside the executable, version file
 * names built from configured naming schemas, and the Windows domain name, plain or joined with
 * the first version character into a fixed-length string. Failures inside the guarded steps give
 * an empty or unchanged result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Migrator.LicenseUtil;
using Migrator.Settings;
using System.Reflection;
using System.IO;
using System.Net.NetworkInformation;
using ZetaLongPaths;
using System.Runtime.InteropServices;
using System.DirectoryServices.ActiveDirectory;

namespace Migrator.Common
{
    public class Utilities
    {
        [DllImport("kernel32", SetLastError = true)]
        static extern IntPtr LoadLibrary(string lpFileName);

        public static string GetAppVersionStandard()
        {
            try
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception)
            {
                // Ignore
            }
            return "";
        }

        public static string GetAppVersionSplash()
        {
            string strReturnValue = GetAppVersionStandard();
            string strBuildAppendix = "";
            string strSavedReturnValue = strReturnValue;
            if (strReturnValue.Length > 6)
            {
                int iLastDot = strReturnValue.LastIndexOf(".");
                if (iLastDot >= 5)
                {
                    strBuildAppendix = string.Format("(Build {0})", strReturnValue.Substring(iLastDot + 1));
                    if (strBuildAppendix.Length > 0)
                    {
                        strSavedReturnValue = strSavedReturnValue.Substring(0, iLastDot);
                    }
                }
            }
            return strSavedReturnValue + " " + strBuildAppendix;
        }

        /// <summary>
        /// Returns at once when SharePoint is not active. Otherwise each DLL beside the executable
        /// whose full path contains "microsoft.sharepoint", in any case, is loaded into the current
        /// application domain; any error stops the loading silently.
        /// </summary>
        public static void LoadSharePointRuntime()
        {
            try
            {
                if (!Configuration.IsSPActive())
                {
                    // SharePoint is not activated, ignore it
                    return;
                }
                // Read the files
                List<Assembly> listAssemblies = new List<Assembly>();
                string[] availableAssemblyPaths = Directory.GetFiles(FSHelper.GetDirectoryNameSafe(Assembly.GetExecutingAssembly().Location), "*.dll");
                foreach (string strAssemblyPath in availableAssemblyPaths)
                {
                    if (strAssemblyPath.ToLower().Contains("microsoft.sharepoint"))
                    {
                        listAssemblies.Add(Assembly.LoadFile(strAssemblyPath));
                    }
                }
            }
            catch (Exception)
            {
                // Ignore
            }
        }
        /// <summary>
        /// Builds a version file name from the naming schema, which is chosen by SOLRIFEN type.
        /// </summary>
        public static string GetGestinationFileName(string strFileName, string strVersion, Configuration.SOLRIFENType enSOLRIFENType)
        {
            string strReturnValue = strFileName;
            string strFileNameWithoutExtension = FSHelper.GetFileNameWithoutExtensionSafe(strFileName);
            string strFileExtension = FSHelper.GetExtensionSafe(strFileName);
            string strFileNamingSchema = SettingsReader.GetFilenamingSchemaForLLVersions();
            if (enSOLRIFENType == Configuration.SOLRIFENType.SharePoint)
            {
                strFileNamingSchema = SettingsReader.GetFilenamingSchemaForSPVersions();
            }
            // The schema from the settings is used only when it is longer than 15 characters and a
            // file name is given. Example: schema "$VersionFilename$_v$VersionNumber$", file
            // "a.docx" and version "2.0" give "a_v2.0.docx".
            if (!string.IsNullOrEmpty(strFileName) && strFileNamingSchema.Length > 15)
            {
                try
                {
                    strFileNamingSchema = strFileNamingSchema.Replace("$VersionFilename$", strFileNameWithoutExtension);
                    strFileNamingSchema = strFileNamingSchema.Replace("$VersionNumber$", strVersion);
                    strReturnValue = strFileNamingSchema + strFileExtension;
                }
                catch (Exception)
                {
                    // Ignore
                }
            }
            return strReturnValue;
        }

        /// <summary>
        /// Tries three sources in turn: the network domain name if not empty, then the user's logon
        /// domain, returned even when empty, and the computer's Active Directory domain only if
        /// reading the logon domain throws.
        /// </summary>
        public static string GetWindowsDomainName()
        {
            string strDomainName = "";
            try
            {
                strDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                if (!string.IsNullOrEmpty(strDomainName))
                {
                    return strDomainName;
                }
            }
            catch (Exception)
            {
                // Ignore
            }
            try
            {
                strDomainName = System.Environment.UserDomainName;
                return strDomainName;
            }
            catch (Exception)
            {
                // Ignore
            }
            try
            {
                strDomainName = Domain.GetComputerDomain().Name;
                return strDomainName;
            }
            catch (Exception)
            {
                // Ignore
            }
            return string.Empty;
        }

        public static string GetWindowsDomainNameEnriched()
        {
            string strDomainName = GetWindowsDomainName();
            if (string.IsNullOrEmpty(strDomainName))
            {
                return string.Empty;
            }
            string strVersion = GetAppVersionStandard();
            if (strVersion.Length > 0)
            {
                strVersion = strVersion.Substring(0, 1);
            }
            strDomainName = strVersion + strDomainName;
            if (strDomainName.Length < 23)
            {
                strDomainName = strDomainName + "FC835789609E4775B27B58X";
            }
            strDomainName = strDomainName.Substring(0, 23);
            return strDomainName;
        }
    }
}
