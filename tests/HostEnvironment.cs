using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Xunit;

// The tests share the process environment, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenriVex.Browser.Tests
{
    /// <summary>
    /// Sets up what the host's stand-ins read.
    /// </summary>
    internal static class HostEnvironment
    {
        static readonly string HostConfigPath = Path.Combine(Path.GetTempPath(), "fenrivex-host-config-" + Environment.ProcessId + ".xml");

        /// <summary>
        /// Writes the host config file with these keys in the QBBrowserPlatform section and points
        /// DCE_HOST_CONFIG at it.
        /// </summary>
        public static void SetHostConfig(params (string key, string value)[] keys)
        {
            new XDocument(new XElement("HostConfig",
                new XElement("QBBrowserPlatform", keys.Select(k => new XElement(k.key, k.value))))).Save(HostConfigPath);
            Environment.SetEnvironmentVariable("DCE_HOST_CONFIG", HostConfigPath);
        }

        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// Sets a variable for .NET and for the native stand-ins, which read libc's copy.
        /// </summary>
        public static void SetVariable(string name, string value)
        {
            Environment.SetEnvironmentVariable(name, value);
            setenv(name, value, 1);
        }
    }
}
