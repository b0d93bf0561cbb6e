/*
 * An observable object with a finalizer that calls Dispose(false) and a public Dispose that calls
 * Dispose(true), plus the state used for pooled disposal.
 */
using System;

using Xamarin.Forms;

using xpulsar.Util;

namespace xpulsar
{
	public class DisposableObservable : ObservableObject, LUDisposable
	{
		public DisposableObservable()
		{
		}

		~DisposableObservable()
		{
			this.Dispose (false);
		}

		public void Dispose()
		{
			this.Dispose (true);
		}

		public virtual void ManagedDispose()
		{
		}

		public Boolean IsDisposed { get; set; }
		public Int32 RetainCount { get; set; }
		public LUDisposePool Pool { get; set; }
	}
}
