/*
 * Defines the four logging levels and the single-method sink interface that ConsoleLogging, DhLog
 * and MultiLogger implement.
 */
namespace SignalIslandCommon.Interfaces
{
    public enum LoggingLevel
    {
        Trace,
        Warning,
        Error,
        Information
    }

    public interface ILogging
    {
        void LogString(LoggingLevel level, string data, string source);
    }

}
