/*
 * Builds commands that run a subclass's async action, in two variants: one passes a typed
 * parameter and one ignores it. While ShouldNotifyAboutProgress is true, a run sends start and
 * finish messages through the injected messaging center, and CanExecute reports false until the
 * action ends. The busy flag lives on the builder, so every command built by the same instance
 * shares it. The messenger must be injected through the explicit IInjector interface before such a
 * command runs. The parameterless variant also runs any queued actions after each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using xpulsar.ListViewPerformance;

namespace xpulsar
{
    public abstract class AsyncGuardedCommandBuilder<TItem> : IAsyncGuardedCommandBuilder<TItem>, ICommandBuilder,
            IInjector<IMessagingCenter>
    {
        private IMessagingCenter _messenger;
        /// <summary>
        /// Read only while ShouldNotifyAboutProgress is true; otherwise the command stays
        /// executable and runs can overlap.
        /// </summary>
        bool _commandBeingExecuted = false;
        protected abstract Task ExecuteCommandAction(TItem item);
        public ICommand<TItem> BuildCommand()
        {
            // Declared before construction so the lambdas can capture the variable and call
            // ChangeCanExecute on the instance assigned next.
            ExtendedCommand<TItem> command = null;
            command = new ExtendedCommand<TItem>(
            async (model) => {
                try {
                    if (ShouldNotifyAboutProgress) {
                        _messenger.Send(this, "LongOperationStartedMessage");
                        // The flag is set before ChangeCanExecute raises CanExecuteChanged, so
                        // bound controls re-query, see false and block a second run while the
                        // action awaits.
                        _commandBeingExecuted = true;
                        command.ChangeCanExecute();
                    }

                    await ExecuteCommandAction(model);
                } catch (Exception) {

                } finally {
                    // This sits in finally, so the flag is cleared and the finish message sent
                    // whether the action completes or throws.
                    if (ShouldNotifyAboutProgress) {
                        _messenger.Send(this, "LongOperationFinishedMessage");
                        _commandBeingExecuted = false;
                        command.ChangeCanExecute();
                    }
                }
            },
            // canExecute function
            (i) => {
                if (ShouldNotifyAboutProgress) return !_commandBeingExecuted;
                return true;
            });

            return command;
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IInjector&lt;IMessagingCenter&gt;
        /// reference.
        /// </summary>
        void IInjector<IMessagingCenter>.Inject(IMessagingCenter service)
        {
            _messenger = service;
        }

        /// <summary>
        /// Subclasses override this to false to drop both the messages and the re-entry guard.
        /// </summary>
        protected virtual bool ShouldNotifyAboutProgress { get; } = true;
    }

    public abstract class AsyncGuardedCommandBuilder : IAsyncGuardedCommandBuilder, ICommandBuilder, IInjector<Xamarin.Forms.IMessagingCenter>
    {
        // queue for not executed actions
        readonly Queue<Action> _invokeAfterCommandExecutedActionQueue = new Queue<Action>();

        bool _commandBeingExecuted = false;
        Xamarin.Forms.IMessagingCenter _messenger;

        protected abstract Task ExecuteCommandAction();

        public ICommand BuildCommand()
        {
            ExtendedCommand command = null;
            command = new ExtendedCommand(
                async (ignoredParameter) => {
                    try {
                        if (ShouldNotifyAboutProgress) {
                            _messenger.Send(this, "LongOperationStartedMessage");
                            _commandBeingExecuted = true;
                            command.ChangeCanExecute();
                        }

                        await ExecuteCommandAction();
                    } catch (Exception) {

                    } finally {
                        if (ShouldNotifyAboutProgress) {
                            _messenger.Send(this, "LongOperationFinishedMessage");
                            _commandBeingExecuted = false;
                            command.ChangeCanExecute();
                        }

                        // Runs in first-in, first-out order after the flag is cleared and
                        // CanExecuteChanged is raised, and also runs when notifications are off.
                        while (_invokeAfterCommandExecutedActionQueue.Any()) {
                            _invokeAfterCommandExecutedActionQueue.Dequeue()();
                        }
                    }
                },
                // canExecute function
                (ignoredParameter) => {
                    if (ShouldNotifyAboutProgress) return !_commandBeingExecuted;
                    return true;
                });

            return command;
        }

        void IInjector<Xamarin.Forms.IMessagingCenter>.Inject(Xamarin.Forms.IMessagingCenter service)
        {
            _messenger = service;
        }

        protected virtual bool ShouldNotifyAboutProgress { get; } = true;
    }
}
