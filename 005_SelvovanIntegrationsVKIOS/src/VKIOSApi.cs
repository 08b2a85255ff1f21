/*
 * Implements IVKApi for iOS by calling native functions, initializing once on first use.
 */
using System;

namespace Selvovan.Integrations.VK.IOS
{
	public class VKIOSApi : IVKApi
	{
		public void InitIfNotInitialized()
		{
			if (_initialized)
				return;

			// If no settings are found, _appId stays null and native init still runs with it.
			if (VKSettings.TryGetSettings(out var settings))
				_appId = settings.VKAppId;
			VKIOSNativeBindings.VKInit(_appId);
			_initialized = true;
		}

		public void Login(Action<string> onSuccess, Action<string> onFail)
		{
			InitIfNotInitialized();
			// Handlers are held in shared static fields, so a second Login replaces the handlers
			// of the first.
			VKIOSNativeBindings.OnAuthFailed = () => onFail?.Invoke("VK login failed");
			VKIOSNativeBindings.OnAuthSuccess = data => onSuccess?.Invoke(data);
			VKIOSNativeBindings.VKLogin(VKIOSNativeBindings.OnVKAuthFailed, VKIOSNativeBindings.OnVKAuthSuccess);
		}

		public void Logout()
		{
		}

		public bool VKAppExists()
		{
			return VKIOSNativeBindings.VKAppExists();
		}

		private bool _initialized;

		private string _appId;
	}
}
