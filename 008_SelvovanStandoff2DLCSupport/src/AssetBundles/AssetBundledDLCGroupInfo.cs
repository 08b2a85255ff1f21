/*
 * A Unity-serializable holder for an array of DLCDefinitionAssetBundlesPair entries.
 */
using System;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	[Serializable]
	public class AssetBundledDLCGroupInfo
	{
		[UnityEngine.SerializeField]
		public DLCDefinitionAssetBundlesPair[] IncludedDLC;
	}
}
