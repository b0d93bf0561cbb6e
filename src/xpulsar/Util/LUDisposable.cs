using System;
using System.Collections.Generic;

namespace xpulsar.Util
{
    // A LUDisposePool is a collection of disposables, which are normally weakly referenced.
    // It is itself disposable, and when disposed, it disposes any undisposed disposables it's ref'ing.
    // If a LUDisposePool is disposed, the pool will release its refs from its collection of disposables.
    // Actions are held strongly, so they run when the pool is flushed.
    public static class LUDisposableExtension
    {
        public static void Dispose(this LUDisposable luDisposable, bool disposing)
        {
            // Disposing twice does nothing.
            if (luDisposable.IsDisposed)
            {
                return;
            }

            luDisposable.IsDisposed = true;
            if (disposing)
            {
                // The pool is flushed only for explicit disposal, not from a finalizer.
                luDisposable.Pool?.Flush();
            }
            luDisposable.ManagedDispose();
        }

        // The disposable can only be an IDisposable, so that we can ref count it properly
        public static void AddDisposable(this LUDisposable luDisposable, IDisposable disp)
        {
            if (disp == null)
            {
                ErrorUtil.LUAssert(false);
                log.Warn($"Ignoring adding null disposable for {luDisposable.GetType().Name} {luDisposable.GetHashCode()} ...");
                return;
            }
            if (disp is LUDisposable retDisp)
            {
                lock (retDisp)
                {
                    // A second owner is unexpected. The count still rises, so Flush skips disposal
                    // until every owner has flushed.
                    if (++retDisp.RetainCount > 1)
                    {
                        ErrorUtil.LUAssert(false);
                    }
                }
            }
            // Held weakly, so the pool does not keep the object alive. A target that has already
            // been collected is simply skipped.
            var wr = new WeakReference<IDisposable>(disp);
            var pool = GetDisposablePool(luDisposable);
            pool.AddDisposable(wr);
        }

        // The disposable must be an Action which takes no parameters
        public static void AddDisposable(this LUDisposable luDisposable, Action dispAction)
        {
            if (dispAction == null)
            {
                ErrorUtil.LUAssert(false);
                log.Warn($"Ignoring adding null disposable action for {luDisposable.GetType().Name} {luDisposable.GetHashCode()} ...");
                return;
            }
            // Held strongly, since a lambda is often referenced only by the pool and would
            // otherwise be collected before it runs.
            var pool = GetDisposablePool(luDisposable);
            pool.AddDisposable(dispAction);
        }

        static LUDisposePool GetDisposablePool(LUDisposable luDisposable)
        {
            // Locked so concurrent first calls create only one pool.
            lock (luDisposable)
            {
                var pool = luDisposable.Pool;
                if (pool == null)
                {
                    pool = new LUDisposePool();
                    luDisposable.Pool = pool;
                }

                return pool;
            }
        }
    }

    // The Pool is used to keep track of disposables (actually possibly disposable objects)
    public class LUDisposePool
    {
        private IList<object> Disposables { get; }

        public LUDisposePool()
        {
            Disposables = new List<object>();
        }

        public void AddDisposable(object obj)
        {
            ErrorUtil.LUAssert(obj is WeakReference<IDisposable> || obj is Action);

            lock (this)
            {
                Disposables.Add(obj);
            }
        }

        // Transfers ownership of the Dispoble references to the receiving Pool
        public void MoveTo(LUDisposable other)
        {
            // Locks the target before this pool. Locking in the opposite order elsewhere could
            // deadlock.
            lock (other)
            {
                if (other.Pool == null)
                {
                    other.Pool = new LUDisposePool();
                }
                lock (this)
                {
                    foreach (object f in Disposables)
                    {
                        other.Pool.AddDisposable(f);
                    }
                    Disposables.Clear();
                }
            }
        }

        public void Flush()
        {
            lock (this)
            {
                foreach (object o in Disposables)
                {
                    if (o is WeakReference<IDisposable> wr)
                    {
                        wr.TryGetTarget(out IDisposable disp);
                        if (disp != null)
                        {
                            if (disp is LUDisposable luDisp)
                            {
                                lock (luDisp)
                                {
                                    luDisp.RetainCount--;
                                    if (luDisp.RetainCount >= 1)
                                    {
                                        // Another owner still holds this object, so it is left
                                        // undisposed.
                                        continue; // continue with the next object
                                    }
                                }
                            }
                            // Exceptions from Dispose are not caught here, unlike actions, so a
                            // failure stops the flush and skips the Clear.
                            disp.Dispose();
                        }
                    } 
                    else if (o is Action dispAction) 
                    {
                        try 
                        {
                            dispAction();
                        }
                        catch(Exception err)
                        {
                            log.Error($"Exception while disposing : {err}");
                        }
                    }
                }
                Disposables.Clear();
            }
        }
    }
}
