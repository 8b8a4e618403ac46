/*
 * Carries a SharePoint document library node together with two per-library flags, one for
 * versioning and one for enforced check-out, which both start as false.
 */
namespace Migrator.Connectors
{
    public class DocumentLibraryNode
    {
        private SharePointNode _docLibNode;
        private bool _versioningEnabled = false;
        private bool _enfornceCheckOut = false;

        public SharePointNode DocLibNode { get => _docLibNode; set => _docLibNode = value; }
        public bool VersioningEnabled { get => _versioningEnabled; set => _versioningEnabled = value; }
        public bool EnfornceCheckOut { get => _enfornceCheckOut; set => _enfornceCheckOut = value; }
    }
}
