using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace Selvovan.Integrations.GameCenter
{
    public static class IOSNativeBindings
    {
        public static Action<int, string> OnAuthFailed;
        public static Action<string, byte[], byte[], ulong> OnAuthSuccess;

        /// <summary>
        /// "__Internal" binds to native code linked statically into the iOS app binary, not to a
        /// separately loaded library.
        /// </summary>
        [DllImport("__Internal")]
        public static extern void GameCenter_Auth();

        [DllImport("__Internal")]
        public static extern string GameCenterAuth_GetPlayerID();

        [DllImport("__Internal")]
        public static extern string GameCenterAuth_GetPlayerAlias();

        /// <summary>
        /// IL2CPP compiles ahead of time, so native code can only call back into static methods
        /// marked with this attribute.
        /// </summary>
        [MonoPInvokeCallback(typeof(Action<int, string>))]
        public static void OnGameCenterAuthFailed(int errorCode, string description)
        {
            
        }

        /// <summary>
        /// Native code passes signature and salt as pointer and length pairs. They must be copied
        /// into byte arrays to match OnAuthSuccess.
        /// </summary>
        [MonoPInvokeCallback(typeof(Action<string, byte[], byte[], ulong>))]
        public static void OnGameCenterAuthSuccess(string url, IntPtr signature, int signatureLength, IntPtr salt, int saltLength, ulong timeStamp)
        {
            
        }
    }
}
