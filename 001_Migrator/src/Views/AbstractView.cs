/*
 * Defines the numeric command codes that a view hands to its controller. The codes are grouped by
 * the FS, LL and SP prefixes and cover list, tree, version, rendition, bulk and report actions.
 */
using System.Windows.Forms;

using ZetaLongPaths;
using ClosedXML.Excel;

using Migrator.Dialogs;
using Migrator.Common;

namespace Migrator.Views
{
  public class AbstractView
  {
    /// <summary>
    /// Liste der Befehle, die von der View an den Controller übermittelt
    /// werden können.
    /// </summary>
    public enum CMDs
    {
      /// <summary>
      /// Numbering starts at 1 and each later member takes the next value, so FS_LIST_PASTE is 2.
      /// Inserting or reordering members shifts every value after that point.
      /// </summary>
      FS_LIST_DELETE = 1,
      FS_LIST_PASTE,
      FS_LIST_REFRESH,
      FS_LIST_COPY,
      FS_LIST_OPEN,
      LL_LIST_COPY,
      LL_LIST_PASTE,
      LL_LIST_RENAME,
      LL_LIST_DELETE,
      LL_LIST_REFRESH,
      LL_LIST_RESERVE,
      LL_LIST_ADDVERSION,
      LL_LIST_OPEN,
      LL_LIST_VERSIONS,
      LL_LIST_RENDITIONS,
      FS_TREE_DELETE,
      FS_TREE_PASTE,
      FS_TREE_RENAME,
      FS_TREE_REFRESH,
      FS_TREE_COPY,
      LL_TREE_COPY,
      LL_TREE_PASTE,
      LL_TREE_DELETE,
      LL_TREE_RENAME,
      LL_TREE_REFRESH,
      LL_TREE_RESERVE,
      LL_TREE_PROPERTIES,
      LL_VERSION_LOCK,
      LL_VERSION_NEW,
      LL_VERSION_COPY,
      LL_VERSION_DELETE,
      LL_VERSION_REFRESH,
      LL_RENDITION_REFRESH,
      LL_RENDITION_NEW,
      LL_RENDITION_COPY,
      LL_RENDITION_PASTE,
      LL_RENDITION_DELETE,
      SP_LIST_OPEN,
      SP_LIST_COPY,
      SP_LIST_PASTE,
      SP_LIST_RENAME,
      SP_LIST_DELETE,
      SP_LIST_REFRESH,
      SP_LIST_CHECKOUT,
      SP_LIST_CHECKIN,
      SP_LIST_ADDVERSION,
      SP_LIST_VERSIONS,
      SP_LIST_PROPERTY,
      SP_VERSION_VIEW,
      SP_VERSION_RESTORE,
      SP_VERSION_NEW,
      SP_VERSION_COPY,
      SP_VERSION_DELETE,
      SP_VERSION_REFRESH,
      SP_BULK_OPERATIONS,
      SP_BULK_CHECKIN,
      SP_BULK_EDIT,
      SP_BULK_RENAME,
      SP_VIEW_BROWSER,
      SP_TREE_RESTORE,
      SP_TREE_DELETE,
      SP_NEW_FOLDER,
      SP_BULK_EDIT_CONTENT_TYPES,
      SP_REPORTS,
      SP_REPORTS_EXPORT_CONTENT,
      SP_REPORTS_EXPORT_CHECKED,
      SP_EXPORT_METADATA,
      SP_DELETE_VERSIONHISTORY,
      SP_CUT_CONTENT,
      SP_BULK_UPDATE_VERSIONING,
      SP_REPORT_STORAGE,
      SP_REPORT_STORAGE_SITE,
      SP_REPORT_EXTERNAL_SHARING,
      /// <summary>
      /// NONE is set to 0 explicitly, which is the enum's default value, so an unassigned CMDs
      /// field reads as NONE even though NONE is declared last.
      /// </summary>
      NONE = 0,
    }
  }
}
