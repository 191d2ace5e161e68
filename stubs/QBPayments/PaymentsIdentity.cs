/*
 * Stand-in for the host's QBPayments library: the payments sign-in state, taken from the
 * credentials that the SetUp stand-in has saved.
 */
using ROAHelper.Model;
using SetUp.IPPAPIs;

namespace QBPayments
{
    public class PaymentsIdentity
    {
        public enum PaymentsLoginState { NO_ACCESS, NO_REALM_ACCESS, ACCESS }

        public static PaymentsLoginState GetLoginState()
        {
            OAuthCredentials credentials = IPPOperationMgr.IPPinstance.GetSavedOAuth();
            if (credentials == null)
            {
                return PaymentsLoginState.NO_ACCESS;
            }
            if (string.IsNullOrEmpty(credentials.RealmId))
            {
                return PaymentsLoginState.NO_REALM_ACCESS;
            }
            return PaymentsLoginState.ACCESS;
        }
    }
}
