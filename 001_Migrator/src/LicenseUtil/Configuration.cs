using Migrator.Dialogs;

namespace Migrator.LicenseUtil
{
    /// <summary>
    /// What this copy of the program may do, and the systems of the open project.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// The kinds of systems, as numbers stored in Project.LeftSOLRIFENType/RightSOLRIFENType
        /// </summary>
        public enum SOLRIFENType
        {
            FileSystem = 1,
            LiveLink = 2,
            OpenText = 2,
            SharePoint = 3,
            Veeva = 4,
            VeevaVault = 4
        }

        /// <summary>
        /// The target of the open project; set when a project is opened.
        /// </summary>
        private static SOLRIFENType m_eTargetSolrifenType = SOLRIFENType.SharePoint;

        public static string GetAppVersionLabel()
        {
            return "Version " + Common.Utilities.GetAppVersionStandard();
        }

        /// <summary>
        /// The source of this program is always the file system.
        /// </summary>
        public static SOLRIFENType GetSourceSolrifenType()
        {
            return SOLRIFENType.FileSystem;
        }

        public static SOLRIFENType GetTargetSolrifenType()
        {
            return m_eTargetSolrifenType;
        }

        public static void SetTargetSolrifenType(SOLRIFENType solrifenType)
        {
            m_eTargetSolrifenType = solrifenType;
        }

        /// <summary>
        /// True unless the licence check (ConfigSetup) found a valid licence.
        /// </summary>
        public static bool IsTrial()
        {
            return !ConfigSetup.Licensed;
        }

        public static bool IsSPActive()
        {
            return true;
        }

        /// <summary>
        /// This program has no Livelink connection.
        /// </summary>
        public static bool IsLLActive()
        {
            return false;
        }

        /// <summary>
        /// This program has no Veeva connection.
        /// </summary>
        public static bool IsVVActive()
        {
            return false;
        }
    }
}
