using System;
using System.Globalization;
using Xamarin.Forms;

namespace xpulsar
{
	/// <summary>
	/// Link-styled button that turns online search on or off. It shows only in the search mode
	/// given to it: while online search is off, on, or both.
	/// </summary>
	public class OnlineSearchButton : Button
	{
		/// <summary>
		/// The text on the button.
		/// </summary>
		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public OnlineSearchButton(IObjectListPageViewModel viewModel, bool showWhenOff, bool showWhenOn)
		{
			BackgroundColor = Color.Transparent;
			TextColor = Setting.Instance.colorForLinks;
			FontFamily = Setting.Instance.FontFamilyRegular;
			HorizontalOptions = LayoutOptions.Center;

			BindingContext = viewModel;
			Command = viewModel.ToggleOnlineSearch;
			SetBinding(IsVisibleProperty, new Binding(nameof(IObjectListPageViewModel.UsingOnlineSearch),
				converter: new VisibleInModeConverter(showWhenOff, showWhenOn)));
		}

		class VisibleInModeConverter : IValueConverter
		{
			readonly bool _showWhenOff;
			readonly bool _showWhenOn;

			public VisibleInModeConverter(bool showWhenOff, bool showWhenOn)
			{
				_showWhenOff = showWhenOff;
				_showWhenOn = showWhenOn;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return (value is bool usingOnlineSearch && usingOnlineSearch) ? _showWhenOn : _showWhenOff;
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}
	}
}
