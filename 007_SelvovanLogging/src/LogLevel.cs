/*
 * Orders severities from Debug (0) to Critical (4), with Disable sorting above every level.
 */
namespace Selvovan.Logging
{
    public enum LogLevel
    {
        Disable = int.MaxValue,
        Debug = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Critical = 4
    }
}
