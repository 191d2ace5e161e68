/*
 * Stand-in for the host's browser engine library (BrowserCore). The real engine is a renderer and
 * is not rebuilt here: this plain stand-in hosts a WPF WebBrowser so the library's code can run.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using BrowserCore.Interfaces;

namespace BrowserCore.Interfaces
{
    public interface IBrowserHostingWindow
    {
        void DoClose();
    }

    public interface IBrowserLogger
    {
        void Warning(string message);
    }
}

namespace BrowserCore
{
    public class BrowserPlatform
    {
        public static BrowserPlatform Instance { get; } = new BrowserPlatform();

        private readonly Dictionary<string, WebBrowser> _browsers = new Dictionary<string, WebBrowser>();

        /// <summary>
        /// A UserControl holding a WebBrowser navigated to the options' Url, kept under their
        /// BrowserInstanceId.
        /// </summary>
        public UserControl createBrowserControlEx(ExpandoObject options, IBrowserHostingWindow hostingWindow)
        {
            WebBrowser browser = new WebBrowser();
            string url = GetOption(options, "Url");
            if (!string.IsNullOrEmpty(url))
            {
                browser.Navigate(url);
            }
            _browsers[GetOption(options, "BrowserInstanceId")] = browser;
            return new UserControl { Content = browser };
        }

        public string EvaluateJavaScript(string browserInstanceId, string script)
        {
            WebBrowser browser;
            if (!_browsers.TryGetValue(browserInstanceId, out browser))
            {
                return null;
            }
            object result = browser.InvokeScript("eval", script);
            return result == null ? null : result.ToString();
        }

        public void DisposeUserControl(string browserInstanceId)
        {
            WebBrowser browser;
            if (_browsers.TryGetValue(browserInstanceId, out browser))
            {
                browser.Dispose();
                _browsers.Remove(browserInstanceId);
            }
        }

        private static string GetOption(ExpandoObject options, string key)
        {
            object value = options.FirstOrDefault(x => string.Equals(x.Key, key, System.StringComparison.OrdinalIgnoreCase)).Value;
            return value == null ? "" : value.ToString();
        }
    }
}
