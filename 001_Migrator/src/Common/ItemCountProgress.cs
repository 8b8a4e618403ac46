/*
 * Holds an immutable snapshot of three counts plus two flags, all set once through the
 * constructor, with both flags true unless the caller passes false.
 */
namespace Migrator.Common
{
    public sealed class ItemCountProgress
    {
        public int TotalItems { get; }
        public int ProcessedLibraries { get; }
        public int TotalLinks { get; }
        public bool Update1Line { get; }
        public bool Update2Line { get; }

        /// <summary>
        /// Values are stored exactly as passed, with no range or sign checks; TotalItems receives
        /// totalItemsSoFar, so it holds the count given at that moment rather than a final total.
        /// </summary>
        public ItemCountProgress(int totalItemsSoFar, int processedLibs, int totalLinks, bool update1Line = true, bool update2Line = true)
        {
            TotalItems = totalItemsSoFar;
            ProcessedLibraries = processedLibs;
            TotalLinks = totalLinks;
            Update1Line = update1Line;
            Update2Line = update2Line;
        }
    }
}
