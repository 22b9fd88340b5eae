using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.MTF.General
{
    // This is a singleton MonoBehaviour. This means is has to be added in at least one GameObject in the scene and it will be automatically initialized.
    // Accessing the Instance property will thus always find the object and return the registered instance. However, if the object has not been
    // initialized yet, it can return null. Use WaitFor if you need to get notified when the object is initialized.
    public abstract class SingletonBehaviour<T> : MonoBehaviour, ISingleton where T : MonoBehaviour
    {
        [NonSerialized]
        private static readonly List<Action> callbacks = new List<Action>();

        [NonSerialized]
        private static T instance;

        protected SingletonBehaviour()
        {
        }

        /// <summary>
        /// In edit mode the scene is searched on every access, since Awake has not registered
        /// anything.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (!Application.isPlaying)
                {
                    instance = FindObjectOfType<T>();
                }

                return instance;
            }
        }

        protected virtual void Awake()
        {
            RegisterInstance();
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the static slot, so a rejected duplicate being
            // destroyed leaves the real one in place.
            if (instance != this)
            {
                return;
            }

            instance = null;

            ServiceUtility.UnregisterServices(this);
        }

        protected static void RegisterInstance(T instance)
        {
            if (SingletonBehaviour<T>.instance != null && SingletonBehaviour<T>.instance == instance)
            {
                return;
            }

            if (SingletonBehaviour<T>.instance != null)
            {
                Debug.LogErrorFormat(instance, "Registered instance of type {0} twice", typeof(T).Name);
                return;
            }

            SingletonBehaviour<T>.instance = instance;

            // Services are registered before waiters are notified, as in Singleton.
            ServiceUtility.RegisterServices(instance);

            NotifyListeners();
        }

        protected void RegisterInstance()
        {
            // Cast through object because the compiler cannot prove this is a T.
            RegisterInstance((T) (object) this);
        }

        private static void NotifyListeners()
        {
            for (var i = 0; i < callbacks.Count; i++)
            {
                callbacks[i]();
            }

            callbacks.Clear();
        }

        public static void WaitFor(Action callback)
        {
            if (SingletonBehaviour<T>.instance != null)
            {
                callback();
                return;
            }

            callbacks.Add(callback);
        }

        protected static void WaitForDependencies(Action callback)
        {
            DependenciesExtensions.WaitForDependencies(typeof(T), callback);
        }
    }
}
