namespace Selvovan.Standoff2.DLCSupport.Utils
{
    /// <summary>
    /// Byte counts refer to the current step named by CurrentState.
    /// </summary>
    public struct LoadProgress
    {
        public LoadState CurrentState;
        public ulong CurrentBytes;
        public ulong TotalBytes;

        /// <summary>
        /// Starts a download; a null total is not known yet.
        /// </summary>
        public LoadProgress(ulong? totalBytes)
        {
            CurrentState = LoadState.DownloadingContent;
            CurrentBytes = 0;
            TotalBytes = totalBytes ?? 0;
        }

        public void Report(ulong currentBytes)
        {
            CurrentBytes = currentBytes;
        }
    }
}
