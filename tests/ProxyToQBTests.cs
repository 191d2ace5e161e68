/*
 * Checks ProxyToQB against host values set with HostEnvironment.SetVariable: INI reads from the
 * folder in QB_DATA_FOLDER, the version and user agent built from version variables, and the
 * command for the no-realm-access window.
 */
using FenriVex.Browser.Utils;
using System.IO;
using Xunit;

namespace FenriVex.Browser.Tests
{
    public class ProxyToQBTests
    {
        [Fact]
        public void GetValueFromINIReadsTheDataFolderIni()
        {
            string folder = Directory.CreateTempSubdirectory("fenrivex-qbdata").FullName + Path.DirectorySeparatorChar;
            // The Other section also has PaymentsMode, so a match there would give "wrong". The
            // QBBrowser key has padding around both name and value.
            File.WriteAllText(folder + "qbw.ini", "[Other]\nPaymentsMode=wrong\n[QBBrowser]\n  paymentsmode =  live mode  \n");
            HostEnvironment.SetVariable("QB_DATA_FOLDER", folder);
            ProxyToQB proxyToQB = new ProxyToQB();

            string value;
            // The section and the key match regardless of case, and the value comes back trimmed.
            Assert.Equal(9, proxyToQB.GetValueFromINI("qbbrowser", "PaymentsMode", out value));
            Assert.Equal("live mode", value);

            // A missing key gives 0 and leaves the value empty.
            Assert.Equal(0, proxyToQB.GetValueFromINI("QBBrowser", "Missing", out value));
            Assert.Equal("", value);
        }

        [Fact]
        public void VersionAndUserAgentComeFromTheHost()
        {
            HostEnvironment.SetVariable("QB_MAJOR_VERSION", "34");
            HostEnvironment.SetVariable("QB_RELEASE", "R3");
            HostEnvironment.SetVariable("QB_SKU", "pro");
            HostEnvironment.SetVariable("QB_USER_AGENT", "Mozilla/5.0 (Windows NT 10.0; Win64; WOW64; Trident/7.0; rv:11.0)");
            ProxyToQB proxyToQB = new ProxyToQB();

            Assert.Equal("34.0/R3/PRO", proxyToQB.GetProductVersion());
            // The expected string drops "Win64; " and the Trident part, appends the product
            // version to WOW64, and keeps ###CEFVERSION### as written.
            Assert.Equal("Mozilla/5.0 (Windows NT 10.0; WOW64/FenriVex/34.0/R3/PRO) AppleWebKit/537.36 (KHTML, like Gecko) "
                + "Chrome/###CEFVERSION### Safari/537.36 Chromium/###CEFVERSION###", proxyToQB.GetUserAgentStringRuntime());
        }

        [Fact]
        public void LaunchNoRealmAccessWindowRunsTheCommand()
        {
            Assert.True(new ProxyToQB().LaunchNoRealmAccessWindow("qbw:PaymentsSignIn"));
        }
    }
}
