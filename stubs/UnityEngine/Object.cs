// Stands in for the Unity engine: objects, components, game objects and the player loop's frames.
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // There are no scene loads here, so every object already outlives them.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            if (component is MonoBehaviour behaviour)
                PlayerLoop.Add(behaviour);
            return component;
        }
    }

    /// <summary>
    /// The host's frame call: runs the work posted to the main thread's SynchronizationContext, then
    /// Update once on every live MonoBehaviour that has one.
    /// </summary>
    public static class PlayerLoop
    {
        private static readonly List<(MonoBehaviour, MethodInfo)> Behaviours = new List<(MonoBehaviour, MethodInfo)>();

        /// <summary>
        /// The engine's context of the main thread: awaits and Progress reports made on it go on there.
        /// </summary>
        public static readonly SynchronizationContext MainThreadContext = new FrameContext();

        private class FrameContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> Posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => Posted.Enqueue((callback, state));
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            var update = behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (update != null)
                lock (Behaviours) Behaviours.Add((behaviour, update));
        }

        public static void RunFrame()
        {
            var posted = ((FrameContext)MainThreadContext).Posted;
            for (var count = posted.Count; count > 0 && posted.TryDequeue(out var work); count--)
                work.Item1(work.Item2);
            (MonoBehaviour, MethodInfo)[] behaviours;
            lock (Behaviours) behaviours = Behaviours.ToArray();
            foreach (var (behaviour, update) in behaviours)
                update.Invoke(behaviour, null);
        }
    }
}
