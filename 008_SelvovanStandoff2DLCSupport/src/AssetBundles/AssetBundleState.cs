/*
 * The lifecycle stages a bundle instance moves through while it is loaded and released.
 */
namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	public enum AssetBundleState
	{
		Unloading,
		Unloaded,
		Loading,
		Loaded
	}
}
