/*
 * Tests the static shared LoggerFactory. The constructor resets its configuration before each test
 * by clearing providers, adding a console provider that writes into _first, and setting the level
 * to Debug. A logger's Get methods return a logger for one level, or null when that level is below
 * the configured minimum. Output lines take the form "[level] label: message".
 */
using System;
using System.IO;
using Example;
using Selvovan.Logging;
using Selvovan.Logging.Providers;
using Xunit;

namespace Tests
{
    public class LoggingTests
    {
        private readonly StringWriter _first = new StringWriter();
        private readonly StringWriter _second = new StringWriter();

        public LoggingTests()
        {
            // Clearing first stops providers added by earlier tests from receiving output.
            LoggerFactory.Shared.Configuration.ClearProviders()
                .AddLoggerProvider(new ConsoleLoggerProvider(_first))
                .SetLevel(LogLevel.Debug);
        }

        [Fact]
        public void FactoryHandsOutTypedAndLabelledLoggers()
        {
            LoggerFactory.Shared.Create<LoggingTests>().GetInfo().LogInfo("hello {0}", 1);
            LoggerFactory.Shared.Create("Net").GetCritical().LogCritical(new Exception("boom"));
            // Create<T> labels lines with the type name, arguments fill the {0} placeholders, and
            // an exception is written as its message.
            Assert.Equal($"[info] LoggingTests: hello 1{Environment.NewLine}[critical] Net: boom{Environment.NewLine}", _first.ToString());
        }

        [Fact]
        public void LevelsBelowTheMinimumGiveNoLoggerAndDisableGivesNone()
        {
            var before = LoggerFactory.Shared.Create("Level");
            LoggerFactory.Shared.Configuration.SetLevel(LogLevel.Warning);
            var logger = LoggerFactory.Shared.Create("Level");
            // The logger made before the level change still returns a Debug logger, so the level
            // is fixed when a logger is created.
            Assert.NotNull(before.GetDebug());
            Assert.Null(logger.GetDebug());
            Assert.Null(logger.GetInfo());
            Assert.NotNull(logger.GetWarning());
            Assert.NotNull(logger.GetError());
            LoggerFactory.Shared.Configuration.SetLevel(LogLevel.Disable);
            // Disable is above every level, so even Critical gives null.
            Assert.Null(LoggerFactory.Shared.Create("Level").GetCritical());
        }

        [Fact]
        public void CompositeFansOutToEveryProviderPastNullOnes()
        {
            // The null provider in the middle does not stop the second console provider from
            // getting the same text as the first.
            LoggerFactory.Shared.Configuration.AddLoggerProvider(new NullLoggerProvider())
                .AddLoggerProvider(new ConsoleLoggerProvider(_second));
            var logger = LoggerFactory.Shared.Create("Fan");
            logger.GetWarning().LogWarning("{0} and {1}", "a", "b");
            logger.GetError().LogError(new Exception("e"));
            Assert.Equal(_first.ToString(), _second.ToString());
            Assert.Contains("[warning] Fan: a and b", _first.ToString());
            Assert.Contains("[error] Fan: e", _first.ToString());
        }

        [Fact]
        public void ClearedProvidersGetNothingFromLaterLoggers()
        {
            LoggerFactory.Shared.Configuration.ClearProviders();
            LoggerFactory.Shared.Create("Cleared").GetError().LogError("lost");
            // Providers cleared before the logger is made receive none of its output.
            Assert.Equal("", _first.ToString());
        }
    }
}
