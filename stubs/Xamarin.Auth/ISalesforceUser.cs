// Stand-in for the customised Xamarin.Auth: a signed-in CRM account as the app reads and updates it.
using System.Collections.Generic;

namespace Xamarin.Auth
{
    public interface ISalesforceUser
    {
        string Username { get; }
        ServerType_t ServerType { get; set; }
        bool IsProductionServer { get; set; }
        string BaseServerUrlString { get; set; }
        long LastLoginEpochSeconds { get; set; }
        long LastAuthEpochSeconds { get; set; }
        string UserId { get; }
        string DisplayName { get; }
        string OrganizationId { get; }

        /// <summary>Tokens ("access_token", "refresh_token", ...) and the app's own keys.</summary>
        Dictionary<string, string> Properties { get; }

        bool RequiresReauthentication { get; set; }
    }
}
