/*
 * Page that loads its compiled XAML layout and binds it to a device-selection view model, built
 * either with no arguments or around a supplied IBluetoothService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.DependencyServices;
using xpulsar.Bluetooth.ViewModels;
using xpulsar.Bluetooth.Converters;

namespace xpulsar.Bluetooth.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothDeviceSelection : ContentPage
    {
        public BluetoothDeviceSelectionViewModel ViewModel { get; set; }

        public BluetoothDeviceSelection()
        {
            InitializeComponent();

            // ViewModel and BindingContext hold the same instance, so code using the property
            // works on the object the XAML bindings read.
            BindingContext = ViewModel = new BluetoothDeviceSelectionViewModel();
        }

        public BluetoothDeviceSelection(IBluetoothService service)
        {
            InitializeComponent();

            BindingContext = ViewModel = new BluetoothDeviceSelectionViewModel(service);
        }
    }
}
