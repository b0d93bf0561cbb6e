/*
 * Builds the weekly recurrence editor: an entry for the interval in weeks and seven day toggle
 * buttons split over two rows. The buttons are stored in dayButtons, and their selection is
 * tracked in the parallel toggleState array, where index i is the button made from the culture's
 * abbreviated day name i. updateViews loads the interval and the selected days from the popup's
 * shared details and then restyles every button. A click flips one day locally, restyles that
 * button and reports the change to the details through ToggleDay.
 */
using System;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;
using Xamarin.Forms;
using Array = System.Array;
using static xpulsar.Models.RecurrenceDetails;

namespace xpulsar.Views.EventRecurrence
{
    /// <summary>
    /// Weekly recurrence editor; its type is always weekly, so only the interval and the days vary.
    /// </summary>
    class WeeklyOptionsView : RecurrenceOptionsView
    {
        private LUButton[] dayButtons = new LUButton[7];
        /// <summary>
        /// Local selection per day, indexed like dayButtons; the button colours are derived from
        /// it.
        /// </summary>
        private bool[] toggleState = new bool[7];
        private Entry recurrenceEntry;
        private EventRecurrencePopup popup;

        public WeeklyOptionsView(EventRecurrencePopup popup) : base(popup)
        {
            this.popup = popup;
        }

        public void setup()
        {
            popup.details.recurrenceType = SFRecurrenceType.SFRecursWeekly;
        }

        public override SFRecurrenceType currentRecurrenceType()
        {
            return SFRecurrenceType.SFRecursWeekly;
        }

        /// <summary>
        /// Parses the weeks entry the same way as the daily view: blank, non-numeric or
        /// non-positive text gives 1, so "2" gives 2 and "0" gives 1.
        /// </summary>
        public override int currentRecurrenceInterval()
        {
            int recurrenceInterval;
            int.TryParse(recurrenceEntry.Text, out recurrenceInterval);
            if (recurrenceInterval <= 0)
                recurrenceInterval = 1;
            return recurrenceInterval;
        }

        public override void updateViews()
        {
            if (popup.details.recurrenceInterval < 1)
            {
                recurrenceEntry.Text = "";
            }
            else
            {
                recurrenceEntry.Text = $"{popup.details.recurrenceInterval}";
            }

            for (int i = 0; i < 7; i++)
            {
                // A day is on exactly when its index appears in selectedDays, so the local state
                // is rebuilt from the details rather than merged into them.
                toggleState[i] = popup.details.selectedDays.Contains(i);
            }

            updateViewState();
        }

        public override void updateViewState()
        {
            for (int i = 0; i < 7; i++)
            {
                updateButton(i);
            }
        }

        protected void updateButton(int i)
        {
            // A selected day shows white text on the link colour, and an unselected day shows the
            // link colour on the main background.
            dayButtons[i].TextColor = toggleState[i] ? Color.White : Setting.Instance.colorForLinks;
            dayButtons[i].BackgroundColor = toggleState[i] ? Setting.Instance.colorForLinks : Setting.Instance.MainBackgroundColor;
        }

        protected override void setupSubviews()
        {
            View row0 = createRecurrenceRow();
            View row1 = createButtonRow1();
            View row2 = createButtonRow2();

            Children.Add(row0);
            Children.Add(row1);
            Children.Add(row2);
            
            // Must come after both button rows are built, because it reads every slot of
            // dayButtons.
            setupButtonActions();
        }

        private View createRecurrenceRow()
        {
            var repeatEvery = createLabel(global::Resources.AppResources.RecursEvery);
            recurrenceEntry = createEntry("#");
            recurrenceEntry.AutomationId = "Entry_XWeeks";
            var week = createLabel(global::Resources.AppResources.Week_s);

            var stackView = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            stackView.Children.Add(repeatEvery);
            stackView.Children.Add(recurrenceEntry);
            stackView.Children.Add(week);

            return stackView;
        }

        private View createButtonRow1()
        {
            // Indices follow the culture's AbbreviatedDayNames order, and the same index is used
            // in toggleState and sent to ToggleDay.
            var daynames = CultureInfoUtil.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;

            var day0 = createButton(daynames[0]);
            day0.AutomationId = "Button_X0";
            var day1 = createButton(daynames[1]);
            day1.AutomationId = "Button_X1";
            var day2 = createButton(daynames[2]);
            day2.AutomationId = "Button_X2";
            var day3 = createButton(daynames[3]);
            day3.AutomationId = "Button_X3";

            dayButtons[0] = day0;
            dayButtons[1] = day1;
            dayButtons[2] = day2;
            dayButtons[3] = day3;

            var stackView = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            stackView.Children.Add(day0);
            stackView.Children.Add(day1);
            stackView.Children.Add(day2);
            stackView.Children.Add(day3);

            return stackView;
        }

        private View createButtonRow2()
        {
            var daynames = CultureInfoUtil.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;

            var day4 = createButton(daynames[4]);
            day4.AutomationId = "Button_X4";
            var day5 = createButton(daynames[5]);
            day5.AutomationId = "Button_X5";
            var day6 = createButton(daynames[6]);
            day6.AutomationId = "Button_X6";

            dayButtons[4] = day4;
            dayButtons[5] = day5;
            dayButtons[6] = day6;

            var stackView = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            stackView.Children.Add(day4);
            stackView.Children.Add(day5);
            stackView.Children.Add(day6);

            return stackView;
        }

        private void setupButtonActions()
        {
            EventHandler dayButton_i_clickedHandler = (s,e) =>
            {
                // The clicked button's position in dayButtons is the day index; one handler serves
                // all seven buttons.
                var i = Array.IndexOf(dayButtons, s);
                toggleState[i] = !toggleState[i];
                updateButton(i);
                // Updates the shared details in step with the local flip, so both stay in
                // agreement without calling updateViews.
                popup.details.ToggleDay(i);
            };
            for (int i = 0; i < 7; ++i)
            {
                // Copied to a per-iteration local so each disposal lambda detaches the button from
                // its own iteration.
                var dayButton = dayButtons[i];
                //getting rid of the events to avoid overlap. There shouldn't be.
                dayButtons[i].Clicked -= dayButton_i_clickedHandler;
                dayButtons[i].Clicked += dayButton_i_clickedHandler;
                this.AddDisposable(() => { dayButton.Clicked -= dayButton_i_clickedHandler; });
            }
        }
    }
}
