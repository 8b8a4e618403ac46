/*
 * Holds a storage snapshot for one library. The constructor records the library's name, URL,
 * parent site URL, byte usage and item count, and read-only properties return them. Byte usage is
 * also exposed as a megabyte string. After construction only the byte usage can change, and only
 * from code in the same assembly.
 */
using System;
using System.Linq;

using Microsoft.SharePoint.Client;

using Migrator.Common;

namespace Migrator.Connectors {
    public static class SharePointNodeExtensions {


    }
    /// <summary>
    /// Class to keep storage snapshot information (usage bytes, item count) at library level.
    /// </summary>
    public class StorageUsageLibrary {

        private readonly string _listName;
        private readonly string _listUrl;
        private readonly string _parentSiteUrl;
        private readonly long _numItems;
        /// <summary>
        /// This is the only mutable field and is written through StorageUsageBytes.
        /// </summary>
        private long _usageBytes;

        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
        public StorageUsageLibrary(string name, string url, string site, long size, long itemsNumber) {
            _listName = name;
            _listUrl = url;
            _parentSiteUrl = site;
            // Assigns through the internal setter rather than the field, so the setter also runs
            // at construction.
            StorageUsageBytes = size;
            _numItems = itemsNumber;
        }

        public string LibraryName {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
            get {
                return _listName;
            }
        }

        public string Url {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
            get {
                return _listUrl;
            }
        }

        public string ParentSiteUrl {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
            get {
                return _parentSiteUrl;
            }
        }

        public long ItemsNumber {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
            get {
                return _numItems;
            }
        }

        public string StorageUsageMB {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
            get {
                // Dividing by 1048576.0 keeps the arithmetic in floating point, then rounds to two
                // places: 1572864 bytes gives 1.5, and 1000000 bytes gives 0.953674… rounded to
                // 0.95.
                var inMB=System.Math.Round( (StorageUsageBytes / (1024 * 1024.0)),2);
                // A freshly created NumberFormatInfo uses invariant defaults, so the output does
                // not depend on the current thread culture.
                System.Globalization.NumberFormatInfo invariantNumberProvider = new System.Globalization.NumberFormatInfo{NumberDecimalSeparator = "."};
                // The default format drops trailing zeros, so 2.00 prints as "2".
                return inMB.ToString( invariantNumberProvider ); // Using this way the decimal separator in always '.'
            }
        }

        /// <summary>
        /// Both accessors are internal, so outside the assembly usage is visible only as the
        /// rounded StorageUsageMB string.
        /// </summary>
        internal long StorageUsageBytes {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
            get {
                return _usageBytes;
            }
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
            set {
                _usageBytes = value;
            }
        }
    }
}
