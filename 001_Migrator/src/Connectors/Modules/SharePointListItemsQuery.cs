using System;
using System.Reflection;
using Microsoft.SharePoint.Client;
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
    }
}
