using System;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	/// <summary>
	/// Serialized by Unity: a bundle's id, its type and the ids of the bundles it depends on.
	/// </summary>
	[Serializable]
	public class AssetBundleInfo
	{
		public string id;
		public AssetBundleType type;
		public string[] Dependencies = Array.Empty<string>();
	}
}
