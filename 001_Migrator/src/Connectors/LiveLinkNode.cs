/*
 * Holds the data of one node, whether folder, document or rendition: identifiers, type flags, size
 * in bytes, dates kept as strings, path and people. Besides the default constructor, a node can be
 * filled from raw values, from another node, or from a Rendition. Each constructor first resets
 * the name, description, file name and date strings to empty and MAJOR to -1.
 * GetLLDocumentsCountRecursive walks the folder tree depth-first through GetDocuments and
 * GetFolders, adding counts to an IProgressCallback and stopping on abort.
 */
using System;
using System.Collections.Generic;

namespace Migrator.Connectors
{
    public class LiveLinkNode
    {
        /// <summary>
        /// Field initializers give empty strings, zero numbers and false flags, so a new node has
        /// no null strings until a setter stores one.
        /// </summary>
        private int m_iID = 0;
        private int m_iVolumeID = 0;
        private int m_iSubTypeID = 0;
        private int m_iParentID = 0;
        private int m_iVersion = 0;
        private int m_iNumberChildNodes = 0;

        private string m_strName = string.Empty;
        private string m_strDescription = string.Empty;
        private string m_strFileName = string.Empty;
        private string m_strModDate = string.Empty;
        private string m_strCreatedDate = string.Empty;
        private int m_lSize = 0;
        private bool m_bisMyHome = false;
        private bool m_bisEnterpriseWS = false;
        private bool m_bisReserved = false;
        private bool m_bFolder = false;
        private bool m_bProject = false;
        private bool m_bEmailFolder = false;
        private bool m_bEmailContainer = false;
        private bool m_bRendition = false;
        private bool m_bVersionItem = false;
        private bool m_bAdvVersion = false;
        /// <summary>
        /// Stays -1 until MAJOR is set; the copy constructor carries the source's value and the
        /// Rendition constructor leaves -1.
        /// </summary>
        private int m_iMajor = -1;

        private string m_strFullPath = string.Empty;
        private string m_strFileType = string.Empty;
        private string m_strAuthor = string.Empty;
        private string m_strOwner = string.Empty;

        /// <summary>
        /// Leaves every property at the defaults above.
        /// </summary>
        public LiveLinkNode()
        {
            m_strName = string.Empty;
            m_strDescription = string.Empty;
            m_strFileName = string.Empty;
            m_strModDate = string.Empty;
            m_strCreatedDate = string.Empty;
            m_iMajor = -1;
        }

        /// <summary>
        /// ParentID, Version, Size and every flag other than IsFolder keep their defaults.
        /// </summary>
        public LiveLinkNode(int iID, int iVolumeID, string strName, bool bFolder)
        {
            m_strName = string.Empty;
            m_strDescription = string.Empty;
            m_strFileName = string.Empty;
            m_strModDate = string.Empty;
            m_strCreatedDate = string.Empty;
            m_iMajor = -1;

            ID = iID;
            VolumeID = iVolumeID;
            Name = strName;
            IsFolder = bFolder;
        }

        /// <summary>
        /// Copy contructor
        /// </summary>
        /// <param name="llSource"></param>
        public LiveLinkNode(LiveLinkNode llSource)
        {
            m_strName = string.Empty;
            m_strDescription = string.Empty;
            m_strFileName = string.Empty;
            m_strModDate = string.Empty;
            m_strCreatedDate = string.Empty;
            m_iMajor = -1;

            // Copies each property of llSource through its setter except IsEmailFolder and
            // IsEmailContainer, which are not read and stay false. A property added to the class
            // is carried over only if it is assigned here. A null llSource throws
            // NullReferenceException on this first read.
            ID = llSource.ID;
            Description = llSource.Description;
            FileName = llSource.FileName;
            IsEnterprise = llSource.IsEnterprise;
            IsFolder = llSource.IsFolder;
            IsHome = llSource.IsHome;
            IsProject = llSource.IsProject;
            IsRendition = llSource.IsRendition;
            IsReserved = llSource.IsReserved;
            IsVersionItem = llSource.IsVersionItem;
            MAJOR = llSource.MAJOR;
            ModDate = llSource.ModDate;
            CreateDate = llSource.CreateDate;
            Name = llSource.Name;
            NumChildNodes = llSource.NumChildNodes;
            ParentID = llSource.ParentID;
            Size = llSource.Size;
            SubType = llSource.SubType;
            SupportsAdvVersioning = llSource.SupportsAdvVersioning;
            Version = llSource.Version;
            VolumeID = llSource.VolumeID;
            FullPath = llSource.FullPath;
            FileType = llSource.FileType;
            Author = llSource.Author;
            Owner = llSource.Owner;
        }

        /// <summary>
        /// A document node for a rendition, so a rendition downloads like a document. The ID is
        /// the rendition's document (ParentDocID).
        /// </summary>
        public LiveLinkNode(Rendition rendition)
        {
            m_strName = string.Empty;
            m_strDescription = string.Empty;
            m_strFileName = string.Empty;
            m_strModDate = string.Empty;
            m_strCreatedDate = string.Empty;
            m_iMajor = -1;

            // Name and FileName both take the rendition's file name, and IsRendition is set.
            // ParentID, NumChildNodes, MAJOR and the other flags keep their defaults, so the node
            // never counts as a folder.
            ID = (int)rendition.ParentDocID;
            VolumeID = (int)rendition.VolumeID;
            Version = rendition.Version;
            SubType = rendition.SubType;
            Size = rendition.Size;
            Name = rendition.FileName;
            FileName = rendition.FileName;
            Description = rendition.Description;
            ModDate = rendition.ModDate;
            CreateDate = rendition.CreatedDate;
            FullPath = rendition.FullPath;
            FileType = rendition.FileType;
            Author = rendition.Author;
            Owner = rendition.Owner;
            IsRendition = true;
        }

