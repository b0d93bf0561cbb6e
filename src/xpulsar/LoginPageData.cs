/*
 * Holds the login-server choice for a sign-in screen: a server type and a free-form host. It maps
 * each server type to its full or abbreviated resource label and back, and turns the current type
 * into the host used for login. The type is set with SetLoginServerType or
 * SetLoginServerTypeString. For Community and Custom, ShouldPromptForLoginServer is true, and the
 * caller must also store a host with SetLoginServer, because GetLoginBaseUrlString returns that
 * stored host for those types. GetValidatedLoginUrlString reduces typed input to a host plus a
 * path.
 */
using System;
using Xamarin.Auth;

namespace xpulsar
{
	public class LoginPageData : ILoginPageData
    {
        public bool IsProduction { get; set; }

        /// <summary>
        /// Holds the enum's zero value until a setter runs. GetLoginBaseUrlString treats any value
        /// other than Production or Sandbox the same way it treats Custom.
        /// </summary>
        private ServerType_t _loginServerType;
        private string _loginServer;
        private ISalesforceUser _currentUser;
        public ISalesforceUser CurrentUser
        {
            get => _currentUser;
            set => _currentUser = value;
        }

        /// <summary>
        /// These are the same full labels that ServerTypeString returns and ServerTypeFromString
        /// accepts, so an entry picked from this list can be passed straight to
        /// SetLoginServerTypeString.
        /// </summary>
        private string[] _loginServerTypes =
        {
            Resources.AppResources.Production,
            Resources.AppResources.Sandbox,
            Resources.AppResources.Community,
            Resources.AppResources.Custom
        };

        public LoginPageData()
        {
        }

        public virtual string GetAppVersion()
        {
            string appVersion = string.Format(Resources.AppResources.LoginPage_AppVersion, GeneratedInfo.GENERATED_BUNDLE_VERSION);

            return appVersion;
        }

        public string[] GetLoginServerTypes()
        {
            // Returns the field's own array, so a caller that writes into it changes what every
            // later call sees.
            return _loginServerTypes;
        }

        public bool ShouldPromptForLoginServer()
        {
            // Only these two types have no fixed host, so a host must be supplied through
            // SetLoginServer.
            return _loginServerType == ServerType_t.Community || _loginServerType == ServerType_t.Custom;
        }


        public string GetLoginServerTypeString()
        {
            string serverType = ServerTypeString(_loginServerType);
            return serverType;
        }

        /// <summary>
        /// With abbreviated true the short resource label is returned instead. Any value outside
        /// the four cases, such as Invalid, gives an empty string.
        /// </summary>
        public static string ServerTypeString(ServerType_t serverType, bool abbreviated = false)
        {
            switch (serverType)
            {
                case ServerType_t.Production:
                    return abbreviated ? Resources.AppResources.Prod : Resources.AppResources.Production;
                case ServerType_t.Sandbox:
                    return abbreviated ? Resources.AppResources.Sand : Resources.AppResources.Sandbox;
                case ServerType_t.Community:
                    return abbreviated ? Resources.AppResources.Comm : Resources.AppResources.Community;
                case ServerType_t.Custom:
                    return abbreviated ? Resources.AppResources.Cust : Resources.AppResources.Custom;
            }
            return "";
        }

        /// <summary>
        /// Inverse of ServerTypeString, accepting either the full or the short label. The match
        /// uses exact, case-sensitive string equality; any other text asserts and yields Invalid.
        /// </summary>
        public static ServerType_t ServerTypeFromString(string serverTypeString)
        {
            if (serverTypeString == Resources.AppResources.Production || serverTypeString == Resources.AppResources.Prod)
                return ServerType_t.Production;
            else if (serverTypeString == Resources.AppResources.Sandbox || serverTypeString == Resources.AppResources.Sand)
                return ServerType_t.Sandbox;
            else if (serverTypeString == Resources.AppResources.Community || serverTypeString == Resources.AppResources.Comm)
                return ServerType_t.Community;
            else if (serverTypeString == Resources.AppResources.Custom || serverTypeString == Resources.AppResources.Cust)
                return ServerType_t.Custom;
            Util.ErrorUtil.LUAssert(false); //Invalid switch case
            return ServerType_t.Invalid;
        }

        public ServerType_t GetLoginServerType()
        {
            return _loginServerType;
        }

        public void SetLoginServerType(ServerType_t loginServerType)
        {
            if (_loginServerType != loginServerType)
            {
                _loginServerType = loginServerType;
            }
        }

        public string GetLoginServer()
        {
            return _loginServer;
        }

        public void SetLoginServer(string loginServer)
        {
            // A null current value is always replaced, even when the new argument is null too.
            if (_loginServer == null || !_loginServer.Equals(loginServer))
            {
                _loginServer = loginServer;
            }
        }

        public void SetLoginServerTypeString(string loginServerTypeString)
        {
            _loginServerType = ServerTypeFromString(loginServerTypeString);
        }

        /// <summary>
        /// Sandbox gives its fixed test host. Community with SetLoginServer("abc.def") gives
        /// "abc.def". Community or Custom with no server ever set gives null.
        /// </summary>
        public string GetLoginBaseUrlString()
        {
            string loginBaseUrlString;
            switch (_loginServerType)
            {
                case ServerType_t.Production:
                    loginBaseUrlString = "login.salesforce.com";
                    break;
                case ServerType_t.Sandbox:
                    loginBaseUrlString = "test.salesforce.com";
                    break;
                case ServerType_t.Community:
                case ServerType_t.Custom:
                default:
                    loginBaseUrlString = GetLoginServer();
                    break;
            }
            return loginBaseUrlString;
        }

        public static string GetValidatedLoginUrlString(string urlString)
        {
            if (urlString == null || urlString.Length == 0)
            {
                return "";
            }

            Uri uri = null;
            // Uri needs an absolute address here; without a scheme the constructor would throw on
            // a plain host name.
            if (!urlString.StartsWith("http://") && !urlString.StartsWith("https://"))
            {
                urlString = "http://" + urlString;
            }
            try
            {
                uri = new Uri(urlString);
            }
            catch (UriFormatException exc)
            {
                // A parse failure asserts and leaves uri null, so the method returns an empty
                // string.
                Util.ErrorUtil.LUAssert(false, exc.Message);
            }
            if (uri != null)
            {
                string loginUrlString = uri.Host;
                if (!string.IsNullOrEmpty(uri.AbsolutePath))
                {
                    loginUrlString += uri.AbsolutePath;
                }
                return loginUrlString;
            }
            else
            {
                return "";
            }
        }
    }
}
