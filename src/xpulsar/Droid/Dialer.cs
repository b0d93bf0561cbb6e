/*
 * Starts an Android phone dial and exposes its outcome as a task. DialPhone checks its input,
 * reserves the single pending completion source, subscribes a one-shot handler to
 * DialerActivity.PhoneDialed and launches that activity with a request id. The handler later
 * completes the task as canceled, faulted or with the call times.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.Dialer))]
namespace xpulsar.Droid
{
    public class Dialer : IDialer
    {
        /// <summary>
        /// Pending dial's completion source, or null when no dial is active; every failing check in
        /// DialPhone and the event handler set it back to null.
        /// </summary>
        TaskCompletionSource<DialerResult> _completionSource;
        int _requestId;


        public bool CanDialPhone
        {
            get
            {
                var intent = new Intent(Intent.ActionDial);
                // True only if some installed app can handle ActionDial.
                return intent.ResolveActivity(Android.App.Application.Context.PackageManager) != null;
            }
        }

        public Task<DialerResult> DialPhone(string phoneNumber)
        {
            var requestId = GetRequestId();
            var tcs = new TaskCompletionSource<DialerResult>(requestId);
            // Atomically installs tcs only when the slot is empty; a non-null previous value means
            // another dial is pending, which is left untouched.
            if (Interlocked.CompareExchange(ref _completionSource, tcs, null) != null)
            {
                return Task.FromException<DialerResult>(new InvalidOperationException("Only one operation can be active at a time"));
            }

            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                // Frees the slot reserved above so later calls are not rejected.
                Interlocked.Exchange(ref _completionSource, null);
                return Task.FromException<DialerResult>(new ArgumentException("No phone number specified"));
            }

            if (!CanDialPhone)
            {
                Interlocked.Exchange(ref _completionSource, null);
                return Task.FromException<DialerResult>(new InvalidOperationException("Cannot perform phone dialing"));
            }
           
            EventHandler<PhoneDialedEventArgs> handler = null;
            // The handler empties the slot and unsubscribes itself before looking at the args, so
            // it acts at most once; it needs the variable declared first to remove itself.
            handler = (source, args) =>
            {
                TaskCompletionSource<DialerResult> completionSource = Interlocked.Exchange(ref _completionSource, null);

                DialerActivity.PhoneDialed -= handler;

                // Args carrying another request id end the handler without completing this task.
                if (args.RequestId != requestId)
                {
                    return;
                }

                if (args.IsCanceled)
                {
                    completionSource.SetCanceled();
                }
                else if (args.Error != null)
                {
                    completionSource.SetException(args.Error);
                }
                else
                {
                    completionSource.SetResult(new DialerResult(args.Telephone, args.CallStartTime, args.CallEndTime));
                }
            };

            DialerActivity.PhoneDialed += handler;
            // The activity uses requestId as its request code and echoes it back in the event
            // args.
            Android.App.Application.Context.StartActivity(CreateDialerIntent(requestId, phoneNumber));
            return _completionSource.Task;
        }

        Intent CreateDialerIntent(int id, string telephone, bool tasked = true)
        {
            var intent = new Intent(Android.App.Application.Context, typeof(DialerActivity));
            intent.PutExtra(DialerActivity.ExtraId, id);
            intent.PutExtra(DialerActivity.ExtraTelephone, telephone);
            intent.PutExtra(DialerActivity.ExtraTasked, tasked);
            intent.SetFlags(ActivityFlags.NewTask);
            return intent;
        }

        int GetRequestId()
        {
            int id = _requestId;
            // Wraps after int.MaxValue: a counter at int.MaxValue returns that value, and the next
            // call returns 0.
            if (_requestId == int.MaxValue)
            {
                _requestId = 0;
            }
            else
            {
                _requestId++;
            }

            return id;
        }
    }

}
