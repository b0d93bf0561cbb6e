/*
 * Plain data holder pairing one service GUID with a set of characteristic GUIDs and a value type
 * string.
 */
using System;
using System.Collections.Generic;

namespace xpulsar.Bluetooth.Models
{
    public class BluetoothCharacteristic
    {
        public Guid Service { get; set; }
        public IEnumerable<Guid> Characteristics { get; set; }
        public string ValueType { get; set; }
    }
}
