/*
 * Holds a process-wide application startup path that callers set and read through a static
 * property; it is null until set.
 */
namespace SignalIslandCommon
{
    public static class SystemPaths
    {
        public static string AppStartupPath
        {
            get; set;
        }

        public static string GetTempPath(string fileName)
        {
            return null;
        }

    }

}
