/*
 * Swaps two static lifetimes when a scene loads.
 */
using JetBrains.Lifetimes;
using UnityEngine.SceneManagement;

namespace Selvovan.Standoff2.DLCSupport.Utils
{
    public class SceneManagerBoundLifeTimeHolder
    {
        private static LifetimeDefinition Current;
        private static LifetimeDefinition Next;

        /// <summary>
        /// Ends the current lifetime, promotes the pending one, and leaves none pending.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Current?.Terminate();
            Current = Next;
            Next = null;
        }
    }
}
