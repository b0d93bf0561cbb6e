/*
 * Builds the daily recurrence choices as two mutually exclusive rows: an every-weekday checkbox
 * and an every-N-days checkbox with a number entry. updateViews copies the popup's shared
 * recurrence details into the controls. Toggling a checkbox flips its partner, then writes back
 * through updateDetails and refreshes which row is enabled. currentRecurrenceType and
 * currentRecurrenceInterval read the result from the current selection. Event handlers attached
 * while building the rows are registered with AddDisposable so they can be detached later.
 */
using System;
using System.ComponentModel;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;
using Xamarin.Forms;
using static xpulsar.Models.RecurrenceDetails;

namespace xpulsar.Views.EventRecurrence
{
    /// <summary>
    /// Daily recurrence editor shown inside EventRecurrencePopup; the two checkboxes are kept so
    /// that exactly one is selected.
    /// </summary>
    class DailyOptionsView : RecurrenceOptionsView
    {
        private Checkbox everyWeekdayCheckbox;
        private Checkbox everyXDaysCheckbox;
        private StackLayout everyWeekdayContent;
        private StackLayout everyXDaysContent;
        private Entry dayEntry;
        /// <summary>
        /// Kept here for popup.details, the recurrence state that both reading and writing work
        /// against.
        /// </summary>
        private EventRecurrencePopup popup;

        public DailyOptionsView(EventRecurrencePopup popup) : base(popup)
        {
            this.popup = popup;
        }

        /// <summary>
        /// Resets the shared details to plain daily recurrence.
        /// </summary>
        public void setup()
        {
            popup.details.recurrenceType = SFRecurrenceType.SFRecursDaily;
        }

        public override SFRecurrenceType currentRecurrenceType()
        {
            if (everyWeekdayCheckbox.IsSelected)
                return SFRecurrenceType.SFRecursEveryWeekday;
            else
                return SFRecurrenceType.SFRecursDaily;
        }

        /// <summary>
        /// In weekday mode the entry is ignored and the base interval is used; otherwise the entry
        /// text is parsed, so "5" gives 5, while "", "abc" or "-3" give 1.
        /// </summary>
        public override int currentRecurrenceInterval()
        {
            if (everyWeekdayCheckbox.IsSelected)
                return base.currentRecurrenceInterval();

            int recurrenceInterval;
            // TryParse leaves 0 on failure, which the check below turns into 1.
            int.TryParse(dayEntry.Text, out recurrenceInterval);
            if (recurrenceInterval <= 0)
                recurrenceInterval = 1;
            return recurrenceInterval;
        }

        public override void updateViews()
        {
            // Each checkbox is flipped only when its state disagrees with the stored type, so a
            // box that already matches keeps its selection.
            if (popup.details.recurrenceType == SFRecurrenceType.SFRecursEveryWeekday)
            {
                if (!everyWeekdayCheckbox.IsSelected)
                    everyWeekdayCheckbox.OnToggled(null);
                if (everyXDaysCheckbox.IsSelected)
                    everyXDaysCheckbox.OnToggled(null);
            }
            else
            {
                if (everyWeekdayCheckbox.IsSelected)
                    everyWeekdayCheckbox.OnToggled(null);
                if (!everyXDaysCheckbox.IsSelected)
                    everyXDaysCheckbox.OnToggled(null);
            }

            // An interval of 0 or less shows an empty entry, for example 0 gives "" and 3 gives
            // "3".
            if (popup.details.recurrenceInterval < 1)
            {
                dayEntry.Text = "";
            }
            else
            {
                dayEntry.Text = $"{popup.details.recurrenceInterval}";
            }

            updateViewState();
        }

        private void Toggle_CheckboxToggled(object sender, EventArgs e)
        {
            // Only events with non-null args are handled; the programmatic toggles made in this
            // class pass null, so they don't start another round of partner flipping.
            if (e == null)
                return;

            // Flipping the other box keeps the two options exclusive.
            if (sender == everyWeekdayCheckbox)
                everyXDaysCheckbox.OnToggled(null);
            else
                everyWeekdayCheckbox.OnToggled(null);

            // Details are written before the enabled state is refreshed.
            updateDetails();
            updateViewState();
        }

