namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	/// <summary>
	/// A bundle of a DLC instance: its manifest, its state and, while loaded, the bundle itself.
	/// </summary>
	public class AssetBundleInstance
	{
		public AssetBundleInfo Manifest;
		public AssetBundleState State = AssetBundleState.Unloaded;
		public LoadedAssetBundle AssetBundle;

		/// <summary>
		/// Lifetimes that reference the bundle and have not ended yet.
		/// </summary>
		internal int References;
	}
}
