/*
 * Shows the twelve months of the current calendar year as a grid of tappable month badges inside a
 * scroll view. Render reads the year and orientation from the shared Calendar instance and
 * rebuilds the grid only when either differs from the previous call. Tapping a month switches the
 * calendar to month view at that month's first day.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class CalendarYearView : ScrollView
    {
        Calendar _cal;
        Grid _grid;
        /// <summary>
        /// Starts as the default DateTime in year 1, so the first Render sees a year change and
        /// builds the grid.
        /// </summary>
        DateTime _date;
        bool _isLandscape;
        List<StackLayout> _cals = new List<StackLayout>();
        int _topOffset = 140;
        int _sideOffset = 20;


        public CalendarYearView()
        {
            _cal = Calendar.Instance;
            _cals = new List<StackLayout>();
            Padding = 10;
            _grid = new Grid()
            {
                Padding = new Thickness(0),
                ColumnSpacing = 1,
                RowSpacing = 1,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Content = _grid;
        }

        public async Task Render(double width, double height)
        {
            await Task.Yield();
            const bool isSimple = true;

            bool orientationChanged = _cal.IsLandscape != _isLandscape;
            bool yearChanged = _date.Year != _cal.Date.Year;
            _isLandscape = _cal.IsLandscape;
            _date = _cal.Date;

            if (isSimple)
            {
                // The usable height excludes the calendar's header and footer.
                height = height - _cal.Header.Height - _cal.Footer.Height;
            }
            else
            {
                height = height - _topOffset;
                width = width - (_sideOffset * 2);
            }

            int rowCount, columnCount;
            double cellWidth;
            const double cellHeight = 150;
            cellWidth = cellHeight - 25;
            // Columns are sized from a nominal 125-pixel cell, with at least 4 columns. A width of
            // 600 gives 4 columns of 150 and 3 rows; a width of 900 gives 7 columns of about 128.6
            // and 2 rows, the second holding 5 months.
            int col = (int)Math.Floor(width / cellWidth);
            columnCount = Math.Max(4, col);
            rowCount = (int)Math.Ceiling((double)12 / columnCount);
            cellWidth = width / columnCount;
            height = cellHeight * rowCount;
            WidthRequest = width;
            // A width change alone only sets WidthRequest; column widths stay as they were at the
            // last rebuild.
            if (orientationChanged || yearChanged)
            {
                _grid.Children.Clear();
                _grid.RowDefinitions.Clear();
                _grid.ColumnDefinitions.Clear();
                if (yearChanged)
                {
                    _cals.Clear();
                }

                int m = 1;
                for (int r = 0; r < rowCount; r++)
                {
                    _grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = (GridLength)cellHeight
                    });
                    {
                        for (int c = 0; c < columnCount; c++)
                        {
                            // Stops once all 12 months are placed, leaving the rest of the last
                            // row empty.
                            if (m > 12) break;

                            // A column definition is added once per column, while the first row is
                            // filled, so the grid has as many definitions as visible columns.
                            if (r == 0)
                            _grid.ColumnDefinitions.Add(new ColumnDefinition
                            {
                                Width = (GridLength)cellWidth
                            });
                            if (isSimple)
                            {
                                _grid.Children.Add(GetSimpleCell(_cal.Date.Year, m), c, r);
                            }
                            else if (!yearChanged & orientationChanged)
                            {
                                _grid.Children.Add(_cals[m - 1], c, r);
                            }
                            else
                            {
                                var cal = new MiniCalendar(_cal.Date.Year, m);
                                _grid.Children.Add(cal, c, r);
                                _cals.Add(cal);
                            }
                            m++;
                        }
                    }
                }
            }
        }

        StackLayout GetSimpleCell(int year, int month)
        {
            // Highlights and selects the badge only for the month containing today, compared as
            // first-of-month dates.
            var isSelected = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1) == new DateTime(year, month, 1);

            var label = new BadgeLabel
            {
                BadgeText = Calendar.MonthNames[month - 1].ToUpper(),
                BadgeDiameter = 65,
                BadgeFontSize = 22,
                IsHighlighted = isSelected,
                IsSelected = isSelected,
                AutomationId = $"Cell_Month_{month}"
            };

            var panel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            panel.Children.Add(label);

            // Tapping switches the shared calendar to month mode at local midnight on that month's
            // first day.
            panel.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(
                    async () => await Calendar.Instance.SelectView(CalendarMode.month, new DateTime(year, month, 1, 0, 0, 0, DateTimeKind.Local), false)
                )
            });

            return panel;

        }

    }
}
