/*
 * Declares builders that produce commands, either plain or typed by item, and receive a messaging
 * center by injection. The data-context variants also accept a context object through
 * RegisterDataContext. That context must be a reference type.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace xpulsar.ListViewPerformance
{
    public interface IAsyncGuardedCommandBuilder : ICommandBuilder, IInjector<IMessagingCenter>
    {
        ICommand BuildCommand();
    }

    public interface IAsyncGuardedCommandBuilder<TItem> : ICommandBuilder, IInjector<IMessagingCenter>
    {
        ICommand<TItem> BuildCommand();
    }

    public interface IAsyncGuardedDataContextCommandBuilder<TDataContext> : IAsyncGuardedCommandBuilder where TDataContext : class
    {
        void RegisterDataContext(TDataContext dataContext);
    }

    public interface IAsyncGuardedDataContextCommandBuilder<TDataContext, TItem> : IAsyncGuardedCommandBuilder<TItem> where TDataContext : class
    {
        void RegisterDataContext(TDataContext dataContext);
    }
}
