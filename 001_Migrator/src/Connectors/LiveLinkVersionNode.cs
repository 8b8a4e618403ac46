using System;

namespace Migrator.Connectors
{
    /// <summary>
    /// Class represents a version (document specific as below) as Livelink node. 
    /// </summary>
    public class LiveLinkVersionNode : LiveLinkNode
    {

	#region Members
                
        /// <summary>
        /// Version name.
        /// </summary>
        private string m_strName;

        /// <summary>
        /// Version Decription
        /// </summary>
        private string m_strDescription;

        /// <summary>
        /// The author who created this revision
        /// </summary>
        private string m_strAuthorName;
        
        /// <summary>
        /// Major version.
        /// </summary>
        private int m_iMajor;

        /// <summary>
        /// Minor version.
        /// </summary>
        private int m_iMinor;

        /// <summary>
        /// Flag whether the version is locked or not.
        /// </summary>
        private Boolean m_bisLocked;

	#endregion

    #region Constructors
        
    /// <summary>
    /// Parameterized constructor initializes the version's protected and member variables.
    /// </summary>
    /// <param name="iID">ID of the node.</param>
    /// <param name="iVolumeID">ID of the node's volume.</param>
    /// <param name="strName">Name of the node.</param>
    /// <param name="bFolder"> Is this object a folder?</param>
    public LiveLinkVersionNode(int iID, int iVolumeID, String strName, Boolean bFolder) :
        base(iID, iVolumeID, strName, bFolder)
    {
        // Strings start empty rather than null so callers can use them without null checks. The
        // major and minor numbers start at 0.
        m_strName = string.Empty;
        m_strDescription = string.Empty;
        m_strAuthorName = string.Empty;
    }

    /// <summary>
    /// Dialog default constructor to be used where the only most basic version details are required - such as document's versions list. 
    /// </summary>
    public LiveLinkVersionNode() : base ()
    {
        // Same defaults as the other constructor, so both ways of building a version leave the
        // fields in the same state.
        m_strName = string.Empty;
        m_strDescription = string.Empty;
        m_strAuthorName = string.Empty;
    }

    #endregion 

	#region Methods
            
        /// <summary>
        /// Gets/sets major version.
        /// </summary>
        public int Major
        {
            get
            {
                return m_iMajor;
            }
            set
            {
                m_iMajor = value;
            }
        }

        /// <summary>
        /// Gets the right label for a document version. Depends whether it is a version with the minor version or not.
        /// </summary>
        public String VersionLabel
        {
            get
            {
                // With advanced versioning, the label is "major.minor", so Major 2 and Minor 1
                // give "2.1". Without it, the label is the base node's single version number.
                if (this.SupportsAdvVersioning == true)
                { 
                    return (Major.ToString() + "." + Minor.ToString());
                }
                else
                {
                    return this.Version.ToString();
                }
                 
            }
        }

        /// <summary>
        /// Gets/sets flag whether the version is locked or not.
        /// </summary>
        public Boolean IsLocked
        {
            get
            {
                return m_bisLocked;
            }
            set
            {
                m_bisLocked = value;
            }
        }

        /// <summary>
        /// Gets/sets minor version.
        /// </summary>
        public int Minor
        {
            get
            {
                return m_iMinor;
            }
            set
            {
                m_iMinor = value;
            }
        }

		#endregion
        
    }
}
