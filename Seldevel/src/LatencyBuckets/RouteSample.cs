using System;
using System.Collections.Generic;

namespace LatencyBuckets
{
    /// <summary>
    /// One trace: its time, its route and the latency measured at each hop (keyed by hop).
    /// Id 0 means the sample was never stored.
    /// </summary>
    public class RouteSample
    {
        private readonly SortedList<ushort, float> latencies = new SortedList<ushort, float>();
        private Metric route;
        private long id;
        private DateTime time;
        private TimeSpan offset;
        private TimeSpan timeout;
        private bool afterGap;
        private bool persisted;
        private bool complete;
        private bool targetReached;
        private long traceNumber;

        /// <summary>
        /// A stored sample of the route; stored samples are complete traces.
        /// </summary>
        public RouteSample(Metric route)
        {
            this.route = route;
            complete = true;
        }

        /// <summary>
        /// A trace being taken: not complete until its replies are in.
        /// </summary>
        public RouteSample(bool afterGap, DateTime time, TimeSpan timeout, Metric route)
        {
            this.afterGap = afterGap;
            this.time = time;
            this.timeout = timeout;
            this.route = route;
        }

        public long GetId()
        {
            return id;
        }

        public void SetId(long value)
        {
            id = value;
        }

        public DateTime GetTime()
        {
            return time;
        }

        public void SetTime(DateTime value)
        {
            time = value;
        }

        /// <summary>
        /// The time since the sample before it.
        /// </summary>
        public TimeSpan GetOffset()
        {
            return offset;
        }

        public void SetOffset(TimeSpan value)
        {
            offset = value;
        }

        /// <summary>
        /// Whether the sample follows a gap (the first trace, or one after a pause), so nothing
        /// before it continues into it.
        /// </summary>
        public bool IsPartial()
        {
            return afterGap;
        }

        public void SetAfterGap(bool value)
        {
            afterGap = value;
        }

        /// <summary>
        /// After a gap, the route of the sample before is no base to compare with.
        /// </summary>
        public bool IsPreviousRouteInvalid()
        {
            return afterGap;
        }

        public Metric Route()
        {
            return route;
        }

        public void SetRoute(Metric value)
        {
            route = value;
        }

        public SortedList<ushort, float> Latencies()
        {
            return latencies;
        }

        public bool IsPersisted()
        {
            return persisted;
        }

        public void SetPersisted(bool value)
        {
            persisted = value;
        }

        /// <summary>
        /// Whether all replies of the trace are in.
        /// </summary>
        public bool IsComplete()
        {
            return complete;
        }

        public void SetComplete(bool value)
        {
            complete = value;
        }

        public void SetTargetReached(bool value)
        {
            targetReached = value;
        }

        /// <summary>
        /// How long the collector waited for each reply.
        /// </summary>
        public TimeSpan Timeout()
        {
            return timeout;
        }

        public long TraceNumber()
        {
            return traceNumber;
        }

        public void SetTraceNumber(long value)
        {
            traceNumber = value;
        }
    }
}
