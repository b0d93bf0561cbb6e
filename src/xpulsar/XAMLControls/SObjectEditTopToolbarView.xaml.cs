/*
 * Toolbar view that forwards taps on its Cancel, Delete and Save buttons to the SObjectViewModel
 * bound as its context, passing along each tap's event arguments.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using System;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectEditTopToolbarView : ContentView
    {
        /// <summary>
        /// Write-only. One chained assignment gives the same disposable to all three buttons.
        /// </summary>
        public Util.LUDisposable ParentDisposable { set { XamlCancelButton.ParentDisposable = XamlDeleteButton.ParentDisposable = XamlSaveButton.ParentDisposable = value; } }

        public SObjectEditTopToolbarView()
        {
            InitializeComponent();
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            SObjectViewModel vm = BindingContext as SObjectViewModel;
            // Each handler reads BindingContext at tap time, so after rebinding, taps go to the
            // current view model.
            vm.OnCancelButtonTapped(e);
        }

        void DeleteButton_Clicked(object sender, EventArgs e)
        {
            SObjectViewModel vm = BindingContext as SObjectViewModel;
            vm.OnDeleteButtonTapped(e);
        }

        void SaveButton_Clicked(object sender, EventArgs e)
        {
            SObjectViewModel vm = BindingContext as SObjectViewModel;
            vm.OnSaveButtonTapped(e);
        }
    }
}
