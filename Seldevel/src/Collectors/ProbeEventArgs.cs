using System;
using LatencyBuckets;
using Seldevel.Model;

namespace Collectors
{
    /// <summary>
    /// Called with a completed trace and the counts of its probes.
    /// </summary>
    public delegate void ProbeFinishedHandler(RouteSample trace, TraceState.TraceStatistics statistics);

    /// <summary>
    /// The start of a trace: its time, how long each reply is waited for, and its number.
    /// </summary>
    public class ProbeEventArgs : INextTraceStartedEventArgs
    {
        private DateTime traceDateTime;
        private TimeSpan timeout;
        private int traceNumber;

        public void SetTraceDateTime(DateTime value)
        {
            traceDateTime = value;
        }

        public void SetTimeout(TimeSpan value)
        {
            timeout = value;
        }

        public void SetTraceNumber(int value)
        {
            traceNumber = value;
        }
    }
}
