/*
 * Page that shows bundled third-party license text. It reads a text resource embedded in this
 * assembly under a Droid-prefixed resource name and places it in a scrolling long label under the
 * page's main layout.
 */
using System.IO;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace xpulsar
{
    public class ThirdPartyLicensesPage : LUContentPage, ILockout
    {
        private ScrollView _scrollView;
        private LongLabel _licensesLabel;

        public ThirdPartyLicensesPage() : base(true, true)
        {
            Title = global::Resources.AppResources.ThirdPartyLicensesPage_ThirdPartyLicensesPage__3rd_Party_Licenses;
            UpdatePageTitle(Title);
            _licensesLabel = new LongLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                BackgroundColor = Color.Transparent,
                FontSize = 15,
                TextColor = Setting.Instance.MainTextColor
            };

            _scrollView = new ScrollView
            {
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                Content = _licensesLabel,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
            };


            // The namespace prefix is joined with the file name to form the manifest resource
            // name, here "xpulsar.Droid.3rdPartyLicenses.txt".
            var txtNamespace = "";

            txtNamespace = "xpulsar.Droid.";

            if (!string.IsNullOrWhiteSpace(txtNamespace))
            {
                var assembly = typeof(ThirdPartyLicensesPage).GetTypeInfo().Assembly;
                var stream = assembly.GetManifestResourceStream($"{txtNamespace}3rdPartyLicenses.txt");
                var text = "";
                // The whole resource is read synchronously in the constructor, and the reader is
                // disposed before the text is assigned to the label.
                using (var reader = new System.IO.StreamReader(stream))
                {
                    text = reader.ReadToEnd();
                }
                _licensesLabel.Text = text;
            }

            // MainLayout is provided by the LUContentPage base, and the scroll view is the only
            // child this page adds to it.
            MainLayout.Children.Add(_scrollView);
        }
    }
}
