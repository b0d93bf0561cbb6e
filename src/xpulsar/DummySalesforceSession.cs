/*
 * Stands in for a remote session that never connects. login, offlineLogin, loginIfSessionOld and
 * every do* request report SF_RESULT_FAILED; string getters return string.Empty, flag getters
 * return false and numeric getters return their type's minimum. The setters keep nothing, so a
 * value passed to setDbkey or setSessionTokens is not seen afterwards by getDbkey or
 * getRefreshToken. getUserLocale alone reads shared state: it pulls the locale from the current
 * app session's local settings.
 */
using Garnovia;

namespace xpulsar
{
    public class DummySalesforceSession : ISalesforceSession
    {
        public void bridge_ping()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// value is set to empty before the failure code is returned, so the caller gets a defined
        /// string even if it ignores the result. The response object is left as passed, and the
        /// photo-URL outputs below are emptied the same way.
        /// </summary>
        public SfResult_t doGetChatterFeedItemValueForKey(ErrorContainer ec, string Id, string key, out string value, Response response)
        {
            value = string.Empty; return SfResult_t.SF_RESULT_FAILED;
        }

        public SfResult_t doGetUserPhotoUrls(ErrorContainer ec, out string smallPhotoUrl, out string fullPhotoUrl)
        {
            smallPhotoUrl = string.Empty; fullPhotoUrl = string.Empty; return SfResult_t.SF_RESULT_FAILED;
        }

        public SfResult_t doLikeChatterFeedItem(ErrorContainer ec, string Id, Response response)
        {
            return SfResult_t.SF_RESULT_FAILED;
        }

        public SfResult_t doSendUserInfo(ErrorContainer ec, string buildVersion, string osVersion)
        {
            return SfResult_t.SF_RESULT_FAILED;
        }

        public SfResult_t doSoqlQuery(ErrorContainer ec, string query, Response response)
        {
            return SfResult_t.SF_RESULT_FAILED;
        }

        public SfResult_t doSoslQuery(ErrorContainer ec, string query, Response response)
        {
            return SfResult_t.SF_RESULT_FAILED;
        }

        public string getClientId()
        {
            return string.Empty;
        }

        public string getClientSecret()
        {
            return string.Empty;
        }

        public string getCustomLoginServerURL()
        {
            return string.Empty;
        }

        public string getDataAPIUrl()
        {
            return string.Empty;
        }

        public string getDbkey()
        {
            return string.Empty;
        }

        public string getDbkeyPrevious()
        {
            return string.Empty;
        }

        public bool getIsMultiCurrencyOrg()
        {
            return false;
        }

        public string getPassword()
        {
            return string.Empty;
        }

        public string getRefreshToken()
        {
            return string.Empty;
        }

        public bool getSafeMode()
        {
            return false;
        }

        public string getSecurityToken()
        {
            return string.Empty;
        }

        public string getServerName()
        {
            return string.Empty;
        }

        public string getServerUrl()
        {
            return string.Empty;
        }

        public string getSessionId()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns long.MinValue rather than 0, so any real millisecond timestamp compares greater.
        /// Unchecked arithmetic on it wraps: long.MinValue - 1 becomes long.MaxValue.
        /// </summary>
        public long getSessionIdAcquiredAtMillis()
        {
            return long.MinValue;
        }

        public long getSessionSecondsValid()
        {
            return long.MinValue;
        }

        public string getSingleCurrencyOrgIsoCode()
        {
            return string.Empty;
        }

        public string getSingleCurrencyOrgSymbol()
        {
            return string.Empty;
        }

        public bool getUserFieldData(string fieldName, SObjectFieldData fieldData, SObjectFieldSchemaListEntry fieldSchema)
        {
            return false;
        }

        /// <summary>
        /// Returns int.MinValue (-2147483648) rather than a small number, so a caller that uses it
        /// as an index or offset has to range-check it first.
        /// </summary>
        public int getUserFiscalYearStart()
        {
            return int.MinValue;
        }

        public string getUserFullName()
        {
            return string.Empty;
        }

        public string getUserId()
        {
            return string.Empty;
        }

        public string getUserLanguage()
        {
            return string.Empty;
        }

        /// <summary>
        /// Dereferences App.currentSession and then its ConfSubMaybeUnprepared, so both must be
        /// non-null whenever this is called.
        /// </summary>
        public string getUserLocale()
        {
            // Starts as empty; the out argument of getLocalProperty then supplies the value that
            // is returned.
            string userInfoLocale = string.Empty;
            // A throwaway ErrorContainer receives any error, and the call's own return value is
            // not read. The result is therefore whatever getLocalProperty writes to its out
            // argument.
            App.currentSession.ConfSubMaybeUnprepared.getLocalProperty(new ErrorContainer(), Setting.kUserInfoLocale, out userInfoLocale);
            return userInfoLocale;            
        }

        public string getUsername()
        {
            return string.Empty;
        }

        public string getUserOrganizationId()
        {
            return string.Empty;
        }

        public string getUserProfileId()
        {
            return string.Empty;
        }

        public string getUserProfileName()
        {
            return string.Empty;
        }

        public string getUserRoleId()
        {
            return string.Empty;
        }

        public string getUserRoleName()
        {
            return string.Empty;
        }

        public string getUserType()
        {
            return string.Empty;
        }

        public bool isUsernameFromSalesforce()
        {
            return false;
        }

        /// <summary>
        /// All three login paths fail without changing any state, so retrying gives the same
        /// result.
        /// </summary>
        public SfResult_t login(ErrorContainer ec)
        {
            return SfResult_t.SF_RESULT_FAILED;
        }

        public SfResult_t loginIfSessionOld(ErrorContainer ec)
        {
            return SfResult_t.SF_RESULT_FAILED;
        }

        public SfResult_t offlineLogin(ErrorContainer ec, SalesforceUserInfo userInfo)
        {
            return SfResult_t.SF_RESULT_FAILED;
        }

        /// <summary>
        /// The cookies, login URL, keys, profile JSON and tokens passed to these setters are
        /// discarded, and the matching getters keep returning empty.
        /// </summary>
        public void setCookie(string domain, string cookie)
        {
        }

        public void setCustomLoginServerURL(string customLoginURL)
        {
        }

        public void setDbkey(string key)
        {
        }

        public void setDbkeyPrevious(string key)
        {
        }

        public void setProfileJson(string jsonString)
        {
        }

        public void setSessionTokens(string accessToken, string refreshToken)
        {
        }

        public void shutdownNow()
        {
        }
    }
}
