/*
 * Base classes for actions that produce a value: ExecuteGuarded awaits Execute, logs any exception
 * message, always awaits ExecuteAfter, then returns the result. On failure the caller gets
 * default(TResult), for example 0 for int or null for a list, instead of an exception.
 */
using System;
using System.Threading.Tasks;

namespace xpulsar.ListViewPerformance
{
	public abstract class GuardedResultAction<TResult> : IGuardedResultAction<TResult>
	{
		public async Task<TResult> ExecuteGuarded()
		{
			TResult result = default;

			try
			{
				result = await Execute();
			}
			catch (Exception e)
			{
				log.Error("ExecuteGuarded(): " + e.Message);
			}
			finally
			{
				await ExecuteAfter();
			}

			return result;
		}

		protected abstract Task<TResult> Execute();
		protected virtual Task ExecuteAfter()
		{
			return Task.CompletedTask;
		}

		public virtual void Dispose()
		{
		}
	}

	public abstract class GuardedResultAction<TParameter, TResult> : IGuardedResultAction<TParameter, TResult>
	{
		public async Task<TResult> ExecuteGuarded(TParameter parameter)
		{
			TResult result = default;

			try
			{
				result = await Execute(parameter);
			}
			catch (Exception e)
			{
				// The parameter is formatted into the message through its ToString, so each logged
				// failure names the input that caused it.
				log.Error($"ExecuteGuarded({parameter}): {e.Message}");
			}
			finally
			{
				await ExecuteAfter();
			}

			return result;
		}
		protected abstract Task<TResult> Execute(TParameter parameter);
		protected virtual Task ExecuteAfter()
		{
			return Task.CompletedTask;
		}

		public virtual void Dispose()
		{
		}
	}
}
