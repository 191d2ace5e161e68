using ROAHelper.Model;
using SetUp.IPPAPIs;
using System;
using System.Collections.Specialized;
using System.Web;
using System.Windows.Controls;

namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Shows the sign-in page in a WebBrowser and hands on the credentials it redirects with.
    /// </summary>
    public class RoaProvider : IRoaProvider
    {
        private WebBrowser _webBrowser;

        public UserControl GetControl()
        {
            _webBrowser = new WebBrowser();
            return new UserControl { Content = _webBrowser };
        }

        /// <summary>
        /// False without a sign-in address. Else the sign-in page is loaded, and the navigation
        /// whose query holds access_token (and realmId) is cancelled and saved through saveOAuth.
        /// </summary>
        public Boolean LoadWidgetWithCallback(UserControl roaControl, IUSOptions iusOptions, DelegateLoginSuccessful saveOAuth)
        {
            if (iusOptions == null || string.IsNullOrEmpty(iusOptions.SignInUrl))
            {
                return false;
            }
            WebBrowser browser = (WebBrowser)roaControl.Content;
            browser.Navigating += (sender, e) =>
            {
                if (e.Uri == null)
                {
                    return;
                }
                NameValueCollection query = HttpUtility.ParseQueryString(e.Uri.Query);
                string accessToken = query["access_token"];
                if (string.IsNullOrEmpty(accessToken))
                {
                    return;
                }
                e.Cancel = true;
                saveOAuth(this, new OAuthCredentials { AccessToken = accessToken, RealmId = query["realmId"] });
            };
            browser.Navigate(iusOptions.SignInUrl);
            return true;
        }

        /// <summary>
        /// Empty without a plugin URL or saved credentials; else ###REALMID### is filled with the
        /// saved realm id.
        /// </summary>
        public string GetHydratedURL(string pluginUrl)
        {
            OAuthCredentials creds = IPPOperationMgr.IPPinstance.GetSavedOAuth();
            if (string.IsNullOrEmpty(pluginUrl) || creds == null)
            {
                return string.Empty;
            }
            return pluginUrl.Replace("###REALMID###", creds.RealmId ?? string.Empty);
        }

        public System.Windows.Controls.WebBrowser GetEmbededBrowser()
        {
            return _webBrowser;
        }
    }
}
