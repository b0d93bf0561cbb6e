using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Uri = Android.Net.Uri;
using System.Threading.Tasks;
using Resources;
using xpulsar.Droid;

namespace xpulsar
{
	public class LURichTextWebViewRenderer : WebViewRenderer
	{
		public LURichTextWebViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
		{
			base.OnElementChanged(e);

			// Without a native WebView there is nothing to attach clients to.
			if (this.Control == null) return;

			if (e.NewElement != null)
			{
				// views wants something
				Control.SetWebViewClient(new Client(this.Element as LURichTextWebView));
				Control.SetWebChromeClient(new Android.Webkit.WebChromeClient());
			}
		}

		public class Client : WebViewClient
		{
			LURichTextWebView _webView;

			public Client(LURichTextWebView webView)
			{
				_webView = webView;
			}

			/// <summary>
			/// Because this is async void, exceptions cannot reach a caller, so the whole body is
			/// wrapped and failures are only logged.
			/// </summary>
			public override async void OnPageFinished(Android.Webkit.WebView view, string url)
			{
				try
				{ 
					// WebView in Forms lacks this setting
					if (!view.Settings.JavaScriptEnabled) {
						// JavaScript is switched on lazily on the first finished page. The 100 ms
						// wait happens only on that switch, before the first evaluation.
						view.Settings.JavaScriptEnabled = true;
						await Task.Delay(100); // without a delay, this seems to show old JS results
					}

					// The script returns scrollHeight as text. If the text does not parse as a
					// double, HeightRequest is left as it was, but FitContainerAction still runs.
					// For example, "480" gives a HeightRequest of 505.
					var result = await _webView.EvaluateJavaScriptAsync("(function(){return document.getElementById('pulsarDiv').scrollHeight;})()");
					double desiredHeight;
					if (double.TryParse(result, out desiredHeight))
					{
						var height = desiredHeight + 25;
						_webView.HeightRequest = height;
					}
					_webView.FitContainerAction();
					// The base handler is called last, after the element has been resized.
					base.OnPageFinished(view, url);

                }				
                catch(Exception e)
                {
                    // On any failure the view keeps its previous height.
                    log.Error("LURichTextWebViewRenderer : " + e.Message);
                }
			}

			public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
			{
				var url = request.Url.ToString();
                try
                {
                    Intent intent = null;

                    if (url.StartsWith("intent://"))
                    {
                        // Clearing the component and selector and adding the browsable category
                        // means the intent only reaches activities whose filters accept browsable
                        // links, never a component the page names directly.
                        intent = Intent.ParseUri(url, IntentUriType.Scheme);
                        intent.AddCategory(Intent.CategoryBrowsable);
                        intent.SetComponent(null);
                        intent.Selector = null;

                    }
                    else if (url.StartsWith("tel:") || url.StartsWith("sms:") || url.StartsWith("smsto:") || url.StartsWith("mms:")
                        || url.StartsWith("mmsto:") || url.StartsWith("mailto:"))
                    {
                        // A plain VIEW intent on the original URI lets the dialer, messaging or
                        // mail app handle it.
                        intent = new Intent(Intent.ActionView, Uri.Parse(url));
                    }
                    else if (url.StartsWith("file://"))
                    {
                        var uri = new System.Uri(url);
						// If the file type is one the WebView renders itself, this returns false,
						// intent stays null, and the method returns false so the WebView opens the
						// file.
						if (HandleUnsupportedLocalFileUri(uri))
                        {
                            return true;
                        }
                    }
                    else if (url.StartsWith("pulsar://"))
                    {
                        // Handle internal deep link othewise PWA doesn't work
						xpulsar.Util.DeepLinkUtil.HandleInternalObjectUrl(url);
                        // Returning true keeps the WebView from trying to load the custom scheme.
                        return true;
                    }
                    else if (url.StartsWith("http://") || url.StartsWith("https://"))
                    {
                        // LUR-517 Please consider all HTTP/S links to be external.Open these in the mobile browser.
                        ExternalUrlHandler_Android launcher = new ExternalUrlHandler_Android();
                        launcher.LaunchUrl(url);
                        // Every web link opens externally and none loads in this view.
                        return true;
                    }

                    if (intent != null)
                    {
                        view.StopLoading();
                        var context = view.Context;
                        var packageManager = context.PackageManager;
                        // MatchDefaultOnly limits the lookup to activities that accept the default
                        // category. A null result means nothing on the device can take the intent.
                        ResolveInfo info = packageManager.ResolveActivity(intent, PackageInfoFlags.MatchDefaultOnly);
                        if (info != null)
                        {
                            context.StartActivity(intent);
                        }
                        else
                        {
                            //Allow for a general forms link to be opened in the webview without any intent
                            try
                            {
                                // Fallback when no activity resolves. A failure here is logged,
                                // and the link still counts as handled.
                                Device.OpenUri(new System.Uri(url));
                            }
                            catch (Exception ex)
                            {
                                log.Warn("LaunchUrl: " + url + " Exception : " + ex.Message);
                            }
                        }
                        return true;
                    }
                }
                catch (Exception) { }
				// Also reached after any exception, such as an intent URI that fails to parse, so
				// the WebView then tries the URL itself.
				return false;
			}

