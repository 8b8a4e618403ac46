using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Microsoft.SharePoint.Client;
using Migrator.Common;
using Migrator.Common.Extensions;
using Migrator.Connectors.Extensions;
using log4net;

namespace Migrator.Connectors.Modules
{
    public static class SharePointListItemsQuery
    {
        /// <summary>
        /// The logger takes its name from the declaring type, found by reflection, so this line can
        /// be copied into other classes unchanged.
        /// </summary>
        private static readonly Type classType = MethodInfo.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// Loads every item of the list, files and folders of all levels, one page per call; the
        /// next page is read by a recursive call with the position of the previous one. Each page
        /// adds its items to nItemCounter and reports it on the second progress line. A cancelled
        /// token stops before the next page, and the items read so far are returned.
        /// </summary>
        public static List<ListItem> LoadListItemsRecursive(ClientContext ctx, Guid listId, ref int nItemCounter,
            IProgress<ItemCountProgress> progress, CancellationToken token, ListItemCollectionPosition position)
        {
            List<ListItem> lstItems = new List<ListItem>();
            if (token.IsCancellationRequested)
            {
                return lstItems;
            }

            List list = ctx.Web.Lists.GetById(listId);
            CamlQuery queryItems = new CamlQuery();
            queryItems.ViewXml = "<View Scope='RecursiveAll'><RowLimit>2000</RowLimit></View>";
            queryItems.ListItemCollectionPosition = position;

            ListItemCollection items = list.GetItems(queryItems);
            ctx.Load(items, c => c.ListItemCollectionPosition,
                c => c.Include(i => i.HasUniqueRoleAssignments, i => i.Id, i => i.DisplayName, i => i["FileRef"]));
            ctx.ExecuteQueryWithRetry(3, 30000, "LoadListItemsRecursive", false, true);

            lstItems.AddRange(items);
            nItemCounter += items.Count;
            if (progress != null)
            {
                progress.Report(new ItemCountProgress(nItemCounter, 0, 0, false, true));
            }

            if (items.ListItemCollectionPosition != null)
            {
                lstItems.AddRange(LoadListItemsRecursive(ctx, listId, ref nItemCounter, progress, token, items.ListItemCollectionPosition));
            }

            return lstItems;
        }
    }
}
