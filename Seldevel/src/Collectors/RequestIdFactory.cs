using System;

namespace Collectors
{
    public static class RequestIdFactory
    {
        /// <summary>The guid's text in upper case, the form session keys are stored in.</summary>
        public static string ToUpperText(Guid guid)
        {
            return guid.ToString().ToUpperInvariant();
        }

        /// <summary>A new request ID; the reply to the request is matched by it.</summary>
        public static string Create()
        {
            return ToUpperText(Guid.NewGuid());
        }
    }
}
