/*
 * Splits logging into one interface per severity, each derived from the empty ILevelLogger, so a
 * caller holding an ILevelLogger must cast it to the channel it needs, and one writer may
 * implement several channels at once.
 */
namespace Selvovan.Logging.Abstractions
{
/// <summary>
/// One severity channel of a logger; the channel interfaces below derive from it.
/// </summary>
public interface ILevelLogger
{
}

public interface IDebugLogger : ILevelLogger
{
    void LogDebug(string message, params object[] args);
}

public interface IInfoLogger : ILevelLogger
{
    void LogInfo(string message, params object[] args);
}

public interface IWarningLogger : ILevelLogger
{
    void LogWarning(string message, params object[] args);
}

public interface IErrorLogger : ILevelLogger
{
    void LogError(string message, params object[] args);
    void LogError(System.Exception exception, params object[] args);
}

public interface ICriticalLogger : ILevelLogger
{
    void LogCritical(string message, params object[] args);
    void LogCritical(System.Exception exception, params object[] args);
}
}
