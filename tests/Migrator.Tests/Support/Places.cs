using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Migrator.DataBase;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Migrator.Tests
{
    /// <summary>
    /// Folders made for a test: a local folder, and sites of the SharePoint stand-in under one root
    /// (SP_STANDIN_ROOT) answered on one free port of this machine.
    /// </summary>
    internal static class Places
    {
        public static readonly string StandInRoot = NewFolder();
        private static readonly int s_port;

        static Places()
        {
            Environment.SetEnvironmentVariable("SP_STANDIN_ROOT", StandInRoot);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            s_port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
        }

        public static string NewFolder(params string[] files)
        {
            string folder = Path.Combine(Path.GetTempPath(), "migrator-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in files)
            {
                string path = Path.Combine(folder, file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "content of " + file);
            }
            return folder;
        }

        /// <summary>A stand-in site holding the given libraries (empty folders); returns its URL.</summary>
        public static string NewSite(params string[] libraries)
        {
            string name = "s" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = Path.Combine(StandInRoot, "sites", name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, ".spweb"), "Site " + name);
            foreach (string library in libraries)
                Directory.CreateDirectory(Path.Combine(folder, library));
            return string.Format("http://localhost:{0}/sites/{1}", s_port, name);
        }

        public static string SiteFolder(string url)
        {
            return Path.Combine(StandInRoot, new Uri(url).AbsolutePath.Trim('/'));
        }

        /// <summary>A connection from a local folder to a site, as the wizard makes it (not stored).</summary>
        public static Project Connection(string localFolder, string siteUrl)
        {
            return new Project
            {
                Title = "Test " + Guid.NewGuid().ToString("N").Substring(0, 6),
                LeftSOLRIFENType = 1,
                RightSOLRIFENType = 3,
                SourceServer = localFolder,
                TargetServer = siteUrl,
                User = "tester",
                Password = "secret"
            };
        }
    }
}
