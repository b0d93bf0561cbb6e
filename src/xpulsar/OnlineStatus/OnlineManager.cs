/*
 * Keeps one shared, lazily created record of the app's online and offline flags and derives from
 * them the status shown to the user. Most flags are stored as local configuration properties. The
 * constructor reads each stored flag once, and each persisting setter writes the property before
 * updating its field, so a failed write leaves memory unchanged. Whenever OfflineModeWithSync
 * reads true, it overrides OnlineEnabled and AllowUnpushedChangesOnline. CalcOnlineStatus and
 * CalcOverallStatusReason combine the fields with live connectivity, and GetEnabledDatastores
 * turns similar inputs into a bitmask. The static Notify methods record sync outcomes and
 * broadcast NOTIF_ONLINE_STATUS_CHANGED so that subscribers refresh.
 */
using System;


using xpulsar.Util;

using Garnovia;

namespace xpulsar.OnlineStatus
{
    public sealed class OnlineManager
    {
        /// <summary>
        /// Volatile so that the unlocked first check in Instance reads the most recently published
        /// reference.
        /// </summary>
        private static volatile OnlineManager _instance;
        private static object _osmLock = new object();

        public static OnlineManager Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from each building a
                // manager.
                if (_instance == null)
                {
                    lock (_osmLock)
                    {
                        if (_instance == null)
                            _instance = new OnlineManager();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// The next read of Instance builds a fresh manager that rereads every stored flag.
        /// References already obtained elsewhere still point to the old object.
        /// </summary>
        public static void ClearInstance()
        {
            lock (_osmLock)
            {
                _instance = null;
            }
        }     

        private bool _allowUnpushedChangesOnline;
        public bool AllowUnpushedChangesOnline {
            get { return _allowUnpushedChangesOnline; }
            // While OfflineModeWithSync reads true, any assigned value is stored as true.
            // Otherwise the value is stored as given. The field starts as false and is not stored
            // in configuration.
            set {
                if (OfflineModeWithSync) {
                    _allowUnpushedChangesOnline = true; //don't override it, we need Allow = true to achieve sync
                }
                else {
                    _allowUnpushedChangesOnline = value;
                }
            }
        }

        private bool   _safeModeEnabled;
        private bool   _onlineEnabled;
        private bool   _offlineEnabled;
        private bool   _autosyncEnabled;
        private bool   _filterByOwnerIdEnabled;
        private bool   _onlineTemporarilyDisabled;  
        private bool   _lastSyncResult;
        /// <summary>
        /// Not read from storage. Callers such as the status button push it in, and
        /// CalcOnlineStatus compares it with zero.
        /// </summary>
        private uint   _numUnpushedChanges;

        /// <summary>
        /// Each flag follows the same pattern. On OK the local holds the stored value. On
        /// RECORD_NOT_FOUND the local's default is written back through the public setter, so the
        /// next session finds it. Other errors are only logged. After each read the field is
        /// assigned from the local, so after a failed read it holds whatever the local contains,
        /// which starts as the default.
        /// </summary>
        private OnlineManager() {
            ErrorContainer ec = new ErrorContainer(); 
            DbResult_t result;

            bool offlineMode = false;
            bool fileCachesPreparedLocalMode = true;
            bool offlineWithSyncModeActivated = true;
            bool isAutosyncEnabled = false;
            bool filterByOwnerIdEnabled = true;
            bool onlineTemporarilyDisabled = false;

            // This one subsystem reference serves all five reads below.
            IConfigurationSubsystem csub = App.currentSession.ConfSubMaybeUnprepared;

            result = (DbResult_t)csub.getLocalBoolProperty(ec, Setting.kSettingSafeModeEnabled, ref offlineMode);
            if (result != DbResult_t.DB_RESULT_OK) {
                if (result == DbResult_t.DB_RESULT_RECORD_NOT_FOUND) {
                    this.SafeModeEnabled = offlineMode;
                } else {
                    log.Error(string.Format("OnlineStatusManager: failed to get SafeModeEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                }
            }
            _safeModeEnabled = offlineMode;

            result = (DbResult_t)csub.getLocalBoolProperty(ec, Setting.kSettingOnlineEnabled, ref fileCachesPreparedLocalMode);
            if (result != DbResult_t.DB_RESULT_OK) {
                if (result == DbResult_t.DB_RESULT_RECORD_NOT_FOUND) {
                    // The OnlineEnabled setter also sends NOTIF_ONLINE_STATUS_CHANGED, so
                    // persisting this default broadcasts while the manager is still being
                    // constructed.
                    this.OnlineEnabled = fileCachesPreparedLocalMode;
                } else {
                    log.Error(string.Format("OnlineStatusManager: failed to get OnlineEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                }
            }
            // Even when the stored flag is true, online starts false while OfflineModeWithSync
            // reads true. The setter above applies the same rule when it persists a default.
            _onlineEnabled = (OfflineModeWithSync ? false : fileCachesPreparedLocalMode);

            result = (DbResult_t)csub.getLocalBoolProperty(ec, Setting.kSettingOfflineEnabled, ref offlineWithSyncModeActivated);
            if (result != DbResult_t.DB_RESULT_OK) {
                if (result == DbResult_t.DB_RESULT_RECORD_NOT_FOUND) {
                    this.OfflineEnabled = offlineWithSyncModeActivated;
                } else {
                    log.Error(string.Format("OnlineStatusManager: failed to get OfflineEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                }
            }
            _offlineEnabled = offlineWithSyncModeActivated;

            result = (DbResult_t)csub.getLocalBoolProperty(ec, Setting.kSettingAutosyncEnabled, ref isAutosyncEnabled);
            if (result != DbResult_t.DB_RESULT_OK) {
                if (result == DbResult_t.DB_RESULT_RECORD_NOT_FOUND) {
                    this.AutosyncEnabled = isAutosyncEnabled;
                } else {
                    log.Error(string.Format("OnlineStatusManager: failed to get AutosyncEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                }
            }
            _autosyncEnabled = isAutosyncEnabled;

            result = (DbResult_t)csub.getLocalBoolProperty(ec, Setting.kSettingFilterByOwnerIdEnabled, ref filterByOwnerIdEnabled);
            if (result != DbResult_t.DB_RESULT_OK) {
                if (result == DbResult_t.DB_RESULT_RECORD_NOT_FOUND) {
                    this.FilterByOwnerIdEnabled = filterByOwnerIdEnabled;
                } else {
                    log.Error(string.Format("OnlineStatusManager: failed to get FilterByOwnerIdEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                }
            }
            _filterByOwnerIdEnabled = filterByOwnerIdEnabled;

            // no need to persist, we just want this in memory for the duration of the session 
            this._onlineTemporarilyDisabled = onlineTemporarilyDisabled;

            // With this default, CalcOnlineStatus returns LAST_SYNC_UNSUCCESSFUL until
            // NotifySyncResult reports a success.
            _lastSyncResult            = false;  //err on side of caution for default
            _numUnpushedChanges        = 0; // this is set elsewhere
        }

        public bool SafeModeEnabled {
            get { return _safeModeEnabled; }
            set {                
                ErrorContainer ec = new ErrorContainer(); 
                DbResult_t result;
                // The property is written first. If the write fails, the setter returns without
                // changing the field, so memory never disagrees with a failed write.
                result = (DbResult_t)App.currentSession.ConfSubMaybeUnprepared.setLocalBoolProperty(ec, Setting.kSettingSafeModeEnabled, value);
                if (result != DbResult_t.DB_RESULT_OK) {
                    log.Error(string.Format("OnlineStatusManager: failed to set SafeModeEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                    return;
                }
                _safeModeEnabled = value;
            }
        }

        /// <summary>
        /// The getter has a side effect. Once the configuration cache is prepared, each read takes
        /// kPulsarSettingForceOfflinePermanently and writes it to kSettingOfflineWithSyncEnabled.
        /// Before that, the last copied value is read back. The result is false when the setting is
        /// absent.
        /// </summary>
        public bool OfflineModeWithSync {
            get { 
                bool retVal = false;

                if (App.currentSession.ConfSubMaybeUnprepared.isCachePrepared()) {
                    Setting.Instance.GetBoolSetting(Setting.kPulsarSettingForceOfflinePermanently, ref retVal);

                    // update the setting...
                    if (!Setting.Instance.SetLocalBoolProperty(Setting.kSettingOfflineWithSyncEnabled, retVal)) {
                        log.Error(string.Format("OnlineStatusManager: failed to set OfflineWithSync property (would be {0})!", retVal));
                    }
                } else {
                    ErrorContainer ec = new ErrorContainer();
                    DbResult_t result = (DbResult_t)App.currentSession.ConfSubMaybeUnprepared.getLocalBoolProperty(ec, Setting.kSettingOfflineWithSyncEnabled, ref retVal);
                    // A missing record leaves retVal at false.
                    if (result != DbResult_t.DB_RESULT_OK && result != DbResult_t.DB_RESULT_RECORD_NOT_FOUND) {  // not found is ok, we'll use the default in that case
                        log.Warn(string.Format("OnlineStatusManager: failed to get OfflineModeWithSync property ({0}: {1})", result, ec.getFormattedMessages()));
                    }
                }
   
                return retVal;
            } 
        }

        // B-114208
        public bool ForceOnlineTemporarily { get; set; } 

        public bool OnlineEnabled {
            // ForceOnlineTemporarily widens only this getter. CalcOnlineStatus and
            // CalcOverallStatusReason read _onlineEnabled directly, so forcing affects
            // GetEnabledDatastores but not the computed status.
            get { return (this._onlineEnabled || this.ForceOnlineTemporarily); }
            set {                   
                if (this.OfflineModeWithSync) {
                    // Offline-with-sync replaces the requested value with false before persisting,
                    // so the stored value and the in-memory value agree.
                    value = false;
                }

                ErrorContainer ec = new ErrorContainer(); 
                DbResult_t result = (DbResult_t)App.currentSession.ConfSubMaybeUnprepared.setLocalBoolProperty(ec, Setting.kSettingOnlineEnabled, value);
                if (result != DbResult_t.DB_RESULT_OK) {
                    log.Error(string.Format("OnlineStatusManager: failed to set OnlineEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                    return;
                }
                _onlineEnabled = value;

                // Turning online on clears the temporary disable. Turning it off leaves that flag
                // as it was.
                if(this._onlineEnabled) // B-47363  Online Status - Workaround for flickering 3g/4g spotty connection 
                    this._onlineTemporarilyDisabled = false;
                // Reached only after a successful write, so a failed write sends no notification.
                Xamarin.Forms.MessagingCenter.Send<OnlineManager>(this, Setting.NOTIF_ONLINE_STATUS_CHANGED);
            }
        }

        public bool OfflineEnabled {
            get {
                return _offlineEnabled;
            }
            set {
                ErrorContainer ec = new ErrorContainer();
                DbResult_t result = (DbResult_t)App.currentSession.ConfSubMaybeUnprepared.setLocalBoolProperty(ec, Setting.kSettingOfflineEnabled, value);
                if (result != DbResult_t.DB_RESULT_OK) {
                    log.Error(string.Format("OnlineStatusManager: failed to set OfflineEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                    return;
                }
                _offlineEnabled = value;
            }
        }

        public bool AutosyncEnabled {
            get {
                return _autosyncEnabled;
            }
            set {
                // Only this setter takes the lock. The getter and the other setters do not, so the
                // lock orders concurrent autosync writes only.
                lock (this) {
                    ErrorContainer ec = new ErrorContainer();
                    DbResult_t result = (DbResult_t)App.currentSession.ConfSubMaybeUnprepared.setLocalBoolProperty(ec, Setting.kSettingAutosyncEnabled, value);
                    if (result != DbResult_t.DB_RESULT_OK) {
                        log.Error(string.Format("OnlineStatusManager: failed to set AutosyncEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                        return;
                    }
                    _autosyncEnabled = value;
                }
            }
        }

        public bool InitialAutosyncEnabledThisSession { get; set; }

        public bool FilterByOwnerIdEnabled {
            get {
                return _filterByOwnerIdEnabled;
            }
            set {
                ErrorContainer ec = new ErrorContainer(); 
                DbResult_t result = (DbResult_t)App.currentSession.ConfSubMaybeUnprepared.setLocalBoolProperty(ec, Setting.kSettingFilterByOwnerIdEnabled, value);
                if (result != DbResult_t.DB_RESULT_OK) {
                    log.Error(string.Format("OnlineStatusManager: failed to set FilterByOwnerIdEnabled property ({0}: {1})", result, ec.getFormattedMessages()));
                    return;
                }
                _filterByOwnerIdEnabled = value;
            }
        }

        // temporary disablement in memory
        public bool OnlineTemporarilyDisabled {
            get {
                return _onlineTemporarilyDisabled;
            }
            set {
                // Kept in memory only. Every assignment broadcasts a status change, even when the
                // value does not change.
                _onlineTemporarilyDisabled = value;
                Xamarin.Forms.MessagingCenter.Send<OnlineManager>(this, Setting.NOTIF_ONLINE_STATUS_CHANGED);
            }
        }

        public bool LastSyncResult {
            get {
                return _lastSyncResult;
            }
            set {
                _lastSyncResult = value;
            }
        }

        public uint NumUnpushedChanges {
            get {
                return _numUnpushedChanges;
            }
            set {
                _numUnpushedChanges = value;
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first match wins. An unsuccessful last sync
        /// reports LAST_SYNC_UNSUCCESSFUL even with no network. After a successful sync, any of the
        /// later conditions reports OFFLINE.
        /// </summary>
        public ONLINE_STATUS CalcOnlineStatus() {
            if (!_lastSyncResult) {
                return ONLINE_STATUS.LAST_SYNC_UNSUCCESSFUL;  // this just means sync didn't do everything it could, doesn't necessarily mean the current app session is unusable
            } 

            if (!_onlineEnabled) { 
                return ONLINE_STATUS.OFFLINE;
            }

            if (_onlineTemporarilyDisabled) {  // B-47363  Online Status - Workaround for flickering 3g/4g spotty connection 
                return ONLINE_STATUS.OFFLINE;
            }

            if (!Util.NetworkUtil.HasConnectivity()) { 
                return ONLINE_STATUS.OFFLINE;
            }

            // For example, 3 unpushed changes with AllowUnpushedChangesOnline false gives OFFLINE.
            // The same 3 with it true can still give ONLINE.
            if (_numUnpushedChanges > 0 && !this.AllowUnpushedChangesOnline) {
                return ONLINE_STATUS.OFFLINE;
            }

            return ONLINE_STATUS.ONLINE;
        }
        
        /// <summary>
        /// Returns an empty string unless the status is OFFLINE, so LAST_SYNC_UNSUCCESSFUL also
        /// yields an empty string.
        /// </summary>
        public string CalcOverallStatusReason() {
            ONLINE_STATUS overallStatus = CalcOnlineStatus();
            if (overallStatus != ONLINE_STATUS.OFFLINE) {               
                return "";
            }
            
            string result = "";
                                    
            // The reasons are tested in a different order from CalcOnlineStatus, so the missing
            // connection wins when several causes hold. For example, online disabled with no
            // network reports NoWiFiConnection. Connectivity is queried again here, so a change
            // between the two calls can leave the result empty.
            if (!Util.NetworkUtil.HasConnectivity()) {
                result = Resources.AppResources.OnlineStatus_NoWiFiConnection;
            } else if (!_onlineEnabled) {
                result = Resources.AppResources.OnlineStatus_ForceWorkOfflineMode;
            } else if (_numUnpushedChanges > 0 && !AllowUnpushedChangesOnline) {
                result = Resources.AppResources.OnlineStatus_UnsyncedLocalChanges;
            } else if (_onlineTemporarilyDisabled) {
                result = Resources.AppResources.OnlineStatus_TemporarilyWorkingOfflinePerUserRequest;
            }    
            return result;
        }



        /// <summary>
        /// Builds a bitmask: value 1 when the online datastore may be used, value 2 when the
        /// OfflineEnabled flag is set. For example, online, not temporarily disabled, a usable
        /// connection, 0 changes and the offline flag set gives 1 | 2 = 3.
        /// </summary>
        public static int GetEnabledDatastores() {
            int result = 0;

            try {
                ErrorUtil.MethodTraceBegin();
            
                bool isConnectionAbleForWork;
                bool hasWiFiConnection;  
                bool hasMobilePhoneConnection;
                Util.NetworkUtil.DetectNetwork(out isConnectionAbleForWork, out hasWiFiConnection, out hasMobilePhoneConnection);

                OnlineManager osm = OnlineManager.Instance;
                // Reads the OnlineEnabled property rather than the field, so
                // ForceOnlineTemporarily counts here.
                bool onlineMode  = osm.OnlineEnabled; 
                bool enable3gPlus4gUse = true; // the B-46765 path only occurs if Setting.kPulsarSetting3gOnlineEnabled is set, which isn't in the standard case; for those cases, connection can be used
                // The local starts as true, so mobile connections count as usable unless this
                // setting read sets it to false.
                App.currentSession.ConfSub.getBoolSetting(Setting.kPulsarSetting3gOnlineEnabled, ref enable3gPlus4gUse);

                // For example, with a mobile connection and the setting read as false, onlineMode
                // becomes false and bit 1 cannot be set.
                if (onlineMode && hasMobilePhoneConnection && !enable3gPlus4gUse) {  // B-46765  online status - has online flag (setting) but am only on 3g/4g
                    onlineMode = false;
                }
                bool onlineTemporarilyDisabled = osm.OnlineTemporarilyDisabled;
                bool offlineModeFromFlag = osm.OfflineEnabled;

                bool thereAreUnpushedChanges = false;
                ErrorContainer ec = new ErrorContainer();   
                uint numChanges = 0;
                DbResult_t dbResult = (DbResult_t)App.currentSession.SfSub.calcNumUnpushedChanges(ec, ref numChanges);
                if (dbResult == DbResult_t.DB_RESULT_OK) {
                    thereAreUnpushedChanges = numChanges!=0; 
                } else {
                    // The result is passed to handleDbResult and then not used again. Only the
                    // fallback on the next line affects the mask.
                    dbResult = ErrorUtil.handleDbResult(dbResult, ec, false);
                    thereAreUnpushedChanges = true;  //for sync now button, res is about wheher sync should be enabled, and B-50172 requires sync be enabled when an error has occurred, so this is the correct fallback value; B-49201 seems to bear this out as well.
                }



                // After a failed count, changes are assumed to exist, so bit 1 then depends on
                // AllowUnpushedChangesOnline.
                bool dsIsEnabled = (onlineMode && !onlineTemporarilyDisabled && isConnectionAbleForWork && (!thereAreUnpushedChanges || osm.AllowUnpushedChangesOnline));
                if (dsIsEnabled) {
                    result |= 1;
                }
                if (offlineModeFromFlag) {
                    result |= 2;
                }  
                ErrorUtil.TraceEnd();                              
            } catch(Exception e) {
                // An exception is passed to LUAssert and skips TraceEnd. Any bits already set are
                // still returned.
                ErrorUtil.LUAssert(false, "GetEnabledDatastores() : " + e.Message);
            }
            return result;
        }

        public static void NotifyDatastoresResult(int enabledDatastores, int chosenDatastores, bool isRead, SyncResult_t syncResult) {
            try
            {
                ErrorUtil.MethodTraceBegin();
                // Broadcasts only for a non-read operation whose chosen mask includes bit 2 and
                // whose sync succeeded.
                if (!isRead && (chosenDatastores & 2) > 0 && syncResult == SyncResult_t.SYNC_RESULT_SUCCESS) {
                    Xamarin.Forms.MessagingCenter.Send(OnlineManager.Instance, Setting.NOTIF_ONLINE_STATUS_CHANGED); 
                } 
                ErrorUtil.TraceEnd();
            } catch(Exception e) {
                ErrorUtil.LUAssert(false, "NotifyDatastoresResult() : " + e.Message);
            }
        }


        public static void NotifySyncResult(Garnovia.SyncResult_t syncResult) {
            try
            {                   
                var lastSyncVal = ((syncResult == SyncResult_t.SYNC_RESULT_SUCCESS) ? 1 : 0); 

                // Only SYNC_RESULT_SUCCESS counts as true. Any other result makes CalcOnlineStatus
                // report LAST_SYNC_UNSUCCESSFUL.
                OnlineManager.Instance.LastSyncResult = ((syncResult == SyncResult_t.SYNC_RESULT_SUCCESS));
                if (lastSyncVal == 1) {
                    // The OnlineTemporarilyDisabled setter sends its own notification, so a
                    // success broadcasts twice.
                    OnlineManager.Instance.OnlineTemporarilyDisabled = false;  // reset this flag B-47363  Online Status - Workaround for flickering 3g/4g spotty connection 
                }
                
                Xamarin.Forms.MessagingCenter.Send(OnlineManager.Instance, Setting.NOTIF_ONLINE_STATUS_CHANGED); // tells the UI to reload its status
            } catch(Exception e) {
                ErrorUtil.LUAssert(false, "NotifySyncResult() : " + e.Message);
            }
        }

    }
}
