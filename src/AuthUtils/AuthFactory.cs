namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Gives the auth handler for a provider. OII, QBDT_OII and PAYMENTS_OII all sign in through
    /// OII; NONE never gets here, QBBrowserControl renders it without a handler.
    /// </summary>
    public class AuthFactory
    {
        public static IAuthHandler GetAuthUtil(AuthProvider authProvider)
        {
            return new OIIAuthHandler(authProvider, new RoaProvider());
        }
    }
}
