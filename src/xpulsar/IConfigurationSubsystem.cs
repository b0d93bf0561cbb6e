/*
 * Declares the configuration subsystem: default and current settings read by key, local
 * properties, app and tab lookups, raw SQL list reads, and calls to initialize, prepare, sync,
 * interrupt and shut down. Setting getters report through a bool, most calls taking an
 * ErrorContainer return an int, and sync and doSyncDescribeTabs return Garnovia.SyncResult_t.
 */
using System;

namespace xpulsar
{
    public interface IConfigurationSubsystem : IDisposable
    {
        void bridge_ping();
        void initCallbacks(Garnovia.ConfigurationSubsystemCallbacks cb);

        void setIsTester(bool value);
        bool isTester();
        bool isCachePrepared();

        /// <summary>
        /// Typed default setters, each paired with a getter of the same type below.
        /// </summary>
        void setDefaultInt64Setting(string key, Int64 value);
        void setDefaultIntSetting(string key, Int32 value);
        void setDefaultBoolSetting(string key, bool value);
        void setDefaultDoubleSetting(string key, Double value);
        void setDefaultSetting(string key, string value);
        void setDefaultAttachmentForSetting(string key, string file);

        /// <summary>
        /// The typed getters take value by ref, so the caller must assign it before the call; the
        /// string, attachment and date getters use out, so an implementation must assign it before
        /// returning.
        /// </summary>
        bool getInt64Setting(string key, ref Int64 value);
        bool getIntSetting(string key, ref Int32 value);
        bool getBoolSetting(string key, ref bool value);
        bool getDoubleSetting(string key, ref Double value);
        bool getSetting(string key, out string value);
        bool getAttachmentForSetting(string key, out string file);
        bool getSettingDate(string key, out string dateValue);
        bool getSettingServerDate(string key, out string dateValue);
        bool getSettingAttachmentDate(string key, out string dateValue);
        bool getSettingAttachmentServerDate(string key, out string dateValue);

        int init(Garnovia.ErrorContainer ec, string dbFileName, string configSubDir);
        void shutdownNow();
        int prepareForUse(Garnovia.ErrorContainer ec);
        void requestSyncInterrupt(Garnovia.ErrorContainer ec);
        Garnovia.SyncResult_t sync(Garnovia.ErrorContainer ec);
        int getDescribeTabs(Garnovia.ErrorContainer ec, out string layoutXml);
        int getApps(Garnovia.ErrorContainer ec, Garnovia.SObjectDataList appDataList);
        /// <summary>
        /// Overload of getApps with appName added; in both, the caller passes in the list object
        /// rather than receiving one.
        /// </summary>
        int getApps(Garnovia.ErrorContainer ec, Garnovia.SObjectDataList appDataList, string appName);
        int getAppTabs(Garnovia.ErrorContainer ec, Garnovia.SObjectDataList tabDataList, string appName, Garnovia.StringList sobjectList);
        int deleteLocalPropertyPrefix(Garnovia.ErrorContainer ec, string propertyKeyPrefix);
        int deleteLocalProperty(Garnovia.ErrorContainer ec, string propertyKey);
        /// <summary>
        /// Local property getters follow the same rule: ref for bool and the integer types, out for
        /// the string.
        /// </summary>
        int getLocalBoolProperty(Garnovia.ErrorContainer ec, string propertyKey, ref bool propertyValue);
        int getLocalInt64Property(Garnovia.ErrorContainer ec, string propertyKey, ref Int64 propertyValue);
        int getLocalIntProperty(Garnovia.ErrorContainer ec, string propertyKey, ref Int32 propertyValue);
        int getLocalProperty(Garnovia.ErrorContainer ec, string propertyKey, out string propertyValue);
        int setLocalBoolProperty(Garnovia.ErrorContainer ec, string propertyKey, bool propertyValue);
        int setLocalInt64Property(Garnovia.ErrorContainer ec, string propertyKey, Int64 propertyValue);
        int setLocalIntProperty(Garnovia.ErrorContainer ec, string propertyKey, Int32 propertyValue);
        int setLocalProperty(Garnovia.ErrorContainer ec, string propertyKey, string propertyValue);
        Garnovia.StringList getKeys();
        Garnovia.StringList getSettingsPrefixed(string keyPrefix);
        /// <summary>
        /// Takes raw SQL text as sqlQuery, with the same signature as
        /// IDocumentSubsystem.readSqlList.
        /// </summary>
        int readSqlList(Garnovia.ErrorContainer ec, string sqlQuery, Garnovia.SObjectDataList list);
        Garnovia.SyncResult_t doSyncDescribeTabs(Garnovia.ErrorContainer ec);
    }
}
