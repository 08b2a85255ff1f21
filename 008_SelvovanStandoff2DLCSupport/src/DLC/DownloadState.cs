/*
 * Names the download levels used by DLC size queries and download updates.
 */
namespace Selvovan.Standoff2.DLCSupport.DLC
{
    public enum DownloadState
    {
        Empty,
        Definitions,
        FullContent
    }
}
