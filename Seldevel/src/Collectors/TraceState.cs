using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using CloudSessions;
using LatencyBuckets;

namespace Collectors
{
    /// <summary>
    /// A trace whose replies are still coming in. Reply slot 0 is the target probe's, slot n the
    /// reply of the probe with TTL n; the trace is complete when every slot has its reply.
    /// </summary>
    public class TraceState
    {
        /// <summary>
        /// How many hops a trace probes when nothing tells how far the target is.
        /// </summary>
        public const int DefaultTotalNumberOfPackets = 30;

        private const ushort UnknownHop = ushort.MaxValue;

        private readonly RouteSample trace;
        private readonly Metric previousRoute;
        private readonly bool earlyTimeout;
        private ProbeReply[] replies;
        private ushort targetHop = UnknownHop;
        private float targetLatency = FloatComparer.NoValue;
        private bool stored;
        private bool notParticipating;
        private bool isNewRoute;
        private bool routeUpdated;

        public TraceState(RouteSample trace, Metric previousRoute, ushort expectedPackets, bool earlyTimeout)
        {
            this.trace = trace;
            this.previousRoute = previousRoute;
            this.earlyTimeout = earlyTimeout;
            replies = new ProbeReply[expectedPackets];
        }

        public class ProbeReply
        {
            public IPAddress ReplyAddress;
            public float Latency;
        }

        /// <summary>
        /// What became of a trace's probes.
        /// </summary>
        public class TraceStatistics
        {
            public int PacketsSent;
            public int PacketsLost;
            public bool IsNewRoute;
            public bool RouteChanged;
        }

        public ProbeReply[] Replies()
        {
            return replies;
        }

        public SortedList<ushort, float> Latencies()
        {
            return trace.Latencies();
        }

        public Metric Route()
        {
            return trace.Route();
        }

        public RouteSample Trace()
        {
            return trace;
        }

        /// <summary>
        /// The route of the trace before, or null.
        /// </summary>
        public Metric PreviousRoute()
        {
            return previousRoute;
        }

        /// <summary>
        /// The hop the target answered at; while unknown, a hop beyond every probe.
        /// </summary>
        public ushort TargetHop()
        {
            return targetHop;
        }

        public void SetTargetHop(ushort value)
        {
            targetHop = value;
        }

        public bool IsTargetHopKnown()
        {
            return targetHop != UnknownHop;
        }

        public float TargetLatency()
        {
            return targetLatency;
        }

        public void SetTargetLatency(float value)
        {
            targetLatency = value;
        }

        public bool HasTargetLatency()
        {
            return targetLatency != FloatComparer.NoValue;
        }

        /// <summary>
        /// The highest hop probed.
        /// </summary>
        public ushort HighestHop()
        {
            return (ushort)(replies.Length - 1);
        }

        public bool IsComplete()
        {
            return replies.All(reply => reply != null);
        }

        /// <summary>
        /// A trace in which no hop answered, so probing further tells nothing.
        /// </summary>
        public bool IsDegenerate()
        {
            return Route().Hosts().ResponsiveHosts == 0;
        }

        /// <summary>
        /// Whether, the target hop being known, the probes sent beyond it are to be stopped: the
        /// trace probed the full default length (it times out early), or more hops than the target's.
        /// </summary>
        public bool NeedsResend()
        {
            return IsTargetHopKnown() && (earlyTimeout || replies.Length > targetHop + 1);
        }

        public bool IsStored()
        {
            return stored;
        }

        public void SetStored(bool value)
        {
            stored = value;
        }

        public bool IsNotParticipating()
        {
            return notParticipating;
        }

        public void SetIsNotParticipating(bool value)
        {
            notParticipating = value;
        }

        public void SetIsNewRoute(bool value)
        {
            isNewRoute = value;
        }

        public void RouteHasBeenUpdated()
        {
            routeUpdated = true;
        }

        /// <summary>
        /// More probes were sent beyond the last hop.
        /// </summary>
        public void IncreaseExpectedNumberOfPackets(int count)
        {
            Array.Resize(ref replies, replies.Length + count);
        }

        /// <summary>
        /// No replies are expected beyond the hop.
        /// </summary>
        public void TruncateExpectedPackets(ushort hop)
        {
            if (hop + 1 < replies.Length)
                Array.Resize(ref replies, hop + 1);
        }

        /// <summary>
        /// The hosts on the route that have the address.
        /// </summary>
        public List<Host> NeighbourHosts(IPAddress address)
        {
            return Route().Hosts().Select(hop => hop.Value).Where(host => host != null && host.HasAddress(address)).ToList();
        }

        public TraceStatistics Statistics()
        {
            return new TraceStatistics()
            {
                PacketsSent = replies.Length,
                PacketsLost = replies.Count(reply => reply != null && LatencyHelper.IsMissing(reply.Latency)),
                IsNewRoute = isNewRoute,
                RouteChanged = routeUpdated
            };
        }
    }
}
