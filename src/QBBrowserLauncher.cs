using BrowserCore.Interfaces;
using FenriVex.Browser.Exceptions;
using FenriVex.Browser.Utils;
using FenriVex.Browser.Validators;
using FenriVex.Browser.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Interop;

namespace FenriVex.Browser
{
    /// <summary>
    /// The host's entry: checks a launch and opens the browser window for it.
    /// </summary>
    public static class QBBrowserLauncher
    {
        /// <summary>
        /// Parses and checks the launch parameters against the host config; throws a
        /// QBBrowserException with the failing code.
        /// </summary>
        public static ExpandoObject GetBrowserParam(string browserParam)
        {
            if (string.IsNullOrWhiteSpace(browserParam))
            {
                throw new QBBrowserException(QBBrowserException.QBBrowserErrors.BROWSER_PARAM_IS_MISSING);
            }
            ExpandoObject param = null;
            try
            {
                param = JsonConvert.DeserializeObject<ExpandoObject>(browserParam);
            }
            catch (JsonException)
            {
            }
            if (param == null)
            {
                throw new QBBrowserException(QBBrowserException.QBBrowserErrors.BROWSER_PARAM_DESERIALIZED_FAILED);
            }

            QBHostConfigAdapter hostConfig = new QBHostConfigAdapter();
            if (!hostConfig.IsQBBrowserPlatformEnabled)
            {
                throw new QBBrowserException(QBBrowserException.QBBrowserErrors.QBBROWSER_PLATFORM_KILL_SWITCH_ENABLED);
            }
            ValidateConfig(QBBrowserException.QBBrowserErrors.UNABLE_TO_READ_BROWSER_CONFIG, hostConfig.GetQBBrowserConfig);
            ValidateConfig(QBBrowserException.QBBrowserErrors.UNABLE_TO_READ_BROWSER_CORE_OR_ENGINE_CONFIG,
                hostConfig.GetBrowserCoreConfig, hostConfig.GetBrowserEngineConfig);

            // Parsed as QBBrowserControl parses it: MDI unless the value names a window type.
            WINDOW_TYPE windowType = WINDOW_TYPE.MDI;
            string windType = ExpandoHelper.getValueFromExpandoObj(param, QBBrowserParam.WINDOWTYPE);
            if (!string.IsNullOrEmpty(windType))
            {
                Enum.TryParse<WINDOW_TYPE>(windType.ToUpper(), out windowType);
            }
            new BrowserParamValidator(windowType).Validate(param);

            // The caller fills in the browser instance id.
            if (string.IsNullOrEmpty(ExpandoHelper.getValueFromExpandoObj(param, "BrowserInstanceId")))
            {
                ((IDictionary<string, object>)param)["BrowserInstanceId"] = Guid.NewGuid().ToString();
            }
            return param;
        }

        /// <summary>
        /// The browser window for the launch, owned by the host's main window; the error window
        /// when the launch fails its checks. The host shows it.
        /// </summary>
        public static Window CreateBrowserWindow(string browserParam, IBrowserLogger browserLogger)
        {
            ExpandoObject param;
            try
            {
                param = GetBrowserParam(browserParam);
            }
            catch (QBBrowserException e)
            {
                if (browserLogger != null)
                {
                    browserLogger.Warning(e.Message);
                }
                return new QBModalBrowserError();
            }
            QBModalBrowser browserWindow = new QBModalBrowser(param, browserLogger);
            new WindowInteropHelper(browserWindow).Owner = ProxyToQB.GetQBMainWindow();
            browserWindow.authenticateAndNavigate();
            return browserWindow;
        }

        /// <summary>
        /// Reads each config and checks it with ConfigValidator; a failure throws the given code
        /// with the failure's message as context.
        /// </summary>
        private static void ValidateConfig(QBBrowserException.QBBrowserErrors error, params Func<string>[] readConfigs)
        {
            try
            {
                foreach (Func<string> readConfig in readConfigs)
                {
                    new ConfigValidator().Validate(JsonConvert.DeserializeObject<ExpandoObject>(readConfig()));
                }
            }
            catch (Exception e)
            {
                throw new QBBrowserException(error, e.Message);
            }
        }
    }
}
