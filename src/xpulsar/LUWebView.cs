/*
 * WebView whose InitialUri property keeps the assigned Uri and also loads it as Source.
 */
using System;
using Xamarin.Forms;


namespace xpulsar
{
	public class LUWebView : WebView
	{
		private Uri _initialUri;

	    public Uri InitialUri
	    {
		    get
		    {
			    return _initialUri;
		    }

		    set
		    {
				_initialUri = value;
			   this.Source = value;
		    }
	    }

		public LUWebView()
		{
		}
	}
}
