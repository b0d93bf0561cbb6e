/*
 * Adds a strongly held DataContext to the guarded actions: RegisterDataContext stores it, Execute
 * overrides read it, and Dispose drops the reference so the action no longer keeps the context
 * alive. DataContext is null until registration.
 */
namespace xpulsar.ListViewPerformance
{
	public abstract class GuardedDataContextAction<TDataContext> : GuardedAction, IGuardedDataContextAction<TDataContext> where TDataContext : class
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


	public abstract class GuardedDataContextAction<TDataContext, TParameter> : GuardedAction<TParameter>, IGuardedDataContextAction<TDataContext, TParameter> where TDataContext : class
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
