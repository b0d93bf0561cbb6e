/*
 * Lets the user pick one date, date-time or time value for a field, choosing the picker control by
 * the exact field type string. The constructor sets the starting value, using the current moment
 * when it is blank. DrawLayout then builds one picker, and each of the picker's events rewrites
 * the pending Salesforce-format string; date and date-time pickers also rewrite the raw DateTime.
 * Nothing is reported until the toolbar's select button passes the field name, that string and the
 * raw date to the select callback and then runs the cancel callback. Picker handlers are detached
 * later through AddDisposable.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using xpulsar.Util;

namespace xpulsar
{
    public class DatePopup : LUContentPage
    {
        string _fieldName;
        string _fieldLabel;
        string _fieldType;
        string _initialValue;
        View _dateView;
        Action _cancelAction;
        Action<string, string, DateTime> _selectAction;
        /// <summary>
        /// Pending value in Salesforce string form; starts as the initial value and is replaced on
        /// each picker change.
        /// </summary>
        string _salesforceDateString;
        /// <summary>
        /// Local DateTime passed to the select callback; the time picker never updates it, so for
        /// "time" fields it keeps the moment the popup was built.
        /// </summary>
        DateTime _rawDate;

        /// <summary>
        /// Takes type, name and label from the layout field info and forwards them to the main
        /// constructor.
        /// </summary>
        public DatePopup(SFLayoutFieldInfo fi, string initialValue, Action cancelAction, Action<string, string, DateTime> selectAction)
            : this(initialValue, cancelAction, selectAction, fi.Type, fi.Name, fi.Label)
        {
        }

        /// <summary>
        /// fieldType is matched against exactly "date", "datetime" and "time"; any other value
        /// draws no picker, but select still returns the unchanged initial string.
        /// </summary>
        public DatePopup(string initialValue, Action cancelAction, Action<string, string, DateTime> selectAction, string fieldType = "datetime", string fieldName = "", string fieldLabel = "")
            : base(true, true)
        {
            _fieldName = fieldName;
            _fieldLabel = fieldLabel;
            _fieldType = fieldType;
            // A null initial value becomes empty so the Length checks in DrawLayout cannot throw.
            _initialValue = initialValue ?? "";
            _cancelAction = cancelAction;
            _selectAction = selectAction;

            // With no starting value, "date" fields default to today and "time" fields to the
            // current time of day. Every other type defaults to the current date-time in GMT.
            if (string.IsNullOrWhiteSpace(_initialValue))
            {
                _salesforceDateString = _fieldType == "date"
                    ? DateUtil.getSalesforceDateFromToday()
                    : _fieldType == "time"
                        ? DateUtil.GetSalesforceTimeStringFromSpan(DateTime.Now.TimeOfDay)
                        : DateUtil.getSalesforceDateTimeGMTFromNow();
                _initialValue = _salesforceDateString;
            }
            else
            {
                _salesforceDateString = _initialValue;
            }

            // Starts at the current time whatever the initial value is, until a date or date-time
            // picker event overwrites it.
            _rawDate = DateTime.Now.ToLocalTime();
        }

        protected override async Task DrawLayout()
        {
            await base.DrawLayout();

            MainLayout.BackgroundColor = Setting.Instance.MainBackgroundColor;

            if (_fieldType == "date")
            {
                var datePicker = new LUDatePicker(DateUtil.GetPrettyDateFormat());
                datePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
                datePicker.TextColor = Setting.Instance.MainTextColor;

                if (_initialValue.Length > 0)
                {
                    // The parser accepts either a date or a date-time string; setting both
                    // NullableDate and Date makes the picker show it.
                    DateTime initialDate = DateUtil.getLocalDateFromSalesforceDateOrDateTime(_initialValue);
                    datePicker.NullableDate = initialDate;
                    datePicker.Date = initialDate;
                }
                else
                {
                    log.Debug($"datepicker default date is: {datePicker.Date}");
                }

                // Shared by both events, so choosing a date and leaving the picker store it the
                // same way: as the raw DateTime and as a GMT Salesforce date string.
                Action dateSelectedAction = () =>
                {
                    _rawDate = datePicker.Date;
                    _salesforceDateString = DateUtil.getSalesforceDateGMTFromDate(datePicker.Date);
                };

                EventHandler<DateChangedEventArgs> datePicker_DateSelected = (s, e) =>
                {
                    dateSelectedAction();
                };

                // Losing focus copies Date into NullableDate and stores it even when no
                // DateSelected event fired, for example when the shown date was kept.
                EventHandler<FocusEventArgs> datePicker_Unfocused = (s, e) =>
                {
                    datePicker.NullableDate = datePicker.Date;
                    dateSelectedAction();
                };

                datePicker.DateSelected += datePicker_DateSelected;
                datePicker.Unfocused += datePicker_Unfocused;

                // Detaches both handlers when the page's disposables run, so the picker no longer
                // holds references to this page.
                this.AddDisposable(() =>
                {
                    datePicker.DateSelected -= datePicker_DateSelected;
                    datePicker.Unfocused -= datePicker_Unfocused;
                });

                datePicker.StyleId = _fieldName;
                _dateView = datePicker;
            }

            if (_fieldType == "datetime")
            {
                var dateTimePicker = new LUDateTimeControl(this);
                dateTimePicker.HorizontalOptions = LayoutOptions.FillAndExpand;

                if (_initialValue.Length > 0)
                {
                    // The stored GMT date-time is shown converted to local time.
                    dateTimePicker.Value = DateUtil.getLocalDateTimeFromSalesforceDateTime(_initialValue);
                }

                DateTimeSelectedHandler dateTimePicker_DateTimeSelected = (s, e) =>
                {
                    _rawDate = dateTimePicker.Value;
                    _salesforceDateString = DateUtil.getSalesforceDateTimeGMTFromDate(dateTimePicker.Value);
                };

                dateTimePicker.DateTimeSelected += dateTimePicker_DateTimeSelected;

                this.AddDisposable(() =>
                {
                    dateTimePicker.DateTimeSelected -= dateTimePicker_DateTimeSelected;
                });

                dateTimePicker.StyleId = _fieldName;
                _dateView = dateTimePicker;
            }

            if (_fieldType == "time")
            {
                var timePicker = new LUTimePicker(DateUtil.GetPrettyTimeFormat());
                timePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
                timePicker.TextColor = Setting.Instance.MainTextColor;
                // The time picker commits only on losing focus, so a value changed without leaving
                // the control is not stored.
                timePicker.Time = DateUtil.GetTimeSpanFromSalesforceTimeString(_initialValue);

                Action timeSelectedAction = () =>
                {
                    _salesforceDateString = DateUtil.GetSalesforceTimeStringFromSpan(timePicker.Time);
                };

                EventHandler<FocusEventArgs> timePicker_Unfocused = (s, e) =>
                {
                    timePicker.NullableTime = timePicker.Time;
                    timeSelectedAction();
                };

                timePicker.Unfocused += timePicker_Unfocused;

                this.AddDisposable(() =>
                {
                    timePicker.Unfocused -= timePicker_Unfocused;
                });

                timePicker.StyleId = _fieldName;
                _dateView = timePicker;
            }

            // Only true when the type matched one of the three branches; the single picker is
            // centered and added to the main layout.
            if (_dateView != null)
            {
                _dateView.VerticalOptions = LayoutOptions.CenterAndExpand;
                _dateView.HorizontalOptions = LayoutOptions.CenterAndExpand;
                MainLayout.Children.Add(_dateView);
            }
        }

        protected override View GetTopToolbar()
        {
            // Select reports the pending values and then runs the cancel callback as well, so the
            // same closing path follows a selection.
            Action selectAction = () =>
            {
                _selectAction(_fieldName, _salesforceDateString, _rawDate);
                _cancelAction();
            };

            return new TopToolbar(
                this,
                _fieldLabel,
                _cancelAction,
                new LabelTextFamily(global::Resources.AppResources.Cancel, Setting.Instance.FontFamilyRegular),
                selectAction,
                new LabelTextFamily(global::Resources.AppResources.Select, Setting.Instance.FontFamilyRegular),
                true);
        }
    }
}
