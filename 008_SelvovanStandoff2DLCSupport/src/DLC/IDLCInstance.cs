using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.Content;

namespace Selvovan.Standoff2.DLCSupport.DLC
{
	/// <summary>
	/// Represents an installed dlc
	/// </summary>
    public interface IDLCInstance : IDisposable
    {
        /// <summary>
        /// The definition this installed instance was built from.
        /// </summary>
        DLCDefinition Definition { get; }
        /// <summary>
        /// Packs are typed over the base entry, so entry-specific access goes through
        /// IContentSource.For.
        /// </summary>
        IReadOnlyCollection<IContentPack<IContentEntry>> ContentPacks { get; }

        /// <summary>
        /// Check if there are any updates to the DLC
        /// </summary>
	    Task RefreshDownloadState();

	    /// <summary>
	    /// Calculates approximately how much the DLC occupies more on the storage
	    /// if it is downloaded to the provided state
	    /// </summary>
	    Task<ulong> FetchDownloadSize(DownloadState downloadState);

	    /// <summary>
	    /// Start downloading the DLC to the specified state
	    /// </summary>
	    Task UpdateDownloadState(DownloadState targetState, 
		    CancellationToken cancellationToken, [Optional] IProgress<ulong> progress);

	    /// <summary>
	    /// Rescans available content
	    /// </summary>
	    Task ScanAvailableContent();
    }
}
