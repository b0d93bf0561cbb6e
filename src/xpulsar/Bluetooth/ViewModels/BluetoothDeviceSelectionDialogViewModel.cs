/*
 * Declares the callback signature for handing over the Bluetooth peripheral the user picked.
 */
using Shiny.BluetoothLE;

namespace xpulsar.Bluetooth.ViewModels
{
    public delegate void DeviceSelectedDelegate(IPeripheral selectedDevice);
}
