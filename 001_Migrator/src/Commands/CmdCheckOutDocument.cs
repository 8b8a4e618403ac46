using Migrator.Connectors;

namespace Migrator.Commands
{
    /// <summary>
    /// Checks out a SharePoint document, or discards the check-out when the document is already
    /// reserved. The connector logs a failure.
    /// </summary>
    public static class CmdCheckOutDocument
    {
        public static bool IsEnabled(object pointedElement)
        {
            SharePointNode spNode = pointedElement as SharePointNode;
            if (spNode == null || spNode is SharePointVersionNode || spNode.IsRecycleBinDoc)
            {
                return false;
            }
            return spNode.IsDocument;
        }

        public static void CheckOut(object objDoc)
        {
            SharePointNode spNode = objDoc as SharePointNode;
            if (spNode == null)
            {
                return;
            }
            if (spNode.IsReserved)
            {
                SharePointConnector.DiscardCheckOut(spNode);
            }
            else
            {
                SharePointConnector.CheckOut(spNode);
            }
        }
    }
}
