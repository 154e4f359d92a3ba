/*
 * Exception that only forwards its message to the base Exception.
 */
using System;

namespace SignalIslandUi.Exceptions
{
    public class InvalidCoreException : Exception
    {
        public InvalidCoreException(string message)
            : base(message)
        {
        }
    }
}
