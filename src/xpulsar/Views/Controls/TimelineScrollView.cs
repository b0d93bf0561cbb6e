/*
 * A scroll view around a calendar timeline that, in day and week modes, scrolls to a chosen hour
 * once it has a usable size.
 */
using System;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
	class TimelineScrollView : ScrollView
	{
		ICalendarTimeline _timeline;

		public CalendarMode CalendarMode { get; set; }

		int _defaultHour = 8;

		public TimelineScrollView(ICalendarTimeline timeline)
		{
			_timeline = timeline;
		}

		public void ScrollToHour()
		{
			int hourToScroll;
			// Other modes do nothing. For today the current hour is used, so at 14:20 the view
			// scrolls to hour 14's offset; any other date scrolls to hour 8.
			if (CalendarMode == CalendarMode.day || CalendarMode == CalendarMode.week)
			{
				if (Calendar.Instance.Date == DateTime.Today)
				{
					hourToScroll = DateTime.Now.Hour;
				}
				else
				{
					hourToScroll = _defaultHour;
				}

				Device.BeginInvokeOnMainThread(() => { base.ScrollToAsync(0, _timeline.GetScrollableYOffsetForHour(hourToScroll), false); });
			}
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// Layouts with no size, or whose content already fits, are skipped because there is
			// nothing to scroll.
			if (width <= 0 || height <= 0 || this.ContentSize.Height <= Height)
			{
				return;
			}

			Device.BeginInvokeOnMainThread(() =>
			{
				ScrollToHour();
			});
		}
	}
}
