/*
 * Holds versioning and version-limit settings for a library and renders them as one
 * comma-separated summary line.
 */
namespace Migrator.Connectors
{
    public class VersioningDetails
    {
        private bool _considerVersioning;
        private bool _considerLimits;
        private VerioningType _versionType;
        private int _limitMajorVersions;
        private int _limitDratfs;

        public enum VerioningType
        {
            NoVersioning,
            MajorVersions,
            MajorMinorVersions,
        }

        /// <summary>
        /// Example: ConsiderVersioning true, MajorVersions, ConsiderLimits true, limit 50 and
        /// drafts 0 gives "Versioning: true, Create major versions: true, Limit of major versions:
        /// 50". With both flags false the result is "".
        /// </summary>
        public string GetText()
        {
            string ret = "";
            if (_considerVersioning)
            {
                ret = "Versioning: true";
                if (_versionType == VerioningType.NoVersioning)
                    ret = ret + ", Versioning: false";
                else if (_versionType == VerioningType.MajorVersions)
                    ret = ret + ", Create major versions: true";
                else
                    ret = ret + ", Create major and minor versions: true";
            }

            if (_considerLimits)
            {
                string a = $"{ret}, Limit of major versions: {_limitMajorVersions}";
                // The drafts limit is added only when it is positive; otherwise only the
                // major-version limit is shown.
                if (_limitDratfs > 0)
                    a = $"{ret}, Limit of major versions: {_limitMajorVersions}, Limit of major versions with drafts: {_limitDratfs}";

                ret = a;
            }

            return ret;
        }

        public bool ConsiderVersioning { get => _considerVersioning; set => _considerVersioning = value; }
        public bool ConsiderLimits { get => _considerLimits; set => _considerLimits = value; }
        public VerioningType VersionType { get => _versionType; set => _versionType = value; }
        public int LimitMajorVersions { get => _limitMajorVersions; set => _limitMajorVersions = value; }
        public int LimitDratfs { get => _limitDratfs; set => _limitDratfs = value; }
    }
}
