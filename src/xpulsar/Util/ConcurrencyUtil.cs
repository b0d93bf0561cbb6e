using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace xpulsar.Util {
    /// <summary>
    /// Parallel helpers for running work over a sequence.
    /// </summary>
    public static class ConcurrencyUtil {
        public static async Task BatchProcess<T>(IEnumerable<T> enumerable, Func<T, Task> performWork)
        {
            // Defaults the concurrency to the number of processors.
            int i = Environment.ProcessorCount;
            await BatchProcess(enumerable, performWork, i);
        }
        public static async Task BatchProcess<T>(IEnumerable<T> enumerable, Func<T, Task> performWork, int maxConcurrency) =>
            await Task.Run(() => {
                using SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(0, maxConcurrency);
                List<Task> tasks = new List<Task>();
                foreach (var item in enumerable) {
                    var task = Task.Run(async () => {
                        await concurrencySemaphore.WaitAsync();
                        try {
                            await performWork(item);
                        }
                        catch (Exception ex) {
                            // Failures from individual items are logged and swallowed, so one
                            // failing item does not stop the batch.
                            log.Error("BatchProcess: " + ex.Message);
                        }
                        finally {
                            concurrencySemaphore.Release();
                        }
                    });
                    tasks.Add(task);
                }
                concurrencySemaphore.Release(maxConcurrency);
                // Blocks a thread-pool thread rather than the caller, because the whole method
                // runs inside Task.Run.
                Task.WaitAll(tasks.ToArray());
            });

        /// <summary>
        /// count must equal the number of items in thisSource. If it is larger, the wait never
        /// ends; if it is smaller, the method returns before all the work is done.
        /// </summary>
        public static void ConcurrentForEach<T>(this IEnumerable<T> thisSource, int count, Action<int, T> performWorkFn)
        {
            using (ErrorUtil.MethodTraceScope()) {
                object lockPrimitive = new object();
                int finished = 0;

                int thisIdx = 0;
                foreach (T thing in thisSource) {
                    // Need a copy of the index outside of lambda below...
                    int thisIdxCopy = thisIdx++;
                    /* I think this is preferred to 'ThreadPool' usage... */
                    Task.Run(() => {
                        // finally counts the job even when performWorkFn throws. The exception
                        // itself goes unobserved on the task.
                        try {
                            performWorkFn(thisIdxCopy, thing);
                        }
                        finally {
                            // Track job completion...
                            lock (lockPrimitive) {
                                // The counter is incremented under the lock, so the pulse cannot
                                // be lost. The waiter checks finished while holding the same lock
                                // before it calls Wait.
                                var nextFinished = ++finished;
                                if (nextFinished == count) {
                                    Monitor.Pulse(lockPrimitive); // Can race with `Wait'...
                                }
                            }
                        }
                    });
                }
                // Wait for jobs to complete here...
                ErrorUtil.TraceBegin("blocking on data tasks...");
                lock (lockPrimitive) {
                    while (finished < count) {
                        /* “It is actually necessary to use a loop with the Wait method because
                         * of the possibility that the thread might be pulsed or interrupted when it does not
                         * own the lock. A loop enables the thread to check that a pulse occurred, rather than
                         * some other interrupting cause. Note that when a lock is in the WaitSleepJoin state
                         * and a pulse is received, the thread is signaled to move to the ready queue; in the
                         * ready queue, a thread does not have a lock. If, not having a lock, Wait could return
                         * purely because the thread received a signal (not a pulse), then the thread must
                         * block while it waits to acquire a lock again. Even if it does acquire the lock, it
                         * has to cycle around and call the Wait method again. By testing whether the condition
                         * is True, a thread can avoid these waits on the ready queue.
                        */
                        Monitor.Wait(lockPrimitive);
                    }
                }
                ErrorUtil.TraceEnd();
            }
        }
    }
}
