// Stand-in for the Android main thread (Looper/Handler): one thread that runs a queue of work and timers.
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandIn
{
    /// <summary>
    /// The stand-in phone's main (UI) thread. Prepare() makes the calling thread the main thread
    /// and installs a SynchronizationContext on it; Run() then runs queued work and due timers
    /// until Quit(). Post/PostDelayed may be called from any thread.
    /// </summary>
    public static class MainLooper
    {
        sealed class Entry
        {
            public long Due;
            public long Seq;
            public Action Action;
        }

        static readonly object _lock = new object();
        static readonly List<Entry> _queue = new List<Entry>();
        static long _seq;
        static bool _quit;
        static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();

        public static Thread Thread { get; private set; }

        public static bool IsPrepared => Thread != null;

        public static bool IsMainThread => Thread != null && Thread.CurrentThread == Thread;

        /// <summary>Called for an exception that a queued action throws; the loop goes on. Default: print it.</summary>
        public static Action<Exception> UnhandledException = e => StandInConsole.WriteLine("E/MainLooper: " + e);

        /// <summary>Makes the calling thread the main thread (once); later calls from it do nothing.</summary>
        public static void Prepare()
        {
            lock (_lock) {
                if (Thread != null) {
                    if (Thread != Thread.CurrentThread)
                        throw new InvalidOperationException("The main thread is already another thread.");
                    return;
                }
                Thread = Thread.CurrentThread;
            }
            SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext());
        }

        public static void Post(Action action) => PostDelayed(action, TimeSpan.Zero);

        public static void PostDelayed(Action action, TimeSpan delay)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            lock (_lock) {
                var entry = new Entry { Due = _clock.ElapsedMilliseconds + (long)Math.Max(0, delay.TotalMilliseconds), Seq = _seq++, Action = action };
                int i = _queue.Count;
                while (i > 0 && (_queue[i - 1].Due > entry.Due))
                    i--;
                _queue.Insert(i, entry);
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Runs the queue on the main thread until Quit() is called.</summary>
        public static void Run()
        {
            CheckMainThread();
            lock (_lock)
                _quit = false;
            while (true) {
                Action next;
                lock (_lock) {
                    next = null;
                    while (next == null && !_quit) {
                        long now = _clock.ElapsedMilliseconds;
                        if (_queue.Count > 0 && _queue[0].Due <= now) {
                            next = _queue[0].Action;
                            _queue.RemoveAt(0);
                        } else {
                            int wait = _queue.Count > 0 ? (int)Math.Min(int.MaxValue, _queue[0].Due - now) : Timeout.Infinite;
                            Monitor.Wait(_lock, wait);
                        }
                    }
                    if (next == null)
                        return;
                }
                Invoke(next);
            }
        }

        /// <summary>
        /// Runs, on the main thread, the work that was due when it was called (not what that work posts),
        /// then returns the number of actions run. For a host that runs the loop in steps.
        /// </summary>
        public static int RunPending()
        {
            CheckMainThread();
            int count = 0;
            long before;
            lock (_lock)
                before = _seq;
            while (true) {
                Action next = null;
                lock (_lock) {
                    // Work posted while this runs waits for the next call, so that the screen can
                    // lay pages out between the two, as a device does between messages.
                    long now = _clock.ElapsedMilliseconds;
                    int i = _queue.FindIndex(e => e.Due <= now && e.Seq < before);
                    if (i >= 0) {
                        next = _queue[i].Action;
                        _queue.RemoveAt(i);
                    }
                }
                if (next == null)
                    return count;
                Invoke(next);
                count++;
            }
        }

        /// <summary>
        /// Waits on the main thread, up to the timeout, until work is due, work is posted or Wake()
        /// is called. For a host that runs the loop in steps.
        /// </summary>
        public static void WaitForWork(TimeSpan timeout)
        {
            CheckMainThread();
            lock (_lock) {
                long wait = timeout < TimeSpan.Zero ? long.MaxValue : (long)timeout.TotalMilliseconds;
                if (_queue.Count > 0)
                    wait = Math.Min(wait, Math.Max(0, _queue[0].Due - _clock.ElapsedMilliseconds));
                if (wait > 0)
                    Monitor.Wait(_lock, wait == long.MaxValue ? Timeout.Infinite : (int)Math.Min(int.MaxValue, wait));
            }
        }

        /// <summary>Ends a WaitForWork (input has come, say).</summary>
        public static void Wake()
        {
            lock (_lock)
                Monitor.PulseAll(_lock);
        }

        /// <summary>Makes Run() return after the action it is running.</summary>
        public static void Quit()
        {
            lock (_lock) {
                _quit = true;
                Monitor.PulseAll(_lock);
            }
        }

        static void Invoke(Action action)
        {
            try {
                action();
            } catch (Exception e) {
                UnhandledException?.Invoke(e);
            }
        }

        static void CheckMainThread()
        {
            if (!IsMainThread)
                throw new InvalidOperationException("MainLooper.Run must be called on the main thread (call Prepare or Forms.Init there first).");
        }
    }

    /// <summary>Sends awaits and Post calls made on the main thread back to the main thread's queue.</summary>
    public sealed class MainThreadSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => MainLooper.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (MainLooper.IsMainThread) {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim()) {
                MainLooper.Post(() => {
                    try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw new System.Reflection.TargetInvocationException(error);
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
