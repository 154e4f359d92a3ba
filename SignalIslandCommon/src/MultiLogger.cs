/*
 * Implements ILogging by forwarding every call unchanged to one DhLog instance, which is created
 * together with this logger.
 */
namespace SignalIslandCommon
{
    using SignalIslandCommon.Interfaces;

    public class MultiLogger : ILogging
    {
        private DhLog dhLog;
        public MultiLogger()
        {
            this.dhLog = new DhLog();
        }

        public void LogString(LoggingLevel level, string data, string source)
        {
            this.dhLog.LogString(level, data, source);
        }
    }
}
