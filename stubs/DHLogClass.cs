// Stand-in for the diagnostics logger's COM class (DHLogClass), which is a Windows-only host
// that cannot be had here. It keeps the GUID of the log it is initialised with and writes each
// line it is given, with its level, through System.Diagnostics.Trace.
namespace Intel.Instrumentation
{
    using System.Globalization;

    public enum TraceLevel
    {
        levINFO,
        levWARNING,
        levERROR
    }

    public class DHLogClass
    {
        private string logGuid = string.Empty;

        public void Init(string guid)
        {
            this.logGuid = guid;
        }

        public void Trace(TraceLevel level, string message)
        {
            System.Diagnostics.Trace.WriteLine(
                message,
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.logGuid, level));
        }
    }
}
