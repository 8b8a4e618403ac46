using System;
using System.IO;

namespace Migrator.Connectors
{
    /// <summary>
    /// Class represents a rendition.
    /// </summary>
    public class Rendition
    {
	#region Members
                        
        /// <summary>
        /// Livelink node node's id.
        /// </summary>
        private long m_iID;
                
        /// <summary>
        /// Volume Id.
        /// </summary>
        private long m_iVolumeID;

        /// <summary>
        /// Container sub-type.
        /// </summary>
        private int m_iSubTypeID;
                
        /// <summary>
        /// Rendition's container parent's id.
        /// </summary>
        private long m_iParentDocID;

        /// <summary>
        /// Document version.
        /// </summary>
        private int m_iVersion;

        /// <summary>
        /// Object's description.
        /// </summary>
        private String m_strDescription;

        /// <summary>
        /// File name on the disk.
        /// </summary>
        private String m_strFileName;

        /// <summary>
        /// Date+time when it was last modified (date created).
        /// </summary>
        private String m_strModDate;

        /// <summary>
        /// Date+time when it was created.
        /// </summary>
        private String m_strCreatedDate;

        /// <summary>
        /// Size of the file.
        /// </summary>
        private int m_lSize;

        /// <summary>
        /// Path where the file is downloaded to.
        /// </summary>
        private string m_strFullPath;

        /// <summary>
        /// File type (can be used as MIME type).
        /// </summary>
        private string m_strFileType;

        /// <summary>
        /// File author.
        /// </summary>
        private string m_strAuthor;

        /// <summary>
        /// File Owner.
        /// </summary>
        private string m_strOwner;

    #endregion

    #region Methods
        
    /// <summary>
    /// Constructor, initializes all the variables to default values.
    /// </summary>
    public Rendition()
    {
        // Only the string fields are set here. The IDs, version and size stay at 0, and FullPath,
        // FileType, Author and Owner stay null.
        m_strDescription = string.Empty; 
        m_strFileName = string.Empty; 
        m_strModDate = string.Empty; 
        m_strCreatedDate = string.Empty; 
    }

    /// <summary>
    /// Constructor, initializes all the variables passed by the arguments.
    /// </summary>
    public Rendition(long   llNodeID, 
                     long   llVolumeID,
                     String  fileName)
    {
        m_strDescription = string.Empty; 
        m_strFileName = string.Empty; 
        m_strModDate = string.Empty; 
        m_strCreatedDate = string.Empty; 
        // The node ID is stored as the parent document, not as ID. ID stays 0 until it is set.
        m_iParentDocID = llNodeID; 
        m_iVolumeID = llVolumeID;
        // This overwrites the empty default set above. A null fileName leaves FileName null.
        m_strFileName = fileName;
    }
        
    /// <summary>
    /// Gets/sets ID.
    /// </summary>
    public long ID
    {
        get
        {
            return m_iID;
        }
        set
        {
            m_iID = value;
        }
    }
        
    /// <summary>
    /// Gets/sets parent doc ID.
    /// </summary>
    public long ParentDocID
    {
        get
        {
            return m_iParentDocID;
        }
        set
        {
            m_iParentDocID = value;
        }
    }

    /// <summary>
    /// Version of the file.
    /// </summary>
    public int Version
    {
        get
        {
            return m_iVersion;
        }
        set
        {
            m_iVersion = value;
        }
    }

    /// <summary>
    /// Volume ID.
    /// </summary>
    public long VolumeID
    {
        get
        {
            return m_iVolumeID;
        }
        set
        {
            m_iVolumeID = value;
        }
    }

    /// <summary>
    /// Gets/sets document size in bytes.
    /// </summary>
    public int Size
    {
        get
        {
            // Size is an int, so a file of 2 GiB or more cannot be held here.
            return this.m_lSize;
        }
        set
        {
            this.m_lSize = value;
        }
    }
        
    /// <summary>
    /// Gets document size in a formatted kilobytes like "100.00 KB".
    /// </summary>
    public String SizeKBString
    {
        get
        {
            // The value is in kilobytes with two decimals in the current culture. For example, a
            // Size of 102400 gives "100.00 KB".
            double sizeInKB = Size / 1024.00;
            return String.Format("{0} KB", sizeInKB.ToString("N2"));
        }
    }

    /// <summary>
    /// Gets document size in a formatted kilobytes like "100.00".
    /// </summary>
    public String SizeString
    {
        get
        {
            // Uses the same figure as SizeKBString but without the unit. This matches the format
            // the mapper uses for file sizes.
            double sizeInKB = Size / 1024.00;
            return String.Format("{0}", sizeInKB.ToString("N2"));
        }
    }
                
    /// <summary>
    /// Selects the subType of the Doc.
    /// </summary>
    public int SubType
    {
        get
        {
            return m_iSubTypeID;
        }
        set
        {
            m_iSubTypeID = value;
        }
    }
        
    /// <summary>
    /// Gets/sets object's description.
    /// </summary>
    public String Description
    {
        get
        {
            return m_strDescription;
        }
        set
        {
            m_strDescription = value;
        }
    }

    /// <summary>
    /// Gets/sets file name on the disk.
    /// </summary>
    public String FileName
    {
        get
        {
            return m_strFileName;
        }
        set
        {
            m_strFileName = value;
        }
    }

    /// <summary>
    /// Gets/sets date when the file was modified last time and the format is "dd.MM.yyyy hh:mm". 
    /// </summary>
    public String ModDate
    {
        get
        {
            return m_strModDate;
        }
        set
        {
            m_strModDate = value;
        }
    }

    /// <summary>
    /// Gets/sets date when the file was created and the format is "dd.MM.yyyy hh:mm". 
    /// </summary>
    public String CreatedDate
    {
        get
        {
            return m_strCreatedDate;
        }
        set
        {
            m_strCreatedDate = value;
        }
    }
                                
	/// <summary>
    /// Gets/sets full path where the file is downloaded to.
    /// </summary>
    public string FullPath
    {
        get
        {
            return m_strFullPath;
        }
        set
        {
            m_strFullPath = value;
        }
    }
                        
    /// <summary>
    /// Gets/sets file type (can be used as MIME type).
    /// </summary>
    public string FileType
    {
        get
        {
            return m_strFileType;
        }
        set
        {
            m_strFileType = value;
        }
    }
        
    /// <summary>
    /// Gets/sets file Author.
    /// </summary>
    public string Author
    {
        get
        {
            return m_strAuthor;
        }
        set
        {
            m_strAuthor = value;
        }
    }

    /// <summary>
    /// Gets/sets file Owner.
    /// </summary>
    public string Owner
    {
        get
        {
            return m_strOwner;
        }
        set
        {
            m_strOwner = value;
        }
    }
    #endregion
    }
}
