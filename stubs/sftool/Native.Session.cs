// Stand-in: the native sftool engine, the objects behind the server session (NativeSalesforceSession) and its user info, responses and SOAP arguments.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class NativeSalesforceSession {
  internal static NativeSalesforceSession Instance;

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
}

}
