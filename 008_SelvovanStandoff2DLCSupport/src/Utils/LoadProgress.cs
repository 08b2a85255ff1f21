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
    }
}
