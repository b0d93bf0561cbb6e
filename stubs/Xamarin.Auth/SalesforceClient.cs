// Stand-in for the CRM sign-in client: signs in on this machine for the chosen server and keeps the accounts in the AccountStore.
using System;
using System.Collections.Generic;
using System.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using StandIn;
using Xamarin.Auth;

namespace Salesforce
{
    /// <summary>
    /// There is no server to sign in to: the login page (the intent from GetLoginInterface) asks the
    /// console for the username, and the account is made here for the chosen server, with ids shaped
    /// as the server's and tokens made on this machine. MainActivity hands the login activity's
    /// result to CompleteLogin, which raises AuthenticationComplete.
    /// </summary>
    public class SalesforceClient
    {
        public static Action<string> LogErrorCallback { get; set; }
        public static Action<string> LogWarnCallback { get; set; }
        public static Action<string> LogInfoCallback { get; set; }

        readonly Uri _redirectUrl;
        readonly TaskScheduler _scheduler;

        ServerType_t _serverType;
        string _baseServerUrl;
        ISalesforceUser _existingUser;
        Uri _loginRedirectUrl;

        static readonly object _pendingLock = new object();
        static SalesforceClient _pendingClient;
        static Android.Content.Intent _pendingIntent;

        public SalesforceClient(string clientId, string clientSecret, Uri redirectUrl, TaskScheduler scheduler = null)
        {
            _redirectUrl = redirectUrl;
            _scheduler = scheduler;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> AuthenticationComplete;

        /// <summary>The account that the last sign-in set up or completed.</summary>
        public ISalesforceUser CurrentUser { get; private set; }

        /// <summary>Remembers the server for the next sign-in; an existing user signs in again as itself.</summary>
        public void SetupAuthenticator(ServerType_t serverType, string baseServerUrl, ISalesforceUser existingUser, Uri redirectUrl)
        {
            _serverType = serverType;
            _baseServerUrl = baseServerUrl;
            _existingUser = existingUser;
            _loginRedirectUrl = redirectUrl;
            if (existingUser != null)
                CurrentUser = existingUser;
        }

        /// <summary>The login page to start for a result; its result goes to CompleteLogin.</summary>
        public object GetLoginInterface()
        {
            var intent = new Android.Content.Intent();
            lock (_pendingLock) {
                _pendingClient = this;
                _pendingIntent = intent;
            }
            return intent;
        }

        /// <summary>
        /// Finishes the sign-in that GetLoginInterface started: MainActivity.OnActivityResult hands
        /// its arguments on. Returns false when the intent is not that of a pending sign-in.
        /// </summary>
        public static bool CompleteLogin(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            SalesforceClient client;
            lock (_pendingLock) {
                if (data == null || !ReferenceEquals(data, _pendingIntent))
                    return false;
                client = _pendingClient;
                _pendingClient = null;
                _pendingIntent = null;
            }
            ISalesforceUser account = resultCode == Android.App.Result.Ok ? client.SignIn() : null;
            client.RaiseAuthenticationComplete(new AuthenticatorCompletedEventArgs(account));
            return true;
        }

        public Task<IList<ISalesforceUser>> LoadUsers()
        {
            IList<ISalesforceUser> users = new List<ISalesforceUser>(AccountStore.LoadAll());
            return Task.FromResult(users);
        }

        public void Save(ISalesforceUser user)
        {
            AccountStore.Save(user);
        }

        public void Delete(ISalesforceUser user)
        {
            AccountStore.Delete(user);
            if (ReferenceEquals(CurrentUser, user))
                CurrentUser = null;
        }

        /// <summary>
        /// No push service to register with: answers as the server does, with the device's id, made
        /// from the connection token so that the same device keeps its id.
        /// </summary>
        public string RegisterForPushMessaging(PushRegistrationResource resource)
        {
            string token = null;
            if (resource?.Options != null && resource.Options.TryGetValue("ConnectionToken", out JsonValue value) && value != null)
                token = value.JsonType == JsonType.String ? (string)value : value.ToString();
            var id = MakeId("0Ec", "device|" + (token ?? Guid.NewGuid().ToString()));
            LogInfoCallback?.Invoke("SalesforceClient: push registration " + id);
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "id", id }, { "success", true }, { "errors", new string[0] } });
        }

        ISalesforceUser SignIn()
        {
            var host = HostOf(_existingUser?.BaseServerUrlString ?? _baseServerUrl);
            string username = _existingUser?.Username;
            if (string.IsNullOrEmpty(username)) {
                username = StandInConsole.Ask($"Sign in to {host} ({_serverType}) - username (empty cancels):")?.Trim();
                if (string.IsNullOrEmpty(username)) {
                    LogInfoCallback?.Invoke("SalesforceClient: sign-in cancelled");
                    return null;
                }
            }

            // The same user signing in again keeps its account (and the app's keys in it).
            ISalesforceUser account = _existingUser ?? (ISalesforceUser)AccountStore.Find(username) ?? NewAccount(username, host);

            var orgId = account.OrganizationId;
            var props = account.Properties;
            props["instance_url"] = "https://" + host;
            props["access_token"] = orgId + "!" + RandomToken(48);
            props["refresh_token"] = RefreshToken(account);
            props["issued_at"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
            account.LastAuthEpochSeconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            account.RequiresReauthentication = false;

            AccountStore.Save(account);
            CurrentUser = account;
            LogInfoCallback?.Invoke($"SalesforceClient: {username} signed in to {host}");
            return account;
        }

        Account NewAccount(string username, string host)
        {
            var at = username.IndexOf('@');
            var domain = at >= 0 ? username.Substring(at + 1) : host;
            return new Account {
                Username = username,
                DisplayName = at > 0 ? username.Substring(0, at) : username,
                UserId = MakeId("005", host + "|" + username.ToLowerInvariant()),
                OrganizationId = MakeId("00D", host + "|" + domain.ToLowerInvariant()),
                ServerType = _serverType,
                BaseServerUrlString = _baseServerUrl,
                IsProductionServer = _loginRedirectUrl == null || _loginRedirectUrl == _redirectUrl
            };
        }

        void RaiseAuthenticationComplete(AuthenticatorCompletedEventArgs args)
        {
            if (_scheduler == null) {
                AuthenticationComplete?.Invoke(this, args);
                return;
            }
            Task.Factory.StartNew(() => AuthenticationComplete?.Invoke(this, args), CancellationToken.None, TaskCreationOptions.None, _scheduler);
        }

        static string HostOf(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return "login";
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && !string.IsNullOrEmpty(uri.Host))
                return uri.Host;
            return url.Trim().TrimEnd('/');
        }

        /// <summary>
        /// The refresh token carries who signed in (as the server's own tokens stand for a user),
        /// so that the engine can tell the session's user without a server:
        /// base64url(JSON {username, user_id, organization_id, instance_url}) "." random.
        /// </summary>
        static string RefreshToken(ISalesforceUser account)
        {
            var who = JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, string> {
                { "username", account.Username },
                { "user_id", account.UserId },
                { "organization_id", account.OrganizationId },
                { "instance_url", account.Properties["instance_url"] }
            });
            return Base64Url(who) + "." + RandomToken(32);
        }

        static string RandomToken(int bytes)
        {
            return Base64Url(RandomNumberGenerator.GetBytes(bytes));
        }

        static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>An 18-character id: prefix, 12 characters made from the seed, 3-character case suffix.</summary>
        internal static string MakeId(string prefix, string seed)
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(seed));
            var id = new StringBuilder(prefix);
            for (int i = 0; id.Length < 15; i++)
                id.Append(chars[hash[i] % chars.Length]);
            const string suffixChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ012345";
            for (int chunk = 0; chunk < 3; chunk++) {
                int flags = 0;
                for (int bit = 0; bit < 5; bit++) {
                    char c = id[chunk * 5 + bit];
                    if (c >= 'A' && c <= 'Z')
                        flags |= 1 << bit;
                }
                id.Append(suffixChars[flags]);
            }
            return id.ToString();
        }
    }

    public class PushRegistrationResource
    {
        public Dictionary<string, JsonValue> Options { get; set; }
    }
}
