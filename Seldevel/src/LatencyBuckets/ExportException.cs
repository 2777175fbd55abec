/*
 * Message-only exception that is thrown when an export column slot is already filled.
 */
using System;

namespace LatencyBuckets
{
    public class ExportException : Exception
    {
        public ExportException(string message) : base(message)
        {
        }
    }
}
