/*
 * A DatePicker that can hold no date. While NullableDate is null, the format is a quoted literal,
 * so the picker shows the select-date placeholder instead of a date. Any change to Date is copied
 * back into NullableDate, which restores the real format.
 */
using System;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar
{
	public class LUDatePicker : DatePicker
	{
		/// <summary>
		/// Single quotes make .NET date formatting print the enclosed text literally.
		/// </summary>
		private string placeholderText = $"'[{(global::Resources.AppResources.SelectDate)}]'";
		string _format;

		public static readonly BindableProperty NullableDateProperty =
			BindableProperty.Create("NullableDate", typeof(DateTime?), typeof(LUDatePicker), null, BindingMode.TwoWay);

		public DateTime? NullableDate
		{
			get { return (DateTime?)GetValue(NullableDateProperty); }
			set
			{
				SetValue(NullableDateProperty, value);
				UpdateDate();
			}
		}

		public LUDatePicker(string format)
		{
			if (CultureInfoUtil.CurrentCultureHacked) {
				// The standard "s" format gives the sortable yyyy-MM-ddTHH:mm:ss pattern.
				_format = "s";
			} else {
				_format = format;
			}
		}

		void UpdateDate()
		{
			if (NullableDate.HasValue)
			{
				Format = _format;
				Date = NullableDate.Value;
			}
			else
			{
				Format = placeholderText;
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			UpdateDate();
		}

		public void DateDidChange()
		{
			// Raises the Date change by hand, because setting Date to the value it already holds
			// raises nothing and NullableDate would stay null.
			OnPropertyChanged(DatePicker.DateProperty.PropertyName);
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == DatePicker.DateProperty.PropertyName) {
				NullableDate = Date;
			}

			if (propertyName == DatePicker.DateProperty.PropertyName) {
				InvalidateMeasure();
			}
		}

		public static readonly BindableProperty HasBorderProperty =
			BindableProperty.Create("HasBorder", typeof(bool), typeof(LUDatePicker), true, BindingMode.TwoWay);

		public bool HasBorder
		{
			get { return (bool)GetValue(HasBorderProperty); }
			set { SetValue(HasBorderProperty, value); }
		}
	}
}
