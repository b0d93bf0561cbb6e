/*
 * Provides platform WebView helpers as a Xamarin.Forms dependency: clearing the WebView cache, and
 * placing the current Salesforce session id in an "sid" cookie. The cookie goes both to Android's
 * CookieManager and to the session object.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Webkit;
using Android.Widget;


using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using xpulsar.Droid;
using xpulsar.Droid.Shared;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.WebViewService_Droid))]
namespace xpulsar.Droid
{

    /// <summary>
    /// Implements some platform specific behaviors.
    /// </summary>
    public class WebViewService_Droid : IWebViewService
    {

        /// <summary>
        /// Deletes the content stored in the Android WebView cache.
        /// </summary>
        public Task ClearWebViewCache()
        {
            log.Info("Clearing WebView Cache ...");

            Android.Webkit.WebView webView = new Android.Webkit.WebView(MainActivity.AppContext); // must be here, or this function was previously throwing an exception

            // The WebView cache is per application, so clearing it through this throwaway view
            // affects every WebView in the app; true also removes the files on disk.
            webView.ClearCache(true);
            
            return Task.FromResult(0); // not awaiting anything
        }

        public bool SetSalesforceCookie()
        {
            // With no session, no cookie is set and false is returned.
            if (App.currentSession == null)
            {
                return false;
            }

            CookieManager cManager = CookieManager.Instance;

            ISalesforceSession session = App.currentSession.SfSess;

            string serverURL = "https://" + session.getServerName();
            Uri url = new Uri(serverURL);

            string sessionId = session.getSessionId();
            string host = url.Host;
            string key = "sid";

            // The same "sid=" pair is set for the server host and again for salesforce.com, in
            // both stores.
            cManager.SetCookie(host, key + "=" + sessionId);
            session.setCookie(host, key + "=" + sessionId);

            cManager.SetCookie("salesforce.com", key + "=" + sessionId);
            session.setCookie("salesforce.com", key + "=" + sessionId);

            log.Debug("*** Android Cookie Manager: session cookie set for " + host);

            // True only means the cookie calls were made; no result is checked.
            return true;
        }

    }
}
