/*
 * A content source built from DLC providers: providers are added with a priority, and AddProvider
 * returns the service so calls can chain; required content can be sized, downloaded with progress,
 * and refreshed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.Content;
using Selvovan.Standoff2.DLCSupport.DLC;
using Selvovan.Standoff2.DLCSupport.Utils;

namespace Selvovan.Standoff2.DLCSupport
{
	public interface IDLCService : IContentSource
	{
		IDLCService AddProvider(IDLCProvider dlcProvider, int priority);

		Task<ulong> FetchRequiredContentDownloadSize(CancellationToken ct);

		Task DownloadRequiredContent(CancellationToken ct, IProgress<LoadProgress> progress);

		Task Refresh();
	}
}
