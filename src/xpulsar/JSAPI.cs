/*
 * Bridges a hybrid web view's JavaScript to native services: InitializeBridge loads and injects
 * the bridge script, registers handleJSRequest as the "JSRequest" native function, and wires
 * message subscriptions that push events back to the page through CallJSHandler. Each JavaScript
 * request is parsed, its lowercased type checked against the endpoint list, and dispatched by
 * reflection to a matching JSAPI_<type> method. Every handler receives the request, its argument
 * dictionary and a callback, and must call that callback exactly once with a response; a null
 * response becomes a generic error. A session-shutdown notification sets a shared flag after which
 * requests and their callbacks are silently dropped.
 */
using System;
using System.IO;
using System.Json;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

using xpulsar;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.Windows.Shared;
using Xamarin.Forms;


using Acr.UserDialogs;
using Newtonsoft.Json;

using xpulsar.Droid;

namespace xpulsar
{
	public partial class JSAPI : Navigation.IDispatchToHomeAppHandler, IMessageObserver, IDisposable
	{
		/// <summary>
		/// Removes the subscriptions made in InitializeBridge so that notifications no longer reach
		/// a page that is going away.
		/// </summary>
		public void Dispose() {
			this.UnsubscribeAll<UserSession>();
			this.UnsubscribeAll<PushMessaging.PulsarNotification>();
			this.UnsubscribeAll<PushMessaging.PulsarNotificationList>();
		}

		/// <summary>
		/// Guards _shouldShutdown, which is written from a message handler and read from
		/// thread-pool tasks running requests.
		/// </summary>
		private readonly object _shutdownLock = new object();
		private bool ShouldShutdown {
			get { lock (_shutdownLock) return _shouldShutdown; }
			set { lock (_shutdownLock) _shouldShutdown = value; }
		}

		/// <summary>
		/// Must run before the page issues requests, because it sets the actions and the native
		/// function the handlers and notifications rely on. The bridge script is read from the
		/// assets only on the first call and cached in _bridgeJS for later views.
		/// </summary>
		public async Task InitializeBridge(HybridWebView webView) {
			if (_bridgeJS == null) {
				using (Stream bridgeStream = await FileUtil.GetStreamFromAssetAsync("WebViewJavascriptBridge.js")) {
					using (var reader = new StreamReader(bridgeStream, Encoding.UTF8)) {
						_bridgeJS = await reader.ReadToEndAsync();
					}
				}
			}

			// These actions capture this web view, so a later call with another view rebinds PDF,
			// print and JS callbacks to the newest one.
			this.PDFRequestAction = new Action<string, string, string, string, Dictionary<string, object>, Action<string>> (
				(fileName, domNode, headerNode, footerNode, options, completion) => {
					webView.GeneratePDF(fileName, domNode, headerNode, footerNode, options, completion);
				}
			);

			this.PrintRequestAction = new Action (
				() => {
					webView.Print();
				}
			);

			this.CallJSHandler = new Action<string, object>(
				(handlerName, handlerData) => {
					webView.CallJsHandler(handlerName, handlerData);
				}
			);

			webView.RegisterNativeFunction("JSRequest", handleJSRequest);
			// The bridge script is injected after every completed load, so a page navigation or
			// reload gets a fresh copy.
			webView.LoadFinished += (sender, e) => {
				HybridWebView hybridWebView = sender as HybridWebView;
				hybridWebView.InjectJavaScript(_bridgeJS);
			};

			this.Subscribe<PushMessaging.PulsarNotification>(
				PushMessaging.PUSH_NOTIFICATION_CLICKED,
				new Action<PushMessaging.PulsarNotification> (
					(sender) => {
						this.CallJSHandler("navigateToNotificationsTab", null);
					}
				)
			);

			// Unlike the other subscriptions, this one forwards its payload so the page can open
			// the specific record.
			MessagingCenter.Subscribe<PushMessaging.PulsarNotification, object>(
				this,
				PushMessaging.PUSH_NOTIFICATION_CLICKED_NAVIGATE_TO_RECORD,
				new Action<PushMessaging.PulsarNotification, object> (
					(sender, data) => {
						this.CallJSHandler("navigateToRecordWithPotentialSync", data);
					}
				)
			);

			MessagingCenter.Subscribe<PushMessaging.PulsarNotificationList>(
				this,
				PushMessaging.PUSH_NOTIFICATION_RECEIVED,
				new Action<PushMessaging.PulsarNotificationList> (
					(sender) => {
						this.CallJSHandler("notificationReceived", null);
					}
				)
			);

			// Once the session is shutting down, the handler unsubscribes itself and raises the
			// flag checked in handleJSRequest and in each response callback.
			this.Subscribe<UserSession>(
				Setting.NOTIF_SESSION_WILL_SHUTDOWN,
				new Action<UserSession>(
					(sender) => {
						this.UnsubscribeAll<UserSession>();
						ShouldShutdown = true;
					}
				)
			);
		}

