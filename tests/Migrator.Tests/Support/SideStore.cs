using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Migrator.Tests
{
    /// <summary>The side store of the tests' site (what SharePoint holds beside the files), in the XML form of its JSON.</summary>
    internal static class SideStore
    {
        private static readonly string s_strFile = Path.Combine(Places.SiteFolder(App.SiteUrl), ".spstore", "web.json");

        public static XElement Read()
        {
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(File.ReadAllBytes(s_strFile), XmlDictionaryReaderQuotas.Max))
                return XElement.Load(reader);
        }

        /// <summary>Writes the store back with a later time stamp, so the stand-in reads it again.</summary>
        public static void Write(XElement web)
        {
            DateTime stamp = File.GetLastWriteTimeUtc(s_strFile);
            using (FileStream fs = File.Create(s_strFile))
            using (XmlDictionaryWriter writer = JsonReaderWriterFactory.CreateJsonWriter(fs))
                web.WriteTo(writer);
            File.SetLastWriteTimeUtc(s_strFile, stamp.AddSeconds(2));
        }

        /// <summary>JSON written with single quotes, as XML.</summary>
        public static XElement Json(string strJson)
        {
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(strJson.Replace('\'', '"')), XmlDictionaryReaderQuotas.Max))
                return XElement.Load(reader);
        }
    }
}
