/*
 * Static front that passes login, logout and app checks to the stored IVKApi, and creates a
 * lasting dispatcher object. SetApi must come before the passing methods, which call the stored
 * instance directly.
 */
using System;
using UnityEngine;

namespace Selvovan.Integrations.VK
{
    public static class VKApi
    {
        public static void InitMainThreadDispatcher()
        {
            // Later calls return at once while the dispatcher still exists.
            if (_dispatcher != null)
                return;

            var dispatcherObject = new GameObject(nameof(MainThreadDispatcher));
            _dispatcher = dispatcherObject.AddComponent<MainThreadDispatcher>();
            // Keeps the dispatcher through scene loads so queued actions keep running.
            GameObject.DontDestroyOnLoad(dispatcherObject);
        }

        public static void SetApi(IVKApi api)
        {
            _vkApi = api;
        }

        public static void Login(Action<string> onSuccess, Action<string> onFail)
        {
            _vkApi.Login(onSuccess, onFail);
        }

        public static void LogOut()
        {
            _vkApi.Logout();
        }

        public static bool VKAppExists()
        {
            return _vkApi.VKAppExists();
        }

        private static IVKApi _vkApi;

        private static MainThreadDispatcher _dispatcher;
    }
}
