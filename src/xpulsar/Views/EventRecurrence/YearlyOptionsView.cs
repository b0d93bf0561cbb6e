/*
 * Builds the yearly recurrence options as two rows that exclude each other: a month plus day of
 * the month, or a week ordinal, weekday and month. Each row is led by a checkbox, and user toggles
 * flip the partner checkbox so the two stay opposite. setupSubviews must run before the other
 * members, because the row builders assign the control fields. updateViews loads popup.details
 * into the controls and picks a row. The current* overrides then read values back from the
 * selected row, with the interval fixed at 1.
 */
using System;
using System.ComponentModel;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.Views.Controls;
using Xamarin.Forms;

namespace xpulsar.Views.EventRecurrence
{
    internal class YearlyOptionsView : RecurrenceOptionsView
    {
        Checkbox onEveryDayOfMonthCheckbox;
        Checkbox complexCheckbox;
        StackLayout onEveryDayOfMonthContent;
        StackLayout complexContent;

        Entry dayOfMonthEntry;
        LUPicker monthPicker;
        LUPicker weekOfMonthPicker;
        LUPicker dayOfWeekPicker;
        LUPicker monthNthPicker;

        EventRecurrencePopup popup;

        public YearlyOptionsView(EventRecurrencePopup popup) : base(popup)
        {
            this.popup = popup;
        }

        /// <summary>
        /// Sets the shared details to plain yearly, and the controls change only when updateViews
        /// runs.
        /// </summary>
        public void setup()
        {
            popup.details.recurrenceType = RecurrenceDetails.SFRecurrenceType.SFRecursYearly;
        }

        public override RecurrenceDetails.SFRecurrenceType currentRecurrenceType()
        {
            // Only the first checkbox decides: when it is not selected, the nth-weekday yearly
            // form is reported.
            if (onEveryDayOfMonthCheckbox.IsSelected == false)
            {
                return RecurrenceDetails.SFRecurrenceType.SFRecursYearlyNth;
            }
            return RecurrenceDetails.SFRecurrenceType.SFRecursYearly;
        }

        public override int currentRecurrenceInterval()
        {
            // No control here offers an interval, so yearly rules built by this view always repeat
            // every year.
            return 1;
        }

        public override int currentRecurrenceDayOfMonth()
        {
            if (onEveryDayOfMonthCheckbox.IsSelected)
            {
                int day;
                // Empty, unparsable or non-positive text gives 1, and "29" gives 29. The day is
                // not checked against the chosen month, so "31" is returned as is for any month.
                int.TryParse(dayOfMonthEntry.Text, out day);
                if (day <= 0)
                {
                    day = 1;
                }
                return day;
            }
            return base.currentRecurrenceDayOfMonth();
        }

        public override int currentRecurrenceMonthOfYear()
        {
            // Each row has its own month picker built from Calendar.MonthNames, and the index
            // comes from the picker in the selected row.
            return onEveryDayOfMonthCheckbox.IsSelected ? monthPicker.SelectedIndex : monthNthPicker.SelectedIndex;
        }

        public override int currentRecurrenceInstance()
        {
            // enforce nothing, picker is now populated
            if (onEveryDayOfMonthCheckbox.IsSelected)
            {
                return base.currentRecurrenceInstance();
            }
            // The index is counted from 0 in Calendar.WeekOfMonthOrdinals order.
            return weekOfMonthPicker.SelectedIndex;
        }

        public override int currentRecurrenceDayOfTheWeek()
        {
            // enforce nothing, picker is now populated
            if (onEveryDayOfMonthCheckbox.IsSelected)
            {
                return base.currentRecurrenceDayOfTheWeek();
            }
            // The index follows the order of Calendar.LocalizedDayNamesFromSunday.
            return dayOfWeekPicker.SelectedIndex;
        }

