/*
 * Declares three disposable bridge contracts built on types from the Garnovia namespace. The first
 * is an image subsystem that resolves server image links to local files, downloads and syncs them.
 * The second is a results controller that assembles a query from separate clause strings and
 * serves rows from a cache in windows. The third is a remote session that holds login state,
 * tokens and user profile fields and runs queries. Several operations return ImResult_t or
 * SfResult_t and take an ErrorContainer, and the lookups return a bool while handing data back
 * through out parameters.
 */
using System;
using Garnovia;

namespace xpulsar {
    public interface IImageSubsystem : IDisposable {
        void bridge_ping();
        /// <summary>
        /// downloadCount is passed by ref, so the call can update the caller's own counter rather
        /// than returning a new value.
        /// </summary>
        ImResult_t downloadImages(ErrorContainer ec, StringStringDict downloadMap, ref int downloadCount);
        bool downloadSingleImageIfNecessary(string url, string fileName, out string resultPath);
        /// <summary>
        /// Like the other lookups in this interface, it returns a bool and writes the resolved path
        /// to an out parameter, so callers check the bool before using imagePath.
        /// </summary>
        bool getImageLocalPathFromImageLinkString(string imageLinkString, string urlParameter, out string imagePath, bool isRichText);
        bool getImageLocalPathFromImageName(string imageName, out string imagePath);
        bool replaceRichTextServerLinksWithLocalLinks(string inputString, string urlParameter, out string resolvedString);
        StringStringListDict getObjectFieldMap();
        ImResult_t init(string username);
        void initCallbacks(ImageSubsystemCallbacks cb);
        void setImageURLMap(StringStringDict urlMap);
        /// <summary>
        /// The object field map has a getter and a setter: getObjectFieldMap returns the current
        /// StringStringListDict, and setObjectFieldMap replaces it.
        /// </summary>
        void setObjectFieldMap(StringStringListDict objectFieldMap);
        void shutdownNow();
        ImResult_t sync(ErrorContainer ec, ImageSyncStats ss);
    }

    /// <summary>
    /// Most clauses are exposed both as a settable property and as a set method. The union clauses
    /// mirror the main ones. likeClause, unionLikeClause, unionDistinctFlag and windowSize have no
    /// separate set method.
    /// </summary>
    public interface IResultsController : IDisposable {
        bool distinctFlag { get; set; }
        string fromClause { get; set; }
        string likeClause { get; set; }
        string orderByClause { get; set; }
        string selectClause { get; set; }
        bool typing { get; set; }
        bool unionDistinctFlag { get; set; }
        string unionFromClause { get; set; }
        string unionLikeClause { get; set; }
        string unionSelectClause { get; set; }
        string unionWhereClause { get; set; }
        string whereClause { get; set; }
        uint windowSize { get; set; }

        DictList cache();
        uint cacheCount();
        void clearCache();
        /// <summary>
        /// Takes the window size per call as an int, while the windowSize property is a uint.
        /// </summary>
        DictList getItemsAt(int currentRow, int windowsize);
        bool isReady();
        /// <summary>
        /// Both backup members take the concrete NativeResultsController type rather than this
        /// interface, so the other side must be that type.
        /// </summary>
        void restoreAndTakeFrom(NativeResultsController rhs);
        void setDistinctFlag(bool distinctFlag);
        void setFromClause(string fromClause);
        void setLikeClause(string likeClause);
        void setOrderByClause(string value);
        void setPreRows(DictList rows);
        void setSelectClause(string selectClause);
        void setTyping(bool typing);
        void setUnionFromClause(string unionFromClause);
        void setUnionSelectClause(string unionSelectClause);
        void setUnionWhereClause(string unionWhereClause);
        void setWhereClause(string whereClause);
        void shallowBackupTo(NativeResultsController rhs);
        void updateData(int currentRow);
    }

    /// <summary>
    /// Queries and actions return SfResult_t and take an ErrorContainer. Result data is written
    /// into a caller-supplied Response or returned through out strings.
    /// </summary>
    public interface ISalesforceSession : IDisposable {
        void bridge_ping();
        SfResult_t doGetChatterFeedItemValueForKey(ErrorContainer ec, string Id, string key, out string value, Response response);
        SfResult_t doGetUserPhotoUrls(ErrorContainer ec, out string smallPhotoUrl, out string fullPhotoUrl);
        SfResult_t doLikeChatterFeedItem(ErrorContainer ec, string Id, Response response);
        SfResult_t doSendUserInfo(ErrorContainer ec, string buildVersion, string osVersion);
        SfResult_t doSoqlQuery(ErrorContainer ec, string query, Response response);
        SfResult_t doSoslQuery(ErrorContainer ec, string query, Response response);
        string getClientId();
        string getClientSecret();
        string getCustomLoginServerURL();
        string getDataAPIUrl();
        string getDbkey();
        string getDbkeyPrevious();
        bool getIsMultiCurrencyOrg();
        string getPassword();
        string getRefreshToken();
        bool getSafeMode();
        string getSecurityToken();
        string getServerName();
        string getServerUrl();
        string getSessionId();
        /// <summary>
        /// As named, acquisition time is in milliseconds and validity is in seconds, both as long.
        /// A caller that combines the two must convert one unit first.
        /// </summary>
        long getSessionIdAcquiredAtMillis();
        long getSessionSecondsValid();
        string getSingleCurrencyOrgIsoCode();
        string getSingleCurrencyOrgSymbol();
        bool getUserFieldData(string fieldName, SObjectFieldData fieldData, SObjectFieldSchemaListEntry fieldSchema);
        int getUserFiscalYearStart();
        string getUserFullName();
        string getUserId();
        string getUserLanguage();
        string getUserLocale();
        string getUsername();
        string getUserOrganizationId();
        string getUserProfileId();
        string getUserProfileName();
        string getUserRoleId();
        string getUserRoleName();
        string getUserType();
        bool isUsernameFromSalesforce();
        SfResult_t login(ErrorContainer ec);
        SfResult_t loginIfSessionOld(ErrorContainer ec);
        SfResult_t offlineLogin(ErrorContainer ec, SalesforceUserInfo userInfo);
        void setCookie(string domain, string cookie);
        void setCustomLoginServerURL(string customLoginURL);
        /// <summary>
        /// The current and previous dbkey each have a getter and setter, so both values can be held
        /// side by side.
        /// </summary>
        void setDbkey(string key);
        void setDbkeyPrevious(string key);
        void setProfileJson(string jsonString);
        void setSessionTokens(string accessToken, string refreshToken);
        void shutdownNow();
    }
}
