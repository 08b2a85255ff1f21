/*
 * Runs queued actions on Unity's main thread. Any thread enqueues into the static queue, and a
 * live instance drains it in order each frame.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Selvovan.Integrations.GameCenter
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        public static ConcurrentQueue<Action> _actionQueue = new ConcurrentQueue<Action>();

        public static void ExecuteOnUnityThread(Action action)
        {
            _actionQueue.Enqueue(action);
        }

        public void Update()
        {
            // Actions enqueued while the queue is draining are run in the same frame.
            while (_actionQueue.TryDequeue(out var action))
            {
                action();
            }
        }
    }
}
