/*
 * Writes each message to standard output as the level name, a colon and the text, for example
 * "Warning : disk low"; the source argument is not used.
 */
namespace SignalIslandCommon
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using SignalIslandCommon.Interfaces;

    public class ConsoleLogging : ILogging
    {
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Console.WriteLine(System.String)")]
        public void LogString(LoggingLevel level, string data, string source)
        {
            Console.WriteLine(level + " : " + data);
        }
    }
}
