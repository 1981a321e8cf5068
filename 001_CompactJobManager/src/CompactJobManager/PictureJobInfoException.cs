/*
 * Exception type that only this assembly can construct, because both constructors are internal.
 */
using System;

namespace CompactJobManager
{
    public class PictureJobInfoException : Exception
    {
        internal PictureJobInfoException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception, which callers can read as InnerException.
        /// </summary>
        internal PictureJobInfoException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
