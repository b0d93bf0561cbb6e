using System.Collections.Generic;
using Autofac;

namespace xpulsar.Droid
{
    /// <summary>
    /// The Android container modules. The Android classes are registered by the shared
    /// MobileAssemblyModule sweep (every xpulsar assembly), so the platform adds no module of its own.
    /// </summary>
    public class DroidContainerDependencyModulesProvider : ContainerDependencyModulesProvider
    {
        protected override IEnumerable<Module> GetPlatformSpecificModules()
        {
            return new Module[0];
        }
    }
}
