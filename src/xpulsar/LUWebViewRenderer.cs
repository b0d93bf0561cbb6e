using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Uri = Android.Net.Uri;
using Resources;
using xpulsar.Droid;

namespace xpulsar
{
	/// <summary>
	/// The renderer itself implements IDownloadListener, so no separate listener object is created.
	/// </summary>
	public class LUWebViewRenderer : WebViewRenderer, IDownloadListener
	{
		public LUWebViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
		{
			base.OnElementChanged(e);

			// Without a native WebView there is nothing to configure.
			if (this.Control == null) return;

			if (e.NewElement != null)
			{
				// views wants something
				Control.SetWebViewClient(new Client());

				// Android Permissions 
				Control.SetWebChromeClient(new Android.Webkit.WebChromeClient());

				// Downloads
				Control.SetDownloadListener(this);
            } 
		}

		/// <summary>
		/// Only the URL is used. The user agent, content disposition, MIME type and length are
		/// ignored, and the external handler fetches the file itself.
		/// </summary>
		public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
		{
			ExternalUrlHandler_Android launcher = new ExternalUrlHandler_Android();
			launcher.LaunchUrl(url);
		}

        public class Client : WebViewClient
        {
			public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
			{
				var url = request.Url.ToString();
                try
                {
                    Intent intent = null;

                    if (url.StartsWith("intent://"))
                    {
                        // Clearing the component and selector and adding the browsable category
                        // restricts the intent to activities whose filters accept browsable links.
                        intent = Intent.ParseUri(url, IntentUriType.Scheme);
                        intent.AddCategory(Intent.CategoryBrowsable);
                        intent.SetComponent(null);
                        intent.Selector = null;

                    }
                    else if (url.StartsWith("tel:") || url.StartsWith("sms:") || url.StartsWith("smsto:") || url.StartsWith("mms:")
                        || url.StartsWith("mmsto:") || url.StartsWith("mailto:"))
                    {
                        // A plain VIEW intent on the original URI lets the dialer, messaging or
                        // mail app take it.
                        intent = new Intent(Intent.ActionView, Uri.Parse(url));
                    }
                    else if (url.StartsWith("file://"))
                    {
                        var uri = new System.Uri(url);
						// A renderable local file returns false here, intent stays null, and the
						// WebView loads it.
						if (HandleUnsupportedLocalFileUri(uri))
                        {
                            return true;
                        }
                    }
                    else if (url.ToLower().EndsWith(".pdf"))
                    {

                        ExternalUrlHandler_Android launcher = new ExternalUrlHandler_Android();
                        launcher.LaunchUrl(url);
                        return true;
                    }

                    if (intent != null)
                    {
                        view.StopLoading();
                        var context = view.Context;
                        var packageManager = context.PackageManager;
                        // MatchDefaultOnly limits the lookup to activities accepting the default
                        // category. Null means no app can take the intent.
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
							// Fallback when no activity resolves. Failures are only logged, and
							// the link still counts as handled.
							Device.OpenUri(new System.Uri(url));
						}
						catch (Exception ex)
						{
							log.Warn(String.Format("LaunchUrl: {0} Exception : {1}", url, ex.Message));
						}
                    }
                    return true;
                    }
                }
                catch (Exception) { }
				// Also reached after an exception, for example a malformed intent URI, so the
				// WebView then attempts the URL itself.
				return false;
			}

            /// <summary>
            /// Returns true after launching the file externally, and false for the listed
            /// extensions the WebView can show. For example, notes.docx returns true, while
            /// clip.MP4 lowercases to .mp4 and returns false. A file with no extension is launched
            /// externally.
            /// </summary>
            public static bool HandleUnsupportedLocalFileUri(System.Uri uri)
            {
                var filename = uri.LocalPath;

                if (filename != null) {
                    var ext = Path.GetExtension(filename);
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
        /// Holds the context that the permission dialog is built on.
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
                // Geolocation is allowed for every origin without a prompt. Because retain is
                // false, the grant is not stored between requests.
                callback.Invoke(origin, true, false);
            }

            public override void OnPermissionRequest(PermissionRequest request)
            {
                // The resources shown in the message are exactly the ones granted when Allow is
                // pressed.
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
                builder.Create().Show();
            }
        }
    }
 }
