// Stand-in for MVVM Light's SimpleIoc (MVVM Light is not served by any package registry).
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace GalaSoft.MvvmLight.Ioc
{
    /// <summary>
    /// Creates one instance of each registered class, on first request.
    /// </summary>
    public class SimpleIoc : IServiceLocator
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static SimpleIoc Default { get; } = new SimpleIoc();

        public void Register<TClass>() where TClass : class
        {
            lock (instances)
            {
                if (!instances.ContainsKey(typeof(TClass))) instances.Add(typeof(TClass), null);
            }
        }

        public object GetInstance(Type serviceType)
        {
            lock (instances)
            {
                if (!instances.TryGetValue(serviceType, out var instance))
                    throw new ActivationException("Type not registered: " + serviceType.FullName);
                if (instance == null)
                {
                    instance = Activator.CreateInstance(serviceType);
                    instances[serviceType] = instance;
                }
                return instance;
            }
        }

        /// <summary>
        /// The key is ignored in this stub, so every key returns the same shared instance, unlike
        /// MVVM Light's SimpleIoc, which keeps a separate instance for each key.
        /// </summary>
        public object GetInstance(Type serviceType, string key) => GetInstance(serviceType);

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            yield return GetInstance(serviceType);
        }

        public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));

        public TService GetInstance<TService>(string key) => GetInstance<TService>();

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            yield return GetInstance<TService>();
        }

        public object GetService(Type serviceType) => GetInstance(serviceType);
    }
}
