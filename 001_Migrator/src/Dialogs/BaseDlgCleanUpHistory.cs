using System.Collections.Generic;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Common part of the two delete-version-history dialogs: the number of versions to keep and
    /// its range check. The advanced dialog adds the choice per file type.
    /// </summary>
    public class BaseDlgCleanUpHistory : Form
    {
        protected const int MIN_VERSIONS = 1;
        protected const int MAX_VERSIONS = 50000;

        protected int m_iVersionsToRetain = MIN_VERSIONS;

        public int VersionsToRetain
        {
            get { return m_iVersionsToRetain; }
        }

        public virtual void SetFileTypesList(List<string> lstExt)
        {
        }

        /// <summary>
        /// Null here: every file keeps VersionsToRetain versions.
        /// </summary>
        public virtual Dictionary<string, int> GetFileTypes2CleanUp()
        {
            return null;
        }

        /// <summary>
        /// Reads a version count; text that is not a number in range is refused with a message.
        /// </summary>
        protected bool ReadVersionsCount(string strText, out int nVersions)
        {
            if (!int.TryParse(strText.Trim(), out nVersions) || nVersions < MIN_VERSIONS || nVersions > MAX_VERSIONS)
            {
                MessageBox.Show(string.Format("You must enter a number between {0} and {1}.", MIN_VERSIONS, MAX_VERSIONS),
                    "Validation issue", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
    }
}
