/*
 * WebView that shows an HTML fragment: setting Html wraps it in a page with a pulsarDiv container
 * and loads that page as the Source. The constructor shows a loading text first, and the stored
 * fragment replaces it on each size allocation.
 */
using Resources;
using Xamarin.Forms;

namespace xpulsar
{
	public class ExtendedWebView : WebView
	{
		public static readonly BindableProperty HtmlProperty =
			BindableProperty.Create(
					"Html", // is the property name to bind to
					typeof(string), // bindable property type
		typeof(ExtendedWebView), // containing class
		null // default value
				);

		private string _htmlString;

		public string Html
		{
			get
			{
				return (string)GetValue(HtmlProperty);
			}
			set
			{
				string tmp = "<HTML><Body><div id='pulsarDiv'>" + value + "</div></Body></HTML>";

				HtmlWebViewSource htmlSource = new HtmlWebViewSource();
				htmlSource.Html = tmp;

				// The bindable value stores the wrapped markup, so the getter returns the full
				// page rather than the fragment that was assigned.
				SetValue(HtmlProperty, tmp);
				Source = htmlSource;
			}
		}

		public bool CanGoForward
		{
			get;
			set;
		}

		public bool CanGoBack
		{
			get;
			set;
		}

		public ExtendedWebView(string htmlString) 
		{
			Html = AppResources.ExtendedWebView_ExtendedWebView_Loading___;
			this._htmlString = htmlString;

		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			Html = _htmlString;

		}



	}
}
