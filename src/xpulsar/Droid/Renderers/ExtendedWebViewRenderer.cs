using System;
using System.Threading.Tasks;

using Android.OS;
using Android.Webkit;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace xpulsar.Droid.Renderers
{
    /// <summary>
    /// This Webview is for the Pulsar Built in APP BROWSER.
    /// After a page has loaded, the height of the ExtendedWebView is adjusted
    /// to the height of the page contents.
    /// </summary>
    public class ExtendedWebViewRenderer : WebViewRenderer
    {
        public ExtendedWebViewRenderer(Android.Content.Context context) : base(context)
        {

        }

        /// <summary>
        /// Attaches the web event listeners via the ExtendedWebViewClient wrapper class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            ExtendedWebView xwebView = e.NewElement as ExtendedWebView;

            if (Control != null)
            {
                // Runs after the base call so that Control exists. It then replaces the client
                // installed there.
                Control.SetWebViewClient(new ExtendedWebViewClient(xwebView));
            }
        }


        /// <summary>
        /// Wraps the generated WebViewClient with the functionality needed for the Pulsar Built-In App Browser
        /// </summary>
        private class ExtendedWebViewClient : WebViewClient
        {

            private ExtendedWebView _xwebView;

            public ExtendedWebViewClient(ExtendedWebView xwebView)
            {
                _xwebView = xwebView;
            }

            /// <summary>
            /// Enables JavaScript if needed and fits the view height to the contents of the web page.
            /// </summary>
            /// <param name="view"></param>
            /// <param name="url"></param>
            public async override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                // Exceptions escaping an async void method are not caught by any caller, so they
                // are logged here instead.
                try
                {
                    // The height script below needs JavaScript turned on.
                    if (!view.Settings.JavaScriptEnabled)
                    {
                        view.Settings.JavaScriptEnabled = true;
                        await Task.Delay(100);
                    }

                    string heightRequest = await _xwebView.EvaluateJavaScriptAsync(
                        "(function(){return document.body.scrollHeight;})()");

                    double dbl;
                    // A null or non-numeric result leaves HeightRequest unchanged.
                    if (double.TryParse(heightRequest, out dbl))
                    {
                        _xwebView.HeightRequest = dbl;
                    }

                    base.OnPageFinished(view, url);

                }
                catch (Exception e)
                {
                    log.Error("ExtendedWebViewRenderer : " + e.Message);
                }
            }


        }
    }



}
