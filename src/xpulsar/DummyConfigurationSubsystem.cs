/*
 * Implements IConfigurationSubsystem without any store, so nothing written through one call can be
 * seen by another, and the calls may come in any order. The int-returning methods return 1 and
 * leave the error container untouched. The bool lookups return false, both sync entry points
 * report SYNC_RESULT_ERROR, and the list getters return new empty lists. Out strings come back as
 * string.Empty, while ref arguments keep whatever value the caller passed in.
 */
using System;

namespace xpulsar
{
    public class DummyConfigurationSubsystem : IConfigurationSubsystem, IDisposable
    {
        public void bridge_ping()
        {}

        /// <summary>
        /// Returns 1 for any key, null included, without deleting anything or writing to ec. The
        /// prefix variant below does the same.
        /// </summary>
        public int deleteLocalProperty(Garnovia.ErrorContainer ec, string propertyKey)
        {
            return 1;
        }

        public int deleteLocalPropertyPrefix(Garnovia.ErrorContainer ec, string propertyKeyPrefix)
        {
            return 1;
        }

        public void Dispose()
        {}

        /// <summary>
        /// Reports SYNC_RESULT_ERROR, not success, so callers that branch on the result take their
        /// error path. sync further down returns the same value.
        /// </summary>
        public Garnovia.SyncResult_t doSyncDescribeTabs(Garnovia.ErrorContainer ec)
        {
            return Garnovia.SyncResult_t.SYNC_RESULT_ERROR;
        }

        /// <summary>
        /// Both getApps overloads return 1 and add nothing to appDataList, so the caller's list
        /// keeps its earlier contents. getAppTabs treats tabDataList the same way.
        /// </summary>
        public int getApps(Garnovia.ErrorContainer ec, Garnovia.SObjectDataList appDataList)
        {
            return 1;
        }

        public int getApps(Garnovia.ErrorContainer ec, Garnovia.SObjectDataList appDataList, string appName)
        {
            return 1;
        }

        public int getAppTabs(Garnovia.ErrorContainer ec, Garnovia.SObjectDataList tabDataList, string appName, Garnovia.StringList sobjectList)
        {
            return 1;
        }

        /// <summary>
        /// file is an out parameter, so it must be assigned before returning; it gets string.Empty,
        /// and the call returns false.
        /// </summary>
        public bool getAttachmentForSetting(string key, out string file)
        {
            file = string.Empty;
            return false;
        }

        /// <summary>
        /// value is a ref parameter that is never written, so the caller's default survives. For
        /// example, with value preset to true the call returns false and value is still true. The
        /// double, Int64 and int getters behave the same way.
        /// </summary>
        public bool getBoolSetting(string key, ref bool value)
        {
            return false;
        }

        public int getDescribeTabs(Garnovia.ErrorContainer ec, out string layoutXml)
        {
            layoutXml = string.Empty;
            return 1;
        }

        public bool getDoubleSetting(string key, ref double value)
        {
            return false;
        }

        public bool getInt64Setting(string key, ref long value)
        {
            return false;
        }

        public bool getIntSetting(string key, ref int value)
        {
            return false;
        }

        /// <summary>
        /// Builds a new empty list on each call, so changes a caller makes to one result never
        /// reach later calls.
        /// </summary>
        public Garnovia.StringList getKeys()
        {
            return new Garnovia.StringList();
        }

        /// <summary>
        /// Returns 1 without writing propertyValue, so the caller's earlier bool stays. The Int64
        /// and int variants match this.
        /// </summary>
        public int getLocalBoolProperty(Garnovia.ErrorContainer ec, string propertyKey, ref bool propertyValue)
        {
            return 1;
        }

        public int getLocalInt64Property(Garnovia.ErrorContainer ec, string propertyKey, ref long propertyValue)
        {
            return 1;
        }

        public int getLocalIntProperty(Garnovia.ErrorContainer ec, string propertyKey, ref int propertyValue)
        {
            return 1;
        }

