using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.Util;

namespace xpulsar
{

    /// <summary>
    /// Guards actions per ILockout so a repeat trigger is dropped while the first is still running.
    /// </summary>
    public static class LockoutExtension
    {
        // A hash of the lockout to a bool.
        // If the cache contains the lockout and the bool is true then the guarded function is in the process of being performed.
        private static Dictionary<int, bool> lockCache { get; }

        static LockoutExtension()
        {
            lockCache = new Dictionary<int, bool>();
        }

        public static void PurgeLockoutCache()
        {
            lock(lockCache) {
                log.Info(string.Format("LockoutExtention: Purging {0} item(s)...", lockCache.Count));
                lockCache.Clear();
            }
        }

        private static bool AcquiredLock(ILockout lockout)
        {
            // Locks are keyed by hash code, so two lockouts with equal hashes block each other.
            var lockHash = lockout.GetHashCode();
            lock(lockCache) {
                var locked = false;
                if (!lockCache.TryGetValue(lockHash, out locked))
                {
                    lockCache.Add(lockHash, false);
                }

                // A lockout already held is dropped, not queued; the caller's action is skipped
                // silently.
                if (locked) {
                    log.Warn(string.Format("LockoutExtention: DROPPED!: {0} {1}", lockout.ToString(), lockHash));
                    return false;
                }

                lockCache[lockHash] = true;
                log.Debug(string.Format("LockoutExtention:   LOCKED {0} {1}", lockout.ToString(), lockHash));
                return true; // we've got the lockout
            }
        }

        private static void RelinquishLock(ILockout lockout)
        {
            var lockHash = lockout.GetHashCode();
            lock(lockCache) {
                var locked = false;
                /// <remarks>
                /// This should always be true, otherwise this means some code is calling RelinquishLock without ever calling AcquireLock in the first place.
                /// </remarks>
                if (lockCache.TryGetValue(lockHash, out locked))
                {
                    ErrorUtil.LUAssert(locked, string.Format("LockoutExtention: UNEXPECTED!: {0} {1}", lockout.ToString(), lockHash));
                    lockCache[lockHash] = false; // release it
                    log.Debug(string.Format("LockoutExtention: UNLOCKED {0} {1}", lockout.ToString(), lockHash));
                    return;
                }
                // at least one thing is in the cache (some function locked) yet missing this item then this could be a hash error
                if (lockCache.Count > 0) {
                    ErrorUtil.LUAssert(false, string.Format("LockoutExtention: MISSING!: {0} {1}", lockout.ToString(), lockHash));
                    return;
                }
            }
        }

        /// <summary>
        /// Lockout mechanism for UI calls with simple synchronous work inside the callback
        /// (no coroutine stuff, if you want to check, use AcquireLockAsync )
        /// </summary>
        public static void AcquireLock(this ILockout thisLockout, Action proceedFunc)
        {
            // Exceptions from the action are logged and swallowed, and the lock is always
            // released.
            if (AcquiredLock(thisLockout)) {
                try {
                    proceedFunc();
                } catch(Exception ex){
                    log.Error("AcquireLock : " + ex.Message);
                    log.Error(ex.StackTrace);
                } finally {
                    RelinquishLock(thisLockout);
                }
            }
        }

        public static void AcquireLockDebounce(this ILockout thisLockout, int millis, Action proceedFuncMaybeAsync)
        {
            if (AcquiredLock(thisLockout)) {
                try {
                    // We want the lock to stop the user from triggering an event before
                    // we've given up control, so we must relinquish it async.
                    // It'd be better to have some proper instrumentation here, but this
                    // should be effectively debouncing.
                    Task.Run(async () => {
                        try {
                            await Task.Delay(millis);
                        } finally {
                            RelinquishLock(thisLockout);
                        }
                    });
                    proceedFuncMaybeAsync();
                } catch(Exception ex){
                    log.Error("AcquireLockDebounce : " + ex.Message);
                    log.Error(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Lockout mechanism for UI calls using Coroutine aware action
        /// </summary>
        public static async Task AcquireLockAsync(this ILockout thisLockout, Func<Task> proceedFunc)
        {
            // The lock is held until the awaited work completes; failures are logged and not
            // rethrown.
            if (AcquiredLock(thisLockout)) {
                try {
                    await proceedFunc();
                } catch(Exception ex){
                    log.Error("AcquireLockAsync : " + ex.Message);
                    log.Error(ex.StackTrace);
                } finally {
                    RelinquishLock(thisLockout);
                }
            }
        }
    }
}
