// Stand-in for the ZetaLongPaths library, written from the program's calls; works through System.IO.
// The string helpers compare ordinally, ignoring case.

using System;
using System.Text;

namespace ZetaLongPaths
{
    /// <summary>
    /// String extension helpers. Each NoCase method passes its arguments to the matching String
    /// method with OrdinalIgnoreCase, and Replace rebuilds the string piece by piece so that the
    /// match can ignore case.
    /// </summary>
    public static class ZlpExtensions
    {
        public static int CompareNoCase(this string s, string value)
        {
            return string.Compare(s, value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool ContainsNoCase(this string s, string value)
        {
            return s.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool StartsWithNoCase(this string s, string value)
        {
            return s.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EndsWithNoCase(this string s, string value)
        {
            return s.EndsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        public static int IndexOfNoCase(this string s, string value)
        {
            return s.IndexOf(value, StringComparison.OrdinalIgnoreCase);
        }

        public static int LastIndexOfNoCase(this string s, string value)
        {
            return s.LastIndexOf(value, StringComparison.OrdinalIgnoreCase);
        }

        public static string ReplaceNoCase(this string s, string oldValue, string newValue)
        {
            return Replace(s, oldValue, newValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Replaces every occurrence of oldValue, found with the given comparison.
        /// </summary>
        public static string Replace(this string s, string oldValue, string newValue, StringComparison comparisonType)
        {
            StringBuilder sb = new StringBuilder();
            int iStart = 0;
            int iFound;
            while ((iFound = s.IndexOf(oldValue, iStart, comparisonType)) >= 0)
            {
                sb.Append(s, iStart, iFound - iStart).Append(newValue);
                iStart = iFound + oldValue.Length;
            }
            return sb.Append(s, iStart, s.Length - iStart).ToString();
        }
    }
}
