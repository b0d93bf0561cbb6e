using System;
using System.Threading;
using System.Threading.Tasks;

namespace xpulsar.Droid
{
    public static class TaskFactoryExtensions
    {
        /// <summary>
        /// Runs the action at once and then again after every interval, on a pool thread, until
        /// the token is cancelled (by the action itself or by the token's own timeout).
        /// </summary>
        public static Task StartNewTaskContinuously(this TaskFactory factory, Action action, CancellationToken cancellationToken, TimeSpan interval)
        {
            return factory.StartNew(async () =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    action();
                    try
                    {
                        await Task.Delay(interval, cancellationToken);
                    }
                    catch (TaskCanceledException)
                    {
                        break;
                    }
                }
            }, cancellationToken, TaskCreationOptions.None, TaskScheduler.Default).Unwrap();
        }
    }
}
