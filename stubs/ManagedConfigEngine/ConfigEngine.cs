/*
 * Stand-in for the host's config store (ManagedConfigEngine). Reads, on every call, the XML file
 * named by DCE_HOST_CONFIG: a root element, one element per section, one element per key inside it.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace ManagedConfigEngine
{
    public class ConfigEngine
    {
        public static ConfigEngine Instance { get; } = new ConfigEngine();

        /// <summary>
        /// The key's text, or "" when the variable, file, section or key is missing.
        /// </summary>
        public string GetValue(string section, string key)
        {
            string path = Environment.GetEnvironmentVariable("DCE_HOST_CONFIG");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return "";
            }
            XElement sectionElement = XDocument.Load(path).Root.Element(section);
            XElement keyElement = sectionElement == null ? null : sectionElement.Element(key);
            return keyElement == null ? "" : keyElement.Value;
        }
    }
}
