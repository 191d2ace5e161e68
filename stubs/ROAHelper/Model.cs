/*
 * Stand-in for the host's ROAHelper library: the sign-in options and the credentials it gives back.
 */
namespace ROAHelper.Model
{
    public class IUSOptions
    {
        public string SignInUrl { get; set; }
    }

    public class OAuthCredentials
    {
        public string AccessToken { get; set; }
        public string RealmId { get; set; }
    }
}
