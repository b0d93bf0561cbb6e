// Stand-in for Shiny: the host that hands out the stand-in phone's services (the bluetooth manager).
using System;
using System.Collections.Generic;
using Shiny.BluetoothLE;

namespace Shiny
{
    /// <summary>Base of the app's start-up class; the stand-in host needs nothing from it.</summary>
    public abstract class ShinyStartup
    {
    }

    public static class ShinyHost
    {
        static readonly Dictionary<Type, object> _services = new Dictionary<Type, object> {
            { typeof(IBleManager), new ConsoleBleManager() }
        };

        /// <summary>The service of that type, or default when the host has none.</summary>
        public static T Resolve<T>()
        {
            return _services.TryGetValue(typeof(T), out object service) ? (T)service : default(T);
        }
    }
}
