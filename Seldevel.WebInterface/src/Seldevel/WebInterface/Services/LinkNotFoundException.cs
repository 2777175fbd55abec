using System;

namespace Seldevel.WebInterface.Services
{
    /// <summary>
    /// Something the request names does not exist; ExceptionMiddleware answers it with 404.
    /// </summary>
    public class LinkNotFoundException : Exception
    {
        public LinkNotFoundException(string message) : base(message)
        {
        }
    }
}
