using System;
using UnityEngine;

namespace Selvovan.Integrations.VK
{
    public static class VKApi
    {
        public static void InitMainThreadDispatcher()
        {
        }

        /// <summary>
        /// Swaps the platform connector used for sign-in.
        /// </summary>
        public static void SetApi(IVKApi api)
        {
        }

        public static void Login(Action<string> onSuccess, Action<string> onFail)
        {
        }

        public static void LogOut()
        {
        }

        /// <summary>
        /// As written this always returns false.
        /// </summary>
        public static bool VKAppExists()
        {
            bool exists = default(bool);
            return exists;
        }

        private static IVKApi _vkApi;

        private static MainThreadDispatcher _dispatcher;
    }
}
