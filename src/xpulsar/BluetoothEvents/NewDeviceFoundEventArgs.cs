using System;
using Shiny.BluetoothLE;

namespace xpulsar.BluetoothEvents
{
    /// <summary>
    /// A peripheral seen by a scan; Id is its uuid and Name the name it advertised.
    /// </summary>
    public class NewDeviceFoundEventArgs : EventArgs
    {
        public NewDeviceFoundEventArgs(IPeripheral peripheral) : this(peripheral, peripheral?.Name)
        {
        }

        public NewDeviceFoundEventArgs(IPeripheral peripheral, string name)
        {
            Peripheral = peripheral;
            Id = peripheral?.Uuid;
            Name = name;
        }

        public IPeripheral Peripheral { get; }

        public Guid? Id { get; }

        public string Name { get; }
    }
}
