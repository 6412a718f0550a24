// Stand-in for Microsoft.Practices.Unity (the old Unity application block): a thin adapter that keeps
// the names the code uses and hands every call on to the Unity 5 package.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Unity
{
    public abstract class InjectionMember
    {
        internal abstract global::Unity.Injection.InjectionMember ToUnity();
    }

    public class InjectionConstructor : InjectionMember
    {
        private readonly object[] parameters;

        public InjectionConstructor(params object[] parameters)
        {
            this.parameters = parameters ?? new object[0];
        }

        internal override global::Unity.Injection.InjectionMember ToUnity()
        {
            return new global::Unity.Injection.InjectionConstructor(parameters);
        }
    }

    public class ResolvedParameter<T> : global::Unity.Injection.ResolvedParameter<T>
    {
        public ResolvedParameter()
        {
        }

        public ResolvedParameter(string name) : base(name)
        {
        }
    }

    public abstract class LifetimeManager
    {
        internal abstract global::Unity.Lifetime.ITypeLifetimeManager ToUnity();
    }

    public class ContainerControlledLifetimeManager : LifetimeManager
    {
        internal override global::Unity.Lifetime.ITypeLifetimeManager ToUnity()
        {
            return new global::Unity.Lifetime.ContainerControlledLifetimeManager();
        }
    }

    public class TransientLifetimeManager : LifetimeManager
    {
        internal override global::Unity.Lifetime.ITypeLifetimeManager ToUnity()
        {
            return new global::Unity.Lifetime.TransientLifetimeManager();
        }
    }

    public class ParameterOverrides : global::Unity.Resolution.ParameterOverrides
    {
    }

    public class UnityContainer
    {
        private readonly global::Unity.IUnityContainer container = new global::Unity.UnityContainer();

        public IEnumerable<global::Unity.IContainerRegistration> Registrations
        {
            get { return container.Registrations; }
        }

        public UnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            container.RegisterType(from, to, name, lifetimeManager?.ToUnity(), injectionMembers.Select(m => m.ToUnity()).ToArray());
            return this;
        }

        public UnityContainer RegisterInstance(Type type, object instance)
        {
            return RegisterInstance(type, null, instance);
        }

        public UnityContainer RegisterInstance(Type type, string name, object instance)
        {
            container.RegisterInstance(type, name, instance, new global::Unity.Lifetime.ContainerControlledLifetimeManager());
            return this;
        }

        public bool IsRegistered<T>(string name)
        {
            return container.IsRegistered(typeof(T), name);
        }

        public T Resolve<T>(params global::Unity.Resolution.ResolverOverride[] overrides)
        {
            return Resolve<T>(null, overrides);
        }

        public T Resolve<T>(ParameterOverrides overrides)
        {
            return Resolve<T>(null, overrides);
        }

        public T Resolve<T>(string name, ParameterOverrides overrides)
        {
            return Resolve<T>(name, overrides.Cast<global::Unity.Resolution.ResolverOverride>().ToArray());
        }

        public T Resolve<T>(string name, params global::Unity.Resolution.ResolverOverride[] overrides)
        {
            return (T)container.Resolve(typeof(T), name, overrides);
        }
    }
}
