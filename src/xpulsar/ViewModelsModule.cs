/*
 * Autofac module registering every IBaseViewModel implementation in that interface's assembly as
 * itself and its interfaces; IoCHelper.InjectDependencies runs on each instance during activation,
 * before it is returned.
 */
using System.Reflection;
using Autofac;
using Autofac.Core;
using xpulsar.ListViewPerformance;

namespace xpulsar
{
	public class ViewModelsModule : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			builder.RegisterAssemblyTypes(typeof(IBaseViewModel).GetTypeInfo().Assembly)
				   .AssignableTo<IBaseViewModel>()
				   .AsSelf().AsImplementedInterfaces()
				   .OnActivating(e =>
				   {
					   IoCHelper.InjectDependencies(e.Instance, e.Context);
				   });
		}
	}
}
