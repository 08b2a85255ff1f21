using Selvovan.Logging.Abstractions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Selvovan.Logging
{
    /// <summary>
    /// Hands out loggers and keeps their shared provider and level configuration.
    /// </summary>
    public sealed class LoggerFactory : ILoggerConfiguration
    {
        private static LoggerFactory _shared;

        private ILoggerProvider _loggerProvider;
        private LogLevel _minLogLevel;
        private bool _enableLogContext;
        /// <summary>
        /// Loggers already handed out, keyed by label.
        /// </summary>
        private readonly Dictionary<string, ILogger> _loggers;
        /// <summary>
        /// Level overrides kept sorted by label.
        /// </summary>
        private readonly SortedDictionary<string, LogLevel> _overridesLogLevels;

        public static LoggerFactory Shared => null;

        public ILoggerConfiguration Configuration => null;

        public ILoggerConfiguration AddLoggerProvider(ILoggerProvider loggerProvider)
        {
            return null;
        }

        public ILoggerConfiguration ClearProviders()
        {
            return null;
        }

        /// <summary>
        /// Explicit implementation, so SetLevel can only be called through ILoggerConfiguration,
        /// for example via Configuration.
        /// </summary>
        ILoggerConfiguration ILoggerConfiguration.SetLevel(LogLevel minLogLevel) => null;

        public ILogger<T> Create<T>() => null;
        public ILogger Create(string label = "") => null;

        /// <summary>
        /// Typed wrapper that passes level lookups to an untyped inner logger.
        /// </summary>
        private class Logger<T> : ILogger<T>, ILogger
        {
            private readonly ILogger _inner;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            ILevelLogger ILogger.GetLevelLogger(LogLevel logLevel) => null;

        }
        private class Logger : ILogger
        {
            /// <summary>
            /// Level loggers keyed by an integer.
            /// </summary>
            private readonly Dictionary<int, ILevelLogger> _loggers;
            private readonly LogLevel _logLevel;
            private bool _enableLogContext;

            internal bool EnableLogContext { set { } }

            ILevelLogger ILogger.GetLevelLogger(LogLevel logLevel) => null;

        }

        private class LabelComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return 0;
            }
        }

    }
}
