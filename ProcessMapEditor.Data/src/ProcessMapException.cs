using System;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// Thrown when a map or a settings file can't be read or written; the cause is the inner
    /// exception.
    /// </summary>
    public class ProcessMapException : Se.AlteTec.BaseException
    {
        public ProcessMapException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
