/*
 * Autofac module that registers every type in the IAction assembly assignable to IAction, as
 * itself and its interfaces, running IoCHelper.InjectDependencies on each activation.
 */
using System.Reflection;
using Autofac;
using Autofac.Core;
using xpulsar.ListViewPerformance;

namespace xpulsar
{
	public class ActionsModule : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			builder.RegisterAssemblyTypes(typeof(IAction).GetTypeInfo().Assembly)
			.AssignableTo<IAction>()
			.AsSelf().AsImplementedInterfaces()
			.OnActivating(e =>
			{
				IoCHelper.InjectDependencies(e.Instance, e.Context);
			});
		}
	}
}
