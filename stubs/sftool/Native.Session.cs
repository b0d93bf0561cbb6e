// Stand-in: the native sftool engine, the objects behind the server session (NativeSalesforceSession) and its user info, responses and SOAP arguments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Garnovia.Native {

/// <summary>
/// The session with the server. There is no server: the tokens the sign-in made carry who signed in
/// (the refresh token is base64url(JSON {username, user_id, organization_id, instance_url}) "." a
/// random part, the access token is orgId "!" a random part), so logging in reads the user from
/// them and succeeds locally. The rest of the user info is what an org gives a new administrator:
/// locale and language en_US, the "System Administrator" profile, one currency (USD).
/// </summary>
internal class NativeSalesforceSession {
  internal static NativeSalesforceSession Instance;
  internal static string UserAgent = "";

  public string refreshToken = "";
  public string accessToken = "";
  public string clientId = "";
  public int serverType;
  public string customLoginUrl = "";
  public string dbkey = "";
  public string dbkeyPrevious = "";
  public string profileJson = "";
  public bool safeMode;
  public bool loggedIn;
  public readonly Map<string> cookies = new Map<string>();
  public SalesforceUserInfo user = new SalesforceUserInfo();

  public NativeSalesforceSession(string refreshToken, string clientId, int serverType) {
    this.refreshToken = refreshToken ?? "";
    this.clientId = clientId ?? "";
    this.serverType = serverType;
  }

  /// <summary>Makes the new session the engine's one session, shutting down the one before.</summary>
  internal static NativeSalesforceSession Create(string refreshToken, string clientId, int serverType) {
    Instance?.ShutdownNow();
    Instance = new NativeSalesforceSession(refreshToken, clientId, serverType);
    return Instance;
  }

  internal void ShutdownNow() {
    loggedIn = false;
  }

