/*
 * Defines Bluetooth abstractions. One interface discovers peripherals and reads a characteristic
 * from them in single awaited calls. Another reports permission status. A third runs an
 * event-driven scan that fills a Guid-keyed Devices dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Shiny.BluetoothLE;

namespace xpulsar.DependencyServices
{
    public interface IBluetoothDiscoveryService
    {
        Task<IList<IPeripheral>> DiscoverDevices(Bluetooth.Models.BluetoothCharacteristic characteristic);
        Task<string> ReadCharacteristic(IPeripheral peripheral, Bluetooth.Models.BluetoothCharacteristic characteristic);
    }

    public interface IBluetoothPermissionService
    {
        Task<PermissionStatus> CheckPermissionAsync();
    }

    public interface IBluetoothService
    {
        event BluetoothEvents.DeviceFoundHandler DeviceFound;
        event BluetoothEvents.BluetoothSearchEndedHandler SearchEnded;

        Dictionary<Guid, IPeripheral> Devices { get; }

        /// <summary>
        /// Returns nothing, so results arrive only through DeviceFound and SearchEnded. Subscribe
        /// to them before starting the scan.
        /// </summary>
        void DiscoverDevices();
        void StopDiscovering();
        Task<string> ReadDataAsync(IPeripheral peripheral, string service, string characteristic);
        Task<IPeripheral> GetDevice(string deviceId);
    }
}
