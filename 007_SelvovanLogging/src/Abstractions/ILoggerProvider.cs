namespace Selvovan.Logging.Abstractions
{
/// <summary>
/// Creates the level logger that writes a label's messages.
/// </summary>
public interface ILoggerProvider
{
    ILevelLogger Create(string label);
}
}
