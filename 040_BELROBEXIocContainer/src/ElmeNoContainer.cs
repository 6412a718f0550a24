/*
 * Wraps a Unity container so the rest of the program registers and resolves services through one
 * interface. Bindings can be loaded in bulk by scanning assemblies for direct subclasses of
 * ContainerBindings and running their LoadBindings, which in turn call the Register methods here.
 * Every registration overload funnels into the five-argument Register, which applies the
 * duplicate-default check, picks the lifetime and forwards to Unity. Resolution goes straight to
 * Unity, optionally with constructor parameter overrides built from a name-to-value dictionary.
 * The Unity container and the list of scanned assemblies are shared state that only Clear resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Unity;

namespace BELROBEX.IocContainer
{
    public class ElmeNoContainer : IContainer
    {
        private UnityContainer container;
        /// <summary>
        /// Assemblies already scanned, so each is scanned at most once per container lifetime.
        /// </summary>
        private List<Assembly> previouslyLoadedAssemblies;

        public ElmeNoContainer()
        {
            container = new UnityContainer();
            previouslyLoadedAssemblies = new List<Assembly>();
        }

        public void LoadBindingFromAssemblies(IEnumerable<Assembly> assemblies)
        {
            foreach (var item in assemblies)
            {
                LoadBindingFromAssembly(item);
            }
        }

        public void LoadBindingFromAssembly(Assembly assembly)
        {
            // The assembly is recorded before scanning, so a later call with the same assembly
            // does nothing even if this scan stopped part way.
            if (!previouslyLoadedAssemblies.Contains(assembly))
            {
                previouslyLoadedAssemblies.Add(assembly);
                try
                {
                    // Only direct subclasses match: a class deriving from another
                    // ContainerBindings subclass has that subclass as BaseType and is skipped.
                    var types = assembly.GetExportedTypes().Where(t => t.BaseType != null && t.BaseType == typeof(ContainerBindings));
                    foreach (var item in types)
                    {
                        var typeName = item.FullName;
                        if (!string.IsNullOrWhiteSpace(typeName))
                        {
                            // Assembly.CreateInstance uses the public parameterless constructor,
                            // so binding classes need one.
                            var implementation = assembly.CreateInstance(typeName);
                            var method = item.GetMethod("LoadBindings");
                            if (method != null)
                            {
                                // Invoked on the instance, so the subclass override of
                                // LoadBindings runs.
                                method.Invoke(implementation, null);
                            }
                        }
                    }
                }
                catch (Exception)
                {}
            }
        }

        /// <summary>
        /// Drops every registration and singleton along with the scan list, so the same assemblies
        /// can be loaded again afterwards.
        /// </summary>
        public void Clear()
        {
            container = new UnityContainer();
            previouslyLoadedAssemblies = new List<Assembly>();
        }

        /// <summary>
        /// When true, both duplicate checks are skipped and Unity replaces an existing mapping with
        /// the same type and name.
        /// </summary>
        public bool OverrideRegistrations { get; set; }

        public void Register(Type interfaceOfImplementation, Type implementation, string name, InjectionConstructor injectionConstructor, bool asSingleton) 
        {

            // Looks for an unnamed registration of the same type mapped to a different
            // implementation; re-registering the same pair is not a conflict.
            var contains = container.Registrations.Any(
                    c => c.RegisteredType == interfaceOfImplementation &&
                         c.MappedToType != implementation && string.IsNullOrEmpty(c.Name));

            // Example: with IFoo mapped to Foo unnamed, an unnamed IFoo to Bar throws, IFoo to Bar
            // named "x" passes, and IFoo to Foo again passes.
            if (contains && !OverrideRegistrations && string.IsNullOrEmpty(name))
                throw new InvalidRegistrationException("You can't register multiple default implementations.");
            
            LifetimeManager lifetime;
            // Singletons get one instance per Unity container; otherwise every resolve builds a
            // new object.
            if (asSingleton)
                lifetime = new ContainerControlledLifetimeManager();
            else
                lifetime = new TransientLifetimeManager();


            // Unity takes an injection member array, so a missing constructor becomes an empty
            // array and Unity picks the constructor itself.
            InjectionMember[] injectionMember = injectionConstructor == null
                ? new InjectionMember[] { }
                : new InjectionMember[] {injectionConstructor};

            container.RegisterType(interfaceOfImplementation, implementation, name, lifetime, injectionMember);
        }

        public void Register<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class
        {
            Register(typeof(TInterface), typeof(TImplementation), null,null, false);
        }

        
         public void Register<TInterface, TImplementation>(InjectionConstructor injectionConstructor)
            where TInterface : class
            where TImplementation : class
        {
            Register(typeof (TInterface), typeof (TImplementation),null, injectionConstructor, false);
        }

        public void RegisterWithName<TInterface, TImplementation>(string name, InjectionConstructor injectionConstructor)
           where TInterface : class
           where TImplementation : class
        {
            Register(typeof(TInterface), typeof(TImplementation),name, injectionConstructor, false);
        }

        public void Register(Type interfaceOfImplementation, Type implementation)
        {
            Register(interfaceOfImplementation, implementation, null, null, false);
        }

        public void Register(Type interfaceOfImplementation, Type implementation, InjectionConstructor injectionConstructor)
        {
            Register(interfaceOfImplementation, implementation, null, injectionConstructor, false);
        }      

        public void RegisterSingleton<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class
        {
            Register(typeof(TInterface), typeof(TImplementation), null, null, true);
        }
        public void RegisterWithName<TInterface, TImplementation>(string name)
            where TInterface : class
            where TImplementation : class
        {
            Register(typeof(TInterface), typeof(TImplementation), name, null, false);
        }
        public void RegisterWithName(Type interfaceOfImplementation, Type implementation, string name)
        {
            Register(interfaceOfImplementation, implementation, name, null, false);
        }
        public void RegisterWithName(Type interfaceOfImplementation, Type implementation, string name, InjectionConstructor injectionConstructor)
        {
            Register(interfaceOfImplementation, implementation, name, injectionConstructor, false);
        }
        public void RegisterSingleton<TInterface, TImplementation>(InjectionConstructor injectionConstructor)
            where TInterface : class
            where TImplementation : class
        {
            Register(typeof(TInterface), typeof(TImplementation), null, injectionConstructor, true);
        }
        public void RegisterSingleton(Type interfaceOfImplementation, Type implementation)
        {
            Register(interfaceOfImplementation, implementation, null, null, true);
        }
        public void RegisterSingleton(Type interfaceOfImplementation, Type implementation, InjectionConstructor injectionConstructor)
        {
            Register(interfaceOfImplementation, implementation, null, injectionConstructor, true);
        }
        public T GetInstanceOf<T>() where T : class
        {
            return container.Resolve<T>();
        }
        public void RegisterSingletonWithName<TInterface, TImplementation>(string name)
            where TInterface : class
            where TImplementation : class
        {
            Register(typeof(TInterface), typeof(TImplementation), name, null, true);
        }
        /// <summary>
        /// Each key names a constructor parameter whose value is overridden for this resolve; args
        /// must not be null.
        /// </summary>
        public T GetInstanceOf<T>(Dictionary<string, object> args) where T : class
        {
            var parameters = new ParameterOverrides();

            foreach (var pair in args)
            {
               parameters.Add(pair.Key, pair.Value);
            }
            return container.Resolve<T>(parameters);
        }
        public void RegisterSingletonWithName<TInterface, TImplementation>(string name, InjectionConstructor injectionConstructor)
           where TInterface : class
           where TImplementation : class
        {
            Register(typeof(TInterface), typeof(TImplementation), name, injectionConstructor, true);
        }
        public void RegisterSingletonWithName(Type interfaceOfImplementation, Type implementation, string name)
        {
            Register(interfaceOfImplementation, implementation, name, null, true);
        }
        public void RegisterSingletonWithName(Type interfaceOfImplementation, Type implementation, string name, InjectionConstructor injectionConstructor)
        {
            Register(interfaceOfImplementation, implementation, name, injectionConstructor, true);
        }
        public void RegisterInstance<T>(T value) where T : class
        {
            // Stricter than Register: any existing registration of T blocks, named or not and
            // whatever it maps to.
            if (container.Registrations.Any(c => c.RegisteredType.Equals(typeof(T))) && !OverrideRegistrations)
                throw new Exception("You can't register a interface for two different implementations");

            container.RegisterInstance(typeof(T), value);
        }
        public void RegisterInstanceWithName<T>(T value, string name) where T : class
        {
            // The check ignores the name, so a second instance of T under a different name is also
            // blocked unless OverrideRegistrations is set.
            if (container.Registrations.Any(c => c.RegisteredType.Equals(typeof(T))) && !OverrideRegistrations)
                throw new Exception("You can't register a interface for two different implementations");

            container.RegisterInstance(typeof(T), name, value);
        }
        public T GetInstanceOfTypeByName<T>(string name)
        {
            return container.Resolve<T>(name);
        }
        public bool TryGetInstanceOfTypeByName<T>(string name, out T instance, Dictionary<string, object> args = null)
        {
            // Checks for the exact name first so an unregistered name returns false instead of
            // throwing; failures inside construction still propagate.
            if (!container.IsRegistered<T>(name))
            {
                instance = default(T);
                return false;
            }

            ParameterOverrides parameter = new ParameterOverrides();
            // Unlike the other overloads that take args, null is allowed here and means no
            // overrides.
            if (args != null)
            {
                foreach (var pair in args)
                {
                    parameter.Add(pair.Key, pair.Value);
                }
            }

            instance = container.Resolve<T>(name, parameter);
            return true;
        }

        public T GetInstanceOfTypeByName<T>(string name, Dictionary<string,object> args)
        {
            ParameterOverrides parameter = new ParameterOverrides();
            // args must not be null here; pass an empty dictionary for no overrides.
            foreach (var pair in args)
            {
                parameter.Add(pair.Key, pair.Value);
            }
            return container.Resolve<T>(name, parameter);
        }
    }
}
