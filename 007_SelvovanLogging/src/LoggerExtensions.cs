using Selvovan.Logging.Abstractions;
namespace Selvovan.Logging
{
    /// <summary>
    /// Extension accessors that return one severity channel of a logger, from debug to critical.
    /// </summary>
    public static class LoggerExtensions
    {
        public static IDebugLogger GetDebug(this ILogger logger) => null;

        public static IInfoLogger GetInfo(this ILogger logger) => null;

        public static IWarningLogger GetWarning(this ILogger logger) => null;

        public static IErrorLogger GetError(this ILogger logger) => null;

        public static ICriticalLogger GetCritical(this ILogger logger) => null;

    }
}
