/*
 * Decides whether the user must sign in. If so, it hosts the IRoaProvider's sign-in control in the
 * grid given by SetHostingGrid, which must therefore be set before Authenticate needs it. When the
 * page gives credentials, the provider's LoginSuccessful saves them, the control is removed, the
 * AuthProvider is rebuilt from the saved state and the callback runs with this handler. URL
 * hydration and the embedded browser are passed on to the IRoaProvider.
 */
using FenriVex.Browser.Utils;
using Newtonsoft.Json;
using QBPayments;
using ROAHelper.Model;
using System;
using System.Dynamic;
using System.Windows.Controls;

namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Signs the user in through the IRoaProvider's sign-in page when no credentials are saved.
    /// </summary>
    public class OIIAuthHandler : IAuthHandler
    {
        private AuthProvider _authProvider;
        private IRoaProvider _roaProvider;
        private Grid _hostingGrid;

        public OIIAuthHandler(AuthProvider authProvider, IRoaProvider roaProvider)
        {
            _authProvider = authProvider;
            _roaProvider = roaProvider;
        }

        public void SetHostingGrid(Grid mainGrid)
        {
            _hostingGrid = mainGrid;
        }

        /// <summary>
        /// Calls back at once when no sign-in is needed, or when the sign-in page cannot be loaded;
        /// else once the sign-in page has given credentials.
        /// </summary>
        public Boolean Authenticate(Action<IAuthHandler> callback)
        {
            // PAYMENTS_OII asks for sign-in only in the NO_ACCESS state, and every other type only
            // when no token is saved. For example, payments in NO_REALM_ACCESS skips sign-in.
            bool signInNeeded = _authProvider.AuthType == AuthType.PAYMENTS_OII
                ? _authProvider.PaymentsLoginState == PaymentsIdentity.PaymentsLoginState.NO_ACCESS
                : _authProvider.AuthProviderDetails.OAuthToken == null;
            if (!signInNeeded)
            {
                callback(this);
                return true;
            }

            UserControl roaControl = _roaProvider.GetControl();
            _hostingGrid.Children.Add(roaControl);

            // The sign-in address is the PaymentsAuthURL value of the host's browser config, read
            // fresh on each sign-in.
            ExpandoObject browserConfig = JsonConvert.DeserializeObject<ExpandoObject>(new QBHostConfigAdapter().GetQBBrowserConfig());
            IUSOptions iusOptions = new IUSOptions { SignInUrl = ExpandoHelper.getValueFromExpandoObj(browserConfig, "PaymentsAuthURL") };

            DelegateLoginSuccessful saveOAuth = (sender, creds) =>
            {
                int saved = _authProvider.LoginSuccessful(sender, creds);
                _hostingGrid.Children.Remove(roaControl);
                // Rebuilt after the save so that GetAuthProvider and later checks see the new
                // credentials instead of the stale snapshot.
                _authProvider = AuthProviderCreator.GetAuthProvider(_authProvider.AuthType, _authProvider.LoginSuccessful);
                callback(this);
                return saved;
            };
            // When the widget cannot load, for example with no sign-in address, the control is
            // taken back out of the grid and the callback still runs, so the caller is not left
            // waiting.
            if (!_roaProvider.LoadWidgetWithCallback(roaControl, iusOptions, saveOAuth))
            {
                _hostingGrid.Children.Remove(roaControl);
                callback(this);
                return false;
            }
            return true;
        }

        public string GetHydratedURL(string plugInUrl)
        {
            return _roaProvider.GetHydratedURL(plugInUrl);
        }

        public AuthProvider GetAuthProvider()
        {
            return _authProvider;
        }

        public System.Windows.Controls.WebBrowser GetEmbededBrowser()
        {
            return _roaProvider.GetEmbededBrowser();
        }
    }
}
