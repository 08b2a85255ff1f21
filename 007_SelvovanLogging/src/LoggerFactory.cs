/*
 * Builds and caches one logger per label, routing each level at or above a minimum to a single
 * composite level logger. A shared instance is created on first access. Each configuration call
 * changes the provider set or the minimum level and empties the cache. Only loggers created
 * afterwards see the change; loggers already handed out keep their old setup.
 */
using Selvovan.Logging.Abstractions;
using Selvovan.Logging.Providers;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Selvovan.Logging
{
    public sealed class LoggerFactory : ILoggerConfiguration
    {
        private static LoggerFactory _shared;

        private ILoggerProvider _loggerProvider;
        private LogLevel _minLogLevel;
        private bool _enableLogContext;
        private readonly Dictionary<string, ILogger> _loggers;
        private readonly SortedDictionary<string, LogLevel> _overridesLogLevels;

        private LoggerFactory()
        {
            _loggerProvider = new CompositeLoggerProvider();
            _loggers = new Dictionary<string, ILogger>();
        }

        public static LoggerFactory Shared => _shared ??= new LoggerFactory();

        public ILoggerConfiguration Configuration => this;

        /// <summary>
        /// The cast holds because the constructor and ClearProviders both store a
        /// CompositeLoggerProvider. Clearing the cache makes the next Create include the new
        /// provider.
        /// </summary>
        public ILoggerConfiguration AddLoggerProvider(ILoggerProvider loggerProvider)
        {
            ((CompositeLoggerProvider)_loggerProvider).Add(loggerProvider);
            _loggers.Clear();
            return this;
        }

        public ILoggerConfiguration ClearProviders()
        {
            _loggerProvider = new CompositeLoggerProvider();
            _loggers.Clear();
            return this;
        }

        /// <summary>
        /// This is an explicit implementation, so it is reachable only through the interface, e.g.
        /// Shared.Configuration.SetLevel(...). Until it is called, the minimum is Debug, because
        /// the field starts at 0.
        /// </summary>
        ILoggerConfiguration ILoggerConfiguration.SetLevel(LogLevel minLogLevel)
        {
            _minLogLevel = minLogLevel;
            _loggers.Clear();
            return this;
        }

        /// <summary>
        /// The cache key is the type's short Name, so two types with the same name in different
        /// namespaces share one cached inner logger.
        /// </summary>
        public ILogger<T> Create<T>() => new Logger<T>(Create(typeof(T).Name));
        public ILogger Create(string label = "")
        {
            if (!_loggers.TryGetValue(label, out var logger))
            {
                _loggers[label] = logger = new Logger(_loggerProvider.Create(label), _minLogLevel);
            }
            return logger;
        }

        private class Logger<T> : ILogger<T>, ILogger
        {
            private readonly ILogger _inner;

            public Logger(ILogger inner)
            {
                _inner = inner;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            ILevelLogger ILogger.GetLevelLogger(LogLevel logLevel) => _inner.GetLevelLogger(logLevel);

        }
        private class Logger : ILogger
        {
            private readonly Dictionary<int, ILevelLogger> _loggers;
            private readonly LogLevel _logLevel;
            private bool _enableLogContext;

            internal bool EnableLogContext { set { } }

            public Logger(ILevelLogger levelLogger, LogLevel logLevel)
            {
                _logLevel = logLevel;
                _loggers = new Dictionary<int, ILevelLogger>();
                // Maps every level from the minimum up to Critical to the same level logger. With
                // Warning the keys are 2, 3 and 4; with Disable (int.MaxValue) the loop never
                // runs.
                for (var level = logLevel; level <= LogLevel.Critical; level++)
                {
                    _loggers[(int)level] = levelLogger;
                }
            }

            /// <summary>
            /// Returns null for levels below the minimum, and for every level when logging is
            /// disabled.
            /// </summary>
            ILevelLogger ILogger.GetLevelLogger(LogLevel logLevel) => _loggers.TryGetValue((int)logLevel, out var levelLogger) ? levelLogger : null;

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
