/*
 * Assembles an Autofac ContainerBuilder from three parts: a source that resolves any concrete type
 * not otherwise registered, the six shared modules, then the modules a platform subclass returns
 * from GetPlatformSpecificModules; the builder is returned unbuilt.
 */
using System.Collections.Generic;
using Autofac;
using Autofac.Features.ResolveAnything;

namespace xpulsar
{
	public abstract class ContainerDependencyModulesProvider
	{
		public virtual ContainerBuilder RegisterModules()
		{

			var builder = new ContainerBuilder();
			builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());

			builder.RegisterModule<PortableDepenedenciesModule>();
			builder.RegisterModule<ViewModelsModule>();
			builder.RegisterModule<ViewsModule>();
			builder.RegisterModule<MobileAssemblyModule>();
			builder.RegisterModule<ActionsModule>();
			builder.RegisterModule<CommandBuildersModule>();

			// now let the platform handle the rest of the dependency injecting
			var platformSpecificModules = GetPlatformSpecificModules();

			// Platform modules are registered after the shared ones, so under Autofac's
			// last-registration-wins rule they can override shared services.
			foreach(var module in platformSpecificModules)
			{
				builder.RegisterModule(module);
			}

			return builder;
		}

		protected abstract IEnumerable<Module> GetPlatformSpecificModules();

	}
}
