using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using System;

namespace xpulsar.XAMLControls
{
    /// <summary>
    /// Top bar of a flow screen: Cancel, the screen title, Back (while the flow has a previous
    /// screen) and Next. BindingContext is the flow screen's view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsarFlowEditTopToolbarView : ContentView
    {
        /// <summary>
        /// Write-only. The one value goes to all three buttons.
        /// </summary>
        public Util.LUDisposable ParentDisposable { set { XamlCancelButton.ParentDisposable = XamlBackButton.ParentDisposable = XamlNextButton.ParentDisposable = value; } }

        public PulsarFlowEditTopToolbarView()
        {
            InitializeComponent();
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            ISObjectViewModel vm = BindingContext as ISObjectViewModel;
            vm.OnCancelButtonTapped(e);
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            ISObjectViewModel vm = BindingContext as ISObjectViewModel;
            vm.OnBackButtonTapped(e);
        }

        /// <summary>
        /// The flow moves on through the save tap, which the flow view model turns into its next
        /// screen event.
        /// </summary>
        void NextButton_Clicked(object sender, EventArgs e)
        {
            ISObjectViewModel vm = BindingContext as ISObjectViewModel;
            vm.OnSaveButtonTapped(e);
        }
    }
}
