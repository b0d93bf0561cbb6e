/*
 * Declares a user session that ties a Salesforce connection, user and organization details, and
 * the Salesforce, configuration, document and image subsystems to login, logout, refresh, sync and
 * caching operations. It inherits both LUDisposable and IDisposable. Most session operations are
 * asynchronous and return Task or Task<SyncResult_t>. Several take optional subsystems or popups
 * that default to null.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Auth;
using Salesforce;
using Xamarin.Forms;
using System.Globalization;
using xpulsar.Navigation;
using xpulsar.Util;

namespace xpulsar {
    public interface IUserSession : LUDisposable, IDisposable {
        Switch ToggleDevelopmentServer { get; set; }
        Switch ToggleExperimentalFeatures { get; set; }
        bool SafeToPurgeTempIdTable { get; set; }
        ISalesforceSession SfSess { get; }
        SalesforceClient Client { get; set; }

        string CurrentUserLocale { get; }
        string CurrentUserLanguage { get; }
        string CurrentUserProfileId { get; }
        string CurrentUserProfileName { get; }
        string CurrentUserFullName { get; }
        string CurrentUserRoleId { get; }
        string CurrentUserRoleName { get; }
        string CurrentOrganizationId { get; }
        string CurrencySymbol { get; }

        ISalesforceSubsystem SfSub { get; }
        IConfigurationSubsystem ConfSub { get; }
        /// <summary>
        /// Exposed beside ConfSub as a separate property of the same type.
        /// </summary>
        IConfigurationSubsystem ConfSubMaybeUnprepared { get; }
        IDocumentSubsystem DocSub { get; }
        IImageSubsystem ImSub { get; }

        string CurrentUserFullPhotoPath { set; get; }
        string CurrentUserSmallPhotoPath { set; get; }

        ISalesforceUser sessionDetails { get; set; }
        bool IsLoggingOut { get; }
        IDispatchToHomeAppHandler DispatchToHomeAppHandler { get; set; }
        void AddRecentListItem(string sobject, string recentId);
        IResultsController getResultsController();
        string AuthenticatedUrlStringForSFDCLinkString(string linkString);
        /// <summary>
        /// recreateLoginPage defaults to true.
        /// </summary>
        Task LogoutSession(bool recreateLoginPage = true);
        void RefreshLogin(bool createNewSession = true, LUActivityPopup postLoginPopup = null);
        Task RefreshSession(System.Action<bool> completionAction = null, LUActivityPopup postLoginPopup = null);
        bool GetDoSyncRunning();
        /// <summary>
        /// The second overload also takes an externally supplied ISalesforceSession;
        /// shouldPushHomePage defaults to true in both.
        /// </summary>
        Task<Garnovia.SyncResult_t> PrepareSession(LUActivityPopup loginHUD = null, bool shouldPushHomePage = true);
        Task<Garnovia.SyncResult_t> PrepareSession(ISalesforceSession externalSess, LUActivityPopup loginHUD = null, bool shouldPushHomePage = true);
        /// <summary>
        /// The optional subsystem parameters on this method, SyncInBackgroundIfPossible and DoSync
        /// default to null.
        /// </summary>
        Task AutosyncInBackgroundIfNecessary(ISalesforceSubsystem sfsub = null);
        Task SyncInBackgroundIfPossible(Garnovia.SyncArgs syncArgs, IConfigurationSubsystem confsub = null, ISalesforceSubsystem sfsub = null);
        Task<Garnovia.SyncResult_t> DoSync(Garnovia.SyncArgs sa, Garnovia.ErrorContainer ec = null, IConfigurationSubsystem confsub = null, ISalesforceSubsystem sfsub = null);
        Garnovia.SyncResult_t SyncConfsub();
        Task<string> getDbKey();
        CultureInfo GetCultureForLocale(string locale = null);
        Task<bool> checkUserAndDeviceAccess(bool withUserInteraction = true);
        Task HandleAppUriAsync(Uri uri);
        bool isDRAVEVIOUser();
        Task ClearCaches();       
    }
}
