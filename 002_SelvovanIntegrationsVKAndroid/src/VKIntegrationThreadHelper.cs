using System;
using UnityEngine;

namespace Selvovan.Integrations.VK.Android
{
    public static class VKIntegrationThreadHelper
    {
        public static AndroidJavaObject GetUnityActivityNative()
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        /// <summary>
        /// Goes through VK's MainThreadDispatcher, so the action runs at a following frame.
        /// </summary>
        public static void RunOnMainThread(Action action)
        {
            MainThreadDispatcher.ExecuteOnUnityThread(action);
        }
    }
}
