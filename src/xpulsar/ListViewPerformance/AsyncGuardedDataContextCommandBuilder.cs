/*
 * Command-builder bases that hold their data context, such as a view model, through a
 * WeakReference so the builder does not keep it alive. One variant passes an item to the command
 * action and one does not; both expose the same DataContext accessor.
 */
using System;

namespace xpulsar.ListViewPerformance
{
	public abstract class AsyncGuardedDataContextCommandBuilder<TDataContext, TItem> : AsyncGuardedCommandBuilder<TItem>, IAsyncGuardedDataContextCommandBuilder<TDataContext, TItem> where TDataContext : class
	{
		private WeakReference<TDataContext> _weakDataContext;
		/// <summary>
		/// RegisterDataContext must run first, or the weak reference field is null and reading
		/// throws NullReferenceException; once the target has been collected, reading throws
		/// ObjectDisposedException.
		/// </summary>
		protected TDataContext DataContext
		{
			get
			{
				if (_weakDataContext.TryGetTarget(out var dataContext))
				{
					return dataContext;
				}

				throw new ObjectDisposedException(nameof(DataContext));
			}
		}
		
		public virtual void RegisterDataContext(TDataContext dataContext)
		{
			_weakDataContext = new WeakReference<TDataContext>(dataContext);
		}
	}


	public abstract class AsyncGuardedDataContextCommandBuilder<TDataContext> : AsyncGuardedCommandBuilder, IAsyncGuardedDataContextCommandBuilder<TDataContext> where TDataContext : class
	{
		private WeakReference<TDataContext> _weakDataContext;
		protected TDataContext DataContext
		{
			get
			{
				if (_weakDataContext.TryGetTarget(out var dataContext))
				{
					return dataContext;
				}

				throw new ObjectDisposedException(nameof(DataContext));
			}
		}

		public virtual void RegisterDataContext(TDataContext dataContext)
		{
			_weakDataContext = new WeakReference<TDataContext>(dataContext);
		}
	}
}