        public int ID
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

        public int MAJOR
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

        public int VolumeID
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
        /// Size in bytes as an int, so the largest size it holds is int.MaxValue, just under 2 GiB.
        /// </summary>
        public int Size
        {
            get
            {
                return m_lSize;
            }
            set
            {
                m_lSize = value;
            }
        }

        /// <summary>
        /// Divides Size by 1024 and formats with N2 in the current culture: 1536 gives 1.50 KB, and
        /// 2097152 gives 2,048.00 KB under an English culture.
        /// </summary>
        public string SizeKBString
        {
            get
            {
                double l = ((double)Size) / 1024.0d;
                return string.Format("{0} KB", l.ToString("N2"));
            }
        }

        /// <summary>
        /// Same figure as SizeKBString without the unit, e.g. 1.50 for 1536.
        /// </summary>
        public string SizeString
        {
            get
            {
                double l = ((double)Size) / 1024.0d;
                return string.Format("{0}", l.ToString("N2"));
            }
        }

        public int NumChildNodes
        {
            get
            {
                return m_iNumberChildNodes;
            }
            set
            {
                m_iNumberChildNodes = value;
            }
        }

        public int ParentID
        {
            get
            {
                return m_iParentID;
            }
            set
            {
                m_iParentID = value;
            }
        }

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

        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        public string Description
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

        public string FileName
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

        public string ModDate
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

        public string CreateDate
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
        /// Only a node with this set is walked by GetLLDocumentsCountRecursive; all others return
        /// 0.
        /// </summary>
        public bool IsFolder
        {
            get
            {
                return m_bFolder;
            }
            set
            {
                m_bFolder = value;
            }
        }

        public bool IsProject
        {
            get
            {
                return m_bProject;
            }
            set
            {
                m_bProject = value;
            }
        }

        public bool IsEmailFolder
        {
            get
            {
                return m_bEmailFolder;
            }
            set
            {
                m_bEmailFolder = value;
            }
        }

        public bool IsEmailContainer
        {
            get
            {
                return m_bEmailContainer;
            }
            set
            {
                m_bEmailContainer = value;
            }
        }

        public bool IsHome
        {
            get
            {
                return m_bisMyHome;
            }
            set
            {
                m_bisMyHome = value;
            }
        }

        public bool IsEnterprise
        {
            get
            {
                return m_bisEnterpriseWS;
            }
            set
            {
                m_bisEnterpriseWS = value;
            }
        }

        public bool IsReserved
        {
            get
            {
                return m_bisReserved;
            }
            set
            {
                m_bisReserved = value;
            }
        }

        /// <summary>
        /// True for nodes made by the Rendition constructor; the copy constructor carries it over.
        /// </summary>
        public bool IsRendition
        {
            get
            {
                return m_bRendition;
            }
            set
            {
                m_bRendition = value;
            }
        }

        public bool IsVersionItem
        {
            get
            {
                return m_bVersionItem;
            }

            set
            {
                m_bVersionItem = value;
            }
        }

        public bool SupportsAdvVersioning
        {
            get
            {
                return m_bAdvVersion;
            }
            set
            {
                m_bAdvVersion = value;
            }
        }

        /// <summary>
        /// Stored as given; no constructor derives it from Name or ParentID.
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

        public string FileType
        {
            get { return m_strFileType; }
            set { m_strFileType = value; }
        }

        public string Author
        {
            get { return m_strAuthor; }
            set { m_strAuthor = value; }
        }

        public string Owner
        {
            get { return m_strOwner; }
            set { m_strOwner = value; }
        }

        public List<LiveLinkNode> GetFolders()
        {
            return null;
        }

        /// <summary>
        /// enumerate documents
        /// </summary>
        /// <returns></returns>
        public List<LiveLinkNode> GetDocuments()
        {
            var llDocList = new List<LiveLinkNode>();

            return llDocList;
        }

        /// <summary>
        /// Returns the number of documents in this folder and all folders below it. This level's
        /// count is passed to callback.IncreaseCountedDocs before any subfolder is visited, so each
        /// call reports only its own documents while the return value sums the subtree. callback
        /// must not be null, since IsAborting is read first.
        /// </summary>
        public int GetLLDocumentsCountRecursive(ref Common.IProgressCallback callback)
        {
            var nCount = 0;

            // A non-folder, such as a rendition node, or an aborting callback returns 0 without
            // reading either list.
            if (!IsFolder || callback.IsAborting) return 0;

            var llDocs = GetDocuments();
            // Abort is checked again before counting, but subfolders are still entered; once
            // aborting, each of them returns 0 at its first check.
            if (llDocs != null && !callback.IsAborting)
            {
                nCount += llDocs.Count;
                callback.IncreaseCountedDocs(nCount);
            }

            var llFolders = GetFolders();
            if (llFolders != null)
            {
                foreach (var llCurFolder in llFolders)
                {
                    // The same callback reference goes down every level, so all levels share one
                    // abort flag and one counter; a null folder list means no subfolders.
                    nCount += llCurFolder.GetLLDocumentsCountRecursive(ref callback);
                }
            }

            return nCount;
        }

        public static string[] GetVersionListItem(object llDoc, object llVersion)
        {
            return new string[6];
        }
    }
}
