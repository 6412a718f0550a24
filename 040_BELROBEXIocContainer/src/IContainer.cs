/*
 * Defines the container contract used across the program: loading binding modules from assemblies,
 * registering type mappings and instances, and resolving them. Registrations come in plain, named,
 * singleton and named singleton forms, each offered both as generic and as Type-based overloads,
 * with an optional Unity InjectionConstructor. Resolution is by type or by type and name, with
 * optional argument dictionaries whose keys are constructor parameter names. Because
 * InjectionConstructor comes from Unity, callers of this interface reference Unity too.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Practices.Unity;

namespace BELROBEX.IocContainer
{
    public interface IContainer
    {
        void LoadBindingFromAssemblies(IEnumerable<Assembly> assemblies);
        void LoadBindingFromAssembly(Assembly assembly);
        /// <summary>
        /// Removes all registrations and forgets which assemblies were scanned.
        /// </summary>
        void Clear();
        /// <summary>
        /// Turns off the duplicate-registration checks when set to true.
        /// </summary>
        bool OverrideRegistrations { get; set; }

        void Register<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class;
        void Register<TInterface, TImplementation>(InjectionConstructor injectionConstructor)
            where TInterface : class
            where TImplementation : class;
        void Register(Type interfaceOfImplementation, Type implementation);
        void RegisterWithName<TInterface, TImplementation>(string name)
            where TInterface : class
            where TImplementation : class;
        void Register(Type interfaceOfImplementation, Type implementation, InjectionConstructor injectionConstructor);
        void RegisterSingleton<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class;
        void RegisterWithName(Type interfaceOfImplementation, Type implementation, string name);
        void RegisterWithName(Type interfaceOfImplementation, Type implementation, string name, InjectionConstructor injectionConstructor);
        void RegisterSingleton<TInterface, TImplementation>(InjectionConstructor injectionConstructor)
                where TInterface : class
                where TImplementation : class;
        void RegisterWithName<TInterface, TImplementation>(string name, InjectionConstructor injectionConstructor)
           where TInterface : class
           where TImplementation : class;
        void RegisterSingleton(Type interfaceOfImplementation, Type implementation);
        void RegisterSingleton(Type interfaceOfImplementation, Type implementation, InjectionConstructor injectionConstructor);
        T GetInstanceOf<T>() where T: class;
        /// <summary>
        /// Resolves T while overriding the constructor parameters named in args.
        /// </summary>
        T GetInstanceOf<T>(Dictionary<string, object> args) where T : class;
        void RegisterSingletonWithName<TInterface, TImplementation>(string name)
                where TInterface : class
                where TImplementation : class;
        T GetInstanceOfTypeByName<T>(string name);
        void RegisterSingletonWithName<TInterface, TImplementation>(string name, InjectionConstructor injectionConstructor)
               where TInterface : class
               where TImplementation : class;
        void RegisterSingletonWithName(Type interfaceOfImplementation, Type implementation, string name);
        void RegisterInstance<T>(T value) where T : class;

        
        void RegisterSingletonWithName(Type interfaceOfImplementation, Type implementation, string name, InjectionConstructor injectionConstructor);
        void RegisterInstanceWithName<T>(T value, string name) where T : class;
        T GetInstanceOfTypeByName<T>(string name, Dictionary<string, object> args);
        /// <summary>
        /// Returns false rather than throwing when nothing is registered under name; args may be
        /// left null.
        /// </summary>
        bool TryGetInstanceOfTypeByName<T>(string name, out T instance,
            Dictionary<string, object> args = null);
    }
}
