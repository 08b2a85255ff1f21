using System;
using System.Runtime.CompilerServices;

namespace Selvovan.Integrations.VK.IOS
{
	public static class VKIOSNativeBindings
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		public static extern void VKInit(string appId);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		public static extern bool VKAppExists();

		[MethodImpl(MethodImplOptions.PreserveSig)]
		public static extern void VKLogin();

		public static void OnVKAuthFailed()
		{
		}

		public static void OnVKAuthSuccess(string data)
		{
		}

		/// <summary>
		/// Static and shared by every caller; handlers stay attached until removed.
		/// </summary>
		public static Action OnAuthFailed;

		/// <summary>
		/// Receives the data string passed to OnVKAuthSuccess.
		/// </summary>
		public static Action<string> OnAuthSuccess;
	}
}
