/*
 * Autofac module registering every ICommandBuilder type from the BaseViewModel assembly as itself
 * and its interfaces, with IoCHelper.InjectDependencies filling IInjector dependencies on
 * activation.
 */
using System.Reflection;
using Autofac;
using Autofac.Core;
using xpulsar.ListViewPerformance;

namespace xpulsar
{
	public class CommandBuildersModule : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			builder.RegisterAssemblyTypes(typeof(BaseViewModel).GetTypeInfo().Assembly)
			.AssignableTo<ICommandBuilder>()
			.AsSelf().AsImplementedInterfaces()
			.OnActivating(e =>
			{
				IoCHelper.InjectDependencies(e.Instance, e.Context);
			});
		}
	}
}
