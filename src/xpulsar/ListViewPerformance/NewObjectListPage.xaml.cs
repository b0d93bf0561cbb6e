/*
 * Page built on BasePage with NewObjectListViewModel and string type arguments, which loads its
 * XAML, turns on the home button and hands MainContainer to the base as its toolbar grid.
 */
using xpulsar.ListViewPerformance;
using xpulsar.UIHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar.ListViewPerformance {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewObjectListPage : BasePage<NewObjectListViewModel, string> {
        public NewObjectListPage() {
            InitializeComponent();
            ShowHomeButton = true;
        }

        /// <summary>
        /// MainContainer is the XAML-named grid; it is assigned by InitializeComponent, so it is
        /// null before the constructor's first call.
        /// </summary>
        protected override Grid ToolbarContainer {
            get {
                return MainContainer;
            }
        }
    }
}
