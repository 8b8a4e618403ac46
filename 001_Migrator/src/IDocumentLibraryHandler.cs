/*
 * Declares one operation: creating a document library through a ClientContext and returning its
 * List.
 */
using Microsoft.SharePoint.Client;

namespace Migrator
{
    public interface IDocumentLibraryHandler
    {
        List CreateDocumentLibrary(string title, string description, ClientContext ctx);
    }
}
