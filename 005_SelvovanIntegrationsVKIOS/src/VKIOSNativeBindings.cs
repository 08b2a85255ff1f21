/*
 * Declares the native iOS entry points and a static relay for native callbacks: VKLogin is handed
 * the static OnVKAuth methods, which forward to the OnAuthFailed and OnAuthSuccess fields the
 * caller sets beforehand.
 */
using System;
using System.Runtime.InteropServices;
using AOT;

namespace Selvovan.Integrations.VK.IOS
{
	public static class VKIOSNativeBindings
	{
		/// <summary>
		/// Non-generic, so that the native side can be handed them.
		/// </summary>
		public delegate void VKAuthFailedCallback();
		public delegate void VKAuthSuccessCallback(string data);

		[DllImport("__Internal")]
		public static extern void VKInit(string appId);

		[DllImport("__Internal")]
		public static extern bool VKAppExists();

		[DllImport("__Internal")]
		public static extern void VKLogin(VKAuthFailedCallback onAuthFailed, VKAuthSuccessCallback onAuthSuccess);

		/// <summary>
		/// This attribute lets a static method be passed to native code under iOS AOT compilation.
		/// </summary>
		[MonoPInvokeCallback(typeof(VKAuthFailedCallback))]
		public static void OnVKAuthFailed()
		{
			OnAuthFailed?.Invoke();
		}

		[MonoPInvokeCallback(typeof(VKAuthSuccessCallback))]
		public static void OnVKAuthSuccess(string data)
		{
			OnAuthSuccess?.Invoke(data);
		}

		public static Action OnAuthFailed;

		public static Action<string> OnAuthSuccess;
	}
}
