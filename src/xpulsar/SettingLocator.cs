/*
 * Holds one process-wide ISetting, registered with SetImplementation and reset to null with
 * ClearImplementation.
 */
using Autofac;

namespace xpulsar
{
    public static class SettingLocator
    {
        public static ISetting Setting { get; private set; }

        public static void SetImplementation(ISetting setting)
        {
            Setting = setting;
        }

        public static void ClearImplementation()
        {
            Setting = null;
        }
    }
}
