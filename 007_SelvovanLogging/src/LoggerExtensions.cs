/*
 * Shortcuts that fetch a logger's level logger and cast it to that level's interface. The result
 * is null when the level is below the configured minimum or the returned logger lacks that
 * interface, so callers check it before logging.
 */
using Selvovan.Logging.Abstractions;
namespace Selvovan.Logging
{
    public static class LoggerExtensions
    {
        public static IDebugLogger GetDebug(this ILogger logger) => logger.GetLevelLogger(LogLevel.Debug) as IDebugLogger;

        public static IInfoLogger GetInfo(this ILogger logger) => logger.GetLevelLogger(LogLevel.Info) as IInfoLogger;

        public static IWarningLogger GetWarning(this ILogger logger) => logger.GetLevelLogger(LogLevel.Warning) as IWarningLogger;

        public static IErrorLogger GetError(this ILogger logger) => logger.GetLevelLogger(LogLevel.Error) as IErrorLogger;

        public static ICriticalLogger GetCritical(this ILogger logger) => logger.GetLevelLogger(LogLevel.Critical) as ICriticalLogger;

    }
}
