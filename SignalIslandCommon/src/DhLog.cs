/*
 * Sends log messages to a COM-based DH logger, which is created once on a dedicated MTA thread the
 * first time anything is logged. A shared lock and a first-time flag let only one caller start
 * that thread. That caller waits for initialisation to finish while still holding the lock, so the
 * shared logger field is settled before any thread reads it. If initialisation throws a
 * COMException, the logger stays null and later messages are dropped. Each message's common level
 * is mapped onto a DH trace level before the call.
 */
namespace SignalIslandCommon
{
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Intel.Instrumentation;
    using SignalIslandCommon.Interfaces;
    using TraceLevel = Intel.Instrumentation.TraceLevel;

    // This class needed an extra requirement of working in a
    // multi-threaded environment
    // which is why we use locks
    class DhLog : ILogging
    {
        private static object loggerLock = new object();
        private static DHLogClass logger = null;

        // Start DH logger thread
        private static void StartDhLogThread()
        {
            const string loggingGuid = "{52F646C5-0011-4F92-80BB-5CC7AAF90E63}";

            try
            {
                // If construction or Init throws, logger is left null and every later LogString
                // returns without logging.
                logger = new DHLogClass();
                logger.Init(loggingGuid);
            }
            catch (COMException ex)
            {
                logger = null;
                Trace.WriteLine("Starting the DHLog thread failed. Logging is NOT enabled. Make sure that you have install the DHLogger.");
                Trace.WriteLine("A ComException was thrown while attempting to initialize logging.");
                Trace.WriteLine("ExceptionMessage: {0}", ex.Message);
                Trace.WriteLine("ExceptionCode: {0}", ex.ErrorCode.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }

        }

        /// <summary>
        /// Cleared before the thread starts, so a failed start is never retried for the rest of the
        /// process.
        /// </summary>
        private static bool isFirstTime = true;
        private static bool GetLogger()
        {
            bool loggerExists = false;

            lock (loggerLock) 
            {
                if (isFirstTime)
                {
                    isFirstTime = false;

                    // Start logging thread
                    Thread loggerThread = new Thread(new ThreadStart(StartDhLogThread));
                    loggerThread.IsBackground = true;
                    // The COM object is created on this MTA thread whatever the apartment state of
                    // the thread that first logs.
                    loggerThread.SetApartmentState(ApartmentState.MTA);
                    loggerThread.Start();
                    // Join runs inside the lock, so concurrent first callers block until
                    // initialisation ends and then read the final value of logger.
                    loggerThread.Join();
                }

                loggerExists = logger != null;
            }

            return loggerExists;
        }

        public void LogString(LoggingLevel commonLogLevel, string data, string source)
        {
            if (!GetLogger())
            {
                return;
            }

            // Map the common logging level to the
            // DH logger level
            TraceLevel dhLocalLogLevel;

            // Trace and Information both become levINFO; Error and any value outside the enum
            // become levERROR.
            switch (commonLogLevel)
            {
                case LoggingLevel.Trace:
                case LoggingLevel.Information:
                    dhLocalLogLevel = TraceLevel.levINFO;
                    break;

                case LoggingLevel.Warning:
                    dhLocalLogLevel = TraceLevel.levWARNING;
                    break;

                case LoggingLevel.Error:
                default:
                    dhLocalLogLevel = TraceLevel.levERROR;
                    break;
            }

            // Only the level and text reach the DH logger; source is not passed on.
            logger.Trace(dhLocalLogLevel, data);
        }

    };
    
}
