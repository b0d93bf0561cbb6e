/*
 * Keeps two kinds of state for push messaging. Registration state lives in the account's
 * Properties under three keys: the push service token, the device record id the server returns,
 * and the time of the last server registration. Every setter saves the account through the client
 * right away. Local notifications are one JSON document held by the PulsarNotifications store.
 * Each change reads the whole list, edits it in memory, writes it all back and then announces it
 * through MessagingCenter. Native code adds notifications, and app code reads, removes and marks
 * them and handles clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Json;
using Salesforce;
using Xamarin.Auth;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.ComponentModel;
using Garnovia;
using PCLStorage;
using xpulsar.Util;

namespace xpulsar
{
    /// <summary>
    /// Stores the device's push registration on the Salesforce account and keeps the local
    /// notification list, which is persisted as JSON through Garnovia.PulsarNotifications.
    /// </summary>
    public class PushMessaging
    {
        /// <summary>
        /// These are keys in the account's Properties: REGISTRATION_ID holds the push service token
        /// and DEVICE_ID holds the id the server returned for this device.
        /// </summary>
        private static readonly String LAST_SFDC_REGISTRATION_TIME = "last_registration_change";
    	private static readonly String REGISTRATION_ID = "c2dm_registration_id";
        private static readonly String DEVICE_ID = "deviceId";

        /// <summary>
        /// These are key names for the field dictionary sent to the registration endpoint, and
        /// RegisterSFDCPushNotification fills in CONNECTION_TOKEN itself.
        /// </summary>
        public static String ANDROID_GCM = "androidGcm";
		public static String SERVICE_TYPE = "ServiceType";
		public static String CONNECTION_TOKEN = "ConnectionToken";
		public static String APPLICATION_BUNDLE = "ApplicationBundle";
        private static String FIELD_ID = "id";
		protected static int REGISTRATION_STATUS_SUCCEEDED = 0;
	    protected static int REGISTRATION_STATUS_FAILED = 1;
	    protected static int UNREGISTRATION_STATUS_SUCCEEDED = 2;
	    protected static int UNREGISTRATION_STATUS_FAILED = 3;
		
	    /// <summary>
	    /// These are message names for MessagingCenter, and a subscriber only receives a message if
	    /// it registers with the same sender type and, for the record message, an object argument.
	    /// </summary>
	    public static string PUSH_NOTIFICATION_RECEIVED = "PUSH_NOTIFICATION_RECEIVED";
        public static string PUSH_NOTIFICATION_CLICKED = "PUSH_NOTIFICATION_CLICKED";
	    public static string PUSH_NOTIFICATION_CLICKED_NAVIGATE_TO_RECORD = "PUSH_NOTIFICATION_CLICKED_NAVIGATE_TO_RECORD";

        /// <summary>
        /// Each method prefixes the message with the tag and passes it to the shared log at the
        /// matching level.
        /// </summary>
        public static class PushLogger
        {
            private static readonly string TAG = "PushMessaging";
            public static void i(string message) { log.Info(TAG + ": " + message); }
            public static void w(string message) { log.Warn(TAG + ": " + message); }
            public static void d(string message) { log.Debug(TAG + ": " + message); }
            public static void e(string message) { log.Error(TAG + ": " + message); }
        }

        /**
         * This class serves as a js to c# mapping for serializing our local
         * notifications store.
         */
        public class PulsarNotificationList
        {
			/// <summary>
			/// pendingNotificationTotal is kept apart from the list: AddLocalNotification raises it
			/// by one, and RemoveLocalNotification recomputes it as the number of unread entries.
			/// </summary>
			[DefaultValue(0)]
            public int pendingNotificationTotal { get; set; }
		    /// <summary>
		    /// The list stays null when the stored JSON has no notifications, so every reader here
		    /// checks it before use.
		    /// </summary>
		    public List<PulsarNotification> notifications { get; set; }

            /// <summary>
            /// The list itself is the sender, so subscribers must register for
            /// PulsarNotificationList to get this message.
            /// </summary>
            public void NotifyPushNotificationReceived()
            {
                MessagingCenter.Send(this, PUSH_NOTIFICATION_RECEIVED);
            }

            /// <summary>
            /// Builds a plain dictionary tree for the app side, where unread becomes 1 or 0 and
            /// data is passed on as the same dictionary object. A null list gives an empty
            /// notifications array rather than null, so one unread entry gives
            /// {pendingNotificationTotal, notifications: [{..., unread: 1}]}.
            /// </summary>
            public Dictionary<string, object> Serialize()
            {
                List<Dictionary<string, object>> serializedNotifications = new List<Dictionary<string, object>>();
                if (notifications != null)
                {
                    for (int i = 0; i < notifications.Count; i++)
                    {
                        var notification = notifications[i];
                        serializedNotifications.Add(new Dictionary<string, object>(){
                            {"id", notification.id},
                            {"title", notification.title},
                            {"body", notification.body},
                            {"timestamp", notification.timestamp},
                            {"unread", notification.unread ? 1 : 0},
                            {"data", notification.data},
                        });
                    }
                }

                return new Dictionary<string, object>(){
                    {"pendingNotificationTotal", pendingNotificationTotal},
                    {"notifications", serializedNotifications}
                };
            }

            /// <summary>
            /// A null or empty id gives false, so the caller skips saving. With no list yet any id
            /// counts as new, and otherwise an id is new only if no stored notification already has
            /// it.
            /// </summary>
            public Boolean shouldSaveNotificationId(string notifId)
            {
                if (String.IsNullOrEmpty(notifId))
                    return false;

                return notifications != null ? !notifications.Any(notif => notif.id == notifId) : true;
            }
        }

		/**
		 * This class serves as a js to c# mapping for serializing our local
		 * notifications store.
		 */
		public class PulsarNotification
		{
			public string id { get; set; }
			public string title { get; set; }
			public string body { get; set; }
			public string timestamp { get; set; }
			[DefaultValue(true)]
			public bool unread { get; set; }
			public Dictionary<string, object> data { get; set; }

            public void AskToNavigateToNotificationsTab()
            {
                MessagingCenter.Send(this, PUSH_NOTIFICATION_CLICKED);
            }
            
            /// <summary>
            /// The id and object type are packed into a string dictionary sent as an object
            /// argument, so subscribers cast it back and read the keys id and objectType.
            /// </summary>
            public void AskToNavigateToRecord(string id, string objectType)
            {
                Dictionary<string, string> args = new Dictionary<string, string>();
                args.Add("id", id);
                args.Add("objectType", objectType);

                MessagingCenter.Send<PulsarNotification, object>(this, PUSH_NOTIFICATION_CLICKED_NAVIGATE_TO_RECORD, args);
            }
		}
        
        /// <summary>
        /// The token is added to fields under CONNECTION_TOKEN, which changes the caller's
        /// dictionary; if that key is already present, Add throws and the method logs and returns
        /// null. When the response has an id, the token, device id and time are all stored;
        /// otherwise only the token is stored and null is returned. Null is also returned when
        /// there is no client or no fields.
        /// </summary>
        public static String RegisterSFDCPushNotification(String registrationId, Dictionary<string, JsonValue> fields, ISalesforceUser account)
        {
            try
            {
                var client = App.currentSession.Client;
                if (client != null && fields != null)
                {
                    fields.Add(CONNECTION_TOKEN, registrationId);
                    var sfdcRegistrationInfo = SendRegisterPushNotificationRequest(fields, client);
                    String deviceSFDCId;
                    if (sfdcRegistrationInfo.TryGetValue(FIELD_ID, out deviceSFDCId))
                    {
                        SetRegistrationInfo(client, registrationId, deviceSFDCId, account);
                    }
                    else
                    {
                        SetRegistrationId(client, registrationId, account);
                    }
                    return deviceSFDCId;
                }
            }
            catch (Exception e)
            {
                PushMessaging.PushLogger.e("Push notification registration failed: " + e);
            }

            return null;
        }
        
        /// <summary>
        /// Flattens the server's JSON object to strings: string values lose their quotes, other
        /// values keep their JSON text, and null values are dropped. Any failure, including a
        /// response that is not a JSON object, is logged and gives an empty dictionary, which the
        /// caller treats as having no id.
        /// </summary>
        public static Dictionary<string, string> SendRegisterPushNotificationRequest(Dictionary<string, JsonValue> requestBodyJsonFields, SalesforceClient client)
        {
            try
            {
                string responseJson = client.RegisterForPushMessaging(new PushRegistrationResource() { Options = requestBodyJsonFields });

                // Response is id of device on success or a json error obj (ie. duplicate device)
                var regResult = new Dictionary<string, string>();
                var obj = JsonValue.Parse(responseJson) as JsonObject;
                foreach (var pair in obj)
                {
                    JsonValue jsonValue = pair.Value;
                    if (jsonValue != null)
                    {
                        if (jsonValue.JsonType != JsonType.String)
                        {
                            regResult[pair.Key] = jsonValue.ToString();
                        }
                        else
                        {
                            regResult[pair.Key] = (string) jsonValue;
                        }
                    }
                }
                return regResult;
            }
            catch (Exception e)
            {
                PushMessaging.PushLogger.e("SendRegisterPushNotificationRequest exception : " + e);
                return new Dictionary<string, string>();
            }
         }

        public static void SetRegistrationId(SalesforceClient client, String registrationId, ISalesforceUser account)
        {
            account.Properties[REGISTRATION_ID] = registrationId;
            client.Save(account);
        }
                
        /// <summary>
        /// This is true once a push token is stored, whether or not the server registration
        /// succeeded; IsRegisteredWithSFDC checks the server device id instead.
        /// </summary>
        public static bool IsRegistered(ISalesforceUser account)
        {
            String registrationId;
            return account.Properties.TryGetValue(REGISTRATION_ID, out registrationId) && registrationId != null;
        }
                
        /// <summary>
        /// Only the server device id is removed, so IsRegistered stays true while
        /// IsRegisteredWithSFDC becomes false; ClearRegistrationInfo removes all three keys.
        /// </summary>
        public static void clearSFDCRegistrationInfo(SalesforceClient client, ISalesforceUser account)
        {
            account.Properties.Remove(DEVICE_ID);
            client.Save(account);
        }
        
        public static bool IsRegisteredWithSFDC(ISalesforceUser account)
        {
            String deviceId;
            return account.Properties.TryGetValue(DEVICE_ID, out deviceId) && deviceId != null;
        }
               
        /// <summary>
        /// Returns null when no device id is stored.
        /// </summary>
        public static String GetDeviceId(ISalesforceUser account)
        {
            String deviceId;
            account.Properties.TryGetValue(DEVICE_ID, out deviceId);
            return deviceId;
        }
                
        /// <summary>
        /// The value is stored as the decimal text of the given number, the same key that
        /// SetRegistrationInfo fills with Unix milliseconds.
        /// </summary>
        public static void SetLastRegistrationTime(SalesforceClient client, long lastRegistrationTime, ISalesforceUser account)
        {
            account.Properties[LAST_SFDC_REGISTRATION_TIME] = lastRegistrationTime.ToString();
            client.Save(account);
        }
                
        public static void ClearRegistrationInfo(SalesforceClient client, ISalesforceUser account)
        {
            account.Properties.Remove(REGISTRATION_ID);
            account.Properties.Remove(DEVICE_ID);
            account.Properties.Remove(LAST_SFDC_REGISTRATION_TIME);
            client.Save(account);
        }

        /// <summary>
        /// All three keys are written and the account is saved once, with the time taken as the
        /// current UTC time in Unix milliseconds.
        /// </summary>
        private static void SetRegistrationInfo(SalesforceClient client, String registrationId, String deviceId, ISalesforceUser account)
        {
            account.Properties[REGISTRATION_ID] = registrationId;
            account.Properties[DEVICE_ID] = deviceId;
            account.Properties[LAST_SFDC_REGISTRATION_TIME] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
            client.Save(account);
        }
        
		//
        // Local Notification
        //
        
        /**
         * Methods called by native iOS and Android code
         */
        public static void AddLocalNotification(string messageTitle, string messageBody, string messageTime, IDictionary<string, string> data)
        {
            // Reads the stored list, appends one notification and writes the whole list back, and
            // the received message goes out only after a successful write.
            var localNotifList = GetLocalNotifications();

            // notifId stays null when data has no nid; the new entry then gets a fresh GUID and no
            // duplicate check is made.
            string notifId = null;
            // data may be null, so it is checked before it is read.
            if (data != null && data.TryGetValue("nid", out notifId))
            {
                // A repeated or empty nid ends the call here and leaves the stored list and count
                // unchanged.
                if (!localNotifList.shouldSaveNotificationId(notifId))
                    return;
            }

			// The count rises for every saved notification, and here that happens even before the
			// list exists.
			localNotifList.pendingNotificationTotal += 1;
			if (localNotifList.notifications == null)
				localNotifList.notifications = new List<PulsarNotification>();

            // With a sid the payload keeps only the record id and its object type, and every other
            // key is dropped; for example data {nid: n1, sid: X} gives {recordid: X, objectType:
            // SObjectTypeForId(X)}. Without a sid every key is copied with its string value.
            Dictionary<string, object> payloadData = null;
            String recordId;
            if (data != null && data.TryGetValue("sid", out recordId))
            {
                payloadData = new Dictionary<string, object>();
                payloadData["recordid"] = recordId;
                payloadData["objectType"] = SFObjectInfo.SObjectTypeForId(recordId);
            }
            else
            {
                payloadData = data != null
                               ? data.ToDictionary(pair => pair.Key, pair => (object) pair.Value)
                               : null;
            }

            localNotifList.notifications.Add(new PulsarNotification()
            {
                id = notifId ?? Guid.NewGuid().ToString(),
                title = messageTitle,
                body = messageBody,
                timestamp = messageTime,
                unread = true,
                data = payloadData
						});

            if (SetLocalNotifications(localNotifList))
            {
                localNotifList.NotifyPushNotificationReceived();
            }
        }
        
		/**
		 * Methods called by APP code
		 */

        public static PulsarNotificationList GetLocalNotifications()
        {
            // A null result from deserializing is replaced by an empty list object, whose
            // notifications is still null.
            var notifsJson = Garnovia.PulsarNotifications.getNotificationsJSON();
            var notifList = JsonConvert.DeserializeObject<PulsarNotificationList>(notifsJson);

			if (notifList == null)
				notifList = new PulsarNotificationList();

            return notifList;
        }

        public static Dictionary<string, object> GetSerializedLocalNotifications()
        {
            var notifsJson = Garnovia.PulsarNotifications.getNotificationsJSON();
            // The conversion goes through the string-based helper so that JSON a caller already
            // holds can be converted the same way.
            return SerializeLocalNotificationsFromString(notifsJson);
        }

        public static Dictionary<string, object> SerializeLocalNotificationsFromString(string jsonNotifications)
        {
            var notifList = JsonConvert.DeserializeObject<PulsarNotificationList>(jsonNotifications);
            if (notifList == null)
            {
                notifList = new PulsarNotificationList();
            }
            return notifList.Serialize();
        }

        public static bool SetLocalNotifications(PulsarNotificationList notifList)
        {
            // The whole list replaces what was stored, and the false result comes with an
            // assertion.
            string notifJson = JsonConvert.SerializeObject(notifList);

            if (notifJson != null)
            {
                Garnovia.PulsarNotifications.setLocalNotificationsJSON(notifJson);
                return true;
            }

            ErrorUtil.LUAssert(false, "Assert: Something went wrong saving local notifications..");
            return false;
        }

        public static bool MarkLocalNotifications(List<string> notifIdList)
        {
            // Marking is done entirely by the store on the given ids, passed in its StringList
            // type.
            return Garnovia.PulsarNotifications.markNotifications(new StringList(notifIdList));
        }

        public static bool RemoveLocalNotification(string notificationId)
        {
            // An id of * clears every notification, and any other id removes the entries with that
            // id. Nothing is written and false is returned when the list is null, the id is empty
            // or no entry matched.
            var notifList = GetLocalNotifications();
			if (notifList.notifications != null && !String.IsNullOrEmpty(notificationId))
            {
                // -1 marks the * case so that the save below still runs when no removal count is
                // known.
                var result = -1;
                if (notificationId.Equals("*"))
                {
                    notifList.notifications.Clear();
                } else {
                    result = notifList.notifications.RemoveAll(notif => notif.id == notificationId);
                }

                // For example, with entries a (read), b (unread) and c (unread), removing a gives
                // a result of 1 and a pending total of 2.
                if (result != 0)
                {
                    // The pending count is the number of unread notifications left.
                    notifList.pendingNotificationTotal = notifList.notifications.Count(notif => notif.unread);
                    return SetLocalNotifications(notifList);
                }
            }
            return false;
        }

        public static void HandlePushNotificationClick(String recordId, String objectType)
        {
            // A new empty notification is made only to act as the message sender.
            PulsarNotification notif = new PulsarNotification();

            // A missing object type is derived from the record id, and if either is still empty
            // the user is sent to the notifications tab instead of a record.
            if (string.IsNullOrEmpty(objectType))
            {
                objectType = SFObjectInfo.SObjectTypeForId(recordId);
            }

            if(!string.IsNullOrEmpty(recordId) && !string.IsNullOrEmpty(objectType))
                notif.AskToNavigateToRecord(recordId, objectType);
            else
                notif.AskToNavigateToNotificationsTab();
        }

    }
}
