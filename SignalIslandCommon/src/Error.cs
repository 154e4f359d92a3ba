/*
 * Routes error messages and soft assertions to the shared Logging class. A failed Check logs an
 * "ASSERTION: " line followed by the description and lets execution continue.
 */
namespace SignalIslandCommon
{
    public static class Error
    {
        public static void Log(string error)
        {
            Logging.LogError(error);
        }

        public static void Check(bool expression)
        {
            // With no description the logged line is just "ASSERTION: ".
            Check(expression, string.Empty);
        }

        public static void Check(bool expression, string description)
        {
            if (!expression)
            {
                Logging.LogError("ASSERTION: " + description);
            }
        }
    }

}
