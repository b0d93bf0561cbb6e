/*
 * Declares Bluetooth callback types: one for each device found, one for the end of a search with
 * the collected peripherals, and one for a read value.
 */
using System.Collections.Generic;
using Shiny.BluetoothLE;

namespace xpulsar.BluetoothEvents
{
    public delegate void DeviceFoundHandler(object source, NewDeviceFoundEventArgs e);
    public delegate void BluetoothSearchEndedHandler(IEnumerable<IPeripheral> devices);
    public delegate void ValueRead(ValueReadArguments args);
}
