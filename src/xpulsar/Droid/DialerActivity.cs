/*
 * Runs the system dialer for one request and reports what happened through the static PhoneDialed
 * event. OnCreate reads the number and id from the launch intent, registers a phone-state listener
 * and starts ActionDial for a result. OnCallStateChanged records when the call went off-hook and
 * back to idle. OnActivityResult turns those two times into a completed, canceled or error
 * outcome. OnPhoneDialed unregisters the listener and raises the event.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace xpulsar.Droid
{
    
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class DialerActivity : Activity
    {
        internal const string ExtraTelephone = "telephone";
        internal const string ExtraId = "id";
        internal const string ExtraTasked = "tasked";

        /// <summary>
        /// Starts as an empty delegate so raising it needs no null check, even with no subscribers.
        /// </summary>
        static EventHandler<PhoneDialedEventArgs> _phoneDialed = delegate { };

        string _telephone;
        int _intentId;
        LUPhoneStateListener _listener;
        DateTime? _callStartTime;
        DateTime? _callEndTime;

        internal static event EventHandler<PhoneDialedEventArgs> PhoneDialed
        {
            add
            {
                _phoneDialed += value;
            }
            remove
            {
                _phoneDialed -= value;
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // The "ran" flag lets OnCreate tell a restored activity from a fresh launch, so a
            // recreated activity does not open the dialer again.
            outState.PutBoolean("ran", true);
            outState.PutString(ExtraTelephone, _telephone);
            outState.PutInt(ExtraId, _intentId);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A saved state takes priority over the launch extras; both carry the number and id
            // under the same keys.
            var bundle = savedInstanceState ?? Intent.Extras;

            _telephone = bundle.GetString(ExtraTelephone);
            _intentId = bundle.GetInt(ExtraId, 0);
            Intent dialIntent = null;

            bool ran = bundle.GetBoolean("ran", false);

            try
            {
                if (ran == false)
                {
                    // Builds a tel: URI from the raw number; ActionDial fills in the dialer
                    // without placing the call.
                    global::Android.Net.Uri uri = global::Android.Net.Uri.Parse("tel:" + _telephone);
                    dialIntent = new Intent(Intent.ActionDial, uri);
                    _listener = new LUPhoneStateListener(OnCallStateChanged);
                    var telephonyManager = (Android.Telephony.TelephonyManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.TelephonyService);
                    // The listener must be registered before the dialer opens so the off-hook
                    // transition is not missed.
                    telephonyManager.Listen(_listener, Android.Telephony.PhoneStateListenerFlags.CallStateChanged);
                    // _intentId becomes the request code, which OnActivityResult passes on as the
                    // event's RequestId.
                    StartActivityForResult(dialIntent, _intentId);
                }
                
            }
            catch (Exception ex)
            {
                // Any failure while starting is reported as an error result and the activity
                // closes.
                OnPhoneDialed(new PhoneDialedEventArgs(_intentId, _telephone, ex));
                Finish();
            }
            finally
            {
                if (dialIntent != null)
                {
                    dialIntent.Dispose();
                }
            }
        }

        protected void OnCallStateChanged(Android.Telephony.CallState state, string incomingNumber)
        {
            // Events carrying a non-empty incoming number are ignored.
            if (!string.IsNullOrWhiteSpace(incomingNumber))
            {
                return;
            }

            // Only the first off-hook is kept as the start; an idle seen after that sets the end
            // and overwrites it on each later idle.
            if (state == Android.Telephony.CallState.Offhook && !_callStartTime.HasValue)
            {
                _callStartTime = DateTime.Now;
            }
            else if (state == Android.Telephony.CallState.Idle && _callStartTime.HasValue)
            {
                _callEndTime = DateTime.Now;
            }
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            bool isCanceled;
            // Both times set with end after start counts as a completed call.
            if (_callStartTime != null && _callEndTime != null && _callEndTime > _callStartTime)
            {
                isCanceled = false;
            }
            else if (_callStartTime == null && _callEndTime == null)
            {
                isCanceled = true;
            }
            else
            {
                Finish();

                await Task.Delay(50);
                OnPhoneDialed(new PhoneDialedEventArgs(requestCode, _telephone, new SystemException("Inconsistent state machine when dialing phone")));
                return;
            }

            Finish();

            // The event is raised 50 ms after Finish has been called.
            await Task.Delay(50);
            OnPhoneDialed(new PhoneDialedEventArgs(requestCode, _telephone, isCanceled, _callStartTime, _callEndTime));
        }

        void OnPhoneDialed(PhoneDialedEventArgs args)
        {
            if (_listener != null)
            {
                var telephonyManager = (Android.Telephony.TelephonyManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.TelephonyService);
                // Listening with None stops the callbacks; clearing the field keeps a second call
                // from unregistering again.
                telephonyManager.Listen(_listener, Android.Telephony.PhoneStateListenerFlags.None);
                _listener = null;
            }

            // The sender is always null; subscribers match results by RequestId.
            _phoneDialed(null, args);
        }
    }

    
    internal class LUPhoneStateListener : Android.Telephony.PhoneStateListener
    {
        Action<Android.Telephony.CallState, string> _callback;

        public LUPhoneStateListener(Action<Android.Telephony.CallState, string> callback)
        {
            _callback = callback;
        }

        public override void OnCallStateChanged(Android.Telephony.CallState state, string incomingNumber)
        {
            base.OnCallStateChanged(state, incomingNumber);
            _callback(state, incomingNumber);
        }
    }

    internal class PhoneDialedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Error results require a non-null exception, which the Dialer handler uses to choose the
        /// faulted branch.
        /// </summary>
        public PhoneDialedEventArgs(int id, string telephone, Exception error)
        {
            if (error == null)
            {
                throw new ArgumentNullException("error");
            }

            RequestId = id;
            Telephone = telephone;
            Error = error;
        }

        /// <summary>
        /// Non-error results leave Error null.
        /// </summary>
        public PhoneDialedEventArgs(int id, string telephone, bool isCanceled, DateTime? callStartTime, DateTime? callEndTime)
        {
            RequestId = id;
            Telephone = telephone;
            IsCanceled = isCanceled;
            CallStartTime = callStartTime;
            CallEndTime = callEndTime;
        }

        public string Telephone { get; }

        public int RequestId { get; }

        public bool IsCanceled { get; }

        public Exception Error { get; }

        public DateTime? CallStartTime { get; }

        public DateTime? CallEndTime { get; }
    }
}
