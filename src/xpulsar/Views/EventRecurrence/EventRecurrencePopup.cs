/*
 * Builds a vertical panel for editing a RecurrenceDetails. It stacks a top bar with Cancel and
 * Update, an "is this recurring" checkbox, a four-segment type selector, one options view, and
 * start and end date pickers. Picking a segment swaps the shown options view in place, and the
 * checkbox shows or hides everything below the header. The date handlers write into details as
 * they fire, while the options view writes its own fields only when Update runs. Update then
 * stores details, or null when unchecked, in ObjectModel.EventRecurrenceDetails and raises
 * SubmitButton_Clicked. Every handler subscription registers a matching unsubscribe through
 * AddDisposable.
 */
using System;
using System.Collections.Generic;
using FreshEssentials;
using Xamarin.Essentials;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.Views.EventRecurrence
{
    /// <summary>
    /// Implements LUDisposable, so its event unsubscriptions run as disposal actions rather than in
    /// ManagedDispose.
    /// </summary>
    internal class EventRecurrencePopup : StackLayout, LUDisposable
    {
        /// <summary>
        /// Read only in submitButton_Clicked, and nothing here assigns it, so the owner must set it
        /// before Update is pressed.
        /// </summary>
        public IObjectDataModel ObjectModel;
        public string title;
        /// <summary>
        /// Date handlers and the current options view's updateDetails write into this object, and
        /// on submit it is what gets stored in ObjectModel.
        /// </summary>
        public RecurrenceDetails details;

        /// <summary>
        /// Segment index 0 to 3 means daily, weekly, monthly, yearly, matching detailViewForIndex
        /// and the button order in createTypeSelector.
        /// </summary>
        SegmentedButtonGroup recurrenceTypeSelector;

        /// <summary>
        /// All four views are built once in setupSubviews, but only one sits in Children at a time;
        /// the others are kept so Selector_PropertyChanged can swap them in.
        /// </summary>
        RecurrenceOptionsView dailyOptionsView;
        RecurrenceOptionsView weeklyOptionsView;
        RecurrenceOptionsView monthlyOptionsView;
        RecurrenceOptionsView yearlyOptionsView;

        /// <summary>
        /// Created in createHeader; its state drives visibility in updateForRecurrenceCheckbox and
        /// decides whether submit stores details or null.
        /// </summary>
        Checkbox recurrenceCheckbox;

        View dateView;
        LUDatePicker startDateField;
        LUDatePicker endDateField;

        /// <summary>
        /// Exposes the checkbox state so the owner can tell whether recurrence is on.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return recurrenceCheckbox.IsSelected;
            }
        }

        /// <summary>
        /// Raised with this popup as sender, after ObjectModel has been updated.
        /// </summary>
        public event EventHandler<EventArgs> SubmitButton_Clicked;
        /// <summary>
        /// Raised with the Cancel button as sender; nothing in details or ObjectModel is reverted
        /// here.
        /// </summary>
        public event EventHandler<EventArgs> CancelButton_Clicked;

        /// <summary>
        /// Order matters here: setupSubviews assigns every field the later steps use. The chosen
        /// view is loaded with updateViews before the selector index is set, so the view that gets
        /// swapped in already shows the stored values. For example, SFRecursMonthlyNth maps to
        /// index 2, so monthlyOptionsView is loaded and the selector moves to Monthly.
        /// </summary>
        public EventRecurrencePopup(LUDisposable disposableParent, string title, bool allowDeselect, RecurrenceDetails details)
        {
            this.title = title;
            this.details = details;

            // Every handler below dereferences details, so a missing object is caught here at
            // construction.
            ErrorUtil.LUAssert(this.details != null);

            Orientation = StackOrientation.Vertical;

            // A slightly darker shade of the edit background sets the popup apart from the form
            // behind it.
            BackgroundColor = ViewUtil.JustAShadeDarker(UIHelpers.PulsarStyle.SObjectEditBackgroundColor);

            Padding = new Thickness(10, 10, 10, 10);

            setupSubviews(allowDeselect);

            // Applies the checkbox's initial state so the selector, options and dates start hidden
            // or shown to match it.
            updateForRecurrenceCheckbox(recurrenceCheckbox);

            int detailType = indexForRecurrenceType(details.recurrenceType);
            var detailView = detailViewForIndex(detailType);
            detailView.updateViews();

            // Setting the index raises PropertyChanged, which makes Selector_PropertyChanged
            // replace the initially added daily view with the matching one.
            recurrenceTypeSelector.SelectedIndex = detailType;

            // Registers with the parent so this popup's disposal actions run when the parent is
            // disposed.
            disposableParent.AddDisposable(this);
        }

        /// <summary>
        /// Collapses the recurrence types to the four selector segments; variants such as
        /// EveryWeekday and Daily share a segment, and any unlisted type falls back to 0 (daily).
        /// </summary>
        private int indexForRecurrenceType(RecurrenceDetails.SFRecurrenceType type)
        {
            switch (type)
            {
                case RecurrenceDetails.SFRecurrenceType.SFRecursEveryWeekday:
                case RecurrenceDetails.SFRecurrenceType.SFRecursDaily:
                    return 0;
                case RecurrenceDetails.SFRecurrenceType.SFRecursWeekly:
                    return 1;
                case RecurrenceDetails.SFRecurrenceType.SFRecursMonthly:
                case RecurrenceDetails.SFRecurrenceType.SFRecursMonthlyNth:
                    return 2;
                case RecurrenceDetails.SFRecurrenceType.SFRecursYearly:
                case RecurrenceDetails.SFRecurrenceType.SFRecursYearlyNth:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inverse of indexForRecurrenceType over segment positions; any index outside 0 to 3
        /// yields the daily view.
        /// </summary>
        private RecurrenceOptionsView detailViewForIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return dailyOptionsView;
                case 1:
                    return weeklyOptionsView;
                case 2:
                    return monthlyOptionsView;
                case 3:
                    return yearlyOptionsView;
                default:
                    return dailyOptionsView;
            }
        }

        /// <summary>
        /// Writes the date with DateTime's default current-culture format.
        /// </summary>
        private void setDateOnTextField(Xamarin.Forms.Entry textField, DateTime newDate)
        {
            textField.Text = newDate.ToString();
        }

        private void cancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButton_Clicked?.Invoke(sender, e);
        }

        /// <summary>
        /// updateDetails must run first so the visible options view's edits are in details before
        /// it is stored. Only the current view is asked, so settings left in other option views are
        /// not applied.
        /// </summary>
        private void submitButton_Clicked(object sender, EventArgs e)
        {
            currentDetailView().updateDetails();
            if(recurrenceCheckbox.IsSelected)
            {
                // Stores the same details object the popup has been editing.
                ObjectModel.EventRecurrenceDetails = details;
            }
            else
            {
                // With the checkbox cleared, null marks the event as not recurring.
                ObjectModel.EventRecurrenceDetails = null;
            }
            SubmitButton_Clicked?.Invoke(this, e);
        }

        /// <summary>
        /// Only SelectedIndex changes matter. The loop finds whichever options view is currently
        /// attached and inserts the new one at that same position, keeping it between the selector
        /// and the date view. Choosing the already-shown segment removes and reinserts the same
        /// view.
        /// </summary>
        private void Selector_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SegmentedButtonGroup.SelectedIndex))
            {
                var subviews = new List<View> { dailyOptionsView, weeklyOptionsView, monthlyOptionsView, yearlyOptionsView };
                bool found = false;
                foreach (var container in subviews)
                {
                    var foundIndex = Children.IndexOf(container);
                    if(foundIndex >= 0)
                    {
                        Children.RemoveAt(foundIndex);
                        var detailView = detailViewForIndex(recurrenceTypeSelector.SelectedIndex);
                        Children.Insert(foundIndex, detailView);
                        found = true;
                        break;
                    }
                }
                // One options view is always attached from setupSubviews onward, so failing to
                // find one means Children was altered elsewhere.
                ErrorUtil.LUAssert(found);
            }
        }

        /// <summary>
        /// The sender is the checkbox whose toggle raised the event.
        /// </summary>
        private void RecurrenceCheckBox_CheckboxToggled(object sender, EventArgs e)
        {
            var cb = (Checkbox)sender;
            updateForRecurrenceCheckbox(cb);
        }

        /// <summary>
        /// Takes the latest end date details allows and relabels its components as Utc without
        /// shifting them, so a value of 14:30 stays 14:30. The picker is then updated to match.
        /// </summary>
        private void LatestPossibleButton_Clicked(object sender, EventArgs e)
        {
            var latestDate = details.LatestDate();
            // A Local value fails this check, since relabelling it as Utc would misstate the time.
            ErrorUtil.LUAssert(latestDate.Kind == DateTimeKind.Utc || latestDate.Kind == DateTimeKind.Unspecified);
            details.endDate = new DateTime(latestDate.Year, latestDate.Month, latestDate.Day, latestDate.Hour, latestDate.Minute, latestDate.Second, latestDate.Millisecond, DateTimeKind.Utc);
            endDateField.Date = details.endDate;
            endDateField.DateDidChange();
        }

        private void StartDateField_DateSelected(object sender, DateChangedEventArgs e)
        {
            var newDate = e.NewDate;
            ErrorUtil.LUAssert(newDate.Kind == DateTimeKind.Utc || newDate.Kind == DateTimeKind.Unspecified);
            // Keeps the picked components and only marks the Kind as Utc, so no time-zone
            // conversion takes place.
            details.startDate = new DateTime(newDate.Year, newDate.Month, newDate.Day, newDate.Hour, newDate.Minute, newDate.Second, newDate.Millisecond, DateTimeKind.Utc);
        }

        private void EndDateField_DateSelected(object sender, DateChangedEventArgs e)
        {
            var newDate = e.NewDate;
            ErrorUtil.LUAssert(newDate.Kind == DateTimeKind.Utc || newDate.Kind == DateTimeKind.Unspecified);
            // Same relabelling as the start date, applied to the end date.
            details.endDate = new DateTime(newDate.Year, newDate.Month, newDate.Day, newDate.Hour, newDate.Minute, newDate.Second, newDate.Millisecond, DateTimeKind.Utc);
        }

        private void TodayButton_Clicked(object sender, EventArgs e)
        {
            // DateTime.Today has Kind Local and is stored as is, without the Utc relabelling the
            // picker handlers apply.
            details.startDate = DateTime.Today;
            startDateField.Date = details.startDate;
            startDateField.DateDidChange();
        }

        /// <summary>
        /// Sets visibility on all four option views, not just the attached one, so a view swapped
        /// in later already has the right visibility. The top bar and header stay visible so the
        /// checkbox can be toggled back.
        /// </summary>
        private void updateForRecurrenceCheckbox(Checkbox cb)
        {
            dailyOptionsView.IsVisible = cb.IsSelected;
            weeklyOptionsView.IsVisible = cb.IsSelected;
            monthlyOptionsView.IsVisible = cb.IsSelected;
            yearlyOptionsView.IsVisible = cb.IsSelected;
            dateView.IsVisible = cb.IsSelected;
            recurrenceTypeSelector.IsVisible = cb.IsSelected;
        }

        /// <summary>
        /// The current view follows the selector's index, so it always matches what
        /// Selector_PropertyChanged inserted.
        /// </summary>
        private RecurrenceOptionsView currentDetailView()
        {
            return detailViewForIndex(recurrenceTypeSelector.SelectedIndex);
        }

        /// <summary>
        /// Only the daily options view is added at first, placed right before dateView; later swaps
        /// replace it in that slot.
        /// </summary>
        private void setupSubviews(bool allowDeselect)
        {
            var topBar = createTopBar();
            var header = createHeader(allowDeselect);
            recurrenceTypeSelector = createTypeSelector();
            dailyOptionsView = new DailyOptionsView(this);
            weeklyOptionsView = new WeeklyOptionsView(this);
            monthlyOptionsView = new MonthlyOptionsView(this);
            yearlyOptionsView = new YearlyOptionsView(this);

            dateView = createDateView();

            Children.Add(topBar);
            Children.Add(header);
            Children.Add(recurrenceTypeSelector);
            Children.Add(dailyOptionsView);
            Children.Add(dateView);

            // Requests a fresh layout pass after adding the children.
            this.InvalidateLayout();
        }

        private View createCancelButton()
        {
            var cancelButton = new LUButton
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.Cancel,
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            };

            // Removing before adding keeps a single subscription even if this code runs again on
            // the same button.
            cancelButton.Clicked -= cancelButton_Clicked;
            cancelButton.Clicked += cancelButton_Clicked;
            // The matching unsubscribe runs when this popup is disposed.
            this.AddDisposable(() =>
            {
                cancelButton.Clicked -= cancelButton_Clicked;
            });
            return cancelButton;
        }

        private View createUpdateButton()
        {
            var submitButton = new LUButton
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.Update,
                AutomationId = "Button_UpdateRecur",
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            };

            // Same remove-then-add pattern as the Cancel button, so only one submit handler is
            // attached.
            submitButton.Clicked -= submitButton_Clicked;
            submitButton.Clicked += submitButton_Clicked;
            this.AddDisposable(() =>
            {
                submitButton.Clicked -= submitButton_Clicked;
            });
            return submitButton;
        }

        private View createTitleLabel()
        {
            var label = new LULabel()
            {
                Text = title,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            return label;
        }

        /// <summary>
        /// The expander views on both sides of the title push Cancel and Update to the edges and
        /// center the title.
        /// </summary>
        private View createTopBar()
        {
            var container = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var cancel = createCancelButton();
            var update = createUpdateButton();
            var title = createTitleLabel();

            container.Children.Add(cancel);
            container.Children.Add(ViewUtil.CreateToolbarExpanderView());
            container.Children.Add(title);
            container.Children.Add(ViewUtil.CreateToolbarExpanderView());
            container.Children.Add(update);

            return container;
        }

        private View createHeader(bool allowDeselect)
        {
            var container = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var label = new LULabel
            {
                Text = global::Resources.AppResources.IsThisRecurring,
                TextColor = Setting.Instance.labelTextColor,
                FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
            };

            // allowDeselect is passed to the checkbox so that, when false, it cannot be cleared.
            recurrenceCheckbox = new Checkbox(true, allowDeselect)
            {
                ParentDisposable = this,
                CbTextColor = Setting.Instance.MainTextColor,
                CbBorderColor = Setting.Instance.labelTextColor,
                CbFontAttributes = FontAttributes.Bold,
                CbFontSize = 25,
                Padding = new Thickness(0, 0, 0, 0),
            };

            // Toggling refreshes which parts of the popup are visible.
            recurrenceCheckbox.CheckboxToggled += RecurrenceCheckBox_CheckboxToggled;
            this.AddDisposable(() =>
            {
                recurrenceCheckbox.CheckboxToggled -= RecurrenceCheckBox_CheckboxToggled;
            });

            container.Children.Add(ViewUtil.CreateToolbarExpanderView());
            container.Children.Add(label);
            container.Children.Add(recurrenceCheckbox);

            // When the checkbox cannot be cleared, tapping it shows an alert explaining that
            // recurrence cannot be edited here.
            if(!allowDeselect)
            {
                var tapG = new TapGestureRecognizer();
                EventHandler tapG_Tapped = async (s, e) =>
                {
                    await ErrorUtil.ShowAlertAsync(global::Resources.AppResources.EventRecurrence, global::Resources.AppResources.EventRecurrenceCannotEdit);
                };

                tapG.Tapped += tapG_Tapped;
                this.AddDisposable(() =>
                {
                    tapG.Tapped -= tapG_Tapped;
                });
                recurrenceCheckbox.GestureRecognizers.Add(tapG);
            }

            return container;
        }

        /// <summary>
        /// Buttons are added in daily, weekly, monthly, yearly order, and those positions are the
        /// indices used by detailViewForIndex and indexForRecurrenceType.
        /// </summary>
        private SegmentedButtonGroup createTypeSelector()
        {
            var selector = new SegmentedButtonGroup
            {
                OnColor = Setting.Instance.colorForLinks,
                OffColor = Setting.Instance.MainBackgroundColor
            };

            selector.SegmentedButtons.Add(new SegmentedButton() { Title = global::Resources.AppResources.Daily, AutomationId = "Button_Daily" });
            selector.SegmentedButtons.Add(new SegmentedButton() { Title = global::Resources.AppResources.Weekly, AutomationId = "Button_Weekly" });
            selector.SegmentedButtons.Add(new SegmentedButton() { Title = global::Resources.AppResources.Monthly, AutomationId = "Button_Monthly" });
            selector.SegmentedButtons.Add(new SegmentedButton() { Title = global::Resources.AppResources.Yearly, AutomationId = "Button_Yearly" });

            // Selector_PropertyChanged filters for SelectedIndex, since PropertyChanged also fires
            // for other properties.
            selector.PropertyChanged += Selector_PropertyChanged;
            this.AddDisposable(() =>
            {
                selector.PropertyChanged -= Selector_PropertyChanged;
            });

            return selector;
        }

        /// <summary>
        /// Builds two rows, each a date picker with a shortcut button, and assigns startDateField
        /// and endDateField for the click handlers.
        /// </summary>
        private View createDateView()
        {
            var startDateContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            // Both Date and NullableDate start from details.startDate, so the picker opens on the
            // stored value.
            startDateField = new LUDatePicker(DateUtil.GetPrettyDateFormat())
            {
                TextColor = Setting.Instance.MainTextColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Date = details.startDate,
                NullableDate = details.startDate,
                AutomationId = "Picker_StartDate",
            };

            var todayButton = new LUButton()
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.Today,
                TextColor = Setting.Instance.colorForLinks,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };


            startDateField.DateSelected -= StartDateField_DateSelected;
            startDateField.DateSelected += StartDateField_DateSelected;
            todayButton.Clicked -= TodayButton_Clicked;
            todayButton.Clicked += TodayButton_Clicked;
            this.AddDisposable(() =>
            {
                startDateField.DateSelected -= StartDateField_DateSelected;
                todayButton.Clicked -= TodayButton_Clicked;
            });

            startDateContainer.Children.Add(startDateField);
            startDateContainer.Children.Add(todayButton);

            var endDateContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            endDateField = new LUDatePicker(DateUtil.GetPrettyDateFormat())
            {
                TextColor = Setting.Instance.MainTextColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Date = details.endDate,
                NullableDate = details.endDate,
                AutomationId = "Picker_EndDate",
            };

            var latestPossibleButton = new LUButton()
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.LatestPossible,
                TextColor = Setting.Instance.colorForLinks,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            // Same remove-then-add and dispose-time unsubscribe pattern as the start row.
            endDateField.DateSelected -= EndDateField_DateSelected;
            endDateField.DateSelected += EndDateField_DateSelected;
            // The Latest Possible button is built and wired but starts hidden.
            latestPossibleButton.IsVisible = false;
            latestPossibleButton.Clicked -= LatestPossibleButton_Clicked;
            latestPossibleButton.Clicked += LatestPossibleButton_Clicked;
            this.AddDisposable(() =>
            {
                endDateField.DateSelected -= EndDateField_DateSelected;
                latestPossibleButton.Clicked -= LatestPossibleButton_Clicked;
            });

            endDateContainer.Children.Add(endDateField);
            endDateContainer.Children.Add(latestPossibleButton);

            // Stacks the start row above the end row and centers them horizontally.
            var dateContainer = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.CenterAndExpand };
            dateContainer.Children.Add(startDateContainer);
            dateContainer.Children.Add(endDateContainer);

            return dateContainer;
        }

        #region LUDisposable
        /// <summary>
        /// Hands disposal to LUDisposableExtension, which handles the disposal actions registered
        /// with this object.
        /// </summary>
        public void Dispose()
        {
            LUDisposableExtension.Dispose(this, true);
        }

        /// <summary>
        /// Left empty because all cleanup here is done by the actions registered through
        /// AddDisposable.
        /// </summary>
        public void ManagedDispose()
        {

        }

        /// <summary>
        /// These three properties are members of the LUDisposable interface.
        /// </summary>
        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        #endregion
    }
}
