using System.Collections.Generic;

namespace Selvovan.Standoff2.DLCSupport.Content
{
	/// <summary>
	/// Content source represents an abstract access to the DLC contents. Depending on the
	/// implementation, it can use either direct access, or asset bundles, etc
	/// </summary>
	public interface IContentSource
	{
		/// <summary>
		/// Get all available content packs in the source. It is not guaranteed that
		/// the content source will be in a functional state.
		/// </summary>
		IReadOnlyCollection<IContentEntry> AllEntries { get; }

		/// <summary>
		/// Get the content pack by its unique id
		/// </summary>
		IContentPack<T> For<T>(T entry) where T : IContentEntry;
	}
}
