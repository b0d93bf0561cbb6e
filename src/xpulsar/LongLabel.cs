/*
 * A subclass of LULabel with no members or behavior of its own.
 */
using xpulsar.UIHelpers;
using Xamarin.Forms;
using xpulsar.Util;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using xpulsar.CustomRenderedControls;

namespace xpulsar
{
	public class LongLabel : LULabel
	{
		public LongLabel() : base()
		{
		}
	}
}
