using System;

namespace SIC
{
    /// <summary>
    /// Result of a failed command: the description of its exception
    /// </summary>
    internal class Result
    {
        /// <summary>
        /// Describes an exception
        /// </summary>
        /// <param name="pException">The exception</param>
        /// <param name="pSender">Object that raised it, or null</param>
        public Result(ref Exception pException, object pSender)
        {
            // Walks from the outer exception inward, one line per message. Description therefore
            // ends with a newline, and a null exception leaves it empty.
            for (Exception exception = pException; exception != null; exception = exception.InnerException)
            {
                Description += exception.Message + Environment.NewLine;
            }
        }

        /// <summary>The messages of the exception and its inner exceptions, a line each</summary>
        public string Description { get; private set; } = "";
    }
}
