/*
 * Keeps application settings in the registry as named values under one current-user key. Strings
 * are stored as REG_SZ. Integers and booleans are stored as DWORD, with booleans written as 1 or
 * 0. Each getter takes a default for when a value cannot be read. Only GetValueString writes that
 * default back to the registry.
 */
using Microsoft.Win32;

namespace Migrator.Common
{
    /// <summary>
    /// Reads and writes settings under HKCU\SOFTWARE\CalviTo. Every failure is swallowed, so no
    /// setting call throws to its caller.
    /// </summary>
    public static class RegistryManager
    {
        /// <summary>
        /// Opens the key with write access and creates it on first use. Any exception from opening
        /// or creating the key goes up to the public caller, which swallows it.
        /// </summary>
        private static RegistryKey GetAppSettingsKey()
        {
            RegistryKey lKeyApp = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\CalviTo", RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (lKeyApp == null)
            {
                lKeyApp = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\CalviTo", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            return lKeyApp;
        }
        public static void SetValueString(string name, string value)
        {
            try
            {
                GetAppSettingsKey().SetValue(name, value, RegistryValueKind.String);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// A missing value, or one that is not a string, makes the cast or read fail and leaves
        /// value null. The default is then written over it and returned. For example, a DWORD
        /// stored under that name is replaced by the string default.
        /// </summary>
        public static string GetValueString(string name, string defaultV)
        {
            string value = null;
            try
            {
                value = (string)GetAppSettingsKey().GetValue(name, null);
            }
            catch (System.Exception)
            {
            }
            if (value == null)
            {
                SetValueString(name, defaultV);
                return defaultV;
            }
            else
            {
                return value;
            }
        }
        public static void SetValueInt32(string name, int value)
        {
            try
            {
                GetAppSettingsKey().SetValue(name, value, RegistryValueKind.DWord);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns defaultV when the value is missing, when it is not a DWORD (the cast throws), or
        /// when it is stored as 0. For example, with defaultV 5, a stored 0 returns 5 and a stored
        /// 7 returns 7. Nothing is written back.
        /// </summary>
        public static int GetValueInt32(string name, int defaultV)
        {
            int value = defaultV;
            try
            {
                value = (int)GetAppSettingsKey().GetValue(name, defaultV);
            }
            catch (System.Exception)
            {
            }
            if (value == 0)
            {
                return defaultV;
            }
            else
            {
                return value;
            }
        }
        public static void SetValueBool(string name, bool value)
        {
            SetValueInt32(name, value ? 1 : 0);
        }

        public static bool GetValueBool(string name, bool defaultV)
        {
            // Read as stored: GetValueInt32 takes a stored 0 (false) for unset and would give defaultV.
            object value = null;
            try
            {
                value = GetAppSettingsKey().GetValue(name, null);
            }
            catch (System.Exception)
            {
            }
            // A stored DWORD 1 gives true and any other DWORD gives false. A missing value or a
            // non-integer value gives defaultV.
            return value is int ? (int)value == 1 : defaultV;
        }

    }
}
