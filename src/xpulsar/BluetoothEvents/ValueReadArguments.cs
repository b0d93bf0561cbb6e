namespace xpulsar.BluetoothEvents
{
    /// <summary>
    /// A number read from a device characteristic.
    /// </summary>
    public class ValueReadArguments
    {
        public ValueReadArguments(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
