/*
 * Creates a SharePoint document library through the client object model and returns it loaded,
 * together with its root folder. Invalid input gives null rather than an exception, while server
 * errors are logged and rethrown to the caller.
 */
using System.Reflection;
using log4net;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Taxonomy;
using System;

namespace Migrator.Connectors
{
    public class DocumentLibraryHandler : IDocumentLibraryHandler
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// A missing title or context returns null without a server call, so callers must tell null
        /// apart from a thrown failure.
        /// </summary>
        public List CreateDocumentLibrary(string title, string description, ClientContext ctx)
        {
            if(String.IsNullOrEmpty(title))
            {
                return null;
            }

            if(ctx == null)
            {
                return null;
            }

            try
            {
                ListCreationInformation ldci = new ListCreationInformation();
                ldci.Description = description;
                ldci.Title = title;
                ldci.TemplateType = (int)ListTemplateType.DocumentLibrary;

                List newDocLibrary = ctx.Web.Lists.Add(ldci);

                // Both loads run in the single ExecuteQuery round trip, so the returned list's
                // properties and RootFolder can be read without another query.
                ctx.Load(newDocLibrary);
                ctx.Load(newDocLibrary.RootFolder);
                ctx.ExecuteQuery();

                return newDocLibrary;
            }
            catch(Exception ex)
            {
                string strMsg = string.Format("Method CreateDocumentLibrary failed due to the exception: {0}", ex.Message);
                log.Error(strMsg);
                throw ex;
            }
        }
    }
}
