/*
 * Shows one calendar event's details in a padded vertical stack that scrolls. Select looks the
 * event up by id and clears whatever was shown before. It then adds the name in bold, the start
 * and end times, the place when present, and the description under a horizontal line when present.
 * An unknown id leaves the view empty.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using xpulsar.Models;
using xpulsar.Util;

using xpulsar.CustomRenderedControls;

namespace xpulsar.Views.Controls
{
	public class CalendarDetailView : ScrollView
	{
		Calendar _cal;
		StackLayout _sl = new StackLayout();

		public CalendarDetailView()
		{
			_cal = Calendar.Instance;
			_sl.Padding = new Thickness(15);
			base.Content = _sl;
		}

		public Task Select(string id)
		{
			var entry = CalendarUtil.salesforceEventForId(id);
			_sl.Children.Clear(); 
			if (entry != null)
			{
				_sl.Children.Add(new LULabel() { Text = entry.Name, FontSize = 17, FontFamily = Setting.Instance.FontFamilyBold, TextColor = Cst.COLOR_TEXT_FG, VerticalTextAlignment = TextAlignment.Center });
				_sl.Children.Add(new StackLayout()
				{
					Spacing = 2,
					Children =
					{
						new LULabel()
						{
							// The pattern gives the abbreviated weekday, a two-digit day with a
							// dot, the full month name, a four-digit year and 24-hour time with an
							// unpadded hour, using the current culture.
							Text = entry.StartDate.ToString("ddd dd. MMMM yyyy H:mm"),
							FontSize = 12,
							TextColor = Color.FromHex("888888"),
							VerticalTextAlignment = TextAlignment.Center
						},
						new LULabel()
						{
							Text = entry.EndDate.ToString("ddd dd. MMMM yyyy H:mm"),
							FontSize = 12,
							TextColor = Color.FromHex("888888"),
							VerticalTextAlignment = TextAlignment.Center
						}
					}
				});
				if (!String.IsNullOrEmpty(entry.Place))
					_sl.Children.Add(new LULabel() { Text = entry.Place, TextColor = Color.FromHex("323232"), VerticalTextAlignment = TextAlignment.Center });
				if (!String.IsNullOrEmpty(entry.Description))
				{
					_sl.Children.Add(new cHorizontalLine());
					_sl.Children.Add(new LULabel() { Text = entry.Description, TextColor = Color.FromHex("323232"), VerticalTextAlignment = TextAlignment.Center });
				}
			}

			// The work is synchronous; a completed task is returned only to match the signature.
			return Task.FromResult(0);
		}
	}
}
