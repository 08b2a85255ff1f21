/*
 * Wraps a Unity AssetBundle so that unloading follows a JetBrains lifetime. The constructor
 * registers Unload(true) on termination, so calling Unload unloads the bundle together with the
 * objects loaded from it. The two load calls pass straight through to the wrapped bundle.
 */
using JetBrains.Lifetimes;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	/// <summary>
	/// A loaded bundle; ending its lifetime unloads it.
	/// </summary>
	public class LoadedAssetBundle : IAssetBundle
	{
		private readonly AssetBundle _assetBundle;
		private readonly LifetimeDefinition _lifetimeDefinition = new LifetimeDefinition();

		public LoadedAssetBundle(AssetBundle assetBundle)
		{
			_assetBundle = assetBundle;
			_lifetimeDefinition.Lifetime.OnTermination(() => _assetBundle.Unload(true));
		}

		public Lifetime Lifetime => _lifetimeDefinition.Lifetime;

		public AssetBundleRequest LoadAssetAsync(string name, System.Type type) => _assetBundle.LoadAssetAsync(name, type);

		public AssetBundleRequest LoadAllAssetsAsync<T>() => _assetBundle.LoadAllAssetsAsync<T>();

		public void Unload() => _lifetimeDefinition.Terminate();
	}
}