		private bool _shouldShutdown = false;

		/// <summary>
		/// Created lazily; DateParseHandling.None keeps date-like strings as plain strings instead
		/// of turning them into DateTime values.
		/// </summary>
		private JsonSerializer _serializer;
		public JsonSerializer Serializer {
			get {
				if (_serializer == null) {
					_serializer = new JsonSerializer(
						new JsonSerializerSettings {
							DateParseHandling = DateParseHandling.None
						}
					);
				}
				return _serializer;
			}
		}

		public ISalesforceSubsystem SfSub {
			get;
			set;
		}

		/// <summary>
		/// Arguments are file name, DOM node, header node, footer node, options and a completion
		/// taking a string; set by InitializeBridge and null until then.
		/// </summary>
		public Action<string, string, string, string, System.Collections.Generic.Dictionary<string, object>, Action<string>> PDFRequestAction;
		public Action PrintRequestAction;
		public Action<string, Object> CallJSHandler;
		public Action ExitWebViewAction;
		private bool _globalSyncRegistration = false;

		private string _bridgeJS;

		/// <summary>
		/// Expects the already-lowercased type, so "Select" and "select" are both accepted once
		/// lowered by the caller.
		/// </summary>
		private bool isValidAPICall(string calltype) {
			return VALID_API_ENDPOINTS.Contains(calltype);
		}

		/// <summary>
		/// Returns immediately with a thread-pool task; the actual work, including the reflective
		/// handler call, runs inside Task.Run.
		/// </summary>
		public Task handleJSRequest(string message, HybridWebView.JSCallback callback) {
			ErrorUtil.LUAssert(callback != null, "Assertion failure", "C:\\obdelin\\pulsarforsalesforce\\xpulsar\\xpulsar\\JSAPI.cs", "handleJSRequest", 325);

			using (var TS = ErrorUtil.MethodTraceScope("C:\\obdelin\\pulsarforsalesforce\\xpulsar\\xpulsar\\JSAPI.cs", "handleJSRequest", (int)327)) {
				return Task.Run(async () => {
					RequestObject response = null;
					try {
						Dictionary<string, object> dict;
						RequestObject request = GetRequestFromMessage(message, out dict);
						if (request != null) {
							// Lowercasing makes the type match both the endpoint list and the
							// lowercase handler names, e.g. "ReadAttachment" dispatches to
							// JSAPI_readattachment.
							string requestType = request?.Type?.ToLowerInvariant();
							if (isValidAPICall(requestType)) {
								// During shutdown the request is dropped without calling the
								// callback, so the page gets no response at all.
								if (this.ShouldShutdown) {
									log.Debug($"JSAPI call: {requestType} (SKIPPED DUE TO SESSION SHUTDOWN)");
									return;
								}

								log.Debug($"JSAPI call: {requestType}");

								string methodName = "JSAPI_" + requestType;
								// Handlers are found by name on this type, so a new endpoint needs
								// both an entry in the endpoint list and a method JSAPI_<type>
								// with the (RequestObject, Dictionary, JSAPICallback) signature
								// returning Task.
								MethodInfo methodInfo = this.GetType().GetTypeInfo().GetDeclaredMethod(methodName);

								if (methodInfo != null) {
									// Wraps the page callback: drops responses after shutdown,
									// turns a null result into an error and copies FieldName and
									// ObjectType from the request when the handler left them
									// unset, so the page can match answers to requests.
									JSAPICallback jsapiCallback = (RequestObject res) => {
										if (ShouldShutdown) {
											log.Debug($"JSAPI callback: {requestType} (SKIPPED DUE TO SESSION SHUTDOWN)");
											return;
										}
										log.Debug($"JSAPI callback: {requestType}");
										if (res == null) {
											res = ErrorResponse($"Error processing '{requestType}' request!");
										}
										if (res.FieldName == null) {
											res.FieldName = request.FieldName;
										}
										if (res.ObjectType == null) {
											res.ObjectType = request.ObjectType;
										}
										ErrorUtil.LUAssert(res.Data != null, "Assertion failure", "C:\\obdelin\\pulsarforsalesforce\\xpulsar\\xpulsar\\JSAPI.cs", "handleJSRequest", 375);
										callback(new[] { res }, false);
									};

									using (var SSS = ErrorUtil.TraceScope("Invoking JSAPI_"+requestType)) {
										// The handler's return value is cast to Task and awaited,
										// which is why even synchronous handlers return
										// Task.FromResult.
										await (Task)methodInfo.Invoke(this, new object[] { request, dict, jsapiCallback });
									}
								} else { 
									ErrorUtil.LUAssert(false, "Assertion failure", "C:\\obdelin\\pulsarforsalesforce\\xpulsar\\xpulsar\\JSAPI.cs", "handleJSRequest", 388);
									response = ErrorResponse($"internal request handling error '{requestType}'!");
								}
							} else if (requestType.StartsWith("lwc_")) {
								string result = Garnovia.PulsarLWC.lwcCall(message);
								callback(new object[] {result}, true);
							} else {
								response = ErrorResponse($"invalid request type '{requestType}'!");
							}
						} else {
							response = ErrorResponse($"invalid request format!");
						}
					}
					catch(Exception ex) {
						log.Error("handleJSRequest : " + ex.Message);
						response = ErrorResponse($"JSAPI fatal internal error (please check Pulsar log) : {ex.Message}");
					}
					// Only the error paths here set response; successful handlers answer through
					// jsapiCallback instead, so the page never receives both.
					if (response != null) {
						callback(new[] { response }, false);
					}
				});
			}
		}

