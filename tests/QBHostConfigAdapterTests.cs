/*
 * Checks QBHostConfigAdapter against host config files: the kill switch, how host JSON values are
 * merged over the defaults in QBPlatformJSON, and the host-derived values filled into the engine
 * config.
 */
using FenriVex.Browser.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenriVex.Browser.Tests
{
    public class QBHostConfigAdapterTests
    {
        [Theory]
        [InlineData("0", false)]
        [InlineData("abc", true)]
        [InlineData(null, true)]
        public void KillSwitchIsOnlyAHostZero(string hostValue, bool enabled)
        {
            if (hostValue == null)
                HostEnvironment.SetHostConfig();
            else
                HostEnvironment.SetHostConfig(("IsQBBrowserPlatformEnabled", hostValue));

            Assert.Equal(enabled, new QBHostConfigAdapter().IsQBBrowserPlatformEnabled);
        }

        [Fact]
        public void HostValuesOverrideDefaults()
        {
            HostEnvironment.SetHostConfig(
                ("QBBrowserConfig", "{'PaymentsAuthURL': 'http://127.0.0.1/signin'}"),
                ("BrowserCoreConfig", "{'LogLevel': 3, 'IsSpinnerVisible': null}"));
            QBHostConfigAdapter adapter = new QBHostConfigAdapter();

            JObject browserConfig = JObject.Parse(adapter.GetQBBrowserConfig());
            Assert.Equal("http://127.0.0.1/signin", (string)browserConfig["PaymentsAuthURL"]);
            // Keys the host leaves out keep their default values, such as LogLevel 1 here and
            // BrowserEngine "CEF" in the core config.
            Assert.Equal(1, (int)browserConfig["LogLevel"]);

            JObject coreConfig = JObject.Parse(adapter.GetBrowserCoreConfig());
            Assert.Equal(3, (int)coreConfig["LogLevel"]);
            Assert.True((bool)coreConfig["IsSpinnerVisible"]);
            Assert.Equal("CEF", (string)coreConfig["BrowserEngine"]);
        }

        [Fact]
        public void BadHostJsonGivesDefaults()
        {
            // Host JSON that cannot be parsed is ignored, and each section comes back exactly as
            // its default.
            HostEnvironment.SetHostConfig(("QBBrowserConfig", "{not json"), ("BrowserCoreConfig", "{not json"));
            QBHostConfigAdapter adapter = new QBHostConfigAdapter();
            JObject defaults = JObject.Parse(QBPlatformJSON.qbPlatformJSON);

            Assert.True(JToken.DeepEquals(defaults["QBBrowserConfig"], JObject.Parse(adapter.GetQBBrowserConfig())));
            Assert.True(JToken.DeepEquals(defaults["BrowserCoreConfig"], JObject.Parse(adapter.GetBrowserCoreConfig())));
        }

        [Fact]
        public void EngineConfigFillsHostValues()
        {
            HostEnvironment.SetVariable("QB_MAJOR_VERSION", "34");
            HostEnvironment.SetVariable("QB_USER_AGENT", "Mozilla/5.0 (Windows NT 10.0; WOW64)");
            // The host's ShowDevTools value is kept, while UserAgentString and ProductVersion come
            // from ProxyToQB. Both therefore depend on the variables set just above.
            HostEnvironment.SetHostConfig(("BrowserEngineConfig", "{'ShowDevTools': 'true'}"));
            ProxyToQB proxyToQB = new ProxyToQB();

            JObject engineConfig = JObject.Parse(new QBHostConfigAdapter().GetBrowserEngineConfig());
            Assert.Equal(proxyToQB.GetUserAgentStringRuntime(), (string)engineConfig["UserAgentString"]);
            Assert.Equal(proxyToQB.GetProductVersion(), (string)engineConfig["ProductVersion"]);
            Assert.StartsWith("34.0/", (string)engineConfig["ProductVersion"]);
            Assert.Equal("true", (string)engineConfig["ShowDevTools"]);
            // SchemaRegistrationDLLs comes back as "ManagedCommon" even though the host config
            // never gives it.
            Assert.Equal("ManagedCommon", (string)engineConfig["SchemaRegistrationDLLs"]);
        }
    }
}
