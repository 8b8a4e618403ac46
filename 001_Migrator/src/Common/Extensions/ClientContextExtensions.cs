using Microsoft.SharePoint.Client;
using System;
using System.Net;
using System.Reflection;
using System.Threading;

namespace Migrator.Common.Extensions
{
    public static class ClientContextExtensions
    {
        private readonly static Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(classType);
        /// <summary>
        /// Runs the query up to retryCount + 1 times. Both retryCount and delayTimeMs must be
        /// positive, otherwise ArgumentOutOfRangeException is thrown.
        /// </summary>
        public static void ExecuteQueryWithRetry(this ClientRuntimeContext clientContext,
        int retryCount,int delayTimeMs, string methodName, bool throwException = false, bool bLog = true)
        {
            int count = 0;
            string message = string.Empty;
            ClientRequestWrapper wrapper = null;
            if (retryCount <= 0)
                throw new ArgumentOutOfRangeException("retryCount");
            if (delayTimeMs <= 0)
                throw new ArgumentOutOfRangeException("delayTimeMs");

            while (count <= retryCount)
            {
                try
                {
                    // After a throttled response the captured pending request is resent instead of
                    // running a new query.
                    if (wrapper != null && wrapper.Value != null)
                    {
                        clientContext.RetryQuery(wrapper.Value);
                    }
                    else
                    {
                        clientContext.ExecuteQuery();
                    }
                    return;
                }
                catch (WebException wex)
                {
                    HttpWebResponse response = wex.Response as HttpWebResponse;
                    // Only 429 and 503 responses wait before the next try.
                    if (response != null && (response.StatusCode == (HttpStatusCode)429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                    {
                        wrapper = (ClientRequestWrapper)wex.Data["ClientRequest"];
                        //Pause execution time for time specified in retry header
                        int delay;
                        // Retry-After is read only as whole seconds. A date value fails to parse
                        // and falls back to delayTimeMs.
                        if (int.TryParse(wex.Response.Headers[HttpResponseHeader.RetryAfter], out delay))
                        {
                            //delay is in seconds
                            Thread.Sleep(delay * 1000);
                        }
                        else 
                        {
                            // no retry wait specified, then use specified delay as specified by client code
                            Thread.Sleep(delayTimeMs);
                            // Integer division, used only for the log line, e.g. 1500 ms is logged
                            // as 1 second.
                            delay = delayTimeMs/1000;
                        }
                        count++;
                        log.DebugFormat("{0}, exception: {1}, retry after {2} seconds.", methodName, wex.Message, delay);
                    }
                    else
                    {
                        // Other web errors retry immediately without waiting unless throwException is set,
                        // and they end in the retry-exceeded exception below.
                        count++;
                        if (throwException)
                            throw;
                    }
                }
                catch (Exception ex)
                {
                    //Notify of exception
                    if (bLog)
                    {
                        log.DebugFormat("{0}, exception: {1}", methodName, ex.Message);
                    }
                    message = ex.Message;
                    // Any non-web exception stops retrying at once and is rethrown as a plain
                    // Exception carrying only the message.
                    break;
                }
            }
            if (!string.IsNullOrEmpty(message))
            {
                throw new Exception(message);
            }
            else
            {
                throw new Exception(string.Format("Maximum retry attempts {0} exceeded.", retryCount));
            }
        }

        /// <summary>
        /// Queues the load of the items of a CAML query with their file and the paging position.
        /// All and Transfer load every field value, because the metadata export and the filters on
        /// custom fields read them; the other query types load only the fields the document nodes
        /// are built from.
        /// </summary>
        public static void LoadSelectedProps(this ClientContext clientContext, ListItemCollection items, QueryTypes.QueryType queryType)
        {
            if (queryType == QueryTypes.QueryType.All || queryType == QueryTypes.QueryType.Transfer)
            {
                clientContext.Load(items, c => c.ListItemCollectionPosition, c => c.IncludeWithDefaultProperties(i => i.File));
                return;
            }

            clientContext.Load(items, c => c.ListItemCollectionPosition, c => c.Include(i => i.File,
                i => i["Title"], i => i["File_x0020_Type"], i => i["FileLeafRef"], i => i["FileRef"],
                i => i["Modified"], i => i["Created"], i => i["Author"], i => i["Editor"], i => i["CheckoutUser"],
                i => i["File_x0020_Size"], i => i["_UIVersionString"]));
        }
    }
}
