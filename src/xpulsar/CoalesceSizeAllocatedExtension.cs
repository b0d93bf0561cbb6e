using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using xpulsar.Util;

namespace xpulsar
{
	public static class CoalesceSizeAllocatedExtension
	{
		/// <summary>
		/// Collapses a burst of size changes into one OnSizeAllocatedCoalesced call once sizes stop
		/// changing for 125 ms.
		/// </summary>
		public static async Task CoalesceOnSizeAllocated(this ICoalesceSizeAllocated obj, double width, double height)
		{
			// Compared as whole units so sub-pixel jitter, e.g. 320.4 against 320.9, is not a
			// change.
			int widthAsInt = (int)(width);
			int heightAsInt = (int)(height);

			bool widthChanged = widthAsInt != (int)(obj.PageSize.Width);
			bool heightChanged = heightAsInt != (int)(obj.PageSize.Height);
			if (!widthChanged && !heightChanged)
			{
				return;
			}

			if (obj.SizeLock == null)
			{
				obj.SizeLock = new Object();
			}

			lock(obj.SizeLock)
			{
				// The size is stored even when zero or negative, so the next real size counts as a
				// change.
				obj.PageSize = new Size(widthAsInt, heightAsInt);

				if (widthAsInt <= 0 || heightAsInt <= 0)
				{
					return;
				}

				// Returns unless a dimension that changed also has its trigger switched on.
				if (!widthChanged || !obj.TriggerActionOnWidthChanged)
				{
					if (!heightChanged || !obj.TriggerActionOnHeightChanged)
					{
						return;
					}
				}

				// A wait is already running; flag it so that wait restarts its delay.
				if (obj.SizeChangeTimerActive)
				{
					obj.SizeChangeRequested = true;
					return;
				}

				obj.SizeChangeTimerActive = true;
				obj.SizeChangeRequested = false;
			}

			while(true)
			{
				await Task.Delay(TimeSpan.FromSeconds(0.125));

				lock (obj.SizeLock)
				{
					// A new size arrived during the delay: wait another full period.
					if (obj.SizeChangeRequested)
					{
						obj.SizeChangeRequested = false;
						continue;
					}

					widthAsInt = (int)(obj.PageSize.Width);
					heightAsInt = (int)(obj.PageSize.Height);
				}

				ErrorUtil.LUAssert (widthAsInt > 0);
				ErrorUtil.LUAssert (heightAsInt > 0);

                obj.PageSize = new Size(widthAsInt, heightAsInt);

				// Await the lot of these, because we want to coalesce on the thread that
				// nominated the coalesce ... a sort of "pitcher throwing to a glove" situation.
				// "The pitcher doesn't get back on the mound until the batter strikes out."
				ErrorUtil.LUAssert (App.IsMainThread);
				// Awaited inline so only one coalesced call runs at a time for this object.
				await obj.OnSizeAllocatedCoalesced (widthAsInt, heightAsInt);

				// finally let it go.
				lock(obj.SizeLock)
				{
					// A request that came in during the call starts another round; otherwise the
					// timer is released.
					if (!obj.SizeChangeRequested)
					{
						obj.SizeChangeTimerActive = false;
						break;
					}
					else
					{
						obj.SizeChangeRequested = false;
					}
				}
			}
		}
	}
}