            /// <summary>
            /// Returns true after launching the file externally, and false for extensions the
            /// WebView can show. For example, report.pdf goes to the default branch, is launched
            /// externally and returns true, while photo.JPG lowercases to .jpg and returns false.
            /// </summary>
            public static bool HandleUnsupportedLocalFileUri(System.Uri uri)
            {
                var filename = uri.LocalPath;

                if (filename != null) {
                    var ext = Path.GetExtension(filename);
                    // A path with no extension gives an empty string, which falls to the default
                    // branch and is launched externally.
                    ext = ext ?? "";
                    switch (ext.ToLower())
                    {
						// Note: Android WebView will otherwise render all file:// scheme urls
						// html.htm
						case ".html": case ".htm": case ".txt":
						// image/*
						case ".jpg": case ".jpeg": case ".png": case ".gif": case ".bmp":
						// video/*
						case ".mp4":
						// audio/*
						case ".mp3": case ".wav": case ".ogg":
                            break;
                        default:
                            ExternalUrlHandler_Android launcher = new ExternalUrlHandler_Android();
                            launcher.LaunchUrl(uri.AbsoluteUri);
                            return true;
                    }
                }

                return false;
            }

        }

		/// <summary>
		/// Keeps the context that the permission dialog is built on.
		/// </summary>
		public class ChromeClient : WebChromeClient
		{
			// show permission dialog javascript camera/microphone
			private Context currentContext;

			public ChromeClient(Context context) {
				this.currentContext = context;
			}

			public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
			{
				// Geolocation is allowed for every origin without asking. Because retain is false,
				// the grant is not stored, and later prompts reach this method again.
				callback.Invoke(origin, true, false);
			}

			public override void OnPermissionRequest(PermissionRequest request)
			{
				// The same resource array is both listed in the message (comma-joined) and granted
				// unchanged when Allow is pressed.
				string[] perms = request.GetResources();
				string allPerms = String.Join(",", perms);
				string msg = String.Format(AppResources.ChromeClient_OnPermissionRequest_The_app_is_requesting_permission_to_access_the_following_resources___0_, allPerms);

				Android.App.AlertDialog.Builder builder =
					new Android.App.AlertDialog.Builder(currentContext);
				builder.SetTitle(AppResources.ChromeClient_OnPermissionRequest_Permission_Request);
				builder.SetMessage(msg);
				builder.SetPositiveButton(AppResources.ChromeClient_OnPermissionRequest_Allow,
										   (s, e) => { request.Grant(perms); });
				builder.SetNegativeButton(AppResources.ChromeClient_OnPermissionRequest_Deny,
										   (s, e) => { request.Deny(); });
				// The request stays pending until the user presses one of the two buttons.
				builder.Create().Show();
			}
		}
	}
}
