/*
 * Builds the Autofac registrations for the native layer by scanning the given assemblies. Classes
 * that carry ComponentAttribute are registered as their declared service with the chosen lifetime.
 * Every concrete INativeCommand class is registered under a name derived from its class name, so
 * CommandRunner can look it up. IApplication is bound to NativeApplication.Current.
 */
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Evsator.Native
{
    public static class ContainerExtensions
    {
        public static void Register(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            builder.RegisterAssemblyComponents(assemblies);
            builder.RegisterCommands(assemblies);

            // The lambda reads NativeApplication.Current at resolve time, not at registration.
            // NativeApplication.Start must therefore have set it before anything that depends on
            // IApplication is resolved.
            builder.Register(context => NativeApplication.Current).As<IApplication>();
        }

        private static void RegisterAssemblyComponents(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            // Types are sorted by assembly-qualified name within each assembly. This way the
            // registration order, and so which registration wins when two share a service type,
            // does not depend on reflection order.
            var types = assemblies.SelectMany(x => x.GetTypes().OrderBy(y => y.AssemblyQualifiedName)).ToArray();
            builder.RegisterComponents(types);
        }

        private static void RegisterComponents(this ContainerBuilder builder, IEnumerable<Type> types)
        {
            foreach (var type in types.Where(t => t.GetCustomAttributes(typeof(ComponentAttribute), true).Any()).ToArray())
            {
                // AllowMultiple is false, so First gets the single attribute. Inherited attributes
                // are searched too, so a subclass of a marked class is also registered.
                var component = type.GetCustomAttributes(typeof(ComponentAttribute), true).OfType<ComponentAttribute>().First();
                var registrationType = component.RegisterAs ?? type;

                var registration = builder.RegisterType(type).As(registrationType);
                // A Lifetime value that the switch does not match keeps Autofac's default
                // lifetime.
                switch (component.Lifetime)
                {
                    case ComponentLifetime.InstancePerDependency:
                        registration.InstancePerDependency();
                        break;
                    case ComponentLifetime.SingleInstance:
                        registration.SingleInstance();
                        break;
                    case ComponentLifetime.InstancePerLifetime:
                        registration.InstancePerLifetimeScope();
                        break;
                    case ComponentLifetime.InstancePerRequest:
                        registration.InstancePerRequest();
                        break;
                }
            }
        }

        private static void RegisterComponents(this ContainerBuilder builder, params Type[] types)
        {
            builder.RegisterComponents((IEnumerable<Type>)types);
        }

        private static void RegisterCommands(this ContainerBuilder builder, Assembly[] assemblies)
        {
            // Every concrete INativeCommand class is registered here, whether or not it also
            // carries ComponentAttribute.
            foreach (var type in assemblies.SelectMany(assembly => assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && x.GetInterfaces().Contains(typeof(INativeCommand)))).ToArray())
            {
                var name = type.Name;
                // The Command suffix is removed without regard to case, so GetSingleCommand
                // becomes GetSingle, the name read from the request. A class without the suffix
                // keeps its full name.
                if (type.Name.EndsWith("Command", StringComparison.CurrentCultureIgnoreCase))
                {
                    name = type.Name.Substring(0, type.Name.Length - "Command".Length);
                }
                
                // Each command is registered only as a named INativeCommand with no lifetime set.
                builder.RegisterType(type).Named<INativeCommand>(name);
            }
        }
    }
}
