/*
 * Derives from ShinyStartup, with an empty constructor and no other behavior.
 */
using Shiny;

namespace xpulsar.Bluetooth
{
    public class ShinyBluetoothStartup: ShinyStartup
    {
        public ShinyBluetoothStartup()
        {
        }
    }
}
