using System;
using System.Threading.Tasks;

namespace xpulsar.Util
{
    // For now we just need an atomic integer and the memory at the location doesn't really matter.
    public static class LockAtom
    {
        public const int LOCKLESS_INIT = 0;  // Initial value for lock less mode, centralized for clarity
        public const int LOCKLESS_UNSET = 0;
        public const int LOCKLESS_SET = 1;

        /// <summary>
        /// Compare-and-swap from 0 to 1. Returns true only for the caller that flipped the value,
        /// so only one holder exists at a time.
        /// </summary>
        public static bool TrySet(ref int lockRef)
        {
            var initialLock = System.Threading.Interlocked.CompareExchange(ref lockRef, LockAtom.LOCKLESS_SET, LockAtom.LOCKLESS_UNSET);
            bool result = initialLock == LOCKLESS_UNSET;
            return result;
        }

        public static bool TrySet(Atom atom)
        {
            return TrySet(ref atom.val);
        }

        /// <summary>
        /// Busy-waits with no yield or timeout. It is not reentrant, so a holder that calls this
        /// again on the same lock never returns.
        /// </summary>
        public static void SpinSet(ref int lockRef)
        {
            bool success;
            do
            {
                success = TrySet(ref lockRef);
            }
            while (!success);
        }

        public static void SpinSet(Atom atom)
        {
            SpinSet(ref atom.val);
        }

        // Unset is the same no matter which is used.
        public static void Unset(ref int lockRef)
        {
            // Unconditional, so any caller can release the lock, not only its holder.
            System.Threading.Interlocked.Exchange(ref lockRef, LOCKLESS_UNSET);
        }

        public static void Unset(Atom atom)
        {
            Unset(ref atom.val);
        }

        // With this property the caller can call either SpinUnset() or Unset() depending on what they think is clearer, since the architecture is the same behind the scenes.
        public static void SpinUnset(ref int lockRef)
        {
            Unset(ref lockRef);
        }

        public static void SpinUnset(Atom atom)
        {
            Unset(ref atom.val);
        }

        public static void SpinSetScope(ref int lockRef, Action continueFunc) 
        {
            SpinSet(ref lockRef);

            try
            {
                // Exceptions are logged and swallowed, never rethrown. The finally block still
                // releases the lock.
                continueFunc();
            }
            catch (Exception err)
            {
                System.Diagnostics.Debugger.Break();
                log.Error($"OOPS: {err}");
            }
            finally
            {
                SpinUnset(ref lockRef);
            }
        }

        public static void SpinSetScope(Atom atom, Action continueFunc)
        {
            SpinSetScope(ref atom.val, continueFunc);
        }

        public static async Task SpinSetScopeAsync(Atom atom, Func<Task> continueFunc)
        {
            // The lock is held across the await, so other threads spin for the whole async
            // operation.
            SpinSet(ref atom.val);

            try
            {
                await continueFunc();
            }
            catch (Exception err)
            {
                System.Diagnostics.Debugger.Break();
                log.Error($"Exception: {err}");
            }
            finally
            {
                SpinUnset(ref atom.val);
            }
        }

        // A simple object that we will hand out which has a shared integer reference.
        public class Atom
        {
            public int val;
        }
    }
}