        public override void updateViews()
        {
            // Any type other than SFRecursYearly, SFRecursYearlyNth included, shows the complex
            // row.
            if (popup.details.recurrenceType == RecurrenceDetails.SFRecurrenceType.SFRecursYearly)
            {
                // Each checkbox is flipped only when it is in the wrong state, and with null args,
                // which the toggle handler ignores.
                if (onEveryDayOfMonthCheckbox.IsSelected == false)
                {
                    onEveryDayOfMonthCheckbox.OnToggled(null);
                }
                if (complexCheckbox.IsSelected == true)
                {
                    complexCheckbox.OnToggled(null);
                }
                dayOfMonthEntry.Text = String.Format("{0}", popup.details.recurrenceDayOfMonth);
                // The stored month goes in as a picker index, the same scale
                // currentRecurrenceMonthOfYear returns.
                monthPicker.SelectedIndex = popup.details.recurrenceMonthOfYear;
            }
            else
            {
                if (onEveryDayOfMonthCheckbox.IsSelected == true)
                {
                    onEveryDayOfMonthCheckbox.OnToggled(null);
                }
                if (complexCheckbox.IsSelected == false)
                {
                    complexCheckbox.OnToggled(null);
                }
                dayOfWeekPicker.SelectedIndex = popup.details.recurrenceDayOfWeek;
                weekOfMonthPicker.SelectedIndex = popup.details.recurrenceInstance;
                // Both forms keep the month in recurrenceMonthOfYear, and here it is shown in the
                // complex row's own picker.
                monthNthPicker.SelectedIndex = popup.details.recurrenceMonthOfYear;
            }
            // Runs last so the enabled state follows the checkbox states just set.
            updateViewState();
        }

        /// <summary>
        /// Makes a toggle of either checkbox flip the other, then refreshes which row is enabled.
        /// </summary>
        void Toggle_CheckboxToggled(object sender, EventArgs e)
        {
            // This class always calls OnToggled with null. Returning here stops such a call, if it
            // reaches this handler, from flipping the partner in turn.
            if (e == null)
            {
                return;
            }
            Checkbox checkbox = (Checkbox)sender;
            if (sender == onEveryDayOfMonthCheckbox) {
                complexCheckbox.OnToggled(null);
            } else {
                onEveryDayOfMonthCheckbox.OnToggled(null);
            }
            updateViewState();
        }

        public override void updateViewState()
        {
            // Setting IsEnabled on a content layout fires its PropertyChanged handler, which
            // passes the value to the controls inside it.
            onEveryDayOfMonthContent.IsEnabled = onEveryDayOfMonthCheckbox.IsSelected;
            complexContent.IsEnabled = complexCheckbox.IsSelected;
        }

        protected override void setupSubviews()
        {
            // The builders assign the checkbox, picker and entry fields that all other members
            // read.
            View onEveryDayOfMonthRow = createEveryDayMonthRow();
            View complexRow = createComplexRow();
            Children.Add(onEveryDayOfMonthRow);
            Children.Add(complexRow);
        }

        private View createEveryDayMonthRow()
        {
            // radio button atop days of our month - for easier ui in future
            onEveryDayOfMonthCheckbox = createCheckbox(true, true);
            onEveryDayOfMonthCheckbox.AutomationId = "Checkbox_EveryMonth";

            LULabel onEveryLabel = createLabel(global::Resources.AppResources.OnEvery);

            monthPicker = createPicker(Calendar.MonthNames);
            monthPicker.AutomationId = "Picker_MonthOfYear";
            dayOfMonthEntry = createEntry("#");
            dayOfMonthEntry.AutomationId = "Entry_DayOfMonth";

            onEveryDayOfMonthContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            onEveryDayOfMonthContent.Children.Add(onEveryLabel);
            onEveryDayOfMonthContent.Children.Add(monthPicker);
            onEveryDayOfMonthContent.Children.Add(dayOfMonthEntry);
            // Runs on any property change of the layout and copies its current IsEnabled to the
            // label, month picker and day entry.
            PropertyChangedEventHandler onEveryDayOfMonthContent_PropertyChanged = delegate (object s, PropertyChangedEventArgs e) {
                onEveryLabel.IsEnabled = onEveryDayOfMonthContent.IsEnabled;
                monthPicker.IsEnabled = onEveryDayOfMonthContent.IsEnabled;
                dayOfMonthEntry.IsEnabled = onEveryDayOfMonthContent.IsEnabled;
            };
            onEveryDayOfMonthContent.PropertyChanged += onEveryDayOfMonthContent_PropertyChanged;
            // The unsubscribe is registered with AddDisposable, beside the subscription it
            // reverses.
            this.AddDisposable(() => onEveryDayOfMonthContent.PropertyChanged -= onEveryDayOfMonthContent_PropertyChanged);

            StackLayout content = new StackLayout { Orientation = StackOrientation.Horizontal };
            content.Children.Add(onEveryDayOfMonthCheckbox);
            content.Children.Add(onEveryDayOfMonthContent);
            onEveryDayOfMonthCheckbox.CheckboxToggled += Toggle_CheckboxToggled;
            this.AddDisposable(() => onEveryDayOfMonthCheckbox.CheckboxToggled -= Toggle_CheckboxToggled);
            return content;
        }

