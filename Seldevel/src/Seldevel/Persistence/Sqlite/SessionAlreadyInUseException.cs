using System;

namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// Thrown when another process or instance holds the lock of the session being opened.
    /// </summary>
    public class SessionAlreadyInUseException : Exception
    {
        public SessionAlreadyInUseException(string message) : base(message)
        {
        }
    }
}
