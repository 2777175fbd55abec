using System.Threading;

namespace Collectors
{
    public static class CoreClient
    {
        private static int lastTaskId;

        /// <summary>A new id for each request handed to the packet instrument.</summary>
        public static int GetTaskId()
        {
            return Interlocked.Increment(ref lastTaskId);
        }
    }
}
