/*
 * Exception type for input in a format the program can't handle, with the usual constructor set
 * plus one for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace SignalIslandUi.Exceptions
{
    [Serializable]
    public class UnsupportedFormatException : Exception
    {
        public UnsupportedFormatException()
        {
        }

        public UnsupportedFormatException(String message)
            : base(message)
        {
        }

        public UnsupportedFormatException(String message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as a [Serializable] exception needs.
        /// </summary>
        protected UnsupportedFormatException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
