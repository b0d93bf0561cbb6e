/*
 * Registers every IBasePage type in this module's assembly as its own type only, with no interface
 * mappings or injection hook.
 */
using System.Reflection;
using Autofac;
using xpulsar.ListViewPerformance;

namespace xpulsar
{
	public class ViewsModule : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			builder.RegisterAssemblyTypes(typeof(PortableDepenedenciesModule).GetTypeInfo().Assembly)
				   .AssignableTo<IBasePage>()
				   .AsSelf();
		}
	}
}
