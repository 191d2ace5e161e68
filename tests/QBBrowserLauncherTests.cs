/*
 * Drives QBBrowserLauncher.GetBrowserParam with launch JSON and with host config files written by
 * HostEnvironment. It checks that good parameters come back with a BrowserInstanceId, and that
 * each kind of bad parameter or refusing host config throws its own error code.
 */
using FenriVex.Browser.Exceptions;
using System.Collections.Generic;
using Xunit;
using Errors = FenriVex.Browser.Exceptions.QBBrowserException.QBBrowserErrors;

namespace FenriVex.Browser.Tests
{
    public class QBBrowserLauncherTests
    {
        [Theory]
        [InlineData("{'Url': 'http://127.0.0.1/page', 'WindowType': 'modal', 'Auth': 'NONE', 'Height': '600', 'Width': '800'}", null)]
        [InlineData("{'Url': 'http://127.0.0.1/page', 'WindowType': 'CALLOUT', 'Auth': 'OII', 'BrowserInstanceId': 'host-1'}", "host-1")]
        public void GoodParamsComeBackWithAnInstanceId(string browserParam, string givenId)
        {
            // An empty QBBrowserPlatform section, so the kill switch reads as enabled and the
            // built-in configs are used.
            HostEnvironment.SetHostConfig();

            IDictionary<string, object> param = QBBrowserLauncher.GetBrowserParam(browserParam);

            Assert.False(string.IsNullOrEmpty((string)param["BrowserInstanceId"]));
            if (givenId != null)
                Assert.Equal(givenId, param["BrowserInstanceId"]);
        }

        [Theory]
        [InlineData(" ", Errors.BROWSER_PARAM_IS_MISSING)]
        [InlineData("{'Url': ", Errors.BROWSER_PARAM_DESERIALIZED_FAILED)]
        [InlineData("null", Errors.BROWSER_PARAM_DESERIALIZED_FAILED)]
        [InlineData("{'Url': 'http://127.0.0.1/', 'WindowType': 'ROA', 'Auth': 'NONE'}", Errors.PARAM_VALIDATION_FAILED)]
        [InlineData("{'Url': 'http://127.0.0.1/', 'WindowType': 'MDI', 'Auth': 'BASIC'}", Errors.PARAM_VALIDATION_FAILED)]
        [InlineData("{'Url': '', 'WindowType': 'MDI', 'Auth': 'NONE'}", Errors.PARAM_VALIDATION_FAILED)]
        [InlineData("{'Url': 'http://127.0.0.1/', 'WindowType': 'MODAL', 'Auth': 'NONE', 'Height': '0'}", Errors.PARAM_VALIDATION_FAILED)]
        [InlineData("{'Url': 'http://127.0.0.1/', 'WindowType': 'MODAL', 'Auth': 'NONE', 'Width': 'wide'}", Errors.PARAM_VALIDATION_FAILED)]
        public void BadParamsFailWithTheirCode(string browserParam, Errors error)
        {
            HostEnvironment.SetHostConfig();

            AssertFails(error, browserParam);
        }

        [Theory]
        [InlineData("IsQBBrowserPlatformEnabled", "0", Errors.QBBROWSER_PLATFORM_KILL_SWITCH_ENABLED)]
        [InlineData("QBBrowserConfig", "{'LogLevel': 'high'}", Errors.UNABLE_TO_READ_BROWSER_CONFIG)]
        [InlineData("BrowserCoreConfig", "{'LogLevel': 'high'}", Errors.UNABLE_TO_READ_BROWSER_CORE_OR_ENGINE_CONFIG)]
        [InlineData("BrowserEngineConfig", "{'LogLevel': '1.5'}", Errors.UNABLE_TO_READ_BROWSER_CORE_OR_ENGINE_CONFIG)]
        public void HostConfigCanRefuseTheLaunch(string hostKey, string hostValue, Errors error)
        {
            HostEnvironment.SetHostConfig((hostKey, hostValue));

            AssertFails(error, "{'Url': 'http://127.0.0.1/', 'WindowType': 'MDI', 'Auth': 'NONE'}");
        }

        static void AssertFails(Errors error, string browserParam)
        {
            QBBrowserException e = Assert.Throws<QBBrowserException>(() => QBBrowserLauncher.GetBrowserParam(browserParam));
            // The expected HResult is the error's enum value OR'd into 0x80040000.
            Assert.Equal(unchecked((int)0x80040000) | (int)error, e.HResult);
        }
    }
}
