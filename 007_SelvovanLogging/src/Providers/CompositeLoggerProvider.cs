/*
 * Fans each log call out to the level loggers of every added provider. Create asks each provider,
 * in the order added, for a logger with the label and keeps that list, so a provider added later
 * reaches only composites created after it. The composite implements every level interface, so
 * casting it to a level interface succeeds whenever that level is enabled.
 */
using Selvovan.Logging.Abstractions;
using System.Collections.Generic;
using System.Linq;
namespace Selvovan.Logging.Providers
{
    internal class CompositeLoggerProvider : ILoggerProvider
    {
        private readonly List<ILoggerProvider> _loggerProviders = new List<ILoggerProvider>();

        /// <summary>
        /// ToList runs each provider's Create once here, not on every log call.
        /// </summary>
        ILevelLogger ILoggerProvider.Create(string label) => new CompositeLogger(_loggerProviders.Select(p => p.Create(label)).ToList());

        public void Add(ILoggerProvider loggerProvider) { _loggerProviders.Add(loggerProvider); }

        private class CompositeLogger : ILevelLogger, IDebugLogger, IInfoLogger, IWarningLogger, IErrorLogger, ICriticalLogger
        {
            private readonly List<ILevelLogger> _levelLoggers;
            private List<ILevelLogger> LevelLoggers => _levelLoggers;

            public CompositeLogger(List<ILevelLogger> levelLoggers) { _levelLoggers = levelLoggers; }

            /// <summary>
            /// Each call forwards only to inner loggers that implement the matching level interface
            /// and skips the rest. With no providers it does nothing.
            /// </summary>
            void IDebugLogger.LogDebug(string message, params object[] args) { foreach (var l in LevelLoggers.OfType<IDebugLogger>()) l.LogDebug(message, args); }

            void IInfoLogger.LogInfo(string message, params object[] args) { foreach (var l in LevelLoggers.OfType<IInfoLogger>()) l.LogInfo(message, args); }

            void IWarningLogger.LogWarning(string message, params object[] args) { foreach (var l in LevelLoggers.OfType<IWarningLogger>()) l.LogWarning(message, args); }

            void IErrorLogger.LogError(string message, params object[] args) { foreach (var l in LevelLoggers.OfType<IErrorLogger>()) l.LogError(message, args); }

            void IErrorLogger.LogError(System.Exception exception, params object[] args) { foreach (var l in LevelLoggers.OfType<IErrorLogger>()) l.LogError(exception, args); }

            void ICriticalLogger.LogCritical(string message, params object[] args) { foreach (var l in LevelLoggers.OfType<ICriticalLogger>()) l.LogCritical(message, args); }

            void ICriticalLogger.LogCritical(System.Exception exception, params object[] args) { foreach (var l in LevelLoggers.OfType<ICriticalLogger>()) l.LogCritical(exception, args); }
        }
    }
}
