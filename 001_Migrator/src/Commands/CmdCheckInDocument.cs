using System.Windows.Forms;
using Migrator.Connectors;
using Migrator.Dialogs;

namespace Migrator.Commands
{
    /// <summary>
    /// Checks in a reserved SharePoint document with the type and comment chosen in the check-in
    /// options dialog. Connector errors reach the caller.
    /// </summary>
    public static class CmdCheckInDocument
    {
        public static bool IsEnabled(object pointedElement)
        {
            SharePointNode spNode = pointedElement as SharePointNode;
            if (spNode == null || spNode is SharePointVersionNode || spNode.IsRecycleBinDoc)
            {
                return false;
            }
            return spNode.IsDocument && spNode.IsReserved;
        }

        /// <summary>
        /// Returns false when the dialog is cancelled. The offered labels follow the document's
        /// current version, e.g. 1.2 offers 2.0 and 1.3.
        /// </summary>
        public static bool CheckIn(object objDoc)
        {
            SharePointNode spNode = objDoc as SharePointNode;
            if (spNode == null || !spNode.IsDocument)
            {
                return false;
            }

            string strNextMajor = string.Format("{0}.0", spNode.MAJOR + 1);
            string strNextMinor = string.Format("{0}.{1}", spNode.MAJOR, spNode.MINOR + 1);
            DlgCheckInOptions dlg = new DlgCheckInOptions(SharePointConnector.GetServerURL("") + spNode.URL,
                strNextMajor, strNextMinor, spNode.EnableVersioning, spNode.AllowMinorVersions);
            dlg.SetSelectedObject(spNode);
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            Cursor.Current = Cursors.WaitCursor;
            return SharePointConnector.CheckIn(spNode, dlg.GetCheckInComment(), dlg.GetCheckInType());
        }
    }
}
