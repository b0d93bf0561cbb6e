/*
 * Drives a device-picker screen: commands start and stop a scan on the Bluetooth service, each
 * DeviceFound event adds or refreshes an entry in DiscoveredDevices, and choosing an entry raises
 * SelectedDevice with that peripheral. The service comes either from the Xamarin.Forms
 * DependencyService or from the caller, and both constructors subscribe to DeviceFound and build
 * the same three commands. IsSearching changes only through ToggleIsSearching, which raises the
 * change notification that bindings need.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Shiny.BluetoothLE;
using Xamarin.Essentials;
using Xamarin.Forms;
using xpulsar.BluetoothEvents;
using xpulsar.DependencyServices;
using xpulsar.ListViewPerformance;
using IBluetoothService = xpulsar.DependencyServices.IBluetoothService;

namespace xpulsar.Bluetooth.ViewModels
{
    public class BluetoothDeviceSelectionViewModel : BaseViewModel
    {
        public string SomeText { get; set; } = "Title";

        public event DeviceSelectedDelegate SelectedDevice;
        private readonly IBluetoothService _bluetoothService;
        public ObservableCollection<IPeripheral> DiscoveredDevices { get; set; } = new ObservableCollection<IPeripheral>();
        public bool IsSearching { get; set; }
        public Command DiscoverCommand { get; set; }
        public Command StopCommand { get; set; }
        public Command<IPeripheral> DeviceSelectedCommand { get; set; }

        public BluetoothDeviceSelectionViewModel()
        {
            _bluetoothService = DependencyService.Get<IBluetoothService>();
            _bluetoothService.DeviceFound += FoundDevice;
            DiscoverCommand = new Command(StartDiscovery);
            StopCommand = new Command(StopDiscovery);
            DeviceSelectedCommand = new Command<IPeripheral>((peripheral) =>
            {
                DeviceSelected(peripheral);
            });
        }

        public BluetoothDeviceSelectionViewModel(IBluetoothService bluetoothService)
        {
            _bluetoothService = bluetoothService;
            _bluetoothService.DeviceFound += FoundDevice;
            DiscoverCommand = new Command(StartDiscovery);
            StopCommand = new Command(StopDiscovery);
            DeviceSelectedCommand = new Command<IPeripheral>((peripheral) =>
            {
                DeviceSelected(peripheral);
            });
        }

        /// <summary>
        /// The event may arrive on any thread, so the collection change is posted to the main
        /// thread, where bound list views expect ObservableCollection updates. A peripheral whose
        /// Uuid matches e.Id.Value replaces the existing entry at the same index, so a device
        /// reported twice keeps a single row; an unseen one is appended to the end.
        /// </summary>
        private void FoundDevice(object source, NewDeviceFoundEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (DiscoveredDevices.Any(d => d.Uuid == e.Id.Value))
                {
                    var item = DiscoveredDevices.FirstOrDefault(d => d.Uuid == e.Id.Value);
                    DiscoveredDevices[DiscoveredDevices.IndexOf(item)] = e.Peripheral;
                }
                else
                {
                    DiscoveredDevices.Add(e.Peripheral);
                }
            });
        }

        private void StartDiscovery()
        {
            ToggleIsSearching(true);
            _bluetoothService.DiscoverDevices();
        }

        private void StopDiscovery()
        {
            ToggleIsSearching(false);
            _bluetoothService.StopDiscovering();
        }

        /// <summary>
        /// Does nothing when no handler is attached to SelectedDevice.
        /// </summary>
        private void DeviceSelected(IPeripheral selectedPeripheral)
        {
            if (SelectedDevice != null)
            {
                SelectedDevice?.Invoke(selectedPeripheral);
            }
        }

        /// <summary>
        /// IsSearching is an auto-property, so the PropertyChanged notification has to be raised
        /// here by hand.
        /// </summary>
        private void ToggleIsSearching(bool value)
        {
            IsSearching = value;
            OnPropertyChanged(nameof(IsSearching));
        }
    }
}
