// Stand-in for the SharePoint client library (CSOM): answers plain HTTP on the site's port (GET of documents
// and of _vti_history versions, PUT of documents) from the folders under SP_STANDIN_ROOT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Microsoft.SharePoint.Client
{
    internal static class Http
    {
        private static readonly HashSet<int> s_ports = new HashSet<int>();

        /// <summary>Starts one listener per port of an http URL, on first use.</summary>
        internal static void Start(string url)
        {
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || u.Scheme != Uri.UriSchemeHttp)
                return;
            lock (s_ports)
            {
                if (!s_ports.Add(u.Port))
                    return;
            }
            try
            {
                // Only this stub listens on the site's port; the client library itself serves
                // nothing over HTTP. If the listener cannot start, the error is swallowed and this
                // port gets no HTTP answers from the stub.
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://*:" + u.Port + "/");
                listener.Start();
                new Thread(() => Loop(listener)) { IsBackground = true, Name = "SharePoint stand-in HTTP " + u.Port }.Start();
            }
            catch (Exception)
            {
            }
        }

        private static void Loop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext c = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        private static void Serve(HttpListenerContext c)
        {
            HttpListenerResponse res = c.Response;
            try
            {
                string url = Store.Norm(c.Request.Url.AbsolutePath, true);
                if (c.Request.HttpMethod == "GET" || c.Request.HttpMethod == "HEAD")
                {
                    string path = Store.Op(() => Store.ContentPath(url));
                    if (path == null)
                        res.StatusCode = 404;
                    else
                    {
                        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        {
                            res.ContentType = "application/octet-stream";
                            res.ContentLength64 = fs.Length;
                            if (c.Request.HttpMethod == "GET")
                                fs.CopyTo(res.OutputStream);
                        }
                    }
                }
                else if (c.Request.HttpMethod == "PUT")
                {
                    string tmp = Path.GetTempFileName();
                    try
                    {
                        using (FileStream fs = System.IO.File.Create(tmp))
                            c.Request.InputStream.CopyTo(fs);
                        // The upload is stored under the stub's last user, and no credentials from
                        // the request are checked, unlike a SharePoint server, which authenticates
                        // each request.
                        using (FileStream fs = System.IO.File.OpenRead(tmp))
                            Store.Op(() => Store.WriteFile(url, fs, true, Store.UserId(Store.LastUser)));
                    }
                    finally
                    {
                        System.IO.File.Delete(tmp);
                    }
                    res.StatusCode = 201;
                }
                else
                    res.StatusCode = 405;
            }
            catch (ServerException e)
            {
                res.StatusCode = 409;
                res.StatusDescription = e.Message.Length > 100 ? e.Message.Substring(0, 100) : e.Message;
            }
            catch (Exception)
            {
                res.StatusCode = 500;
            }
            try
            {
                res.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
