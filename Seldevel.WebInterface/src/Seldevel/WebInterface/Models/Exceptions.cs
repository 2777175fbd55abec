/*
 * Exception types the web interface raises for a target that cannot be found and for a caller who
 * is refused; each constructor only passes its message and inner exception on to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Seldevel.WebInterface.Models
{
    class TargetNotFoundException : Exception
    {
        public TargetNotFoundException()
        {
        }

        public TargetNotFoundException(string message) : base(message)
        {
        }

        public TargetNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Only this type is marked serializable, and its protected constructor rebuilds it from
    /// SerializationInfo.
    /// </summary>
    [Serializable]
    class UnauthorizedException : Exception
    {
        public UnauthorizedException()
        {
        }

        public UnauthorizedException(string message) : base(message)
        {
        }

        public UnauthorizedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UnauthorizedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
