/*
 * Declares disposable guarded actions in four shapes: with or without a parameter, and with or
 * without a result. Each shape runs through ExecuteGuarded as a Task. The data-context variants
 * add a context object set through RegisterDataContext and read back through DataContext.
 */
using System;
using System.Threading.Tasks;

namespace xpulsar.ListViewPerformance
{
    public interface IGuardedAction : IAction, IDisposable
    {
        Task ExecuteGuarded();
    }

    public interface IGuardedAction<TParameter> : IAction, IDisposable
    {
        Task ExecuteGuarded(TParameter parameter);
    }

    public interface IGuardedResultAction<TResult> : IAction, IDisposable
    {
        Task<TResult> ExecuteGuarded();
    }

    public interface IGuardedResultAction<TParameter, TResult> : IAction, IDisposable
    {
        Task<TResult> ExecuteGuarded(TParameter parameter);
    }

    /// <summary>
    /// The four data-context interfaces each repeat the RegisterDataContext and DataContext pair
    /// instead of sharing a base interface. Code that handles them must therefore name the specific
    /// interface.
    /// </summary>
    public interface IGuardedDataContextAction<TDataContext> : IGuardedAction
    {
        void RegisterDataContext(TDataContext dataContext);
        TDataContext DataContext { get; }
    }

    public interface IGuardedDataContextAction<TDataContext, TParameter> : IGuardedAction<TParameter>
    {
        void RegisterDataContext(TDataContext dataContext);
        TDataContext DataContext { get; }
    }

    public interface IGuardedDataContextResultAction<TDataContext, TResult> : IGuardedResultAction<TResult>
    {
        void RegisterDataContext(TDataContext dataContext);
        TDataContext DataContext { get; }
    }

    public interface IGuardedDataContextResultAction<TDataContext, TParameter, TResult> : IGuardedResultAction<TParameter, TResult>
    {
        void RegisterDataContext(TDataContext dataContext);
        TDataContext DataContext { get; }
    }
}
