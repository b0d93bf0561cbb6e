// Stand-in for the customised Xamarin.Auth: the account record that the sign-in makes and the store keeps.
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Xamarin.Auth
{
    internal sealed class Account : ISalesforceUser
    {
        public string Username { get; set; } = "";

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public ServerType_t ServerType { get; set; }

        public bool IsProductionServer { get; set; }
        public string BaseServerUrlString { get; set; }
        public long LastLoginEpochSeconds { get; set; }
        public long LastAuthEpochSeconds { get; set; }
        public string UserId { get; set; }
        public string DisplayName { get; set; }
        public string OrganizationId { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
        public bool RequiresReauthentication { get; set; }

        /// <summary>A stored copy of any account, so that what the store keeps is plain data.</summary>
        internal static Account CopyOf(ISalesforceUser user)
        {
            return new Account {
                Username = user.Username ?? "",
                ServerType = user.ServerType,
                IsProductionServer = user.IsProductionServer,
                BaseServerUrlString = user.BaseServerUrlString,
                LastLoginEpochSeconds = user.LastLoginEpochSeconds,
                LastAuthEpochSeconds = user.LastAuthEpochSeconds,
                UserId = user.UserId,
                DisplayName = user.DisplayName,
                OrganizationId = user.OrganizationId,
                Properties = new Dictionary<string, string>(user.Properties ?? new Dictionary<string, string>()),
                RequiresReauthentication = user.RequiresReauthentication
            };
        }
    }
}