		protected Task JSAPI_appversion(RequestObject request, Dictionary<string, Object> dict, JSAPICallback callback) {
			RequestObject res = Response("appversionResponse", xpulsar.GeneratedInfo.GENERATED_BUNDLE_VERSION ?? "0.0.0.0");
			callback(res);
			return Task.FromResult(false);
		}

		protected Task JSAPI_logmessage(RequestObject request, Dictionary<string, Object> dict, JSAPICallback callback) {
			// A plain string in Data is logged at the default level; otherwise the dictionary
			// supplies "message" and "level".
			string message = request.Data as string;
			
			// assume the default is "information"
			int level = 6;

			if (message == null && dict != null) {
				// provided as combo of message and level
				object msgVal;
				dict.TryGetValue("message", out msgVal);
				message = msgVal as string;

				dict.TryGetValue("level", out msgVal);
				string levelStr = msgVal as string;
				// Only "debug", "warn" and "error" (any case) change the level; any other or
				// missing level keeps the information default.
				if (levelStr != null) {
					if (levelStr.Equals("debug", StringComparison.OrdinalIgnoreCase))
						level = 7;
					else if (levelStr.Equals("warn", StringComparison.OrdinalIgnoreCase))
						level = 4;
					else if (levelStr.Equals("error", StringComparison.OrdinalIgnoreCase))
						level = 3;
				}
			}

			if (message == null) {
				callback(ErrorResponse($"missing log message"));
			} else {
				// level is only ever 7, 6, 4 or 3 here, so the default branch is not reached.
				switch (level) {
				case 7: 
					log.Debug("JSAPI: " + message);
					break;
				case 6:
					log.Info("JSAPI: " + message);
					break;
				case 4:
					log.Warn("JSAPI: " + message);
					break;
				case 3:
					log.Error("JSAPI: " + message);
					break;
				default:
					ErrorUtil.LUAssert(false, "Assertion failure", "C:\\obdelin\\pulsarforsalesforce\\xpulsar\\xpulsar\\JSAPI.cs", "JSAPI_logmessage", 482);
					break;
				}
				RequestObject res = Response("logResponse", "Ok");
				callback(res);
			}

			return Task.FromResult(false);
		}

