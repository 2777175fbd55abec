using System;

namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// Thrown by operations that need the session's stored rows before the session has an id.
    /// </summary>
    public class SessionHasNotBeenPersistedException : Exception
    {
        public SessionHasNotBeenPersistedException(string message) : base(message)
        {
        }
    }
}
