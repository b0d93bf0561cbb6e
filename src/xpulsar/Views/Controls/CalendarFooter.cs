/*
 * Builds the horizontal bar under the shared calendar. It has back, today and forward buttons that
 * move Calendar.Instance by one unit of its current mode. A checkbox stores the show-device-events
 * setting and reloads the view, and an add button opens a page for a new event. The footer keeps
 * no date or mode of its own: each handler reads both from the calendar when it runs. The three
 * navigation handlers are registered with the calendar's AddDisposable list so they can be
 * detached along with it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class CalendarFooter : StackLayout
    {
        /// <summary>
        /// Captured once in the constructor; the handlers read Mode and Date from it at click time,
        /// not at construction time.
        /// </summary>
        Calendar _cal;

        /// <summary>
        /// Moves the calendar one step backward (-1) or forward (1) in units of its current mode,
        /// then asks it to show the new date in the same mode. Example: in week mode with
        /// multiplier -1 the date goes back 7 days; in month mode AddMonths keeps the day but
        /// clamps it, so January 31 plus one month becomes the last day of February.
        /// </summary>
        private async Task ChangeCurrentCalendar(int multiplier)
        {
            ErrorUtil.LUAssert(multiplier == 1 || multiplier == -1, "Assertion failure");
            DateTime dt = _cal.Date;
            switch (_cal.Mode)
            {
                // Detail mode has no step size, so dt keeps the current date and SelectView is
                // asked to show the same date again.
                case CalendarMode.detail:
                    ErrorUtil.LUAssert(false, "what mode is this...can this happen?");
                    break;
                case CalendarMode.day:
                    dt = dt.AddDays(multiplier);
                    break;
                case CalendarMode.week:
                    dt = dt.AddDays(multiplier * 7);
                    break;
                case CalendarMode.month:
                    dt = dt.AddMonths(multiplier);
                    break;
                case CalendarMode.year:
                    dt = dt.AddYears(multiplier);
                    break;
                default:
                    ErrorUtil.LUAssert(false, "Assertion failure");
                    break;
            }
            await Calendar.Instance.SelectView(_cal.Mode, dt);
        }

        public CalendarFooter()
        {
            _cal = Calendar.Instance;
            Padding = Hlp.IsTablet ? new Thickness(0, 10) : new Thickness(0, 5);
            BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY;
            VerticalOptions = LayoutOptions.End;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;

            LUButton btnPrev = new LUButton(LightningUtilityIcon.UtilityBack) { DebounceMillis = 100, ParentDisposable = _cal, TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT, BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.Center, AutomationId="Button_Backward" };
            // The handler is held in a local so the same delegate instance can be removed later; a
            // freshly written lambda would not match on -=.
            EventHandler btnPrev_Clicked = async (sender, e) => await ChangeCurrentCalendar(-1);
            btnPrev.Clicked -= btnPrev_Clicked;
            btnPrev.Clicked += btnPrev_Clicked;
            // Detaching is deferred to the calendar's disposal list, which ties this subscription
            // to the calendar's lifetime.
            _cal.AddDisposable(() => { btnPrev.Clicked -= btnPrev_Clicked; });
            Children.Add(btnPrev);

            LUButton btnToday = new LUButton() { ParentDisposable = _cal, Text = global::Resources.AppResources.Today, TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT, BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.Center, AutomationId="Button_Today" };
            // Keeps the current mode and jumps to today's date; for example, a month view of
            // another year returns to the month containing today.
            EventHandler btnToday_Clicked = async (sender, e) => await Calendar.Instance.SelectView(_cal.Mode, DateTime.Today);
            btnToday.Clicked -= btnToday_Clicked;
            btnToday.Clicked += btnToday_Clicked;
            _cal.AddDisposable(() => { btnToday.Clicked -= btnToday_Clicked; });
            Children.Add(btnToday);

            LUButton btnNext = new LUButton(LightningUtilityIcon.UtilityForward) { DebounceMillis = 100, ParentDisposable = _cal, TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT, BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.Center, AutomationId="Button_Forward" };
            EventHandler btnNext_Clicked = async (sender, e) => await ChangeCurrentCalendar(1);
            btnNext.Clicked -= btnNext_Clicked;
            btnNext.Clicked += btnNext_Clicked;
            _cal.AddDisposable(() => { btnNext.Clicked -= btnNext_Clicked; });
            Children.Add(btnNext);

            // Tablets get a larger font size, while phones get the shared phone padding and keep
            // the default font size.
            if (Hlp.IsTablet)
            {
                btnNext.FontSize = Setting.Instance.toolbarFontSize;
                btnToday.FontSize = Setting.Instance.toolbarFontSize;
                btnPrev.FontSize = Setting.Instance.toolbarFontSize;
            }
            else
            {
                btnPrev.Padding = (Thickness)Setting.Instance.toolbarButtonPaddingPhone;
                btnToday.Padding = (Thickness)Setting.Instance.toolbarButtonPaddingPhone;
                btnNext.Padding = (Thickness)Setting.Instance.toolbarButtonPaddingPhone;
            }

            // Passed by ref with false as the starting value; the result becomes the checkbox's
            // initial state.
            bool appointmentsChecked = false;
            Setting.Instance.GetLocalBoolProperty(Setting.kPulsarLocalPropertyShowDeviceEvents, ref appointmentsChecked);

            LULabel appointmentsLabel = new LULabel()
            {
                BackgroundColor = Color.Transparent,
                TextColor = Setting.Instance.labelTextColor,
                Text = global::Resources.AppResources.ShowLocal,
                FontSize = Setting.Instance.labelFontSize,
                VerticalOptions = LayoutOptions.Center
            };
            
            Checkbox appointmentsCheckbox = new Checkbox(appointmentsChecked, isEditable: true)
            {
                ParentDisposable = _cal,
                CbTextColor = Setting.Instance.MainTextColor,
                CbBorderColor = Setting.Instance.labelTextColor,
                CbFontAttributes = FontAttributes.Bold,
                CbFontSize = Setting.Instance.toolbarIconSize
            };
            // Stores the new state before refreshing so the reload sees it; forceRefresh asks
            // SelectView to reload even though the mode and date are unchanged.
            appointmentsCheckbox.CheckboxToggled += async (object sender, EventArgs args) =>
            {
                var appCheckbox = appointmentsCheckbox;
                bool val = appCheckbox.IsSelected;

                Setting.Instance.SetLocalBoolProperty(Setting.kPulsarLocalPropertyShowDeviceEvents, val);
                await Calendar.Instance.SelectView(_cal.Mode, _cal.Date, forceRefresh: true);
            };

            // CenterAndExpand takes the spare width, so the label and checkbox sit between the
            // navigation buttons and the add button.
            Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    appointmentsLabel,
                    appointmentsCheckbox
                }
            });

            LUButton btnCreateNew = new LUButton(LightningUtilityIcon.UtilityAdd) {ParentDisposable = _cal,
                TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT, BackgroundColor = Color.Transparent, AutomationId = "Button_CreateNew", VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0,0,10,0) };
            if (Hlp.IsTablet)
            {
                btnCreateNew.FontSize = Setting.Instance.toolbarIconSize;
            }
            else { btnCreateNew.Padding = (Thickness)Setting.Instance.toolbarButtonPaddingPhone; }
            
            // Opens a new event that starts at the calendar's selected date and ends one hour
            // later.
            btnCreateNew.Clicked += async (sender, e) => await EventModel.PushDetailPageForNewEvent(_cal.Date, _cal.Date.AddHours(1));
            Children.Add(btnCreateNew);
        }
    }
}
