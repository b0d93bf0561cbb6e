/*
 * Holds the shared Autofac container and does interface-based injection: for every closed
 * IInjector<T> an instance implements, it resolves T from the given context and passes it to that
 * interface's Inject method.
 */
using System;
using System.Linq;
using System.Reflection;
using Autofac;

namespace xpulsar
{
	public static class IoCHelper
    {
		private static IContainer _container;
		public static IContainer Container
		{
			get { return _container; }
			set
			{
				// Only the first non-null assignment takes effect; later sets are ignored.
				if (_container == null)
				{
					_container = value;
				}
			}
		}

		public static void InjectDependencies(object instance, IComponentContext componentContext)
		{
			var injectors = instance.GetType().GetInterfaces().Where((i) =>
			{
				return i.IsGenericType
				&& i.GetGenericTypeDefinition() == typeof(IInjector<>);
			}).ToList();

			foreach (var injectorInterface in injectors)
			{
				var objectToInject = injectorInterface.GetGenericArguments().First();

				// For a type implementing IInjector<IUserDialogs>, T is IUserDialogs and the
				// context supplies its registered instance.
				var object2Inject = componentContext.Resolve(objectToInject);

				var closedInjectionInterface = typeof(IInjector<>)
											  .MakeGenericType(objectToInject);
				var method = closedInjectionInterface.GetMethod("Inject", new Type[] { objectToInject });

				method?.Invoke(instance, new object[] { object2Inject });
			}
		}
	}
}
