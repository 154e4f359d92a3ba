/*
 * Static logging class used by Error and StringHelpers. The static constructor registers a
 * MultiLogger as the ILogging instance in the shared IoC container before any method runs. The
 * first log call then resolves ILogging once and caches it, so a registration made after that does
 * not reach this class. Each method holds one lock across resolution and the write, so messages
 * reach the underlying logger one at a time.
 */
namespace SignalIslandCommon
{
    using System;
    using SignalIslandCommon.Interfaces;
    
    public class Logging
    {
        /// <summary>
        /// Cached on the first log call and reused for the life of the process.
        /// </summary>
        private static ILogging logger;
        private static object lockObject = new object();
        
        static Logging()
        {
            // Runs once, before the first use of any Logging member.
            IoC.RegisterInstance(typeof(ILogging), new MultiLogger());
        }

        public static void Trace(string message)
        {
            lock (lockObject) 
            {
                if (null == logger)
                {
                    logger = IoC.Resolve<ILogging>();
                }

                logger.LogString(LoggingLevel.Trace, message, string.Empty);
            }
        }

        public static void LogWarning(string warning)
        {
            lock (lockObject) 
            {
                if (null == logger)
                {
                    logger = IoC.Resolve<ILogging>();
                }

                logger.LogString(LoggingLevel.Warning, warning, string.Empty);
            }
        }

        public static void LogInfo(string info)
        {
            lock (lockObject)
            {
                if (null == logger)
                {
                    logger = IoC.Resolve<ILogging>();
                }

                logger.LogString(LoggingLevel.Information, info, string.Empty);
            }
        }

        public static void LogError(string error)
        {
            lock (lockObject) 
            {
                if (null == logger)
                {
                    logger = IoC.Resolve<ILogging>();
                }

                logger.LogString(LoggingLevel.Error, error, string.Empty);
            }
        }

        public static void LogException(Exception ex)
        {
            lock (lockObject)
            {
                if (null == logger)
                {
                    logger = IoC.Resolve<ILogging>();
                }

                // Exception.ToString includes the type, message and stack trace, and all of it is
                // logged at Error level.
                logger.LogString(LoggingLevel.Error, ex.ToString() ?? string.Empty, string.Empty);
            }
        }

        public static void LogException(Exception ex, string error)
        {
            lock (lockObject)
            {
                if (null == logger)
                {
                    logger = IoC.Resolve<ILogging>();
                }

                // The exception text comes first, then a space, then the caller's message.
                logger.LogString(LoggingLevel.Error, ex + " " + error ?? string.Empty, string.Empty);
            }
        }
    }
    
}
