/*
 * Wraps Autofac behind static calls. Registrations are queued as actions and replayed into a fresh
 * ContainerBuilder on each Build, after which the queue is emptied. BaseApp exposes the same calls
 * through the IIoC interface.
 */
using Autofac;
using Base.Interfaces;
using System;
using System.Collections.Generic;

namespace Base.BaseApp
{
    /// <summary>
    /// The app's container, with Autofac inside. An instance registered with RegisterType(obj)
    /// resolves at once, before Build; Build can be called again, as a second App does.
    /// </summary>
    public static class IoC
    {
        /// <summary>
        /// Not readonly, because Build swaps in a new list. Types registered before an earlier
        /// Build are not replayed, so a second Build's container holds only what was registered
        /// since then.
        /// </summary>
        static List<Action<ContainerBuilder>> _registros = new List<Action<ContainerBuilder>>();
        /// <summary>
        /// Never cleared, so a stored instance keeps winning over the container for its type, even
        /// after later Builds.
        /// </summary>
        static readonly Dictionary<Type, object> _instancias = new Dictionary<Type, object>();
        static IContainer _container;

        public static void RegisterType<T>()
        {
            _registros.Add(b => b.RegisterType<T>());
        }

        public static void RegisterType<T, IT>() where T : IT
        {
            _registros.Add(b => b.RegisterType<T>().As<IT>());
        }

        public static void RegisterType<T>(T obj)
        {
            _instancias[typeof(T)] = obj;
            // Keyed by typeof(T), not by the object's runtime type, so resolving by a derived type
            // goes to the container.
            _registros.Add(b => b.RegisterInstance((object)obj).As(typeof(T)));
        }

        public static void Build()
        {
            var builder = new ContainerBuilder();
            foreach (var registro in _registros)
                registro(builder);
            _container = builder.Build();
            _registros = new List<Action<ContainerBuilder>>();
        }

        public static T Resolve<T>()
        {
            if (_instancias.TryGetValue(typeof(T), out var instancia))
                return (T)instancia;
            // Any type not stored as an instance needs Build to have run first.
            return _container.Resolve<T>();
        }
    }

    /// <summary>
    /// BaseApp.IoC is the IIoC view of the same container.
    /// </summary>
    public class BaseApp
    {
        public static IIoC IoC { get; } = new Conteiner();

        class Conteiner : IIoC
        {
            public void RegisterType<T>() => global::Base.BaseApp.IoC.RegisterType<T>();
            public void RegisterType<T, IT>() where T : IT => global::Base.BaseApp.IoC.RegisterType<T, IT>();
            public void RegisterType<T>(T obj) => global::Base.BaseApp.IoC.RegisterType(obj);
            public void Build() => global::Base.BaseApp.IoC.Build();
            public T Resolve<T>() => global::Base.BaseApp.IoC.Resolve<T>();
        }
    }
}