		protected Task JSAPI_getonlinestatus(RequestObject request, Dictionary<string, Object> dict, JSAPICallback callback) {
			var OM = OnlineStatus.OnlineManager.Instance;
			// Reports true only when online mode is enabled and the device has connectivity, so
			// enabled without network reports false.
			string result = xpulsar.BoolUtil.fromBoolean((OM.OnlineEnabled && xpulsar.Util.NetworkUtil.HasConnectivity()));
			log.Info("JSAPI requested online status. Result: " + result);
			RequestObject res = Response("getOnlineStatusResponse", result);
			callback(res);
			return Task.FromResult(false);
		}

		protected Task JSAPI_setonlinestatus(RequestObject request, Dictionary<string, Object> dict, JSAPICallback callback) {
			// Get the specified param
			var val = request.Data as string;
			var OM = OnlineStatus.OnlineManager.Instance;
			// The reported result is the effective status, not the requested one: asking for true
			// while offline still returns false.
			OM.OnlineEnabled = BoolUtil.ToBoolean(val);
			string result = xpulsar.BoolUtil.fromBoolean((OM.OnlineEnabled && xpulsar.Util.NetworkUtil.HasConnectivity()));
			log.Info("JSAPI requested to set online status. Result: " + result);
			RequestObject res = Response("setOnlineStatusResponse", result);
			callback(res);
			return Task.FromResult(false);
		}

		protected Task JSAPI_select(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			RequestObject response = null;

			string query = null;
			// A missing query, a blank query, a non-select statement or a null result all leave
			// response null, which the wrapper callback turns into "Error processing 'select'
			// request!".
			if (dict.TryGetStringValue("query", out query)) {
				query = query.Trim(StringUtil.WhitespaceAndNewLineChars());
				log.Info("JSAPI select: " + query);
				if (!String.IsNullOrEmpty(query)) {
					
					// Validate this is a select query, not something like insert/update
					if (QueryUtil.isSelectQuery(query)) {
						var results = QueryUtil.executeQuery(query);
						// convert this into javascript objects!
						if (results != null) {
							response = Response("selectResponse", results, request.ObjectType);
						}
					}
				}
			}

			callback(response);
			return Task.FromResult(false);
		}

		protected Task JSAPI_read(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			RequestObject response = null;

			string objectType = request.ObjectType;
			if (objectType != null) {
				// Every argument becomes a string filter; values that are not strings become null
				// in the map passed to the statement builder.
				Dictionary<string, string> strings = dict.ToDictionary(pair => pair.Key, pair => (pair.Value as string));

				var query = QueryUtil.selectStatementFromDictionary(strings, objectType);
				log.Info("JSAPI read: " + query);
				var results = QueryUtil.executeQuery(query);
				// convert this into javascript objects!
				if (results != null) {
					response = Response("readResponse", results, objectType);
				}
			}

			callback(response);
			return Task.FromResult(false);
		}

		protected async Task JSAPI_readattachment(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			RequestObject response = null;

			bool returnB64 = true;

			string returnB64Str;
			// Defaults to returning Base64 data; a present value that Boolean.TryParse rejects,
			// such as "yes", sets returnB64 to false.
			dict.TryGetStringValue("ReturnBase64Data", out returnB64Str);
			if (!String.IsNullOrEmpty(returnB64Str))
				Boolean.TryParse(returnB64Str, out returnB64);
			// Removed so that this option is not turned into a filter column of the Attachment
			// select built below.
			dict.Remove("ReturnBase64Data");

			string attachmentId;
			if (dict.TryGetStringValue("Id", out attachmentId) && !String.IsNullOrWhiteSpace(attachmentId)) {
				log.Info("JSAPI readAttachment: " + attachmentId);
				// The file is downloaded to local storage, if needed, before the record is queried
				// so FileURL and ThumbURL can point at local copies.
				var downloadResult = await AttachmentUtil.DownloadAttachmentIfNecessary(attachmentId);
				if (!downloadResult.WasSuccessful) {
					response = ErrorResponse(downloadResult.Message);
				} else {
					Dictionary<string, string> strings = dict.ToDictionary(pair => pair.Key, pair => (pair.Value as string));

					var query = QueryUtil.selectStatementFromDictionary(strings, "Attachment");
					log.Info("JSAPI read: " + query);
					var results = QueryUtil.executeQuery(query);
					if (results != null) {
						response = Response("readAttachmentResponse", results, "Attachment");

						// An Id filter should match at most one attachment; zero matches still
						// returns the empty result list.
						ErrorUtil.LUAssert(results.Length <= 1);
						if (results.Length == 1) {
							Dictionary<string, string> resultDict = results[0];
							ErrorUtil.LUAssert(downloadResult.FilePath != null);
							// Missing paths are sent as empty strings so the page always receives
							// both URL keys.
							if (String.IsNullOrEmpty(downloadResult.FilePath))
								downloadResult.FilePath = "";
							if (String.IsNullOrEmpty(downloadResult.ThumbPath))
								downloadResult.ThumbPath = "";
							resultDict["FileURL"] = downloadResult.FilePath;
							resultDict["ThumbURL"] = downloadResult.ThumbPath;

							resultDict["ThumbBody"] = "";

							// Without Base64 the Body is blanked and ThumbBody stays empty; with
							// it, the thumbnail is also read from disk and encoded.
							if (!returnB64)
								resultDict["Body"] = "";
							else {
								ErrorUtil.LUAssert(resultDict.ContainsKey("Body") && !String.IsNullOrEmpty(resultDict["Body"]));
								var thumbFile = await FileUtil.GetFileFromPathAsync(downloadResult.ThumbPath);
								if (thumbFile != null) {
									byte[] thumbData = await thumbFile.ReadAllDataAsync();
									string thumbDataB64Str = System.Convert.ToBase64String(thumbData);
									resultDict["ThumbBody"] = thumbDataB64Str;
								}
							}

						}
					}
				}
			}

			callback(response);
		}

