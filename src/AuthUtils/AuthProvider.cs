using QBPayments;

namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// Details of the saved sign-in.
    /// </summary>
    public class AuthProviderDetails
    {
        /// <summary>
        /// Null while the user has no saved credentials.
        /// </summary>
        public string OAuthToken { get; set; }
    }

    /// <summary>
    /// The sign-in state of one auth type, and the delegate that saves new credentials.
    /// </summary>
    public class AuthProvider
    {
        public AuthType AuthType { get; set; }
        public AuthProviderDetails AuthProviderDetails { get; set; }
        public PaymentsIdentity.PaymentsLoginState PaymentsLoginState { get; set; }
        public DelegateLoginSuccessful LoginSuccessful { get; set; }
    }
}
