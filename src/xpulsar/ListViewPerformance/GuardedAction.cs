/*
 * Base classes for asynchronous actions: ExecuteGuarded awaits Execute with any exception caught
 * and dropped, then always awaits ExecuteAfter, so callers of ExecuteGuarded do not see failures
 * from Execute. Subclasses supply Execute and may override ExecuteAfter and Dispose.
 */
using System;
using System.Threading.Tasks;

namespace xpulsar.ListViewPerformance
{
	public abstract class GuardedAction : IGuardedAction
	{
		public async Task ExecuteGuarded()
		{
			try
			{
				await Execute();
			}
			catch (Exception)
			{
			}
			finally
			{
				await ExecuteAfter();
			}
		}

		protected abstract Task Execute();

		protected virtual Task ExecuteAfter()
		{
			return Task.CompletedTask;
		}

		public virtual void Dispose()
		{
		}
	}


	public abstract class GuardedAction<TParameter> : IGuardedAction<TParameter>
	{
		public async Task ExecuteGuarded(TParameter parameter)
		{
			try
			{
				await Execute(parameter);
			}
			catch (Exception)
			{
			}
			finally
			{
				await ExecuteAfter();
			}
		}

		protected abstract Task Execute(TParameter parameter);

		protected virtual Task ExecuteAfter()
		{
			return Task.CompletedTask;
		}

		public virtual void Dispose()
		{
		}
	}
}
