using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using UnityEngine;

namespace Pelsara.MTF.General
{
    // This is a singleton class that does not inherit from MonoBehaviour. This means it is not initialized automatically and that you have
    // to call the Instance property to make sure it gets initialized.
    public abstract class Singleton<T> : ISingleton where T : Singleton<T>, new()
    {
        private static readonly List<Action> callbacks = new List<Action>();

        private static T instance;

        private static Action createObjectCallback;

        /// <summary>
        /// Creation is deferred until the DependsOn types are ready, so Instance stays null until
        /// then.
        /// </summary>
        static Singleton()
        {
            if (createObjectCallback == null)
            {
                createObjectCallback = CreateObject;
            }

            WaitForDependencies(createObjectCallback);
        }

        protected Singleton()
        {
        }

        public static T Instance => instance;

        /// <summary>
        /// Relies on the new() constraint; a subclass without a public parameterless constructor
        /// cannot be used.
        /// </summary>
        private static void CreateObject()
        {
            var obj = new T();
            RegisterInstance(obj);
        }

        protected virtual void OnCreated()
        {
        }

        protected static void RegisterInstance(T instance)
        {
            // Registering the same instance twice is ignored; a second different instance is
            // rejected with an error.
            if (Singleton<T>.instance == instance)
            {
                return;
            }

            if (Singleton<T>.instance != null)
            {
                Debug.LogErrorFormat("Registered instance of type {0} twice", typeof(T).Name);
                return;
            }

            Singleton<T>.instance = instance;

            var isTweakable = typeof(T).GetCustomAttributes(typeof(TweakableClassAttribute), true);
            if (isTweakable.Length > 0)
            {
                TweakPanel.RegisterTweakableObject(instance);
            }

            ServiceUtility.RegisterServices(instance);
            instance.OnCreated();
            // Waiters are notified after tweak and service registration and OnCreated, so they see
            // a set-up instance.
            NotifyListeners();
        }

        private static void NotifyListeners()
        {
            for (var i = 0; i < callbacks.Count; i++)
            {
                callbacks[i]();
            }

            // Cleared because each waiter is notified once; later waiters are called directly by
            // WaitFor.
            callbacks.Clear();
        }

        public static void WaitFor(Action callback)
        {
            if (Singleton<T>.instance != null)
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
