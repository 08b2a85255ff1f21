/*
 * Names the loading stages; a new LoadProgress starts at DownloadingContent.
 */
namespace Selvovan.Standoff2.DLCSupport.Utils
{
    public enum LoadState
    {
        CalculatingDownloadSize,
        DownloadingContent,
        RefreshingContent
    }
}
