/*
 * Tagged with AssemblyName "xpulsar."; for each assembly from GetAssembliesStartingWith it adds
 * sweeps for the base module's Service, Factory and Adapter.
 */
using System.Reflection;
using Autofac.Core;

namespace xpulsar
{
	[AssemblyName("xpulsar.")]
	public class MobileAssemblyModule : AssemblyModule
    {
		protected override void RegisterAssemblies()
		{
			var punch09Assemblies = GetAssembliesStartingWith();

			foreach (var assembly in punch09Assemblies)
			{
				AddAssemblySweep(assembly, this.Service);
				AddAssemblySweep(assembly, this.Factory);
				AddAssemblySweep(assembly, this.Adapter);
			}
		}
	}
}
