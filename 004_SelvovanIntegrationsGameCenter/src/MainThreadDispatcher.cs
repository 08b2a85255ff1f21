using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Selvovan.Integrations.GameCenter
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        /// <summary>
        /// A concurrent queue lets native callback threads enqueue while Update dequeues on the
        /// main thread.
        /// </summary>
        public static ConcurrentQueue<Action> _actionQueue;

        public static void ExecuteOnUnityThread(Action action)
        {
            
        }

        public void Update()
        {
            
        }
    }
}
