/*
 * Starts Game Center sign-in from Unity and hands results back on the main thread. The first login
 * creates a scene object hosting the dispatcher, then installs wrappers that queue the caller's
 * callbacks onto it. Only then does it start native authentication with the static entry points in
 * IOSNativeBindings. Player ID and alias are fetched from native code on every read.
 */
using System;
using UnityEngine;

namespace Selvovan.Integrations.GameCenter
{
    public static class GameCenterAuth
    {
        private static bool _initialized;
        private static MainThreadDispatcher _mainThreadDispatcher;

        private static void InitIfNotInitialized()
        {
            if (_initialized)
                return;

            var dispatcherObject = new GameObject(nameof(MainThreadDispatcher));
            _mainThreadDispatcher = dispatcherObject.AddComponent<MainThreadDispatcher>();
            // Keeps the dispatcher alive across scene loads, so callbacks queued after a scene
            // change still run.
            GameObject.DontDestroyOnLoad(dispatcherObject);
            _initialized = true;
        }

        public static string LocalPlayerID
        {
            get { return IOSNativeBindings.GameCenterAuth_GetPlayerID(); }
        }

        public static string LocalPlayerAlias
        {
            get { return IOSNativeBindings.GameCenterAuth_GetPlayerAlias(); }
        }

        /// <summary>
        /// Each call replaces the handlers stored by any earlier call.
        /// </summary>
        public static void Login(Action<int, string> onAuthFailed, Action<string, byte[], byte[], ulong> onAuthSuccess)
        {
            InitIfNotInitialized();
            IOSNativeBindings.OnAuthFailed = (errorCode, description) =>
                MainThreadDispatcher.ExecuteOnUnityThread(() => onAuthFailed?.Invoke(errorCode, description));
            IOSNativeBindings.OnAuthSuccess = (url, signature, salt, timeStamp) =>
                MainThreadDispatcher.ExecuteOnUnityThread(() => onAuthSuccess?.Invoke(url, signature, salt, timeStamp));
            IOSNativeBindings.GameCenter_Auth(IOSNativeBindings.OnGameCenterAuthFailed, IOSNativeBindings.OnGameCenterAuthSuccess);
        }
    }
}