		protected async Task JSAPI_getrtfimages(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
		{
			RequestObject response = null;

			var objectType = request.ObjectType;
			// Object type, record Id and a synced object are checked in turn, each failure
			// answering with its own error and returning early.
			if (String.IsNullOrWhiteSpace(objectType)) {
				callback(ErrorResponse("Missing object type."));
				return;
			}
			IList<string> fields = null;
			// A missing Fields list behaves as an empty one, so the response is then an empty
			// dictionary.
			dict.TryGetStringArrayValue("Fields", out fields);
			if (fields == null)
				fields = new List<string>();

			string objectId;
			if (!dict.TryGetStringValue("Id", out objectId) || String.IsNullOrWhiteSpace(objectId)) {
				callback(ErrorResponse("Missing object Id."));
				return;
			}

			if (!SFSubUtil.Instance.HaveSObject(objectType)) {
				string error = $"{objectType} is not synced.";
				callback(ErrorResponse(error));
				return;
			}

			var sobjectSchema = SfSub.safeGetSObject(objectType);

			var translatedFields = new Dictionary<string, string>();
			// Fields missing from the schema or not rich text are only warned about and skipped;
			// the rest have server image links swapped for local ones, and null translations are
			// left out of the result.
			foreach (var field in fields) {
				var fieldSchema = sobjectSchema.getFieldSchema(field);
				if (fieldSchema == null) {
					log.Warn($"JSAPI: getrtfimages requesting an rtf field value ({objectType}, {field}) that is not a field that is present on the object.");
					continue;
				}
				var isRTF = fieldSchema.extraTypeInfo == "richtextarea";
				if (!isRTF) {
					log.Warn($"JSAPI: getrtfimages requesting an rtf field value ({objectType}, {field}) that is not an rtf entry.");
					continue;
				}
				var richString = SFObjectDataUtil.GetStringFromObject(objectId, field);
				var translatedString = await ImageUtil.ReplaceRichTextServerLinksWithLocalLinksAsync(richString);
				if (translatedString != null) {
					translatedFields.Add(field, translatedString);
				}
			}

			response = Response("getrtfimagesResponse", translatedFields);

			callback(response);
		}

		protected async Task JSAPI_readsffile(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			RequestObject response = null;

			string contentDocumentId;
			if (dict.TryGetStringValue("Id", out contentDocumentId) && !String.IsNullOrWhiteSpace(contentDocumentId)) {
				// Checked first so that a request for an unsynced Files feature fails with a
				// specific message rather than a download error.
				if (!ContentUtil.HasContentDocumentObjects()) {
					callback(ErrorResponse("readsffile failed -- Salesforce Files not synced"));
					return;
				}

				bool returnB64 = true;

				string returnB64Str;
				dict.TryGetStringValue("ReturnBase64Data", out returnB64Str);
				if (!String.IsNullOrEmpty(returnB64Str))
					Boolean.TryParse(returnB64Str, out returnB64);

				log.Info("JSAPI readsffile: " + contentDocumentId);
				var downloadResult = await ContentUtil.DownloadContentIfNecessary(contentDocumentId);
				if (!downloadResult.WasSuccessful) {
					response = ErrorResponse(downloadResult.Message);
				} else {
					// Single quotes in the version Id are doubled so the value stays inside the
					// SQL string literal.
					var query = "SELECT * FROM ContentVersion WHERE Id = '" + downloadResult.ContentVersionId?.Replace("'", "''") + "'";
					log.Info("JSAPI readsffile: " + query);
					var results = QueryUtil.executeQuery(query);
					if (results != null) {
						response = Response("readSFFileResponse", results, "ContentVersion");

						ErrorUtil.LUAssert(results.Length <= 1);
						if (results.Length == 1) {
							Dictionary<string, string> resultDict = results[0];
							ErrorUtil.LUAssert(downloadResult.FilePath != null);
							if (String.IsNullOrEmpty(downloadResult.FilePath))
								downloadResult.FilePath = "";
							if (String.IsNullOrEmpty(downloadResult.ThumbPath))
								downloadResult.ThumbPath = "";
							resultDict["FileURL"] = downloadResult.FilePath;
							resultDict["ThumbURL"] = downloadResult.ThumbPath;

							resultDict["ThumbBody"] = "";

							// VersionData is the file content column here, blanked when Base64 is
							// not wanted, mirroring Body in JSAPI_readattachment.
							if (!returnB64)
								resultDict["VersionData"] = "";
							else {
								ErrorUtil.LUAssert(resultDict.ContainsKey("VersionData") && !String.IsNullOrEmpty(resultDict["VersionData"]));
								var thumbFile = await FileUtil.GetFileFromPathAsync(downloadResult.ThumbPath);
								if (thumbFile != null) {
									byte[] thumbData = await thumbFile.ReadAllDataAsync();
									string thumbDataB64Str = System.Convert.ToBase64String(thumbData);
									resultDict["ThumbBody"] = thumbDataB64Str;
								}
							}
						}
					}
				}
			}
			
			callback(response);
		}

		protected Task JSAPI_createsffile(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			RequestObject response = null;

			string ParentId, Name, Body;
			string contentType = null;
			// ParentId, Name and Body are all required; if any is missing response stays null and
			// the wrapper reports a generic error.
			if (dict.TryGetStringValue("ParentId", out ParentId) && dict.TryGetStringValue("Name", out Name) && dict.TryGetStringValue("Body", out Body)) {
				dict.TryGetStringValue("ContentType", out contentType);
				log.Info("JSAPI createsffile: " + Name);
				var contentModel = new Garnovia.SObjectContentModel();
				contentModel.base64 = Body;
				contentModel.contentDocumentId = "";
				// Name is split for the content model: "report.pdf" gives extension "pdf" and
				// title "report".
				contentModel.extension = Path.GetExtension(Name)?.TrimStart(new char[] { '.' });
				contentModel.fileName = Name;
				contentModel.linkedEntityId = ParentId;
				contentModel.title = Path.GetFileNameWithoutExtension(Name);
				var currentDateTime = Util.DateUtil.getSalesforceDateTimeGMTFromNow();
				contentModel.currentDateTime = currentDateTime;

				// On success the page receives the new ContentDocument Id; on failure the upload's
				// message is logged and returned.
				var uploadResult = ContentUtil.UploadLinkedContentFileData(contentModel);
				if (uploadResult.WasSuccessful) {
					response = Response("createSFFileResponse", uploadResult.ContentDocumentId, "ContentDocument");

				} else {
					log.Error("JSAPI: createsffile: create failed : " + uploadResult.Message);
					response = ErrorResponse(uploadResult.Message);
				}
			}
			
			callback(response);
			return Task.FromResult(true);
		}

		protected async Task JSAPI_createsffilefromcamera(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			// ParentId is checked up front so the user is not asked for a photo that could not be
			// attached.
			if (!dict.ContainsKey("ParentId")) {
				callback(ErrorResponse($"createsffileFromCamera : no 'ParentId' specified"));
				return;
			}
			// The camera result is intercepted: a photo response adds FilePath and ContentType to
			// the original arguments and chains into the file-path upload with the page's
			// callback, while any other response passes straight through, so the page gets exactly
			// one answer.
			JSAPICallback jsCallback = async (resp) => {
				if (resp.Type == "cameraPhotoResponse") {
					var dataDict = resp.Data as Dictionary<string, string>;
					var contentType = dataDict["ContentType"];
					var filePath = dataDict["FilePath"];
					dict["FilePath"] = filePath;
					dict["ContentType"] = contentType;
					await JSAPI_createsffilefromfilepath(request, dict, callback);
				} else {
					callback(resp);
				}
			};
			await JSAPI_cameraphoto(request, dict, jsCallback);
		}

		protected async Task JSAPI_createsffilefromfilepath(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			RequestObject response = null;

			string ParentId, FilePath;
			// Both ParentId and FilePath are required; otherwise the response is null and becomes
			// a generic error.
			if (dict.TryGetStringValue("ParentId", out ParentId) && dict.TryGetStringValue("FilePath", out FilePath)) {
				log.Info("JSAPI createsffilefromfilepath: " + FilePath);

				string contentType = null;
				string Name = null;
				dict.TryGetStringValue("Name", out Name);
				dict.TryGetStringValue("ContentType", out contentType);

				// With no Name given, the file name from the path is used, e.g. "/tmp/a.jpg" gives
				// "a.jpg".
				Name = Name ?? Path.GetFileName(FilePath);

				// IsContentDocument makes the shared attachment upload path create a Salesforce
				// File rather than a classic attachment.
				AttachmentModel model = new AttachmentModel(null) {
					File = new Plugin.Media.Abstractions.MediaFile(FilePath, null),
					ContentType = contentType,
					Filename = Name,
					IsContentDocument = true
				};

				AttachmentResult uploadResult = await AttachmentUtil.UploadFileAsAttachment(ParentId, Name, model);
				if (uploadResult.WasSuccessful) {
					var resultDict = new Dictionary<string, string>();
					resultDict["AttachmentId"] = uploadResult.AttachmentId;
					// ContentVersionId is included only when the upload returned one, so the page
					// must treat that key as optional.
					if (uploadResult.ContentVersionId != null)
						resultDict["ContentVersionId"] = uploadResult.ContentVersionId;
					response = Response("createSFFileResponse", resultDict, "ContentDocument");
				} else {
					log.Error("JSAPI: createsffile: create failed");
					response = ErrorResponse(uploadResult.Message);
				}
			}

			callback(response);
		}

		protected async Task JSAPI_createattachment(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			RequestObject response = null;

			string ParentId, Name, Body;
			string contentType = null;
			// Body is Base64 file content passed as is to the upload; ContentType is optional and
			// may stay null.
			if (dict.TryGetStringValue("ParentId", out ParentId) && dict.TryGetStringValue("Name", out Name) && dict.TryGetStringValue("Body", out Body)) {
				dict.TryGetStringValue("ContentType", out contentType);
				log.Info("JSAPI createAttachment: " + Name);

				AttachmentResult uploadResult = await AttachmentUtil.UploadAttachmentFileData(ParentId, Name, Body, contentType);
				if (uploadResult.WasSuccessful) {
					response = Response("createAttachmentResponse", uploadResult.AttachmentId, "Attachment");
				} else {
					log.Error("JSAPI: CreateAttachment: create failed : " + uploadResult.Message);
					response = ErrorResponse(uploadResult.Message);
				}
			}
			
			callback(response);
		}

		protected async Task JSAPI_createattachmentfromcamera(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback) {
			// Same photo-then-upload chain as JSAPI_createsffilefromcamera, but ending in a
			// classic attachment upload.
			if (!dict.ContainsKey("ParentId")) {
				callback(ErrorResponse($"createAttachmentFromCamera : no 'ParentId' specified"));
				return;
			}
			JSAPICallback jsCallback = async (resp) => {
				if (resp.Type == "cameraPhotoResponse") {
					var dataDict = resp.Data as Dictionary<string, string>;
					var contentType = dataDict["ContentType"];
					var filePath = dataDict["FilePath"];
					dict["FilePath"] = filePath;
					dict["ContentType"] = contentType;
					await JSAPI_createattachmentfromfilepath(request, dict, callback);
				} else {
					callback(resp);
				}
			};
			await JSAPI_cameraphoto(request, dict, jsCallback);
		}
	}
}
