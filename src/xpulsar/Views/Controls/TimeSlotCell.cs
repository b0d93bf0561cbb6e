/*
 * One tappable hour slot: a slightly darker background with 0.5 padding around a box shrunk by 2
 * in each direction, so neighbouring cells show a thin separator. A tap opens a new-event page for
 * a one-hour span starting at this slot.
 */
using System;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;
using Resources = Resources.AppResources;

namespace xpulsar.Views.Controls
{
	public class TimeSlotCell : StackLayout
	{
		static public int CellHorizontalAdjustment
		{
			get { return 2; }
		}

		static public int CellVerticalAdjustment
		{
			get { return 2; }
		}

		public TimeSlotCell(int dayOff, int hour, double height, double width)
		{
			this.Orientation = StackOrientation.Horizontal;
			this.BackgroundColor = ViewUtil.JustAShadeDarker(Setting.Instance.MainBackgroundColor);
            this.Padding = new Thickness(0.5);

			var box = new BoxView
			{
				HeightRequest = height - CellVerticalAdjustment,
				WidthRequest = width - CellHorizontalAdjustment,
				BackgroundColor = Setting.Instance.MainBackgroundColor
			};
			this.Children.Add(box); 

			box.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(async () =>
				{

					var cal = Calendar.Instance;
					var date = cal.Date;

					// In week view, the date first steps back to the week's first day and then
					// forward dayOff days; the hour is added in every mode.
					if (cal.Mode == CalendarMode.week)
					{
						var offset = Calendar.OffSetFromStartDayOfWeek(date.DayOfWeek);
						date = date.AddDays(-offset);
						date = date.AddDays(dayOff);
					}

					date = date.AddHours(hour);
					await EventModel.PushDetailPageForNewEvent(date, date.AddHours(1));

				})
			});

		}


	}
}
