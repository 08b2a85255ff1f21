namespace Selvovan.Logging.Abstractions
{
/// <summary>
/// A mutable configuration for logging infrastructure.
/// </summary>
public interface ILoggerConfiguration
{
    /// <summary>
    /// Each method returns the configuration so that calls can be chained.
    /// </summary>
    ILoggerConfiguration AddLoggerProvider(ILoggerProvider loggerProvider);
    ILoggerConfiguration ClearProviders();
    ILoggerConfiguration SetLevel(LogLevel minLogLevel);
}
}
