using System;

namespace Collectors
{
    /// <summary>
    /// Starts the next trace: called with the delay between traces, whether the trace starts
    /// after a gap, and the time the call was due.
    /// </summary>
    public delegate void ProbeCompletionCallback(TimeSpan delay, bool archive, DateTime fromDate);

    /// <summary>
    /// A request to the packet instrument to call back after a delay, to start the next trace.
    /// </summary>
    public class ProbeRequest
    {
        private bool archive;
        private ProbeCompletionCallback callback;
        private string connectionString;
        private TimeSpan delay;
        private int expectedPacketCount;
        private int taskId;
        private long deadlineTicks;

        public bool Archive()
        {
            return archive;
        }

        public void SetArchive(bool value)
        {
            archive = value;
        }

        public ProbeCompletionCallback Callback()
        {
            return callback;
        }

        public void SetCallback(ProbeCompletionCallback value)
        {
            callback = value;
        }

        public void SetConnectionString(string value)
        {
            connectionString = value;
        }

        public TimeSpan Delay()
        {
            return delay;
        }

        public void SetDelay(TimeSpan value)
        {
            delay = value;
        }

        public void SetExpectedPacketCount(int value)
        {
            expectedPacketCount = value;
        }

        public void SetTaskId(int value)
        {
            taskId = value;
        }

        /// <summary>
        /// The UTC time by which the request has to have run, in ticks.
        /// </summary>
        public long DeadlineTicks()
        {
            return deadlineTicks;
        }

        public void SetDeadlineTicks(long value)
        {
            deadlineTicks = value;
        }

        public void SetDeadline(DateTime value)
        {
            deadlineTicks = value.Ticks;
        }
    }
}
