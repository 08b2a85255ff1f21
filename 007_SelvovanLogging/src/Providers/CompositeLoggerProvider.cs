using Selvovan.Logging.Abstractions;
using System.Collections.Generic;
namespace Selvovan.Logging.Providers
{
    /// <summary>
    /// Provider that fans out to every added provider.
    /// </summary>
    internal class CompositeLoggerProvider : ILoggerProvider
    {
        private readonly List<ILoggerProvider> _loggerProviders;

        ILevelLogger ILoggerProvider.Create(string label) => null;

        public void Add(ILoggerProvider loggerProvider) { }

        /// <summary>
        /// Implements every level interface so one instance can serve any severity channel.
        /// </summary>
        private class CompositeLogger : ILevelLogger, IDebugLogger, IInfoLogger, IWarningLogger, IErrorLogger, ICriticalLogger
        {
            /// <summary>
            /// Holds one level logger per underlying provider.
            /// </summary>
            private readonly List<ILevelLogger> _levelLoggers;
            private List<ILevelLogger> LevelLoggers => null;

            void IDebugLogger.LogDebug(string message, params object[] args) { }

            void IInfoLogger.LogInfo(string message, params object[] args) { }

            void IWarningLogger.LogWarning(string message, params object[] args) { }

            void IErrorLogger.LogError(string message, params object[] args) { }

            /// <summary>
            /// Error and critical have a second overload that takes an exception instead of a
            /// message.
            /// </summary>
            void IErrorLogger.LogError(System.Exception exception, params object[] args) { }

            void ICriticalLogger.LogCritical(string message, params object[] args) { }

            void ICriticalLogger.LogCritical(System.Exception exception, params object[] args) { }
        }
    }
}
