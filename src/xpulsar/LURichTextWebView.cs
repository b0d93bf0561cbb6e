/*
 * A web view that shows rich text in one of two ways: inline HTML held in a bindable Html
 * property, or an HTML file written to a cache directory and loaded by URL. SetupContent picks the
 * way from whether a field name is given, then LoadContent sets Source from whichever was filled.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using xpulsar;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;

namespace xpulsar
{
	// <ldr>
	public class LURichTextWebView : WebView
    {
		/// <summary>
		/// Backs Html so it can be bound; the setter always wraps the stored value in a pulsarDiv
		/// element.
		/// </summary>
		public static readonly BindableProperty HtmlProperty = BindableProperty.Create("Html", typeof(string), typeof(LURichTextWebView), default(string));

		private String _contentUrl;

		public async Task SetupContent (String htmlString, String richTextImageFieldName)
		{
			if (String.IsNullOrEmpty(richTextImageFieldName))
			{
				// The text is wrapped in its own html, head and body with a UTF-8 meta tag when it
				// already contains an html or head tag; otherwise it is assigned as it is.
				var needsDemotion = htmlString.Contains ("<html>", StringComparison.OrdinalIgnoreCase) || htmlString.Contains ("<head>", StringComparison.OrdinalIgnoreCase);
				if (needsDemotion)
				{
					this.Html = "<html><head><meta charset='utf-8'></head><body>" + htmlString + "</body></html>";
				}
				else
				{
					this.Html = htmlString;
				}
			}
			else
			{
				var cacheDirectory = await FileUtil.GetRichTextImageCacheDirectory ();
				ErrorUtil.LUAssert (cacheDirectory != null);

				// The file name is built from the field name, so each field has one cache file and
				// ReplaceExisting overwrites the previous content.
				var cacheFileName = "CURichText-" + richTextImageFieldName + ".html";
				var cacheFile = await cacheDirectory.CreateFileAsync (cacheFileName, CollisionOption.ReplaceExisting);
				ErrorUtil.LUAssert (cacheFile != null);

				await cacheFile.WriteAllTextAsync ("<div id='pulsarDiv'>" + htmlString + "</div>");

				String localUrl = await FileUtil.GetLocalURLFromPathAsync (cacheFile.path, false);
				_contentUrl = localUrl;
			}

			this.LoadContent();
		}

		/// <summary>
		/// A non-empty _contentUrl always wins over Html; only the cached-file branch of
		/// SetupContent assigns it.
		/// </summary>
		void LoadContent()
		{
			if (String.IsNullOrEmpty(_contentUrl))
			{
				Source = new HtmlWebViewSource() { Html = this.Html };
			}
			else
			{
				Source = new UrlWebViewSource() { Url = _contentUrl };
			}
		}

		protected override void OnSizeAllocated (double width, double height)
		{
			base.OnSizeAllocated (width, height);
		}

		// <Html>
		public String Html
		{
			get
			{
				return (String)GetValue(HtmlProperty);
			}

			set
			{
				var newValue = "<div id='pulsarDiv'>" + value + "</div>";
				SetValue(HtmlProperty, newValue);
			}
		}
		// </Html>

		// <Action for fitting container>

		public Action FitContainerAction { get; set; }

		// <Action for fitting container>

		// <ctor>
		public LURichTextWebView()
        {
        }
		// </ctor>
    }
	// </ldr>
}
