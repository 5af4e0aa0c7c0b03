/*
 * Wraps a failure with a message and keeps the original exception as the inner cause.
 */
using System;

namespace ElviRix
{
    public class ElviRixException : Exception
    {
        public ElviRixException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