        public override void updateViewState()
        {
            // Disabling a content row cascades to its labels and entry through the PropertyChanged
            // handlers set up when the rows are built.
            everyWeekdayContent.IsEnabled = everyWeekdayCheckbox.IsSelected;
            everyXDaysContent.IsEnabled = everyXDaysCheckbox.IsSelected;
        }

        /// <summary>
        /// Both row builders assign the checkbox, entry and content fields, so this must run before
        /// updateViews, updateViewState or either current* method is used.
        /// </summary>
        protected override void setupSubviews()
        {
            View v1 = createEveryWeekdayRow();
            View v2 = createEveryXDaysRow();

            Children.Add(v1);
            Children.Add(v2);
        }

        private View createEveryWeekdayRow()
        {
            everyWeekdayCheckbox = createCheckbox(true, true);
            everyWeekdayCheckbox.AutomationId = "Checkbox_EveryWeekday";
            var header = createLabel(global::Resources.AppResources.EveryWeekday);

            everyWeekdayContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            everyWeekdayContent.Children.Add(header);

            // Mirrors the row's enabled state onto its label, because setting IsEnabled on the row
            // alone isn't relied on to grey the label.
            PropertyChangedEventHandler everyWeekdayContent_PropertyChanged = (s, e) =>
            {
                header.IsEnabled = everyWeekdayContent.IsEnabled;
            };
            everyWeekdayContent.PropertyChanged += everyWeekdayContent_PropertyChanged;
            this.AddDisposable(()=> { everyWeekdayContent.PropertyChanged -= everyWeekdayContent_PropertyChanged; });

            StackLayout stackView = new StackLayout { Orientation = StackOrientation.Horizontal };
            stackView.Children.Add(everyWeekdayCheckbox);
            stackView.Children.Add(everyWeekdayContent);

            everyWeekdayCheckbox.CheckboxToggled += Toggle_CheckboxToggled;
            this.AddDisposable(() => { everyWeekdayCheckbox.CheckboxToggled -= Toggle_CheckboxToggled; });

            return stackView;
        }

        private View createEveryXDaysRow()
        {
            everyXDaysCheckbox = createCheckbox(false, true);
            everyXDaysCheckbox.AutomationId = "Checkbox_EveryXDays";
            var everyLabel = createLabel(global::Resources.AppResources.Every);
            dayEntry = createEntry("#");
            dayEntry.AutomationId = "Entry_XDays";
            var daysLabel = createLabel(global::Resources.AppResources.Day_s);

            everyXDaysContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            everyXDaysContent.Children.Add(everyLabel);
            everyXDaysContent.Children.Add(dayEntry);
            everyXDaysContent.Children.Add(daysLabel);

            // Same mirroring for every child of the every-N-days row, including the entry.
            PropertyChangedEventHandler everyXDaysContent_PropertyChanged = (s, e) =>
            {
                everyLabel.IsEnabled = everyXDaysContent.IsEnabled;
                dayEntry.IsEnabled = everyXDaysContent.IsEnabled;
                daysLabel.IsEnabled = everyXDaysContent.IsEnabled;
            };
            everyXDaysContent.PropertyChanged += everyXDaysContent_PropertyChanged;
            this.AddDisposable(() => { everyXDaysContent.PropertyChanged -= everyXDaysContent_PropertyChanged; });

            StackLayout stackView = new StackLayout { Orientation = StackOrientation.Horizontal };
            stackView.Children.Add(everyXDaysCheckbox);
            stackView.Children.Add(everyXDaysContent);

            everyXDaysCheckbox.CheckboxToggled += Toggle_CheckboxToggled;
            this.AddDisposable(() => { everyXDaysCheckbox.CheckboxToggled -= Toggle_CheckboxToggled; });

            return stackView;
        }
    }
}