        /// <summary>
        /// Unlike the ref getters above, propertyValue here is out, so it is set to string.Empty
        /// before the method returns 1.
        /// </summary>
        public int getLocalProperty(Garnovia.ErrorContainer ec, string propertyKey, out string propertyValue)
        {
            propertyValue = string.Empty;
            return 1;
        }

        /// <summary>
        /// This getter and the four date getters below all set their out string to string.Empty and
        /// return false, whatever the key.
        /// </summary>
        public bool getSetting(string key, out string value)
        {
            value = string.Empty;
            return false;
        }

        public bool getSettingAttachmentDate(string key, out string dateValue)
        {
            dateValue = string.Empty;
            return false;
        }

        public bool getSettingAttachmentServerDate(string key, out string dateValue)
        {
            dateValue = string.Empty;
            return false;
        }

        public bool getSettingDate(string key, out string dateValue)
        {
            dateValue = string.Empty;
            return false;
        }

        public bool getSettingServerDate(string key, out string dateValue)
        {
            dateValue = string.Empty;
            return false;
        }

        public Garnovia.StringList getSettingsPrefixed(string keyPrefix)
        {
            return new Garnovia.StringList();
        }

        /// <summary>
        /// Ignores dbFileName and configSubDir and returns 1; no database file is opened.
        /// </summary>
        public int init(Garnovia.ErrorContainer ec, string dbFileName, string configSubDir)
        {
            return 1;
        }

        public void initCallbacks(Garnovia.ConfigurationSubsystemCallbacks cb)
        {}

        /// <summary>
        /// Returns true even though prepareForUse does nothing.
        /// </summary>
        public bool isCachePrepared()
        {
            return true;
        }

        /// <summary>
        /// Returns false even after setIsTester(true), because setIsTester stores nothing.
        /// </summary>
        public bool isTester()
        {
            return false;
        }

        public int prepareForUse(Garnovia.ErrorContainer ec)
        {
            return 1;
        }

        /// <summary>
        /// sqlQuery is not run, and list is returned to the caller as it was passed in.
        /// </summary>
        public int readSqlList(Garnovia.ErrorContainer ec, string sqlQuery, Garnovia.SObjectDataList list)
        {
            return 1;
        }

        public void requestSyncInterrupt(Garnovia.ErrorContainer ec)
        {}

        /// <summary>
        /// The setDefault methods discard both key and value, so the getters keep returning false
        /// afterwards.
        /// </summary>
        public void setDefaultAttachmentForSetting(string key, string file)
        {}

        public void setDefaultBoolSetting(string key, bool value)
        {}

        public void setDefaultDoubleSetting(string key, double value)
        {}

        public void setDefaultInt64Setting(string key, long value)
        {}

        public void setDefaultIntSetting(string key, int value)
        {}

        public void setDefaultSetting(string key, string value)
        {}

        public void setIsTester(bool value)
        {}

        /// <summary>
        /// The setters return 1 but store nothing, so a later getLocalProperty on the same key
        /// still gives string.Empty.
        /// </summary>
        public int setLocalBoolProperty(Garnovia.ErrorContainer ec, string propertyKey, bool propertyValue)
        {
            return 1;
        }

        public int setLocalInt64Property(Garnovia.ErrorContainer ec, string propertyKey, long propertyValue)
        {
            return 1;
        }

        public int setLocalIntProperty(Garnovia.ErrorContainer ec, string propertyKey, int propertyValue)
        {
            return 1;
        }

        public int setLocalProperty(Garnovia.ErrorContainer ec, string propertyKey, string propertyValue)
        {
            return 1;
        }

        public void shutdownNow()
        {}

        public Garnovia.SyncResult_t sync(Garnovia.ErrorContainer ec)
        {
            return Garnovia.SyncResult_t.SYNC_RESULT_ERROR;
        }
    }
}
