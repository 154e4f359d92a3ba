/*
 * Wraps a single process-wide Unity container behind static methods. The container is created
 * lazily on first use, so registrations and resolutions share the same container whatever order
 * they are called in. Callers configure the container themselves through the Register methods.
 */
namespace SignalIslandCommon
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Unity;
    using Unity.Lifetime;

    public static class IoC
    {
        private static IUnityContainer container;

        public static T Resolve<T>()
        {
            return Instance().Resolve<T>();
        }

        public static T Resolve<T>(string name)
        {
            return Instance().Resolve<T>(name);
        }

        /// <summary>
        /// The container-controlled lifetime manager makes the container build one instance on
        /// first resolve and return that same instance for every later Resolve of interfaceType.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static void RegisterSingleton(Type interfaceType, Type classType)
        {
            // By default the LifetimeManager does not produce a singleton
            Instance().RegisterType(interfaceType, classType, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Without a lifetime manager, Unity builds a new classType instance on each Resolve.
        /// </summary>
        public static void RegisterType(Type interfaceType, Type classType)
        {
            Instance().RegisterType(interfaceType, classType);
        }

        public static void RegisterInstance(Type interfaceType, object instance)
        {
            Instance().RegisterInstance(interfaceType, instance);
        }

        /// <summary>
        /// A named registration is found only by Resolve&lt;T&gt;(name) with the same name.
        /// </summary>
        public static void RegisterInstance(Type interfaceType, string name, object instance)
        {
            Instance().RegisterInstance(interfaceType, name, instance);
        }

        // The user of the class is responsible for configuring the container
        // as there is no way to know configration data like port number
        public static void Initialize(object unitySection)
        {
        }

        /// <summary>
        /// Every public method goes through here, so the container exists before any registration
        /// or lookup.
        /// </summary>
        private static IUnityContainer Instance()
        {
            if (null == container)
            {
                container = new UnityContainer();
            }

            return container;
        }

    }
    
}
