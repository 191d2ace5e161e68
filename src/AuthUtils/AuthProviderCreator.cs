/*
 * Takes a snapshot of the sign-in state as a new AuthProvider: the saved access token and the
 * payments login state, both read when it is called. A later save is only seen through a fresh
 * call.
 */
using QBPayments;
using ROAHelper.Model;
using SetUp.IPPAPIs;

namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Builds an AuthProvider from the credentials the host has saved.
    /// </summary>
    public class AuthProviderCreator
    {
        public static AuthProvider GetAuthProvider(AuthType authType, DelegateLoginSuccessful loginSuccessful)
        {
            // Null before any save, in which case the token is left null and OIIAuthHandler treats
            // sign-in as needed.
            OAuthCredentials creds = IPPOperationMgr.IPPinstance.GetSavedOAuth();
            return new AuthProvider
            {
                AuthType = authType,
                AuthProviderDetails = new AuthProviderDetails { OAuthToken = creds == null ? null : creds.AccessToken },
                PaymentsLoginState = PaymentsIdentity.GetLoginState(),
                LoginSuccessful = loginSuccessful
            };
        }
    }
}
