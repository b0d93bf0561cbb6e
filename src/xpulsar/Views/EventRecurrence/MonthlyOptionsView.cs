/*
 * Builds the monthly recurrence options as two rows that exclude each other: a fixed day of the
 * month every N months, or a week ordinal plus weekday every N months. Each row is led by a
 * checkbox that works like a radio button. setupSubviews builds the rows and assigns the control
 * fields, so the other members depend on it having run first. updateViews copies values from
 * popup.details into the controls and picks a row. The current* overrides read the controls back
 * from the selected row and use the base class for fields that row does not supply.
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
    internal class MonthlyOptionsView : RecurrenceOptionsView
    {
        Checkbox xDayOfEveryMonthCheckbox;
        Checkbox nthDayOfEveryMonthCheckbox;
        StackLayout xDayOfEveryMonthContent;
        StackLayout nthDayOfEveryMonthContent;

        Entry dayOfMonthEntry, numberOfMonthsEntry;
        Entry numberOfMonthsNthEntry;
        LUPicker dayOfWeekPicker;
        LUPicker weekOfMonthPicker;

        /// <summary>
        /// Kept so setup and updateViews can read and write the shared popup.details.
        /// </summary>
        EventRecurrencePopup popup;

        public MonthlyOptionsView(EventRecurrencePopup popup) : base(popup)
        {
            this.popup = popup;
        }

        /// <summary>
        /// Only marks the shared details as plain monthly and leaves the controls alone, so
        /// updateViews is needed to show that choice.
        /// </summary>
        public void setup()
        {
            popup.details.recurrenceType = RecurrenceDetails.SFRecurrenceType.SFRecursMonthly;
        }

        /// <summary>
        /// Only the first checkbox decides the result: whenever it is not selected, the nth-weekday
        /// form is reported, whatever the second checkbox shows.
        /// </summary>
        public override RecurrenceDetails.SFRecurrenceType currentRecurrenceType()
        {
            if (xDayOfEveryMonthCheckbox.IsSelected == false)
            {
                return RecurrenceDetails.SFRecurrenceType.SFRecursMonthlyNth;
            }
            return RecurrenceDetails.SFRecurrenceType.SFRecursMonthly;
        }

        public override int currentRecurrenceInterval()
        {
            // Each row has its own months entry, and the text is taken from the entry in the
            // selected row.
            string value = xDayOfEveryMonthCheckbox.IsSelected ? numberOfMonthsEntry.Text : numberOfMonthsNthEntry.Text;
            int interval;
            // TryParse leaves interval at 0 when the text is empty, not a number or too large for
            // int, so those cases and any negative value become 1. For example, "3" gives 3, while
            // "abc" and "-2" both give 1.
            int.TryParse(value, out interval);
            if (interval <= 0)
            {
                interval = 1;
            }
            return interval;
        }

        public override int currentRecurrenceDayOfMonth()
        {
            // enforce non-zero and safe dun-dun-dun
            if (xDayOfEveryMonthCheckbox.IsSelected)
            {
                int day;
                // Uses the same rule as the interval, so "0" or empty text gives 1 and "15" gives
                // 15. No upper bound is applied, so "40" is returned as 40.
                int.TryParse(dayOfMonthEntry.Text, out day);
                if (day <= 0)
                {
                    day = 1;
                }
                return day;
            }
            // The nth-weekday row has no day-of-month control, so the base class value is used.
            return base.currentRecurrenceDayOfMonth();
        }

        public override int currentRecurrenceInstance()
        {
            // enforce nothing, picker is now populated
            if (xDayOfEveryMonthCheckbox.IsSelected)
            {
                return base.currentRecurrenceInstance();
            }
            // The picker index itself is the instance, counted from 0 in the order of
            // Calendar.WeekOfMonthOrdinals.
            return weekOfMonthPicker.SelectedIndex;
        }

        public override int currentRecurrenceDayOfTheWeek()
        {
            // enforce nothing, picker is now populated
            if (xDayOfEveryMonthCheckbox.IsSelected)
            {
                return base.currentRecurrenceDayOfTheWeek();
            }
            // The value is an index into Calendar.LocalizedDayNamesFromSunday, so it follows that
            // list's order.
            return dayOfWeekPicker.SelectedIndex;
        }

        public override void updateViews()
        {
            // Only SFRecursMonthly selects the fixed-day row, and every other type,
            // SFRecursMonthlyNth included, falls into the else branch.
            if (popup.details.recurrenceType == RecurrenceDetails.SFRecurrenceType.SFRecursMonthly)
            {
                // OnToggled is called only for a checkbox in the wrong state, and with null args,
                // which Toggle_CheckboxToggled ignores.
                if (xDayOfEveryMonthCheckbox.IsSelected == false)
                {
                    xDayOfEveryMonthCheckbox.OnToggled(null);
                }
                if (nthDayOfEveryMonthCheckbox.IsSelected == true)
                {
                    nthDayOfEveryMonthCheckbox.OnToggled(null);
                }
                // The numbers are written back as plain text, which the getters parse again.
                dayOfMonthEntry.Text = String.Format("{0}", popup.details.recurrenceDayOfMonth);
                numberOfMonthsEntry.Text = String.Format("{0}", popup.details.recurrenceInterval);
                
            }
            else
            {
                if (xDayOfEveryMonthCheckbox.IsSelected)
                {
                    xDayOfEveryMonthCheckbox.OnToggled(null);
                }
                if (!nthDayOfEveryMonthCheckbox.IsSelected)
                {
                    nthDayOfEveryMonthCheckbox.OnToggled(null);
                }
                // Stored values go straight in as picker indexes, the same scale the getters
                // return.
                dayOfWeekPicker.SelectedIndex = popup.details.recurrenceDayOfWeek;
                weekOfMonthPicker.SelectedIndex = popup.details.recurrenceInstance;
                numberOfMonthsNthEntry.Text = String.Format("{0}", popup.details.recurrenceInterval);
            }
            // Runs last so the enabled state matches the checkbox states just set.
            updateViewState();
        }

        /// <summary>
        /// Keeps the two checkboxes opposite: a toggle of one flips the other, then the rows'
        /// enabled state is refreshed.
        /// </summary>
        void Toggle_CheckboxToggled(object sender, EventArgs e)
        {
            // This class always calls OnToggled with null. Returning on null args keeps such a
            // call, if it reaches here, from flipping the partner back again.
            if (e == null)
            {
                return;
            }
            Checkbox checkbox = (Checkbox)sender;
            // Any sender other than the first checkbox is treated as the second.
            if (sender == xDayOfEveryMonthCheckbox) {
                nthDayOfEveryMonthCheckbox.OnToggled(null);
            } else {
                xDayOfEveryMonthCheckbox.OnToggled(null);
            }
            updateViewState();
        }

        public override void updateViewState()
        {
            // Changing IsEnabled on a content layout fires its PropertyChanged handler, which
            // copies the value to each label, entry and picker inside it.
            xDayOfEveryMonthContent.IsEnabled = xDayOfEveryMonthCheckbox.IsSelected;
            nthDayOfEveryMonthContent.IsEnabled = nthDayOfEveryMonthCheckbox.IsSelected;
        }

        /// <summary>
        /// Both builders assign fields that every other member uses, and the fixed-day row is added
        /// above the nth-weekday row.
        /// </summary>
        protected override void setupSubviews() {
            View xDayOfMonthRow = createXDayMonthRow();
            View nthDayOfMonthRow = createNthDayMonthRow();
            Children.Add(xDayOfMonthRow);
            Children.Add(nthDayOfMonthRow);
        }

        private View createXDayMonthRow()
        {
            // radio button atop days of our month - for easier ui in future
            xDayOfEveryMonthCheckbox = createCheckbox(true, true);
            xDayOfEveryMonthCheckbox.AutomationId = "Checkbox_EveryMonthX";

            LULabel onDayLabel = createLabel(global::Resources.AppResources.OnDay);
            dayOfMonthEntry = createEntry("#");
            dayOfMonthEntry.AutomationId = "Entry_DayOfMonthX";
            LULabel ofEveryLabel = createLabel(global::Resources.AppResources.OfEvery);
            numberOfMonthsEntry = createEntry("#");
            numberOfMonthsEntry.AutomationId = "Entry_NumMonthsX";
            LULabel monthsLabel = createLabel(global::Resources.AppResources.Month_s);
            xDayOfEveryMonthContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            xDayOfEveryMonthContent.Children.Add(onDayLabel);
            xDayOfEveryMonthContent.Children.Add(dayOfMonthEntry);
            xDayOfEveryMonthContent.Children.Add(ofEveryLabel);
            xDayOfEveryMonthContent.Children.Add(numberOfMonthsEntry);
            xDayOfEveryMonthContent.Children.Add(monthsLabel);
            // Runs on any property change of the layout, not only IsEnabled, and copies the
            // layout's current IsEnabled to each child control.
            PropertyChangedEventHandler xDayOfEveryMonthContent_PropertyChanged = delegate (object s, PropertyChangedEventArgs e) {
                onDayLabel.IsEnabled = xDayOfEveryMonthContent.IsEnabled;
                dayOfMonthEntry.IsEnabled = xDayOfEveryMonthContent.IsEnabled;
                ofEveryLabel.IsEnabled = xDayOfEveryMonthContent.IsEnabled;
                numberOfMonthsEntry.IsEnabled = xDayOfEveryMonthContent.IsEnabled;
                monthsLabel.IsEnabled = xDayOfEveryMonthContent.IsEnabled;
            };
            xDayOfEveryMonthContent.PropertyChanged += xDayOfEveryMonthContent_PropertyChanged;
            // The matching unsubscribe is registered with AddDisposable, next to the subscription
            // it undoes.
            this.AddDisposable(() => xDayOfEveryMonthContent.PropertyChanged -= xDayOfEveryMonthContent_PropertyChanged);

            StackLayout content = new StackLayout { Orientation = StackOrientation.Horizontal };
            content.Children.Add(xDayOfEveryMonthCheckbox);
            content.Children.Add(xDayOfEveryMonthContent);
            // Both checkboxes share Toggle_CheckboxToggled, which tells them apart by sender.
            xDayOfEveryMonthCheckbox.CheckboxToggled += Toggle_CheckboxToggled;
            this.AddDisposable(() => xDayOfEveryMonthCheckbox.CheckboxToggled -= Toggle_CheckboxToggled);
            return content;
        }

        private View createNthDayMonthRow()
        {
            // radio button atop days of our month - for easier ui in future
            nthDayOfEveryMonthCheckbox = createCheckbox(false, true);
            nthDayOfEveryMonthCheckbox.AutomationId = "Checkbox_EveryNthMonth";

            LULabel onTheLabel = createLabel(global::Resources.AppResources.OnThe);

            weekOfMonthPicker = createPicker(Calendar.WeekOfMonthOrdinals);
            weekOfMonthPicker.AutomationId = "Picker_WeekOrdinal";
            dayOfWeekPicker = createPicker(Calendar.LocalizedDayNamesFromSunday);
            dayOfWeekPicker.AutomationId = "Picker_DayOrdinal";

            StackLayout xOfMonthRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            xOfMonthRow.Children.Add(onTheLabel);
            xOfMonthRow.Children.Add(weekOfMonthPicker);
            xOfMonthRow.Children.Add(dayOfWeekPicker);

            LULabel ofEveryLabel = createLabel(global::Resources.AppResources.OfEvery);
            numberOfMonthsNthEntry = createEntry("#");
            numberOfMonthsNthEntry.AutomationId = "Entry_NumMonthsNth";
            LULabel monthsLabel = createLabel(global::Resources.AppResources.Month_s);

            StackLayout everyNthMonthsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            everyNthMonthsRow.Children.Add(ofEveryLabel);
            everyNthMonthsRow.Children.Add(numberOfMonthsNthEntry);
            everyNthMonthsRow.Children.Add(monthsLabel);

            // Vertical, so the weekday line and the months line form one block that is enabled or
            // disabled together.
            nthDayOfEveryMonthContent = new StackLayout { Orientation = StackOrientation.Vertical };
            nthDayOfEveryMonthContent.Children.Add(xOfMonthRow);
            nthDayOfEveryMonthContent.Children.Add(everyNthMonthsRow);
            // Mirrors the first row's handler for this row's six controls.
            PropertyChangedEventHandler nthDayOfEveryMonthContent_PropertyChanged = delegate (object s, PropertyChangedEventArgs e) {
                onTheLabel.IsEnabled = nthDayOfEveryMonthContent.IsEnabled;
                weekOfMonthPicker.IsEnabled = nthDayOfEveryMonthContent.IsEnabled;
                dayOfWeekPicker.IsEnabled = nthDayOfEveryMonthContent.IsEnabled;
                ofEveryLabel.IsEnabled = nthDayOfEveryMonthContent.IsEnabled;
                numberOfMonthsNthEntry.IsEnabled = nthDayOfEveryMonthContent.IsEnabled;
                monthsLabel.IsEnabled = nthDayOfEveryMonthContent.IsEnabled;
            };
            nthDayOfEveryMonthContent.PropertyChanged += nthDayOfEveryMonthContent_PropertyChanged;
            this.AddDisposable(() => nthDayOfEveryMonthContent.PropertyChanged -= nthDayOfEveryMonthContent_PropertyChanged);

            StackLayout content = new StackLayout { Orientation = StackOrientation.Horizontal };
            content.Children.Add(nthDayOfEveryMonthCheckbox);
            content.Children.Add(nthDayOfEveryMonthContent);
            nthDayOfEveryMonthCheckbox.CheckboxToggled += Toggle_CheckboxToggled;
            this.AddDisposable(() => nthDayOfEveryMonthCheckbox.CheckboxToggled -= Toggle_CheckboxToggled);
            return content;
        }
    }
}
