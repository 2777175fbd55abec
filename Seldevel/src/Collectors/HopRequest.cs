using System;
using Seldevel.Model;

namespace Collectors
{
    /// <summary>
    /// The data of one hop of a trace, ready to be stored: the collector, the host at the hop,
    /// the trace time, and the route's HostIDs when they changed.
    /// </summary>
    public class HopRequest : ITraceEventArgs
    {
        private readonly string connectionString;
        private readonly int hostId;
        private readonly DateTime traceDateTime;
        private ushort hop;
        private TimeSpan timeout;
        private bool archived;
        private float latency;
        private long traceNumber;
        private int[] hostIDs;

        public HopRequest(string connectionString, int hostId, DateTime traceDateTime)
        {
            this.connectionString = connectionString;
            this.hostId = hostId;
            this.traceDateTime = traceDateTime;
        }

        /// <summary>The collector.</summary>
        public string CollectorID()
        {
            return connectionString;
        }

        /// <summary>The HostID of the host at the hop.</summary>
        public int HostID()
        {
            return hostId;
        }

        /// <summary>The trace time.</summary>
        public DateTime TraceDateTime()
        {
            return traceDateTime;
        }

        /// <summary>The HostIDs of the route, or null when they did not change.</summary>
        public int[] HostIDs()
        {
            return hostIDs;
        }

        public void SetHostIDs(int[] value)
        {
            hostIDs = value;
        }

        public void SetHop(ushort value)
        {
            hop = value;
        }

        public void SetTimeout(TimeSpan value)
        {
            timeout = value;
        }

        public void SetArchived(bool value)
        {
            archived = value;
        }

        public void SetLatency(float value)
        {
            latency = value;
        }

        public void SetTraceNumber(long value)
        {
            traceNumber = value;
        }
    }
}
