/*
 * Shows a navigation bar with back and home icon buttons, and forwards their taps to the
 * SObjectViewModel in the BindingContext. A home tap then either hands a goHome action to the
 * session's home-app dispatcher, if one is set, or pops the top page's navigation stack on the
 * main thread.
 */
using System;
using System.Collections.Generic;
using xpulsar.UIHelpers;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.Models;
using xpulsar.Navigation;

namespace xpulsar.XAMLControls
{
    public partial class SObjectNavigationBarView : ContentView
    {
        /// <summary>
        /// Write-only; the assigned value is passed to both buttons.
        /// </summary>
        public LUDisposable ParentDisposable {
            set
            {
                BackButton.ParentDisposable = value;
                HomeButton.ParentDisposable = value;
            }
        }

        public SObjectNavigationBarView()
        {
            InitializeComponent();

            // Each button shows an icon glyph: the icon's font family together with its string
            // form as text.
            LightningBaseIcon backIcon = PulsarStyle.IconInfo("Utility", "Back");
            LightningBaseIcon homeIcon = PulsarStyle.IconInfo("Utility", "Home");

            BackButton.FontFamily = backIcon.FontFamily;
            BackButton.Text = backIcon.ToString();

            HomeButton.FontFamily = homeIcon.FontFamily;
            HomeButton.Text = homeIcon.ToString();
        }

        void BackButtonLabel_Tapped(System.Object sender, System.EventArgs e)
        {
            var vm = BindingContext as SObjectViewModel;
            vm.OnBackButtonTapped(e);
        }

        void HomeButtonLabel_Tapped(System.Object sender, System.EventArgs e)
        {
            var vm = BindingContext as SObjectViewModel;
            vm.OnHomeButtonTapped(e);

            // With no dispatcher, home navigation falls back to popping pages locally.
            if (App.currentSession.DispatchToHomeAppHandler != null) {
                var dict = new Dictionary<string, Object>();
                dict["action"] = "goHome";
                App.currentSession.DispatchToHomeAppHandler.HandleDispatchToHomeApp(dict);
            } else {
                Device.BeginInvokeOnMainThread(async () => {
                    Page topPage = App.CurrentApp.GetTopPage();
                    var pageStack = topPage?.Navigation?.NavigationStack;
                    // Loops while the stack holds more than its root page, awaiting one animated
                    // pop per pass.
                    while(pageStack != null && pageStack.Count > 1) {
                        await LUNavigation.PopAsync(true);
                    }
                  });
            }
        }
    }
}
