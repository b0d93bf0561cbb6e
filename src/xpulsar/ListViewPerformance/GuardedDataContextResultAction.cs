/*
 * Result-returning counterparts of the data-context actions: RegisterDataContext stores a strong
 * reference that Execute overrides read through DataContext, which stays null until registration.
 * Only the parameterised variant clears the reference in Dispose.
 */
namespace xpulsar.ListViewPerformance
{
	public abstract class GuardedDataContextResultAction<TDataContext, TResult> : GuardedResultAction<TResult>, IGuardedDataContextResultAction<TDataContext, TResult>
		where TDataContext : class
	{
		public virtual void RegisterDataContext(TDataContext dataContext)
		{
			DataContext = dataContext;
		}

		public TDataContext DataContext { get; private set; }
	}


	public abstract class GuardedDataContextResultAction<TDataContext, TParameter, TResult> : GuardedResultAction<TParameter, TResult>, IGuardedDataContextResultAction<TDataContext, TParameter, TResult>
		where TDataContext : class
	{
		public virtual void RegisterDataContext(TDataContext dataContext)
		{
			DataContext = dataContext;
		}

		public TDataContext DataContext { get; private set; }

		public override void Dispose()
		{
			base.Dispose();

			DataContext = null;
		}
	}
}
