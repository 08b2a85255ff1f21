using System;

namespace Selvovan.Integrations.VK.IOS
{
	public class VKIOSApi : IVKApi
	{
		public void InitIfNotInitialized()
		{
		}

		public void Login(Action<string> onSuccess, Action<string> onFail)
		{
		}

		public void Logout()
		{
		}

		public bool VKAppExists()
		{
			// Always reports false here, so callers treat the network's app as not installed.
			return false;
		}

		private bool _initialized;

		private string _appId;
	}
}
