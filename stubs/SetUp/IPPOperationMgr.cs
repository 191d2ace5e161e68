/*
 * Stand-in for the host's SetUp library, which keeps the signed-in user's OAuth credentials.
 * This one keeps them in memory for the life of the process.
 */
using ROAHelper.Model;

namespace SetUp.IPPAPIs
{
    public class IPPOperationMgr
    {
        public static IPPOperationMgr IPPinstance { get; } = new IPPOperationMgr();

        private OAuthCredentials _savedCredentials;

        /// <summary>
        /// False for null credentials or an empty token; nothing is saved then.
        /// </summary>
        public bool SaveOAuth(object sender, OAuthCredentials credentials)
        {
            if (credentials == null || string.IsNullOrEmpty(credentials.AccessToken))
            {
                return false;
            }
            _savedCredentials = credentials;
            return true;
        }

        /// <summary>
        /// Null before any save.
        /// </summary>
        public OAuthCredentials GetSavedOAuth()
        {
            return _savedCredentials;
        }
    }
}
