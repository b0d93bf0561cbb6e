using Salesforce.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Controllers;
using xpulsar.Models;
using xpulsar.Views.Controls;
using xpulsar.Views.Controls.MessageAlertsControls;
using SignaturePad.Forms;
using xpulsar.Droid.Models.BuildSObjectModel;
using Acr.UserDialogs;
using xpulsar.Models.Offline;
using Xamarin.Essentials;
using xpulsar.Utilities;
using Plugin.Permissions.Abstractions;
using xpulsar.Droid.Resources.localization;
using xpulsar.Droid.Controls;
using NodaTime.Text;
using xpulsar.Droid.Models.Cache;
using NodaTime;
using Microsoft.AppCenter.Crashes;
using Salesforce.SDK.SmartSyncExplorer;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using xpulsar.Models.Menu;

namespace xpulsar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsarFlowPage : SObjectBasePage, ILockout
    {
        public PulsarFlowPage(ISObjectViewModel model) : base(model)
        {
            // InitializeComponent must run first so the named XAML elements exist before they are
            // used below.
            InitializeComponent();

            BindingContext = model;

            // The base page uses these named layouts, so they must be assigned before
            // FinalizeBaseInitialization runs.
            AbLayout = XamlAbLayout;
            RelLayout = XamlRelLayout;

            FinalizeBaseInitialization();

            XamlPulsarFlowEditTopToolbarView.ParentDisposable = this;
        }
        /// <summary>
        /// Always returns true, so the back press is reported as handled and the page is never
        /// popped; the base handler still runs first for its own back behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            return true;

        }

    }
}
