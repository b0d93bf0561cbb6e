/*
 * A Xamarin.Forms bindable base view model carrying LUDisposable state; the finalizer passes false
 * and the public Dispose passes true to a Dispose overload.
 */
using Xamarin.Forms;

using xpulsar.Util;

namespace xpulsar.Models
{
	public class PulsarBaseViewModel : BindableObject, LUDisposable
	{
		public PulsarBaseViewModel()
		{

		}

		~PulsarBaseViewModel()
		{
			this.Dispose(false);
		}

		public virtual void Dispose()
		{
			this.Dispose(true);
		}

		public virtual void ManagedDispose()
		{
		}

		public bool IsDisposed { get; set; }
		public int RetainCount { get; set; }
		public LUDisposePool Pool { get; set; }

	}
}