  /// <summary>Who the refresh token says signed in, or null for a token that carries no one.</summary>
  JsonObject Identity() {
    int dot = refreshToken.IndexOf('.');
    if (dot <= 0)
      return null;
    try {
      string b64 = refreshToken.Substring(0, dot).Replace('-', '+').Replace('_', '/');
      b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
      JsonObject who = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(b64)))?.AsObject();
      return who != null && who["username"] != null && who["user_id"] != null && who["organization_id"] != null ? who : null;
    } catch (FormatException) {
      return null;
    } catch (JsonException) {
      return null;
    }
  }

  /// <summary>
  /// Logs in with the refresh token: the user info comes from the token, and a missing or foreign
  /// access token is renewed. A token that carries no user is refused as the server refuses a bad
  /// grant.
  /// </summary>
  internal int Login(ErrorContainer ec) {
    JsonObject who = Identity();
    if (who == null) {
      ec?.Push(Logger.LOG_ERR, "login: the refresh token is not valid");
      if (ec != null) {
        ec.sfError = "invalid_grant";
        ec.sfErrorDescription = "expired access/refresh token";
      }
      return Codes.SF_INVALID_GRANT;
    }
    string orgId = (string)who["organization_id"];
    if (!accessToken.StartsWith(orgId + "!", StringComparison.Ordinal))
      accessToken = orgId + "!" + Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(36)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    string username = (string)who["username"];
    string instanceUrl = (string)who["instance_url"] ?? "";
    if (instanceUrl.Length == 0)
      instanceUrl = customLoginUrl.Length > 0 ? customLoginUrl : "https://login";
    int at = username.IndexOf('@');
    user.userId = (string)who["user_id"];
    user.username = username;
    user.userFullName = at > 0 ? username.Substring(0, at) : username;
    user.organizationId = orgId;
    user.serverUrl = instanceUrl;
    user.serverName = HostOf(instanceUrl);
    user.userLocale = "en_US";
    user.userLanguage = "en_US";
    user.profileId = Engine.SeedId("00e", orgId + "|System Administrator");
    user.profileName = "System Administrator";
    user.roleId = "";
    user.roleName = "";
    user.isMultiCurrencyOrg = false;
    user.singleCurrencyOrgIsoCode = "USD";
    user.singleCurrencyOrgSymbol = "$";
    user.sessionIdAcquiredAtMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    user.sessionValidSeconds = 7200;
    loggedIn = true;
    return Codes.OK;
  }

  internal int LoginIfSessionOld(ErrorContainer ec) {
    long ageSeconds = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - user.sessionIdAcquiredAtMillis) / 1000;
    if (loggedIn && ageSeconds < user.sessionValidSeconds)
      return Codes.OK;
    return Login(ec);
  }

  /// <summary>Takes the user info the app kept from an earlier online login.</summary>
  internal int OfflineLogin(ErrorContainer ec, SalesforceUserInfo info) {
    if (info == null || string.IsNullOrEmpty(info.username)) {
      ec?.Push(Logger.LOG_ERR, "offlineLogin: no stored user info");
      return Codes.SF_FAILED;
    }
    user = Handles.Copy(info);
    JsonObject who = Identity();
    if (who != null) {
      if (user.organizationId.Length == 0)
        user.organizationId = (string)who["organization_id"];
      if (user.userId.Length == 0)
        user.userId = (string)who["user_id"];
    }
    if (user.profileName.Length == 0 && user.profileId.Length > 0)
      user.profileName = "System Administrator";
    if (user.singleCurrencyOrgIsoCode.Length == 0) {
      user.singleCurrencyOrgIsoCode = "USD";
      user.singleCurrencyOrgSymbol = "$";
    }
    return Codes.OK;
  }

  /// <summary>
  /// The licence check. The licence server's stand-in refuses every user: HTTP 403, and an error
  /// body naming the user it has no licence for.
  /// </summary>
  internal int LicenseCheck(ErrorContainer ec, Response response) {
    string message = "no licence for " + Username;
    response.sfResult = Codes.SF_RESPONSE_HTTP_NOT_OK;
    response.httpCode = 403;
    response.body = new JsonArray(new JsonObject { ["errorCode"] = "NO_LICENSE", ["message"] = message }).ToJsonString();
    if (ec != null) {
      ec.sfError = "NO_LICENSE";
      ec.sfErrorDescription = message;
      ec.Push(Logger.LOG_ERR, "doRestLicenseCheck: 403 " + message);
    }
    return Codes.SF_RESPONSE_HTTP_NOT_OK;
  }

  internal string Username => user.username.Length > 0 ? user.username : (string)Identity()?["username"] ?? "";

  static string HostOf(string url) {
    Uri uri;
    return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.Host : url;
  }

  /// <summary>
  /// A SOQL query, answered from the local store where its form allows (SELECT fields FROM Type
  /// [WHERE ...] [ORDER BY ...] [LIMIT n]), in the JSON shape the server answers with; or, with
  /// search, a SOSL search (FIND {text} IN ALL FIELDS RETURNING Type(fields)) answered the same way.
  /// </summary>
  internal int DoSoqlQuery(ErrorContainer ec, string query, Response response, bool search = false) {
    NativeSalesforceSubsystem sfsub = NativeSalesforceSubsystem.Instance;
    string errorCode = "";
    string message = "";
    string body = sfsub == null ? null : search ? sfsub.Sosl(query, out errorCode, out message) : sfsub.Soql(query, out errorCode, out message);
    if (sfsub == null) {
      errorCode = "NOT_AVAILABLE";
      message = "the local store is not open";
    }
    if (body != null) {
      response.sfResult = 0;
      response.httpCode = 200;
      response.body = body;
      return Codes.OK;
    }
    int result = errorCode == "INVALID_FIELD" ? Codes.SF_INVALID_FIELD
      : errorCode == "INVALID_TYPE" ? Codes.SF_INVALID_TYPE
      : Codes.SF_MALFORMED_QUERY;
    response.sfResult = result;
    response.httpCode = 400;
    response.body = new JsonArray(new JsonObject { ["message"] = message, ["errorCode"] = errorCode }).ToJsonString();
    if (ec != null) {
      ec.sfError = errorCode;
      ec.sfErrorDescription = message;
      ec.Push(Logger.LOG_ERR, (search ? "doSoslQuery: " : "doSoqlQuery: ") + errorCode + ": " + message);
    }
    return result;
  }
}

internal class SalesforceUserInfo : NativeStruct {
  public string userId = "";
  public string username = "";
  public string userFullName = "";
  public string userLocale = "";
  public string userLanguage = "";
  public string serverName = "";
  public string serverUrl = "";
  public string roleId = "";
  public string roleName = "";
  public string profileId = "";
  public string profileName = "";
  public string organizationId = "";
  public bool isMultiCurrencyOrg;
  public string singleCurrencyOrgIsoCode = "";
  public string singleCurrencyOrgSymbol = "";
  public long sessionIdAcquiredAtMillis;
  public long sessionValidSeconds;
}

internal class SalesforceProfileInfo : NativeStruct {
  public string profileId = "";
  public string profileName = "";
  public string userType = "";
}

internal class Response : NativeStruct {
  public int sfResult;
  public int httpCode;
  public string body = "";

  internal void Clear() {
    sfResult = 0;
    httpCode = 0;
    body = "";
  }
}

}
