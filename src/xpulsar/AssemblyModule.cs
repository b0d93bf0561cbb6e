using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;

namespace xpulsar
{
    /// <summary>
    /// Registers classes by naming convention. RegisterAssemblies picks the assemblies (those whose
    /// name starts with the module's [AssemblyName] prefix) and adds a sweep per name suffix; each
    /// class whose name ends with a swept suffix is registered under the interfaces it implements.
    /// </summary>
    public abstract class AssemblyModule : Autofac.Module
    {
        private readonly List<KeyValuePair<Assembly, string>> _sweeps = new List<KeyValuePair<Assembly, string>>();

        protected string Service => "Service";
        protected string Factory => "Factory";
        protected string Adapter => "Adapter";

        protected abstract void RegisterAssemblies();

        /// <summary>
        /// With the prefix "xpulsar." this gives the assembly xpulsar and every xpulsar.* assembly.
        /// </summary>
        protected IEnumerable<Assembly> GetAssembliesStartingWith()
        {
            var prefix = GetType().GetTypeInfo().GetCustomAttribute<AssemblyNameAttribute>()?.AssemblyName ?? string.Empty;

            return AppDomain.CurrentDomain.GetAssemblies()
                            .Where(a => (a.GetName().Name + ".").StartsWith(prefix, StringComparison.Ordinal))
                            .ToList();
        }

        protected void AddAssemblySweep(Assembly assembly, string typeNameSuffix)
        {
            _sweeps.Add(new KeyValuePair<Assembly, string>(assembly, typeNameSuffix));
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            _sweeps.Clear();
            RegisterAssemblies();

            foreach (var sweep in _sweeps)
            {
                var suffix = sweep.Value;
                builder.RegisterAssemblyTypes(sweep.Key)
                       .Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal))
                       .AsImplementedInterfaces()
                       .OnActivating(e =>
                       {
                           IoCHelper.InjectDependencies(e.Instance, e.Context);
                       });
            }
        }
    }
}
