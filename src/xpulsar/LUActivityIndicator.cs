/*
 * ActivityIndicator subclass adding no behavior; its constructor does nothing.
 */
using Xamarin.Forms;

namespace xpulsar
{
	public class LUActivityIndicator : ActivityIndicator
	{
		public LUActivityIndicator()
		{
        }
	}
}
