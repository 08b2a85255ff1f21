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
            
        }

        public static string LocalPlayerID
        {
            get { return null; }
        }

        public static string LocalPlayerAlias
        {
            get { return null; }
        }

        /// <summary>
        /// onAuthFailed takes an error code and description. onAuthSuccess takes the verification
        /// url, signature, salt and timestamp, in the same order as the native success callback.
        /// </summary>
        public static void Login(Action<int, string> onAuthFailed, Action<string, byte[], byte[], ulong> onAuthSuccess)
        {
            
        }
    }
}
