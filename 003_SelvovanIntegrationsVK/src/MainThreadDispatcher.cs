/*
 * Queues actions from any thread and runs them later inside this component's Update, emptying one
 * static queue each frame.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Selvovan.Integrations.VK
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        public static void ExecuteOnUnityThread(Action action)
        {
            _actionQueue.Enqueue(action);
        }

        public void Update()
        {
            // Dequeues until the queue is empty, so any action queued by a running action also
            // runs this frame.
            while (_actionQueue.TryDequeue(out var action))
            {
                action();
            }
        }

        static MainThreadDispatcher()
        {
            _actionQueue = new ConcurrentQueue<Action>();
        }

        public static ConcurrentQueue<Action> _actionQueue;
    }
}
