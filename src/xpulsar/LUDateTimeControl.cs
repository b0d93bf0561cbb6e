/*
 * Pairs a nullable date picker and a nullable time picker and exposes their sum as a two-way
 * bindable Value. User edits arrive through each picker's PropertyChanged or Unfocused event. They
 * fill a missing time with the current one, push the combined value into ValueProperty and raise
 * DateTimeSelected. A Value from a binding runs the setter, which writes both pickers and then
 * re-publishes the combined value. The shared _syncing flag keeps these paths from re-entering
 * each other.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Util;


namespace xpulsar
{
	public class LUDateTimeControl : StackLayout
	{
		readonly LUDatePicker _date;
		readonly LUTimePicker _time;
		bool _syncing;

		public event DateTimeSelectedHandler DateTimeSelected;

		protected virtual void OnSelected(System.EventArgs e)
		{

			// Fills whichever part is empty: today's date, and the current time cut to whole
			// seconds.
			if (!(_date.NullableDate.HasValue))
			{
				_date.NullableDate = DateTime.Today.Date;
			}
			if (!(_time.NullableTime.HasValue))
			{
				var time = DateTime.Now.TimeOfDay;
				_time.NullableTime = new TimeSpan(time.Hours, time.Minutes, time.Seconds);
			}

			_date.TextColor = Setting.Instance.MainTextColor;
			_time.TextColor = Setting.Instance.MainTextColor;
		}

		public LUDateTimeControl(LUDisposable parentDisposable)
			: base()
		{
			{
				Orientation = StackOrientation.Horizontal;
				Padding = 2;

				_date = new LUDatePicker(DateUtil.GetPrettyDateFormat());
				_date.HorizontalOptions = LayoutOptions.FillAndExpand;
				_date.TextColor = Setting.Instance.MainTextColor;

				_date.PropertyChanged += DatePicker_DateChanged;
				// Kept in a local so the same delegate can be unsubscribed in the dispose action.
				// Null sender and args mark a focus-loss call.
				EventHandler<FocusEventArgs> date_Unfocused = (object sender, FocusEventArgs e) => {
					DatePicker_DateChanged(null, null);
				};
				_date.Unfocused += date_Unfocused;

				var userLocale = App.currentSession.CurrentUserLocale;
				var userCulture = App.currentSession.GetCultureForLocale(userLocale);
				var format = userCulture.DateTimeFormat.ShortTimePattern;
				_time = new LUTimePicker(format);
				_time.HorizontalOptions = LayoutOptions.FillAndExpand;
				_time.TextColor = Setting.Instance.MainTextColor;

				_time.PropertyChanged += TimePicker_TimeChanged;
				EventHandler<FocusEventArgs> time_Unfocused = (object sender, FocusEventArgs e) => {
					TimePicker_TimeChanged(null, null);
				};
				_time.Unfocused += time_Unfocused;

				parentDisposable.AddDisposable(() => {
					_date.PropertyChanged -= DatePicker_DateChanged;
					_time.PropertyChanged -= TimePicker_TimeChanged;

					_date.Unfocused -= date_Unfocused;
					_time.Unfocused -= time_Unfocused;
				});
			}

			Children.Add(_date);
			Children.Add(_time);
		}

		void DatePicker_DateChanged(object sender, PropertyChangedEventArgs e)
		{
			// Reacts only to NullableDate changes or to the null args sent on focus loss. Other
			// picker property changes are ignored.
			if (e == null || e.PropertyName == LUDatePicker.NullableDateProperty.PropertyName) {
				_date.NullableDate = _date.Date;
				if (!_time.NullableTime.HasValue) {
					var time = DateTime.Now.TimeOfDay;
					_time.Time = new TimeSpan(time.Hours, time.Minutes, time.Seconds);
				}
				SyncValue();
				if (DateTimeSelected != null) {
					DateTimeSelected(this, e);
				}
			}
		}

		void TimePicker_TimeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e == null || e.PropertyName == LUTimePicker.NullableTimeProperty.PropertyName) {
				_time.NullableTime = _time.Time;
				SyncValue();
				if (DateTimeSelected != null) {
					DateTimeSelected(this, e);
				}
			}
		}

		public new bool Focus()
		{
			return _time.Focus();
		}

		void SyncValue()
		{
			// Writing ValueProperty fires its propertyChanged callback, and with _syncing set that
			// callback does not call the Value setter back.
			if (_syncing) return;
			_syncing = true;
			try { SetValue(ValueProperty, Value); }
			finally { _syncing = false; }
		}

		public static readonly BindableProperty ValueProperty =
			BindableProperty.Create("Value", typeof(DateTime), typeof(LUDateTimeControl), default(DateTime), BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => {
					var control = (LUDateTimeControl)bindable;
					if (!control._syncing) control.Value = (DateTime)newValue;
				});

		public DateTime Value
		{
			get
			{
				return _date.Date.Add(_time.Time);
			}

			set
			{
				// A Kind of Unspecified is treated as UTC here and converted to local time.
				var val = value.ToLocalTime();
				_syncing = true;
				try {
					_date.SetValue(DatePicker.DateProperty, val);
					_date.DateDidChange();
					_time.SetValue(TimePicker.TimeProperty, val.TimeOfDay);
				} finally {
					_syncing = false;
				}
				SyncValue();
			}
		}
	}
}
