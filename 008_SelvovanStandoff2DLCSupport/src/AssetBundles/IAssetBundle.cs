using JetBrains.Lifetimes;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
    /// <summary>
    /// Handle to a loaded bundle whose loads are valid only while its Lifetime is alive.
    /// </summary>
    public interface IAssetBundle
    {
	    /// <summary>
	    /// Lifetime of the asset bundle. When the lifetime terminates, the bundle is unloaded
	    /// </summary>
	    Lifetime Lifetime { get; }
	    
		/// <summary>
		/// Load an object inside the bundle
		/// </summary>
		/// <param name="name">Name of the object in the bundle</param>
		/// <param name="type">Type of the object in the bundle</param>
		AssetBundleRequest LoadAssetAsync(string name, System.Type type);
		
		/// <summary>
		/// Load all objects of specified type inside the bundle
		/// </summary>
		AssetBundleRequest LoadAllAssetsAsync<T>();
    }
}
