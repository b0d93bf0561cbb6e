/*
 * Exposes two settable delegates: a master toggle and an initialization action.
 */
using System;

using Garnovia;

using Xamarin.Forms;

namespace xpulsar
{
	public interface ISplitDetailPageViewModel
	{
        Action ToggleMaster { get; set; }
        Action InitializationAction { get; set; }
	}
}
