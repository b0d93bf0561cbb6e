/*
 * Time picker that can also hold no time: when NullableTime is null it blanks the display by
 * switching to an empty format, and when a time comes back it restores the last real format.
 * Changes to the picker's own Time are copied back into NullableTime, which binds two-way by
 * default.
 */
using System;
using Xamarin.Forms;

namespace xpulsar
{
    public class LUTimePicker : TimePicker
    {
        public LUTimePicker(string format)
        {
            _format = format;
            Format = _format;
        }
        string _format;
        public static readonly BindableProperty NullableTimeProperty = BindableProperty.Create(propertyName: "NullableTime", returnType: typeof(TimeSpan?), declaringType: typeof(LUTimePicker), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => ((LUTimePicker)bindable).UpdateTime());

        public TimeSpan? NullableTime
        {
            get { return (TimeSpan?)GetValue(NullableTimeProperty); }
            set
            {
                SetValue(NullableTimeProperty, value);
                UpdateTime();
            }
        }

        /// <summary>
        /// Example: with format "HH:mm", setting null saves "HH:mm" and shows "''", and setting
        /// 9:30 restores "HH:mm" and sets Time. The check never saves "''" itself, so repeated
        /// nulls keep the real format.
        /// </summary>
        private void UpdateTime()
        {
            if (NullableTime.HasValue)
            {
                this.Format = _format;
                this.Time = NullableTime.Value;
            }
            else
            {
                if (this.Format != "''")
                    _format = this.Format;
                this.Format = "''";
            }
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateTime();
        }

        /// <summary>
        /// When a user picks a time, NullableTime is filled in, which clears the blank state.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TimeProperty.PropertyName)
                NullableTime = this.Time;
        }

        public bool HasBorder
        {
            get { return (bool)GetValue(HasBorderProperty); }
            set { SetValue(HasBorderProperty, value); }
        }

        public static readonly BindableProperty HasBorderProperty = BindableProperty.Create(propertyName: "HasBorder", returnType: typeof(bool), declaringType: typeof(LUTimePicker), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);
    }

}
