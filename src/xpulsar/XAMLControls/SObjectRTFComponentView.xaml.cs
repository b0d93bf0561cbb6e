using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using xpulsar.Models;
using xpulsar.Util;
using System.Threading.Tasks;
using xpulsar.CustomRenderedControls;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectRTFComponentView : ContentView
    {

        public SObjectRTFComponentView()
        {
            InitializeComponent();
            // Placeholder height until content is chosen; it is replaced by the child's height.
            HeightRequest = 300;
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var model = (BindingContext as SObjectComponentModel);
            if (model == null)
                return;

            var valForField = model.ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric(model.SuperModel.Name);
            
            View view;

            // Null, empty or whitespace-only text gets a blank label instead of a web view.
            if(string.IsNullOrWhiteSpace(valForField))
            {
                view = new LULabel();
            }
            else
            {
                WebView webView = await WebViewForComponent(valForField);
                view = webView;
            }

            HeightRequest = view.HeightRequest;
            Content = view;
        }

        async Task<WebView> WebViewForComponent(string htmlString)
        {
            SObjectComponentModel model = (BindingContext as SObjectComponentModel);
            double componentHeight = this.HeightForHTML(htmlString);
            await DependencyService.Get<IWebViewService>().ClearWebViewCache();
            // This stays null unless image tags are rewritten for local viewing, and is passed as
            // is to SetupContent.
            string sObjectName = null;
            if (LayoutUtil.ShouldRewriteImgTags(model.SuperModel))
            {
                htmlString = await LayoutUtil.RewriteImgTagsForLocalViewing(model.SuperModel, htmlString);
                sObjectName = model.SuperModel.Name;
            }
            var webView = new LURichTextWebView
            {
                HeightRequest = componentHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The web view calls this once it has resized to its content. Copying its height here
            // makes this container grow or shrink with it.
            webView.FitContainerAction = () =>
            {
                this.HeightRequest = webView.HeightRequest;
            };
            await webView.SetupContent(htmlString, sObjectName);

            return webView;

        }

      
    }
}
