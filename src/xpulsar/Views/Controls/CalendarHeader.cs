/*
 * Builds the top bar of the shared calendar. The first row holds the toolbar's left action, then
 * month, year and week buttons, an empty centered middle area, and the toolbar's first right
 * action; a HeaderDays strip sits below it. Each of the three buttons switches Calendar.Instance
 * to its mode unless that mode is already shown. Render must be called after the calendar changes:
 * it copies Mode and Date into fields, resizes when the integer width changes, redraws the day
 * strip and relabels the buttons. The button for the current mode is then recolored and made input
 * transparent.
 */
using System;
using System.Runtime.CompilerServices;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class CalendarHeader : StackLayout
    {
        Calendar _cal;
        LUButton _lblYear, _lblMonth, _lblWeek;
        HeaderDays _headerDays;

        /// <summary>
        /// Snapshots taken in Render; the click handlers compare against the mode from the last
        /// Render, not the calendar's live mode.
        /// </summary>
        CalendarMode _mode;
        DateTime _date;
        
        StackLayout _slLeft;
        StackLayout _slMiddle;
        StackLayout _slRight;
        StackLayout _slTop;

        /// <summary>
        /// Last width applied, truncated to int; it stays 0 until Render first applies a nonzero
        /// width.
        /// </summary>
        int _widthRequested = 0;

        public CalendarHeader()
        {
            _cal = Calendar.Instance;

            WidthRequest = _cal.Width;
            Padding = new Thickness(0,10,0,0);
            BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Orientation = StackOrientation.Vertical;
            Spacing = 0;

            _lblYear = new LUButton() { ParentDisposable = _cal, FontSize = Setting.Instance.toolbarFontSize, FontFamily = Setting.Instance.FontFamilyBold, TextColor = Setting.Instance.PulsarBlueColor, BackgroundColor = Color.Transparent, AutomationId="Calendar_Header_Year" };
            // Clicking the button for the mode already shown does nothing; SetLabels also makes
            // that button input transparent.
            EventHandler _lblYear_Clicked = async (sender, e) =>
            {
                if (_mode != CalendarMode.year)
                {
                    await _cal.SelectView(CalendarMode.year);
                }
            };
            _lblYear.Clicked -= _lblYear_Clicked;
            _lblYear.Clicked += _lblYear_Clicked;
            _cal.AddDisposable(() => { _lblYear.Clicked -= _lblYear_Clicked; });

            _lblMonth = new LUButton() { ParentDisposable = _cal, FontSize = Setting.Instance.toolbarFontSize, FontFamily = Setting.Instance.FontFamilyBold, TextColor = Setting.Instance.PulsarBlueColor, BackgroundColor = Color.Transparent, AutomationId="Calendar_Header_Month" };
            EventHandler _lblMonth_Clicked = async (sender, e) =>
            {
                if (_mode != CalendarMode.month)
                {
                    await _cal.SelectView(CalendarMode.month);
                }
            };
            _lblMonth.Clicked -= _lblMonth_Clicked;
            _lblMonth.Clicked += _lblMonth_Clicked;
            _cal.AddDisposable(() => { _lblMonth.Clicked -= _lblMonth_Clicked; });

            _lblWeek = new LUButton() { ParentDisposable = _cal, FontSize = Setting.Instance.toolbarFontSize, FontFamily = Setting.Instance.FontFamilyBold, TextColor = Setting.Instance.PulsarBlueColor, BackgroundColor = Color.Transparent, AutomationId="Calendar_Header_Week" };
            EventHandler _lblWeek_Clicked = async (sender, e) =>
            {
                if (_mode != CalendarMode.week)
                {
                    // On phones held upright, the week view is refused and a short toast asks the
                    // user to rotate; tablets and landscape phones switch normally.
                    if (!Hlp.IsTablet && _cal.IsPortrait)
                    {

                        DependencyService.Get<IToast>(DependencyFetchTarget.GlobalInstance).ShortFormat()
                            .MakeText(global::Resources.AppResources.RotateYourDeviceToLandscapeToSeeWeekView)
                            .Show();

                    }
                    else
                    {
                        await _cal.SelectView(CalendarMode.week);
                    }
                }
            };
            _lblWeek.Clicked -= _lblWeek_Clicked;
            _lblWeek.Clicked += _lblWeek_Clicked;
            _cal.AddDisposable(() => { _lblWeek.Clicked -= _lblWeek_Clicked; });

            if (!Hlp.IsTablet)
            {
                _lblYear.Padding = (Thickness)Setting.Instance.toolbarButtonPaddingPhone;
                _lblMonth.Padding = (Thickness)Setting.Instance.toolbarButtonPaddingPhone;
                _lblWeek.Padding = (Thickness)Setting.Instance.toolbarButtonPaddingPhone;
            }

            _slLeft = new StackLayout() { Padding = new Thickness(5,0), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start};
            _slMiddle = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center, Spacing = 20 };
            _slRight = new StackLayout() { Padding = new Thickness(5,0), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
            _slTop = new StackLayout() { WidthRequest = _cal.Width, Padding = new Thickness(0, 0, 0, 5), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

            // Reuses the calendar's standard navigation toolbar, but only its left view and first
            // right action are moved into this header.
            var toolbar = _cal.GetStandardNavigationToolbar(_cal,"");

            var left = toolbar.LeftActionView;
            if (left != null)
            {
                // Exact type check, so a subclass of LUButton keeps its own text color.
                if (left.GetType() == typeof(LUButton))
                {
                    ((LUButton)left).TextColor = Setting.Instance.NavigationBarColor(false);
                }
                _slLeft.Children.Add(left);
            }

            _slLeft.Children.Add(_lblMonth);
            _slLeft.Children.Add(_lblYear);
            _slLeft.Children.Add(_lblWeek);

            View right = null;
            var actions = toolbar.RightActions;
            // Guards against a null or empty list and a null first entry; any further right
            // actions are not used.
            if (actions != null && actions.Count > 0)
            {
                right = actions[0]?.View;
            }
            if (right != null)
            {
                if (right.GetType() == typeof(LUButton))
                {
                    ((LUButton)right).TextColor = Setting.Instance.NavigationBarColor(false);
                }
                _slRight.Children.Add(right);
            }

            _slTop.Children.Add(_slLeft);
            _slTop.Children.Add(_slMiddle);
            _slTop.Children.Add(_slRight);

            Children.Add(_slTop);

            // HeaderDays goes below the top row because this outer layout is vertical.
            _headerDays = new HeaderDays();
            Children.Add(_headerDays);

            // Runs before any Render, so _mode still holds its default value here and the
            // highlight reflects whatever mode that value equals.
            SetLabels();
        }   // ctor

        public void Render(double width)
        {
            _mode = _cal.Mode;
            _date = _cal.Date;

            // Compares truncated widths so sub-pixel changes do not reset WidthRequest; for
            // example, 375.2 followed by 375.8 both give 375, so the second call is skipped.
            if (_widthRequested != (int)width)
            {
                WidthRequest = width;
                _widthRequested = (int)width;
            }
            _headerDays.Render(width);
            SetLabels();
        }   // Render

        /// <summary>
        /// Button texts come from the calendar's live Date, while the highlight comes from the
        /// _mode captured in Render.
        /// </summary>
        private void SetLabels()
        {
            // Example: for a date in week 12 with the Week resource set to "Week", the label reads
            // "(Week #12)".
            _lblWeek.Text = "(" + global::Resources.AppResources.Week + " #" + _cal.Date.GetIso8601WeekOfYear() + ")";
            _lblYear.Text = _cal.Date.Year.ToString();
            // MonthNames is indexed from zero, so month 3 reads index 2; the first letter is then
            // upper-cased, so a stored "march" becomes "March".
            string s = Calendar.MonthNames[_cal.Date.Month - 1];
            ErrorUtil.LUAssert(!string.IsNullOrEmpty(s), "Assertion failure");
            _lblMonth.Text = char.ToUpper(s[0]) + s.Substring(1);
            // All three buttons are first reset to active and blue, so at most the one matching
            // _mode ends up recolored; other modes, such as day, leave all three active.
            _lblMonth.InputTransparent = false;
            _lblYear.InputTransparent = false;
            _lblWeek.InputTransparent = false;
            _lblMonth.TextColor = Setting.Instance.PulsarBlueColor;
            _lblYear.TextColor = Setting.Instance.PulsarBlueColor;
            _lblWeek.TextColor = Setting.Instance.PulsarBlueColor;
            switch (_mode)
            {
                case CalendarMode.year:
                    _lblYear.TextColor = Setting.Instance.MainTextColor;
                    _lblYear.InputTransparent = true;
                    break;
                case CalendarMode.month:
                    _lblMonth.TextColor = Setting.Instance.MainTextColor;
                    _lblMonth.InputTransparent = true;
                    break;
                case CalendarMode.week:
                    _lblWeek.TextColor = Setting.Instance.MainTextColor;
                    _lblWeek.InputTransparent = true;
                    break;
            }
        }

    }   // class CalendarHeader
}
