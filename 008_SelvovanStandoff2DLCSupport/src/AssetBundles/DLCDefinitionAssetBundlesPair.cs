using System;
using Selvovan.Standoff2.DLCSupport.DLC;
using JetBrains.Annotations;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	/// <summary>
	/// Represents a link between a definition and its asset bundles
	/// </summary>
    [Serializable]
    public class DLCDefinitionAssetBundlesPair
    {
		/// <summary>
		/// Serialized by Unity, so renaming this field drops the value already stored in assets.
		/// </summary>
		[SerializeField]
		public DLCDefinition Definition;

	    /// <summary>
	    /// The bundles that carry this definition's content.
	    /// </summary>
	    [SerializeField] 
	    public AssetBundleInfo[] Bundles;
    }
}
