/*
 * Handles requests from the web view's script. A script message is JSON that deserializes into a
 * HybridMessage, and GetRequestFromMessage turns its request data into a plain dictionary of
 * strings, lists and nested dictionaries. Each JSAPI_ handler takes the request, that dictionary
 * and a callback, and answers through the callback with a RequestObject built by Response or
 * ErrorResponse. The registration handlers also change state outside the instance:
 * App.currentSession.DispatchToHomeAppHandler and GlobalDispatchToHomeAppHandler. The callout
 * handler makes an HTTP request for the script and returns the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using xpulsar.Util;

namespace xpulsar
{
  public partial class JSAPI : xpulsar.Navigation.IDispatchToHomeAppHandler
  {
    /// <summary>
    /// Static with a capacity of one, so at most one caller holds it at a time across every JSAPI
    /// instance.
    /// </summary>
    private static SemaphoreSlim _apiCallImagesSemaphore = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Same single-slot rule as the semaphore above, as a separate lock shared by all instances.
    /// </summary>
    private static SemaphoreSlim _objectSaveSemaphore = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Every entry is lowercase, so an action name must be lowercased before it is compared with
    /// this list.
    /// </summary>
    private static string[] VALID_API_ENDPOINTS = new string[] {
      "appversion",
      "calculatesaveformulas",
      "callout",
      "cameraphoto",
      "cameraphotopicker",
      "capturesignature",
      "chattergetconversations",
      "chattergetfeed",
      "chattergetlatestmessages",
      "chatterhasconversations",
      "chatterpostfeed",
      "chattersendmessage",
      "create",
      "createattachment",
      "createattachmentfromcamera",
      "createattachmentfromfilepath",
      "createsffile",
      "createsffilefromcamera",
      "createsffilefromfilepath",
      "createservicereportfromfilepath",
      "delete",
      "deletebatch",
      "deletefile",
      "deletesffile",
      "dismisstohome",
      "dispatchtohomeapp",
      "displaynameforobject",
      "displayurl",
      "executefslflow",
      "executequickaction",
      "exit",
      "filepicker",
      "getautosyncstatus",
      "getcompactlayoutfields",
      "getcontenturl",
      "getcustomlabels",
      "getfilecachepath",
      "getfiledata",
      "getfilelist",
      "getfslflows",
      "getfsltemplate",
      "getlayout",
      "getlayoutfields",
      "getlayoutsections",
      "getlightningactions",
      "getlocation",
      "getlocalproperty",
      "getnotifications",
      "getonlinestatus",
      "getpicklist",
      "getplatform",
      "getquickactions",
      "getrecordtypeinfo",
      "getrelatedlists",
      "getrtfimages",
      "getsearchlayoutfields",
      "getsetting",
      "getsettingattachment",
      "getsobjectschema",
      "getunfilteredpicklist",
      "images",
      "interruptsync",
      "listviewinfo",
      "listviewmetadata",
      "lookupfieldvalue",
      "logmessage",
      "lookupobject",
      "mail",
      "marknotifications",
      "objecttypeforid",
      "print",
      "queryattachment",
      "querycontent",
      "read",
      "readattachment",
      "readsffile",
      "refreshlogin",
      "registerobjectnavigation",
      "registerdispatchtohomeapp",
      "registersync",
      "removenotification",
      "saveas",
      "scanbarcode",
      "scanobject",
      "searchresults",
      "select",
      "setautosyncstatus",
      "setcontenttitle",
      "setleavepagemessage",
      "setonlinestatus",
      "soqlquery",
      "showcreate",
      "sobjectexists",
      "syncdata",
      "syncinfo",
      "update",
      "updatequery",
      "userinfo",
      "userphoto",
      "viewlist",
      "viewobject",
      "viewrelated",
      "readbluetooth",
      "readbluetoothdevice",
    };

    /// <summary>
    /// Shape of one script message: the action name, its request, and the callback name; DataMember
    /// names give the JSON keys.
    /// </summary>
    [DataContract]
    public class HybridMessage
    {
      [DataMember(Name = "action")]
      public string Action { get; set; }
      [DataMember(Name = "data")]
      public JSAPI.RequestObject Data { get; set; }
      [DataMember(Name = "callback")]
      public string Callback { get; set; }
    }

    /// <summary>
    /// Used both for incoming requests and for the responses that Response builds. Data and Args
    /// are typed object, so after deserialization they can hold a JObject, which
    /// GetRequestFromMessage and GetArgsFromRequest convert into a dictionary.
    /// </summary>
    [DataContract]
    public class RequestObject
    {
      [DataMember(Name = "type")]
      public string Type { get; set; }
      [DataMember(Name = "object")]
      public string ObjectType { get; set; }
      [DataMember(Name = "fieldName")]
      public string FieldName { get; set; }
      [DataMember(Name = "data")]
      public object Data { get; set; }
      [DataMember(Name = "args")]
      public object Args { get; set; }
    }


    /// <summary>
    /// Turns dispatch to the home app or object navigation on or off. When enabled, the registered
    /// action names and object types are captured into a delegate stored in
    /// GlobalDispatchToHomeAppHandler, and that delegate decides later whether a script navigation
    /// request is handled here.
    /// </summary>
    protected Task JSAPI_registerdispatchtohomeapp(JSAPI.RequestObject request, System.Collections.Generic.Dictionary<string, object> dict, JSAPI.JSAPICallback callback)
    {
      bool supportingOlderVersion = false;
      // The flag is set only by JSAPI_registerobjectnavigation; when it is absent the value stays
      // false and the newer dispatch mode is used.
      dict.TryGetBoolFromStringValue("forRegisterObjectNavigation", out supportingOlderVersion);
      bool enabled;
      // A missing or unparsable "enabled" leaves enabled false, so it also counts as
      // unregistering, and the reply reports it as not registered.
      if (!dict.TryGetBoolFromStringValue("enabled", out enabled) || !enabled)
      {
        log.Info(supportingOlderVersion ? "JSAPI Unregistering for ObjectNavigation" : "JSAPI Unregistering for Dispatch to Home App");
        App.currentSession.DispatchToHomeAppHandler = null;
        GlobalDispatchToHomeAppHandler = null;
      }
      else
      {
        System.Collections.Generic.List<string> actions = new System.Collections.Generic.List<string>();
        object argsraw;
        // The values are copied only when they convert to a List<string>. convertJObjectToDict
        // makes that list only for an array of plain values, so an array of objects leaves the
        // list empty.
        if (dict.TryGetValue("actions", out argsraw))
        {
          (argsraw as System.Collections.Generic.List<string>)?.ForEach((str) =>
          {
            actions.Add(str);
          });
        }

        System.Collections.Generic.List<string> objectTypes = new System.Collections.Generic.List<string>();
        if (dict.TryGetValue("objects", out argsraw))
        {
          (argsraw as System.Collections.Generic.List<string>)?.ForEach((str) =>
          {
            objectTypes.Add(str);
          });
        }

        // A new registration replaces the earlier delegate, together with the lists it captured.
        App.currentSession.DispatchToHomeAppHandler = this;
        GlobalDispatchToHomeAppHandler = (jsDict) =>
        {
          if (!supportingOlderVersion)
          {
            object action;
            // The match ignores case, so an incoming "GoHome" matches a registered "gohome".
            if (jsDict.TryGetValue("action", out action) && actions.Any(i => i.Equals(action as string, StringComparison.OrdinalIgnoreCase)))
            {
              // Request is for a dispatch to home.
              CallJSHandler?.Invoke("dispatchToHomeApp", jsDict);
              return true;
            }

            return false;
          }
          
          // Older mode: the parameters dictionary is cast through dynamic to Dictionary<string,
          // string>.
          System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
          if (jsDict.ContainsKey("parameters"))
            parameters = (dynamic)jsDict["parameters"];

          object objectNavAction;
          if (jsDict.TryGetValue("action", out objectNavAction) && actions.Any(i => i.Equals(objectNavAction as string, StringComparison.OrdinalIgnoreCase)))
          {
            string objectNavObjectType;
            // Both the action and the object type must be registered. Id may be missing, in which
            // case null is passed on.
            if (parameters.TryGetValue("object", out objectNavObjectType) && objectTypes.Any(i => i.Equals(objectNavObjectType, StringComparison.OrdinalIgnoreCase)))
            {
              parameters.TryGetValue("Id", out var objectNavId);
              var dataDict = new System.Collections.Generic.Dictionary<string, object>
                              { { "action", objectNavAction }, { "object", objectNavObjectType }, { "Id", objectNavId } };

              CallJSHandler?.Invoke("objectNavigation", dataDict);
              return true;
            }
          }

          // Reached only in older mode when no object navigation matched. The comparison is an
          // ordinal string equality, so it is case-sensitive, and a missing action never equals
          // "goHome".
          if ((dynamic)objectNavAction == "goHome")
          {
            // What to do if JS sends a home request..
            Device.BeginInvokeOnMainThread(async () =>
            {
              // Navigation changes the UI, so it is queued on the main thread, and the delegate
              // returns true without waiting for the pops to finish.
              var topPg = App.CurrentApp.GetTopPage();
              var pgStack = topPg?.Navigation?.NavigationStack ?? null;

              // Pops one page at a time until only the root page is left.
              while (pgStack != null && pgStack.Count > 1)
                await xpulsar.Navigation.LUNavigation.PopAsync();
            });

            return true;
          }

          return false;
        };
      }

      var data = new System.Collections.Generic.Dictionary<string, string>();
      data.Add("registered", BoolUtil.fromBoolean(enabled));

      // The response type follows the endpoint used, for example registerobjectnavigationResponse
      // when the request came through JSAPI_registerobjectnavigation.
      var result = Response(supportingOlderVersion ? "registerobjectnavigationResponse" : "registerdispatchtohomeappResponse", data);

      // Nothing here is awaited, so the callback runs before the method returns and a completed
      // task is returned.
      callback(result);
      return Task.FromResult(true);
    }

    protected Task JSAPI_registerobjectnavigation(JSAPI.RequestObject request, System.Collections.Generic.Dictionary<string, object> dict, JSAPI.JSAPICallback callback)
    {
      // Writes the flag into the caller's dictionary, so the caller sees the added key afterwards.
      dict["forRegisterObjectNavigation"] = "true";
      return JSAPI_registerdispatchtohomeapp(request, dict, callback);
    }

    /// <summary>
    /// Builds an HTTP request from "resource" and from the optional "options" (method, body,
    /// headers). A text body is returned as a string; any other body is returned as a base64 data
    /// URI.
    /// </summary>
    protected async Task JSAPI_callout(JSAPI.RequestObject request, System.Collections.Generic.Dictionary<string, object> dict, JSAPI.JSAPICallback callback)
    {
      JSAPI.RequestObject response = null;
      string url;
      dict.TryGetStringValue("resource", out url);
      if (string.IsNullOrWhiteSpace(url))
        response = ErrorResponse("callout: no url resource provided!");
      
      dict.TryGetValue("options", out object options);
      System.Collections.Generic.Dictionary<string, object> optionsDict = (options as System.Collections.Generic.Dictionary<string, object>) ?? new System.Collections.Generic.Dictionary<string, object>();

      // Missing options, method, body or headers become an empty dictionary or null, so the
      // request falls back to GET with no body and no extra headers.
      optionsDict.TryGetStringValue("method", out var method);
      optionsDict.TryGetStringValue("body", out var body);
      optionsDict.TryGetValue("headers", out object hdrs);
      System.Collections.Generic.Dictionary<string, object> headersDict = (hdrs as System.Collections.Generic.Dictionary<string, object>) ?? new System.Collections.Generic.Dictionary<string, object>();

      try
      {
        using (HttpClient client = new HttpClient())
        {
          client.Timeout = TimeSpan.FromSeconds(60);
          
          // The method string is used as given, so "post" and "POST" both reach HttpMethod
          // unchanged.
          HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
          req.Headers.UserAgent.TryParseAdd(App.CurrentApp.AppUserAgent);

          // Set any custom headers added from the JS.
          System.Collections.Generic.Dictionary<string, string> failedHeaders = new System.Collections.Generic.Dictionary<string, string>();

          // Non-string and blank header values are skipped. Headers that request headers reject,
          // such as content headers like Content-Type, are kept in failedHeaders to be set on the
          // content.
          foreach (var item in headersDict)
          {
            var itemValue = item.Value as string;
            if (string.IsNullOrWhiteSpace(itemValue))
              continue;

            if (!req.Headers.TryAddWithoutValidation(item.Key, itemValue))
              failedHeaders.TryAdd(item.Key, itemValue);
          }

          if (!string.IsNullOrWhiteSpace(body))
          {
            // Some requests will have a body, so found headers that would conflict with StringContent, such as
            // Content-Type. Set those after creating the StringContent..
            var content = new StringContent(body, System.Text.Encoding.UTF8);

            // Headers that the request rejected are applied only when there is a body.
            // Content-Type is cleared first because StringContent sets text/plain with a UTF-8
            // charset, and adding the script's value without clearing would give the header two
            // values.
            foreach (var item in failedHeaders)
            {
              if (string.Equals(item.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                content.Headers.ContentType = null;

              if (!content.Headers.TryAddWithoutValidation(item.Key, item.Value))
                log.Warn($"JSAPI Callout Warning: Invalid request header '{item.Key}' could not be used..");
            }

            req.Content = content;
          }

          HttpResponseMessage resp = await client.SendAsync(req);
          if (resp?.IsSuccessStatusCode == true)
          {
            if (resp.Content != null)
            {
              var mediaType = resp.Content.Headers.ContentType?.MediaType;
              string dataByteString = null;
                              
              // A missing media type is treated as text. For example, an image/png response
              // becomes "data:image/png;base64," followed by the encoded bytes.
              if (string.IsNullOrWhiteSpace(mediaType) || MimeTypes.MimeTypeMap.IsTextType(mediaType))
              {
                dataByteString = await resp.Content.ReadAsStringAsync();
              }
              else
              {
                var bytes = await resp.Content.ReadAsByteArrayAsync();
                if (bytes != null)
                {
                  var base64 = System.Convert.ToBase64String(bytes);
                  dataByteString = $"data:{mediaType};base64,{base64}";
                }
              }

              if (dataByteString == null)
                return;

              // Success
              var respDict = new System.Collections.Generic.Dictionary<string, string>();
              respDict.Add("url", url);
              // StatusCode.ToString() gives the enum name, so a 200 response is reported as "OK",
              // not "200".
              respDict.Add("status", resp.StatusCode.ToString());
              respDict.Add("body", dataByteString);

              response = Response("calloutResponse", respDict);
              return;
            }
          }

          // Reached for a non-success status or a response without content; the error text
          // includes the status code and url.
          var error = $"JSAPI callout error: http response code {resp?.StatusCode} ({url})";
          response = ErrorResponse(error);
        }
      }
      catch (System.Exception e)
      {
        response = ErrorResponse("JSAPI callout error: " + e.Message);
      }
      finally
      {
        // Runs on every path, including exceptions and early returns, so the callback is invoked
        // once with whatever response holds.
        callback.Invoke(response);
      }
    }
    
    /// <summary>
    /// Logs the message at error level and returns a response of type "error" whose Data is the
    /// message text.
    /// </summary>
    private RequestObject ErrorResponse(string message)
    {
      log.Error(message);
      return Response("error", message);
    }

    private RequestObject Response(string type, object data, string objectType = null, string fieldName = null)
    {
      JSAPI.RequestObject output = new JSAPI.RequestObject();
      output.Type = type;
      output.ObjectType = objectType;
      output.FieldName = fieldName;
      output.Data = data;
      return output;
    }

    /// <summary>
    /// A null message returns null and leaves datadict null. Otherwise datadict is an empty
    /// dictionary unless the request's data deserialized into a JObject.
    /// </summary>
    public JSAPI.RequestObject GetRequestFromMessage(string message, out System.Collections.Generic.Dictionary<string, object> datadict)
    {
      datadict = null;
      if(message == null)
        return null;

      HybridMessage hybridMessage = Serializer.Deserialize<HybridMessage>(message);
      var requestObject = hybridMessage.Data;
      var jsonObject = requestObject?.Data;
      datadict = new System.Collections.Generic.Dictionary<string, object>();

      var jsonObjectType = jsonObject?.GetType()?.Name;
      // Matched by type name, so only a JObject is converted; arrays or plain values in "data"
      // leave the dictionary empty.
      if (jsonObjectType == "JObject")
        datadict = convertJObjectToDict(jsonObject as Newtonsoft.Json.Linq.JObject);

      return requestObject;
    }

    /// <summary>
    /// Converts the request's args the same way. A null request or non-object args give an empty
    /// dictionary, never null.
    /// </summary>
    public System.Collections.Generic.IDictionary<string, object> GetArgsFromRequest(JSAPI.RequestObject request)
    {
      System.Collections.Generic.Dictionary<string, object> datadict = new System.Collections.Generic.Dictionary<string, object>();
      var argsObject = request?.Args;
      var argsObjType = argsObject?.GetType()?.Name;
      if (argsObjType == "JObject")
        datadict = convertJObjectToDict(argsObject as Newtonsoft.Json.Linq.JObject);
      return datadict;
    }

    /// <summary>
    /// Converts JSON recursively. Objects become dictionaries, and an empty object becomes an empty
    /// Dictionary&lt;string, string&gt;. Arrays become lists, and the element type is chosen from
    /// the first element only. Any other value is cast to string. For example,
    /// {"actions":["a","b"],"n":5,"o":{}} becomes actions = List&lt;string&gt;{"a","b"}, n = "5"
    /// and o = an empty dictionary.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, object> convertJObjectToDict(Newtonsoft.Json.Linq.JObject obj) {
      System.Collections.Generic.IDictionary<string, Newtonsoft.Json.Linq.JToken> keyValues = obj as System.Collections.Generic.IDictionary<string, Newtonsoft.Json.Linq.JToken>;
      System.Collections.Generic.Dictionary<string, object> dict = keyValues.ToDictionary<System.Collections.Generic.KeyValuePair<string, Newtonsoft.Json.Linq.JToken>, string, object>(pair => pair.Key, pair =>
      {
        if(pair.Value.GetType().Name == "JObject") {
          if(!pair.Value.HasValues)
            return new System.Collections.Generic.Dictionary<string, string>();

          return convertJObjectToDict(pair.Value as Newtonsoft.Json.Linq.JObject);
        }
        else if(pair.Value.GetType().Name == "JArray") {

          var jarray = pair.Value as Newtonsoft.Json.Linq.JArray;
          // An empty array becomes an empty List<string>, so it still passes the List<string>
          // casts in the handlers.
          if(!jarray.HasValues)
            return new System.Collections.Generic.List<string>();

          var type = jarray.First.GetType().Name;
          if(type.Equals("JValue"))
            return new System.Collections.Generic.List<string>(
              from x in (pair.Value as Newtonsoft.Json.Linq.JArray) select (string) x);

          return new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>(
            from x in (pair.Value as Newtonsoft.Json.Linq.JArray) select convertJObjectToDict(x as Newtonsoft.Json.Linq.JObject));
        }

        return (string) pair.Value;
      });

      return dict;
    }

    /// <summary>
    /// The home button is shown only for SObjectPage, and it is set before the push so that the new
    /// page starts with the right value.
    /// </summary>
    async Task PushAsync(Xamarin.Forms.Page pg)
    {
      xpulsar.Navigation.LUNavigation.HomeButtonVisibility = pg is SObjectPage;
      await xpulsar.Navigation.LUNavigation.PushAsync(pg);
    }

    // JS Supported..
    protected async Task JSAPI_viewObject(JSAPI.RequestObject request, System.Collections.Generic.Dictionary<string, object> dict, JSAPI.JSAPICallback callback) {
      // Completed when the pushed record page is dismissed, or with null when pushing throws, so
      // the script's callback waits until the user leaves the page.
      var tcs = new TaskCompletionSource<string>();
      // "id" and "object" are required: a missing key throws KeyNotFoundException before anything
      // is pushed.
      var objId = dict["id"] as string;
      var objectType = dict["object"] as string;
      var mode = SFLayoutMode.LayoutModeDisplay;

      if(dict.ContainsKey("mode")) {
        var modeStr = dict["mode"] as string;
        if(modeStr != null && modeStr.Equals("objectHome", StringComparison.OrdinalIgnoreCase))
          mode = SFLayoutMode.LayoutModeDisplay;
      }

      await Device.InvokeOnMainThreadAsync(async () => {
        try {
          // Pushing a page must happen on the main thread; the outer await only waits for the
          // push, not for the page to be dismissed.
          await Util.ViewUtil.PushDetailPageForObject(objId, objectType, null, false, mode, null, (success, objIdResult) => {
            // onAfterDismiss
            tcs.SetResult(objIdResult);
          });
        }
        catch (Exception e) {
          var msg = "JSAPI_viewObject : " + e.Message;
          log.Error(msg);
          tcs.SetResult(null);
        }
      });
      // a record page closes with no id, so the id that was shown is answered
      callback(Response("viewObjectResponse", await tcs.Task ?? objId, objectType));
    }

    // JS Supported..
    protected async Task JSAPI_deletesffile(JSAPI.RequestObject request, System.Collections.Generic.Dictionary<string, object> dict, JSAPI.JSAPICallback callback) { 
      RequestObject outresponse = null;
      // The ids are copied only when "documentIdList" converted to a List<string>, that is, from a
      // non-empty array of plain values; otherwise an empty list is passed.
      var documentIdList = new Garnovia.StringList();
      object documentIdListRaw;
      if (dict.TryGetValue("documentIdList", out documentIdListRaw)) { 
        (documentIdListRaw as System.Collections.Generic.List<string>)?.ForEach((str) => {
          documentIdList.Add(str);
        });
      }
      // The returned code is compared with DB_RESULT_OK. Any other code gives a generic error, and
      // the ErrorContainer passed in is not read afterwards.
      var _response = SfSub.deleteLinkedContentDocument(new Garnovia.ErrorContainer(), documentIdList);
      if (_response != (int)Garnovia.DbResult_t.DB_RESULT_OK) {
        outresponse = ErrorResponse("DeleteSFFile failed. See log for more details.");
      } else {
        outresponse = Response("deleteSFFileResponse", "Ok");
      }
      callback.Invoke(outresponse);
    }
  }
}
