/*
 * Builds a compact month tile: the month name above a 7-column grid. The grid's first row holds
 * the initial letter of each day name, and later rows hold BadgeLabel day numbers. Day 1 goes into
 * the column given by its DayOfWeek, where 0 is Sunday, and the following days fill the rows left
 * to right until the month ends. Tapping the tile asks the shared Calendar instance to switch to
 * month view for the first day of that month.
 */
using System;
using xpulsar.CustomRenderedControls;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class MiniCalendar : StackLayout
    {
        public MiniCalendar(int year, int month)
        {
            var sz = 25;
            // 25 * 8 + 6 = 206, used as the width of the month label and as both the width and the
            // height of the grid.
            var w = 25 * 8 + 6;
            // Integer division gives 12, used as the font size for the initials and the day
            // numbers.
            var dotSize = sz / 2;

            var lblMonth = new LULabel()
            {
                WidthRequest = w,
                Text = Calendar.MonthNames[month - 1].ToUpper(),
                TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.End
            };

            var grid = new Grid()
            {
                Padding = 0,
                ColumnSpacing = 1,
                RowSpacing = 1
            };
            grid.HeightRequest = w;
            grid.WidthRequest = w;
        
            grid.VerticalOptions = LayoutOptions.Start;
            grid.HorizontalOptions = LayoutOptions.Center;

            grid.RowDefinitions.Add(new RowDefinition { Height = sz });

            for (var i = 0; i <= 6; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = sz });
                grid.Children.Add(new LULabel()
                {
                    Text = Calendar.DayNames[i].Substring(0, 1),
                    TextColor = Color.Black,
                    FontSize = dotSize,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End
                }, i, 0);
            }

            int date = 1;
            var daysInMonth = DateTime.DaysInMonth(year, month);
            // Example: a month that starts on a Wednesday gives col 3, so cells 0 to 2 of row 1
            // stay empty.
            int col = (int)(new DateTime(year, month, 1).DayOfWeek);

            // The loop stops once every day is placed: a 31-day month starting on a Saturday puts
            // 1 day in row 1, 28 in rows 2 to 5 and the last 2 in row 6.
            for (int row = 1; row < 10; ++row) // 9 rows is the maximum needed for this to fit nicely
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = sz });
                for (var i = 0; i <= 6; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = sz });
                    if (date <= daysInMonth)
                    {
                        // Only the first week row skips the columns before the starting weekday.
                        if (row > 1 || i >= col)
                        {
                            var label = BadgeLabel.DayNumber(new DateTime(year, month, date));
                            label.FontSize = dotSize;
                            label.BadgeDiameter = sz;
                            label.WidthRequest = 25;
                            grid.Children.Add(label, i, row);
                            date++;
                        }
                    }
                }

                if (date > daysInMonth)
                {
                    break;
                }
            }
            
            
            // The tap recognizer sits on the whole tile, so tapping the name, the header or any
            // day opens the same month.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () => await Calendar.Instance.SelectView(CalendarMode.month, new DateTime(year, month, 1)))
            });

            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;

            Spacing = 0;
            Orientation = StackOrientation.Vertical;
            Children.Add(lblMonth);
            Children.Add(grid);


        }
    }
}
