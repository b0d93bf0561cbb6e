/*
 * Shows a page bound to an SObject view model, hands its XAML absolute and relative layouts to the
 * base page before finishing base setup, and keeps the hardware back button from leaving the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using xpulsar.Views.Controls;
using SignaturePad.Forms;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Plugin.Permissions.Abstractions;
using NodaTime.Text;
using NodaTime;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace xpulsar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsarFlowPage : SObjectBasePage, ILockout
    {
        public PulsarFlowPage(ISObjectViewModel model) : base(model)
        {
            InitializeComponent();

            BindingContext = model;

            // Both layouts are assigned before FinalizeBaseInitialization, so that call runs with
            // them already set.
            AbLayout = XamlAbLayout;
            RelLayout = XamlRelLayout;

            FinalizeBaseInitialization();

            XamlPulsarFlowEditTopToolbarView.ParentDisposable = this;
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page, even though the base handler has already run.
            return true;

        }

    }
}
