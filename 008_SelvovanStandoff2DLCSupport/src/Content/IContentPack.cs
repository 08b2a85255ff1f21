using System.Threading.Tasks;
using JetBrains.Lifetimes;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.Content
{
	/// <summary>
	/// Logical group of assets OR a single file. Depending on the contentId, specifies which
	/// group of assets can be requested through this pack 
	/// </summary>
	/// <remarks>
	/// To simplify, a single asset bundle can have its own IContentPack, but we can also group
	/// several bundles into a logical category (or to say "contentId") for easier use in code.
	/// How to load the asset is defined by the implementation of IContentPack
	/// </remarks>
	public interface IContentPack<in TEntry> where TEntry : IContentEntry
	{
		/// <summary>
		/// Serialized data object, identifying this content pack
		/// </summary>
		IContentEntry ContentEntry { get; }
		
		/// <summary>
		/// Load an object from the content pack
		/// </summary>
		/// <param name="address">Path to the object within the DLC</param>
		/// <param name="lifetime">Lifetime of the operation. When it terminates, the potentially loaded content is disposed</param>
		Task<T> Load<T>(string address, Lifetime lifetime) where T : Object;

		/// <summary>
		/// Check whether the content pack is able to have access to the specified path
		/// </summary>
		bool Contains(string path);
	}
}
