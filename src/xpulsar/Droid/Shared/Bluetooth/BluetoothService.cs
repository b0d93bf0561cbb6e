/*
 * Wraps the Shiny IBleManager for open-ended scanning and for one-shot reads of text.
 * DiscoverDevices keeps a scan subscription that records each peripheral by Uuid in a concurrent
 * dictionary and raises DeviceFound for every scan result. StopDiscovering disposes that
 * subscription. ReadDataAsync stops the scan and expands short service and characteristic ids with
 * GetGuid, then connects, reads and decodes the value as UTF-8.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shiny;
using Shiny.BluetoothLE;
using xpulsar.BluetoothEvents;
using xpulsar.Droid.Shared.Bluetooth;
using xpulsar.DependencyServices;
using Xamarin.Forms;
using System.Reactive.Linq;
using System.Text;

[assembly: Dependency(typeof(BluetoothService))]
namespace xpulsar.Droid.Shared.Bluetooth
{
    public class BluetoothService : IBluetoothService
    {
        /// <summary>
        /// Raised for every scan result, including repeated advertisements from a peripheral
        /// already recorded.
        /// </summary>
        public event DeviceFoundHandler DeviceFound;

        /// <summary>
        /// Subscribing to or unsubscribing from this event throws NotSupportedException.
        /// </summary>
        public event BluetoothSearchEndedHandler SearchEnded
        {
            add => throw new NotSupportedException();
            remove => throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a snapshot copy, so callers can enumerate it while the scan keeps adding
        /// devices.
        /// </summary>
        public Dictionary<Guid, IPeripheral> Devices => _devices.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

        private IDisposable _scanningDisposable;
        private readonly ConcurrentDictionary<Guid, IPeripheral> _devices = new ConcurrentDictionary<Guid, IPeripheral>();
        private readonly IBleManager _manager;

        public BluetoothService()
        {
            _manager = ShinyHost.Resolve<IBleManager>();
        }

        public void DiscoverDevices()
        {
            if (_manager.IsScanning)
                _scanningDisposable?.Dispose();

            _scanningDisposable = _manager.Scan().Subscribe(scanResult =>
            {
                // Either branch stores the most recent peripheral object for its Uuid.
                if (!_devices.ContainsKey(scanResult.Peripheral.Uuid))
                {
                    _devices.TryAdd(scanResult.Peripheral.Uuid, scanResult.Peripheral);
                }
                else
                {
                    _devices[scanResult.Peripheral.Uuid] = scanResult.Peripheral;
                }

                NewDeviceFoundEventArgs args = new NewDeviceFoundEventArgs(scanResult.Peripheral, scanResult.AdvertisementData.LocalName);

                DeviceFound?.Invoke(this, args);
            });
        }

        public async Task<IPeripheral> GetDevice(string deviceId)
        {
            var guid = Guid.Parse(deviceId);
            // Yields null when the known-peripheral sequence completes without emitting a value.
            var peripheral = await _manager.GetKnownPeripheral(guid).FirstOrDefaultAsync();
            return peripheral;
        }

        public async Task<string> ReadDataAsync(IPeripheral peripheral, string service, string characteristic)
        {
            var response = string.Empty;

            if (peripheral == null)
                return response;

            if (_manager.IsScanning)
            {
                _scanningDisposable?.Dispose();
            }

            var serviceGuid = GetGuid(service);
            var characteristicGuid = GetGuid(characteristic);

            // Awaiting ConnectWait yields the connected peripheral, which the following steps
            // query.
            var connectingDisposable = await peripheral.ConnectWait();

            var availableService = await connectingDisposable.GetKnownService(serviceGuid);
            var characteristics = await availableService.GetKnownCharacteristics(characteristicGuid);

            // A characteristic that cannot be read leaves the response as an empty string.
            if (characteristics.CanRead())
            {
                var result = await characteristics.Read();
                response = Encoding.UTF8.GetString(result.Data);
            }

            return response;
        }

        public void StopDiscovering()
        {
            if (_manager.IsScanning)
            {
                _scanningDisposable?.Dispose();
            }
        }

        /// <summary>
        /// Right-aligns a short hex id, of up to 8 characters, into the first eight digits of the
        /// Bluetooth Base UUID. For example, "ABCD" gives a missing count of 4, overwrites
        /// positions 4 to 7, and produces 0000abcd-0000-1000-8000-00805f9b34fb. Characters that are
        /// not hex make Guid.Parse throw FormatException.
        /// </summary>
        private Guid GetGuid(string value)
        {
            if (value.Length > 8)
                throw new ArgumentOutOfRangeException(nameof(value), "Provided value is bigger than expected. Expected MAX 8 character");

            var fullLength = value.Length;
            var missingCharacters = 8 - fullLength;
            var resultString = "0000000000001000800000805F9B34FB".ToCharArray();

            for (int i = 0; i < fullLength; i++)
            {
                resultString[missingCharacters + i] = value[i];
            }

            var result = new string(resultString);
            return Guid.Parse(result);
        }
    }
}
