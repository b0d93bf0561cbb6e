/*
 * Shows the end user license agreement as one long label inside a padded scroll view. The
 * constructor does all the work: it sets and shows the page title, builds the label and its scroll
 * container, reads the agreement text from a resource embedded in the assembly that defines this
 * page, and adds the scroll view to the page's main layout.
 */
using System.Diagnostics.Contracts;
using Xamarin.Forms;
using Salesforce;
using System.IO;
using System.Reflection;
using xpulsar.Util;
using xpulsar;

namespace xpulsar
{
    public class EULAPage : LUContentPage
    {
        private ScrollView _scrollView;
        private LongLabel _eulaLabel;
       
        public EULAPage():base(showTopToolbar: true)
        {
            Title = global::Resources.AppResources.EULAPage_EULAPage_End_User_License_Agreement;
            UpdatePageTitle(Title);
            
            // The label fills the scroll view and aligns text to the top left, so a long agreement
            // grows downward and is scrolled rather than clipped.
            _eulaLabel = new LongLabel {
                TextColor = Setting.Instance.MainTextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                FontSize = 15,
            };

            _scrollView = new ScrollView {
                    Content = _eulaLabel,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Setting.Instance.MainBackgroundColor,
                    Padding = new Thickness(10)
            };
            var resourceID = "";
            resourceID = "xpulsar.Droid."; //NOTE: this must reflect the path and NameSpace of the assembly which holds those classes.
            if (!string.IsNullOrWhiteSpace(resourceID))
            {
                var assembly = typeof(EULAPage).GetTypeInfo().Assembly;
                // The manifest resource name is the prefix joined to the file name, giving
                // xpulsar.Droid.eula.txt, looked up in the assembly that defines EULAPage.
                Stream stream = assembly.GetManifestResourceStream(resourceID + "eula.txt");
                string text = "";
                // The whole stream is read into one string, and disposing the reader also closes
                // the stream before the text is shown.
                using (var reader = new System.IO.StreamReader(stream))
                {
                    text = reader.ReadToEnd();
                }

                _eulaLabel.Text = text;
            }
            MainLayout.Children.Add(_scrollView);
        }

    }

}
