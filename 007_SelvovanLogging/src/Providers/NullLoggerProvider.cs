/*
 * Hands out composites with no inner loggers, so every log call does nothing.
 */
using Selvovan.Logging.Abstractions;
namespace Selvovan.Logging.Providers
{
    public class NullLoggerProvider : ILoggerProvider
    {
        ILevelLogger ILoggerProvider.Create(string label) => ((ILoggerProvider)new CompositeLoggerProvider()).Create(label);
    }
}
