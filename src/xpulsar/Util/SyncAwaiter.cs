using Garnovia;
using System;
using System.Threading.Tasks;
using static xpulsar.Setting;

namespace xpulsar.Util
{
    public class SyncAwaiter : IMessageObserver, IDisposable
    {
        /// isDisposed flag so we don't continually dispose ourselves
        private bool disposed = false;

        /// called every time an update happens, and returns true if we still need to be observing
        /// if we get false, we know we are done waiting and should return back to the caller
        public Func<bool> Update { get; set; }

        private TaskCompletionSource<bool> _tcsSync = new TaskCompletionSource<bool>();
        public SyncAwaiter(Func<bool> update = null, SyncArgs args = null)
        {
            Update = update;

            //when notifications for syncing activity come across the event bus, call our sync update
            this.Subscribe<UserSession>(NOTIF_SYNC_DONE, SyncUpdate);
            this.Subscribe<UserSession>(NOTIF_SYNC_STARTED, SyncUpdate);
            this.Subscribe<UserSession>(NOTIF_SYNC_UPDATE, SyncUpdate);

            // Caller-supplied args are used as given; only the default args get
            // initializeForNormalSync.
            var syncargs = args == null ? new SyncArgs() : args;
            if (args == null)
                syncargs.initializeForNormalSync();

            // Runs after the subscriptions, so notifications raised once the sync starts reach
            // SyncUpdate. The task's result is always false.
            App.currentSession.SyncInBackgroundIfPossible(syncargs).ContinueWith(t => {
                try
                {
                    // The sync ending and a false result from Update can both complete the task;
                    // whichever comes second throws InvalidOperationException, which is swallowed
                    // here and below.
                    _tcsSync.SetResult(false);
                }
                catch (System.InvalidOperationException e)
                {
                    ;
                }
                return;
            });
        }

        ~SyncAwaiter()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes later calls, including the finalizer's, do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            else
                this.UnsubscribeAll<UserSession>();

            disposed = true;
        }

        public Task Task { get { return _tcsSync.Task; } }

        /// called every time a sync update notification comes in. this will see if we should be done, or continue
        private void SyncUpdate(UserSession sesh)
        {
            // The local copy keeps the null check and the call on the same delegate if Update is
            // reassigned meanwhile.
            var t = Update;
            if (t != null)
            {
                // A false result ends the wait. With no Update set, only the end of the sync
                // completes the task.
                var completed = t();
                if (!completed)
                {
                    try
                    {
                        _tcsSync.SetResult(false);
                    }
                    catch (System.InvalidOperationException e)
                    {
                        ;
                    }
                }
            }
        }
    }

    /**
     * Reloads the document subsystem in the background, using the task system instead of callbacks.
     */
    public class DocSyncAwaiter : IMessageObserver, IDisposable
    {
        /// isDisposed flag so we don't continually dispose ourselves
        private bool disposed = false;

        /// called once the document sync has finished
        private Action _completion;
        public Action Completion { get { return _completion; } set { _completion = value; } }

        private TaskCompletionSource<bool> _tcsSync = new TaskCompletionSource<bool>();
        public DocSyncAwaiter(Action completion = null)
        {
            Completion = completion;

            // When no sync would run, this completes at once without subscribing: Completion runs
            // inside the constructor and Task is already finished on return.
            if (!UserSession.WouldSync(false,false)) {
                log.Info("DocSyncAwaiter: Will not sync/await document subsystem because UserSession would not sync...");
                SyncComplete(App.currentSession);
               return;
            }

            //when notifications for syncing activity come across the event bus, call our sync update
            this.Subscribe<UserSession>(NOTIF_DOC_SYNC_FINISHED, SyncComplete);
            App.currentSession.DocSub.reloadInBackground();
        }

        ~DocSyncAwaiter()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            else
                this.UnsubscribeAll<UserSession>();

            disposed = true;
        }

        public Task Task { get { return _tcsSync.Task; } }

        /// called when the document sync has finished; runs the completion and releases the awaiter
        private void SyncComplete(object ignored)
        {
            var t = Completion;
            if (t != null)
                t();

            try
            {
                _tcsSync.SetResult(true);
            }
            catch (System.InvalidOperationException e)
            {
                ;
            }

            // Unsubscribes after the first finish notification, so Completion runs at most once
            // per subscription.
            Dispose();
        }
    }
}
