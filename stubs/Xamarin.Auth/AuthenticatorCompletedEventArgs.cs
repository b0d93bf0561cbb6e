// Stand-in for the customised Xamarin.Auth: the outcome of a sign-in.
using System;

namespace Xamarin.Auth
{
    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(ISalesforceUser account)
        {
            Account = account;
        }

        /// <summary>The signed-in account, or null when the sign-in was cancelled.</summary>
        public ISalesforceUser Account { get; private set; }

        public bool IsAuthenticated => Account != null;
    }
}
