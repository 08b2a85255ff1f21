namespace Selvovan.Logging.Abstractions
{
/// <summary>
/// Gives the level logger for a level at or above the logger's minimum, and null below it.
/// </summary>
public interface ILogger
{
    ILevelLogger GetLevelLogger(LogLevel logLevel);
}

/// <summary>
/// A logger labelled with the type's name.
/// </summary>
public interface ILogger<T> : ILogger
{
}
}
