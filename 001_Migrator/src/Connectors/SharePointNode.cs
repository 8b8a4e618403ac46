using System;
using System.Collections.Generic;
using Migrator.Common;
using Migrator.Settings;

namespace Migrator.Connectors
{
    /// <summary>
    /// Data of one SharePoint node: the root, a site, a document library, a folder, a document or
    /// a recycle-bin entry. URL is server-relative except for the root, whose URL and FullPath are
    /// the full address of the target server. Strings start empty.
    /// </summary>
    public class SharePointNode
    {
        /// <summary>
        /// The list view threshold of SharePoint: a library or folder with more items cannot be
        /// listed in one query.
        /// </summary>
        public const int ListViewThreshold = 5000;

        public SharePointNode()
        {
        }

        public SharePointNode(string strUrl, string strParentUrl, string strName)
        {
            URL = strUrl;
            ParentURL = strParentUrl;
            Name = strName;
        }

        #region Properties

        public Guid ID { get; set; }
        public Guid ParentDWSId { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string FileType { get; set; } = string.Empty;
        public string URL { get; set; } = string.Empty;
        public string ParentURL { get; set; } = string.Empty;
        public string FullPath { get; set; } = string.Empty;
        public string ParentSite { get; set; } = string.Empty;
        public string ModDate { get; set; } = string.Empty;
        public string ModDateUtc { get; set; } = string.Empty;
        public string CreatedDate { get; set; } = string.Empty;
        public string CreatedDateListItem { get; set; } = string.Empty;
        public string Author { get; set; } = string.Empty;
        public string Editor { get; set; } = string.Empty;
        public string CheckedOutByUser { get; set; } = string.Empty;
        public string VersionLabel { get; set; } = string.Empty;
        public int MAJOR { get; set; }
        public int MINOR { get; set; }
        public long Size { get; set; }

        /// <summary>
        /// Items directly in the node; for a library the count of its root folder.
        /// </summary>
        public virtual int NumChildNodes { get; set; }

        /// <summary>
        /// Items in the whole library the node belongs to.
        /// </summary>
        public long NumItemsInLibrary { get; set; }

        public bool IsRoot { get; set; }
        public bool IsSPSite { get; set; }
        public bool IsLibrary { get; set; }
        public bool IsFolder { get; set; }
        public bool IsDocument { get; set; }
        public bool IsReserved { get; set; }
        public bool Published { get; set; }
        public bool IsVersionItem { get; set; }
        public bool EnableVersioning { get; set; }
        public bool AllowMinorVersions { get; set; }
        public bool ForceCheckOut { get; set; }
        public bool ContentTypesEnabled { get; set; }
        public bool IsRecycleBin { get; set; }
        public bool IsRecycleBinFolder { get; set; }
        public bool IsRecycleBinDWS { get; set; }
        public bool IsRecycleBinSite { get; set; }
        public Dictionary<string, object> SpNodeFieldValues { get; set; }

        /// <summary>
        /// The recycle bin itself and every entry in it that stands for a site, library or folder.
        /// </summary>
        public bool IsRecycleBinContainer
        {
            get { return IsRecycleBin || IsRecycleBinFolder || IsRecycleBinDWS || IsRecycleBinSite; }
        }

        /// <summary>
        /// A document entry of the recycle bin; the recycle-bin tree marks those only with
        /// IsDocument.
        /// </summary>
        public bool IsRecycleBinDoc
        {
            get { return IsDocument && this is SharePointRecycleBinItem; }
        }

        /// <summary>
        /// Everything that holds other nodes, recycle-bin containers included.
        /// </summary>
        public bool IsContainer
        {
            get { return IsRoot || IsSPSite || IsLibrary || IsFolder || IsRecycleBinContainer; }
        }

        /// <summary>
        /// Size in KB with two decimals, for example 1536 gives "1.50 KB". The separators follow
        /// the current culture.
        /// </summary>
        public string SizeKBString
        {
            get { return string.Format("{0} KB", SizeString); }
        }

        public string SizeString
        {
            get { return (((double)Size) / 1024.0d).ToString("N2"); }
        }

        #endregion

        /// <summary>
        /// The library of the node holds more items than the list view threshold.
        /// </summary>
        public bool IsThresholdCase()
        {
            return NumItemsInLibrary > ListViewThreshold;
        }

        /// <summary>
        /// The node itself holds more items than the list view threshold.
        /// </summary>
        public bool IsOwnThresholdCase()
        {
            return NumChildNodes > ListViewThreshold;
        }

        /// <summary>
        /// The columns of the version list: name, version, created, size, author, comment. node is
        /// the version; objDocument gives the name when the version has none.
        /// </summary>
        public static string[] GetVersionListItem(object objDocument, object node)
        {
            SharePointNode spVersion = node as SharePointNode;
            if (spVersion == null)
            {
                return new string[6];
            }

            string strName = spVersion.FileName;
            if (string.IsNullOrEmpty(strName) && objDocument is SharePointNode)
            {
                strName = (objDocument as SharePointNode).FileName;
            }

            SharePointVersionNode spVersionNode = spVersion as SharePointVersionNode;
            if (spVersionNode != null)
            {
                return new string[] { strName, spVersionNode.VersionLabel, spVersionNode.VersionCreatedDate, spVersionNode.SizeKBString,
                    spVersionNode.VersionAuthor, spVersionNode.Description };
            }
            return new string[] { strName, spVersion.VersionLabel, spVersion.CreatedDate, spVersion.SizeKBString, spVersion.Author, string.Empty };
        }

        #region Recursive counters

        /// <summary>
        /// Counts the documents that a download of this node writes, listing each level the way
        /// CopySPFolderToFS lists it without the fast download mode.
        /// </summary>
        public int GetSPDocumentsCountRecursive(ref IProgressCallback callback)
        {
            return CountForDownloadRecursive(callback, false);
        }

        /// <summary>
        /// Same as GetSPDocumentsCountRecursive for the fast download mode, where a library or
        /// folder gets all its documents in one recursive query.
        /// </summary>
        public int GetSPDocumentsForDownloadCountRecursive(ref IProgressCallback callback)
        {
            return CountForDownloadRecursive(callback, true);
        }

        /// <summary>
        /// Counts every document below the node and pushes the checked-out ones onto the
        /// InternalClipboard for the bulk check-in.
        /// </summary>
        public int GetSPCheckedOutDocsCountRecursive(ref IProgressCallback callback)
        {
            IProgressCallback cb = callback;
            return CountRecursive(cb, false, doc =>
            {
                cb.IncreaseCheckedOutDocs(1, 0);
                if (doc.IsReserved)
                {
                    cb.IncreaseCheckedOutDocs(0, 1);
                    InternalClipboard.PushBack(doc);
                }
                return 1;
            }, null);
        }

        /// <summary>
        /// As GetSPCheckedOutDocsCountRecursive, for the report of checked-out documents.
        /// </summary>
        public int GetSPReportsCheckedOutDocsCountRecursive(ref IProgressCallback callback)
        {
            IProgressCallback cb = callback;
            return CountRecursive(cb, false, doc =>
            {
                cb.IncreaseReportCheckedOutDocs(1, 0);
                if (doc.IsReserved)
                {
                    cb.IncreaseReportCheckedOutDocs(0, 1);
                    InternalClipboard.PushBack(doc);
                }
                return 1;
            }, null);
        }

        public int GetSPDocumentsToUpdateCountRecursive(ref IProgressCallback callback)
        {
            IProgressCallback cb = callback;
            return CountRecursive(cb, false, doc =>
            {
                cb.IncreaseCountedDocsToUpdate(1);
                InternalClipboard.PushBack(doc);
                return 1;
            }, null);
        }

        /// <summary>
        /// Counts and pushes the documents as GetSPDocumentsToUpdateCountRecursive does.
        /// </summary>
        public int GetSPDocumentsToExportCountRecursive(ref IProgressCallback callback)
        {
            return GetSPDocumentsToUpdateCountRecursive(ref callback);
        }

        /// <summary>
        /// The documents are read with all their field values, which the metadata export writes.
        /// </summary>
        public int GetSPDocumentsToExportMetadataRecursive(ref IProgressCallback callback)
        {
            IProgressCallback cb = callback;
            return CountRecursive(cb, true, doc =>
            {
                cb.IncreaseCountedDocsMetadata(1);
                InternalClipboard.PushBack(doc);
                return 1;
            }, null);
        }

        public int GetSPItemsToDeleteHistoryCountRecursive(ref IProgressCallback callback)
        {
            IProgressCallback cb = callback;
            return CountRecursive(cb, false, doc =>
            {
                cb.IncreaseCountedItemsToDeleteHistory(1);
                InternalClipboard.PushBack(doc);
                return 1;
            }, null);
        }

        /// <summary>
        /// Folders are pushed before their content, so the reversed list renames the content
        /// before the folder.
        /// </summary>
        public int GetSPItemsToRenameCountRecursive(ref IProgressCallback callback)
        {
            IProgressCallback cb = callback;
            Func<SharePointNode, int> pfnPush = item =>
            {
                cb.IncreaseCountedItemsToRename(1);
                InternalClipboard.PushBack(item);
                return 1;
            };
            return CountRecursive(cb, false, pfnPush, container => container.IsFolder ? pfnPush(container) : 0);
        }

        /// <summary>
        /// Pushes every library of this site and of its sub-sites onto the InternalClipboard.
        /// </summary>
        public int GetLibrariesCountRecursive(ref IProgressCallback callback, string text)
        {
            int nCount = 0;
            if (!IsSPSite || callback == null || callback.IsAborting)
            {
                return 0;
            }

            foreach (SharePointNode child in GetSubNodes())
            {
                if (callback.IsAborting)
                {
                    break;
                }
                if (child.IsLibrary)
                {
                    nCount++;
                    callback.IncreaseCountLibraries(1, text);
                    InternalClipboard.PushBack(child);
                }
                else if (child.IsSPSite)
                {
                    nCount += child.GetLibrariesCountRecursive(ref callback, text);
                }
            }
            return nCount;
        }

        /// <summary>
        /// Sites, libraries and folders directly below the node. The root lists its content
        /// through GetContentInRoot, since its URL is a full address.
        /// </summary>
        private List<SharePointNode> GetSubNodes()
        {
            if (IsRoot)
            {
                return SharePointConnector.GetContentInRoot();
            }
            return SharePointConnector.GetSubFolders(this);
        }

        /// <summary>
        /// Walks the containers below the node. Each document goes to pfnDocument, each container
        /// to pfnContainer (when given) before the walk descends into it; both return what they
        /// counted. Recycle-bin content is left out, and an abort ends the walk with the count so
        /// far.
        /// </summary>
        private int CountRecursive(IProgressCallback callback, bool bGetAllFields, Func<SharePointNode, int> pfnDocument, Func<SharePointNode, int> pfnContainer)
        {
            int nCount = 0;
            if (!IsContainer || IsRecycleBinContainer || callback == null || callback.IsAborting)
            {
                return 0;
            }

            List<SharePointNode> lstChildren = GetSubNodes();
            lstChildren.AddRange(SharePointConnector.GetDocuments(this, false, bGetAllFields));

            foreach (SharePointNode child in lstChildren)
            {
                if (callback.IsAborting)
                {
                    break;
                }
                if (child.IsRecycleBinContainer || child.IsRecycleBinDoc)
                {
                    continue;
                }
                if (child.IsContainer)
                {
                    if (pfnContainer != null)
                    {
                        nCount += pfnContainer(child);
                    }
                    nCount += child.CountRecursive(callback, bGetAllFields, pfnDocument, pfnContainer);
                }
                else
                {
                    nCount += pfnDocument(child);
                }
            }
            return nCount;
        }

        /// <summary>
        /// Lists each level as CopySPFolderToFS does: the root through GetContentInRoot; in fast
        /// mode a library or folder through one recursive CAML query, except a folder of a library
        /// above the threshold; otherwise sub-folders plus documents, with all versions when that
        /// setting is on.
        /// </summary>
        private int CountForDownloadRecursive(IProgressCallback callback, bool bFastMode)
        {
            int nCount = 0;
            if (!IsContainer || IsRecycleBinContainer || callback == null || callback.IsAborting)
            {
                return 0;
            }

            List<SharePointNode> lstChildren;
            bool bFoldersOnly = true;
            if (IsRoot)
            {
                lstChildren = SharePointConnector.GetContentInRoot();
            }
            else if (!bFastMode || IsSPSite || (IsFolder && IsThresholdCase()))
            {
                lstChildren = SharePointConnector.GetSubFolders(this);
            }
            else
            {
                lstChildren = SharePointConnector.GetDocumentsByCaml(this);
                bFoldersOnly = false;
            }

            if (bFoldersOnly)
            {
                lstChildren.AddRange(SharePointConnector.GetDocuments(this, true));
                if (lstChildren.Count == 0 && NumChildNodes > ListViewThreshold && SettingsReader.GetUseCaml())
                {
                    lstChildren = SharePointConnector.GetDocumentsByCaml(this);
                }
            }

            foreach (SharePointNode child in lstChildren)
            {
                if (callback.IsAborting)
                {
                    break;
                }
                if (child.IsContainer)
                {
                    if (!child.IsRecycleBinContainer)
                    {
                        nCount += child.CountForDownloadRecursive(callback, bFastMode);
                    }
                }
                else
                {
                    nCount++;
                    callback.IncreaseCountedDocs(1);
                }
            }
            return nCount;
        }

        #endregion
    }
}
