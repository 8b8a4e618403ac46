/*
 * Declares what a progress reporter must support: a range set through Begin or SetRange and moved
 * with StepTo or Increment, main and second status text, separate counters for documents,
 * checked-out documents, libraries, sites and items to rename, update or clean up, and a total
 * size. An IsAborting flag can be polled, and End closes the run.
 */
using Microsoft.SharePoint.Client;
using folder = Microsoft.SharePoint.Client.Folder;
using site = Microsoft.SharePoint.Client.Web;
using file = Microsoft.SharePoint.Client.File;

namespace Migrator.Common
{
    public interface IProgressCallback
    {
        void Begin(int minimum, int maximum);
        void Begin();
        void SetRange(int minimum, int maximum);
        void SetText(string text);
        void SetSecondText(string text);
        void SetText(string text, bool bSizeInfo);
        void SetText(string text, long fileSize);
        void IncreaseCountedDocs(int iDocs);
        void IncreaseCountedDocs(int iDocs, long totalSize);
        void IncreaseCheckedOutDocs(int iDocs, int iCheckedOutDocs);
        void IncreaseCountLibraries(int iLibs, string text);
        void IncreaseCountSites(int iSites);
        void IncreaseCountedDocsToUpdate(int iDocs);
        void IncreaseCountedDocsMetadata(int iDocs);
        void IncreaseCountedItemsToRename(int iItems);
        void IncreaseCountedItemsToExportMetadata(int iItems);
        void IncreaseReportCheckedOutDocs(int iDocs, int iCheckedOutDocs);
        /// <summary>
        /// Returns the running total size as text, not as a number.
        /// </summary>
        string GetTotalFileSize();
        void IncreaseCountedItemsToDeleteHistory(int iItems);
        void StepTo(int val);
        void Increment(int val);
        /// <summary>
        /// Getter only, so callers can read the flag but cannot set it through this interface.
        /// </summary>
        bool IsAborting { get; }
        void End();
    }       
}
