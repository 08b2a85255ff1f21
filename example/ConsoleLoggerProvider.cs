/*
 * Turns each label into a private writer that implements every severity channel over one shared
 * TextWriter. A caller casts the returned ILevelLogger to the channel it wants. Each call expands
 * the message with string.Format and writes a single line tagged with the level and the label.
 */
using System;
using System.IO;
using Selvovan.Logging.Abstractions;

namespace Example
{
    /// <summary>
    /// The game's log provider: writes each message as "[level] label: text" to a writer.
    /// </summary>
    public class ConsoleLoggerProvider : ILoggerProvider
    {
        private readonly TextWriter _writer;

        public ConsoleLoggerProvider(TextWriter writer)
        {
            _writer = writer;
        }

        public ILevelLogger Create(string label) => new Logger(_writer, label);

        private class Logger : IDebugLogger, IInfoLogger, IWarningLogger, IErrorLogger, ICriticalLogger
        {
            private readonly TextWriter _writer;
            private readonly string _label;

            public Logger(TextWriter writer, string label)
            {
                _writer = writer;
                _label = label;
            }

            /// <summary>
            /// string.Format throws FormatException when a placeholder has no matching argument,
            /// such as "{1}" with one argument, so literal braces must be doubled.
            /// </summary>
            private void Write(string level, string message, object[] args) => _writer.WriteLine($"[{level}] {_label}: {string.Format(message, args)}");

            public void LogDebug(string message, params object[] args) => Write("debug", message, args);
            public void LogInfo(string message, params object[] args) => Write("info", message, args);
            public void LogWarning(string message, params object[] args) => Write("warning", message, args);
            public void LogError(string message, params object[] args) => Write("error", message, args);
            /// <summary>
            /// Only the exception's Message is written, used as the format string, so the
            /// exception's type and stack trace are dropped.
            /// </summary>
            public void LogError(Exception exception, params object[] args) => Write("error", exception.Message, args);
            public void LogCritical(string message, params object[] args) => Write("critical", message, args);
            public void LogCritical(Exception exception, params object[] args) => Write("critical", exception.Message, args);
        }
    }
}
