/*
 * Shows a record's rich-text field: when the binding context becomes an SObjectComponentModel, it
 * reads the field's raw value and shows an empty label for a blank value or a rich-text web view
 * otherwise. The height is set in three steps: 300 at construction, then an estimate from
 * HeightForHTML, then the web view's measured height through FitContainerAction. Before loading,
 * image tags may be rewritten for local viewing, and only in that case is the object name passed
 * to the web view.
 */
using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using xpulsar.Models;
using xpulsar.Util;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using xpulsar.CustomRenderedControls;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectRTFComponentView : ContentView
    {

        public SObjectRTFComponentView()
        {
            InitializeComponent();
            // Starting height, used until a binding context supplies content.
            HeightRequest = 300;
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var model = (BindingContext as SObjectComponentModel);
            // Other binding context types, or null, leave the current content as it is.
            if (model == null)
                return;

            var valForField = model.ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric(model.SuperModel.Name);
            
            View view;

            if(string.IsNullOrWhiteSpace(valForField))
            {
                view = new LULabel();
            }
            else
            {
                WebView webView = await WebViewForComponent(valForField);
                view = webView;
            }

            // The container takes the chosen view's own request, so a blank value does not keep
            // the 300 default.
            HeightRequest = view.HeightRequest;
            Content = view;
        }

        async Task<WebView> WebViewForComponent(string htmlString)
        {
            SObjectComponentModel model = (BindingContext as SObjectComponentModel);
            double componentHeight = this.HeightForHTML(htmlString);
            await DependencyService.Get<IWebViewService>().ClearWebViewCache();
            string sObjectName = null;
            if (LayoutUtil.ShouldRewriteImgTags(model.SuperModel))
            {
                htmlString = await LayoutUtil.RewriteImgTagsForLocalViewing(model.SuperModel, htmlString);
                // Stays null when no rewrite happens, and SetupContent gets null.
                sObjectName = model.SuperModel.Name;
            }
            var webView = new LURichTextWebView
            {
                HeightRequest = componentHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The closure keeps this view, so a later measurement by the web view resizes the
            // container and not only the web view.
            webView.FitContainerAction = () =>
            {
                this.HeightRequest = webView.HeightRequest;
            };
            // Content is loaded only after the callback is assigned, so a measurement made during
            // loading can reach it.
            await webView.SetupContent(htmlString, sObjectName);

            return webView;

        }

        /// <summary>
        /// A first guess at the height the HTML needs, used until the web view has measured its
        /// content and called FitContainerAction: one line per block (split at line breaks,
        /// paragraphs, divs, list items and headings) plus the lines its text wraps onto at this
        /// view's width, with the same 25 units of padding the renderer adds to its measure.
        /// </summary>
        double HeightForHTML(string htmlString)
        {
            double fontSize = Setting.Instance.mainFontSize;
            double width = Width > 0 ? Width : App.ScreenWidth;
            // For example, width 360 and font size 16 give 360 / 9.6 = 37 characters per line.
            int charsPerLine = Math.Max(1, (int)(width / (fontSize * 0.6)));
            int lines = 0;
            foreach (var block in Regex.Split(htmlString, @"<br\s*/?>|</p>|</div>|</li>|</h\d>|\n", RegexOptions.IgnoreCase))
            {
                var text = System.Net.WebUtility.HtmlDecode(Regex.Replace(block, "<[^>]*>", "")).Trim();
                // This is ceiling division: 80 characters give (80 + 36) / 37 = 3 lines, and an
                // empty block still counts as one line.
                lines += Math.Max(1, (text.Length + charsPerLine - 1) / charsPerLine);
            }
            // For example, 3 lines at size 16 give 3 × 16 × 1.5 + 25 = 97.
            return lines * fontSize * 1.5 + 25;
        }

      
    }
}