        /// <summary>
        /// Assigns complexCheckbox and the week, weekday and month pickers for the nth form, with
        /// AutomationIds different from the first row's.
        /// </summary>
        private View createComplexRow()
        {
            complexCheckbox = createCheckbox(false, true);
            complexCheckbox.AutomationId = "Checkbox_EveryMonthNth";

            LULabel onTheLabel = createLabel(global::Resources.AppResources.OnThe);

            weekOfMonthPicker = createPicker(Calendar.WeekOfMonthOrdinals);
            weekOfMonthPicker.AutomationId = "Picker_WeekOrdinalNth";
            dayOfWeekPicker = createPicker(Calendar.LocalizedDayNamesFromSunday);
            dayOfWeekPicker.AutomationId = "Picker_DayOfWeekNth";

            StackLayout    xOfMonthRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            xOfMonthRow.Children.Add(onTheLabel);
            xOfMonthRow.Children.Add(weekOfMonthPicker);
            xOfMonthRow.Children.Add(dayOfWeekPicker);

            LULabel ofLabel = createLabel(global::Resources.AppResources.Of);
            monthNthPicker = createPicker(Calendar.MonthNames);
            monthNthPicker.AutomationId = "Picker_MonthOfYearNth";

            StackLayout    everyNthMonthsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            everyNthMonthsRow.Children.Add(ofLabel);
            everyNthMonthsRow.Children.Add(monthNthPicker);

            // Vertical, so the weekday line and the month line form one block for enabling.
            complexContent = new StackLayout { Orientation = StackOrientation.Vertical };
            complexContent.Children.Add(xOfMonthRow);
            complexContent.Children.Add(everyNthMonthsRow);

            // Copies the block's IsEnabled to each of its five controls on any property change.
            PropertyChangedEventHandler complexContent_PropertyChanged = delegate (object s, PropertyChangedEventArgs e) {
                onTheLabel.IsEnabled = complexContent.IsEnabled;
                weekOfMonthPicker.IsEnabled = complexContent.IsEnabled;
                dayOfWeekPicker.IsEnabled = complexContent.IsEnabled;
                ofLabel.IsEnabled = complexContent.IsEnabled;
                monthNthPicker.IsEnabled = complexContent.IsEnabled;
            };
            complexContent.PropertyChanged += complexContent_PropertyChanged;
            this.AddDisposable(() => complexContent.PropertyChanged -= complexContent_PropertyChanged);

            StackLayout content = new StackLayout { Orientation = StackOrientation.Horizontal };
            content.Children.Add(complexCheckbox);
            content.Children.Add(complexContent);
            // Shares the handler with the first checkbox, which it tells apart by sender.
            complexCheckbox.CheckboxToggled += Toggle_CheckboxToggled;
            this.AddDisposable(() => complexCheckbox.CheckboxToggled -= Toggle_CheckboxToggled);
            return content;
        }
    }
}
