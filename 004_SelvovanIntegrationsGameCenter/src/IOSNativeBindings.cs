/*
 * Declares the functions linked into the iOS build and the static entry points that native code
 * calls back into. The native side gets only the two static methods. These forward to the
 * OnAuthFailed and OnAuthSuccess delegates, so those delegates must be set before GameCenter_Auth
 * runs. On success the signature and salt buffers are first copied into managed arrays.
 */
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
        /// Non-generic, so that the native side can be handed them.
        /// </summary>
        public delegate void GameCenterAuthFailedCallback(int errorCode, string description);
        /// <summary>
        /// Byte data crosses the native boundary as a raw pointer plus length, not as a managed
        /// array.
        /// </summary>
        public delegate void GameCenterAuthSuccessCallback(string url, IntPtr signature, int signatureLength, IntPtr salt, int saltLength, ulong timeStamp);

        [DllImport("__Internal")]
        public static extern void GameCenter_Auth(GameCenterAuthFailedCallback onAuthFailed, GameCenterAuthSuccessCallback onAuthSuccess);

        [DllImport("__Internal")]
        public static extern string GameCenterAuth_GetPlayerID();

        [DllImport("__Internal")]
        public static extern string GameCenterAuth_GetPlayerAlias();

        /// <summary>
        /// Marks a static method so ahead-of-time builds can give native code a callable entry
        /// point.
        /// </summary>
        [MonoPInvokeCallback(typeof(GameCenterAuthFailedCallback))]
        public static void OnGameCenterAuthFailed(int errorCode, string description)
        {
            OnAuthFailed?.Invoke(errorCode, description);
        }

        [MonoPInvokeCallback(typeof(GameCenterAuthSuccessCallback))]
        public static void OnGameCenterAuthSuccess(string url, IntPtr signature, int signatureLength, IntPtr salt, int saltLength, ulong timeStamp)
        {
            // A length of zero yields empty arrays rather than null.
            var signatureBytes = new byte[signatureLength];
            Marshal.Copy(signature, signatureBytes, 0, signatureLength);
            var saltBytes = new byte[saltLength];
            Marshal.Copy(salt, saltBytes, 0, saltLength);
            OnAuthSuccess?.Invoke(url, signatureBytes, saltBytes, timeStamp);
        }
    }
}
