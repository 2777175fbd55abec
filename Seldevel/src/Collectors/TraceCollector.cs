/*
 * Runs repeated traceroute-style probing against one target host. SendProbes builds a preliminary
 * RouteSample, registers a TraceState for it in _pending under the sample's UTC time, and sends
 * one packet per hop. Unless paused, it then schedules a ProbeRequest whose callback calls
 * SendProbes again, so traces keep following one another. OnPacketReply finds the pending trace by
 * each reply's TraceDateTime and fills in hosts and latencies. It also shares the reply with the
 * other pending traces, and on completion either probes further hops or finalizes the route,
 * removes the trace and raises events. Coordinator samples and pending-trace edits are guarded by
 * locking _coordinator, recent routes by locking their own list, and events and hop data are
 * published after those locks are released.
 */
using A;
using b;
using CloudSessions;
using Events;
using LatencyBuckets;
using Seldevel.Persistence.Sqlite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Utils;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.PacketGenerator;

namespace Collectors
{
    /// <summary>
    /// Responsible for doing tracerouting - the main operation of the scanner.
    /// 
    /// Internally keeps track of open traces via a pending list (one trace per DateTime).
    /// </summary>
    public class TraceCollector
    {
        /// <summary>
        /// Called when a trace has been completed.
        /// </summary>
        public event ProbeFinishedHandler ProbeFinished;

        /// <summary>
        /// Called when the collector encounters an exception.
        /// </summary>
        public event Action<Exception> ErrorOccurred;

        /// <summary>
        /// Called when a complete trace comes in.
        /// </summary>
        public event EventHandler<RouteSample> TraceRecorded;

        /// <summary>
        /// Called when a new trace is started.
        /// </summary>
        public NextTraceStartedHandler OutboundProbeSent;

        /// <summary>
        /// Called when the data of a hop is ready to be stored.
        /// </summary>
        public TraceHopHandler HopDataRecorded;

        /// <summary>
        /// Called again at the start of every SendProbes and whenever extra packets are built, so a
        /// settings change applies to the next packets sent.
        /// </summary>
        private readonly Func<CollectorSettings> _getSettings;
        /// <summary>
        /// Holds the samples and the shared route set, and also serves as the lock object for
        /// pending-trace updates, sample reads and writes, and the host-ID publication state in
        /// SendToRouteNode.
        /// </summary>
        private readonly BucketStore _coordinator;
        private readonly Hosts _hosts;
        private readonly PacketTypeKind _instrument;
        private readonly string _connectionString;
        /// <summary>
        /// Shared with the caller and locked on itself. TrackRoute appends to it, oldest first, and
        /// keeps at most 100 entries. GetMatchingTrace searches it for a better-known version of a
        /// route.
        /// </summary>
        private readonly List<Metric> _mostRecentCompletedRoutes;
        private readonly Func<CollectorStatus> _getStatus;
        /// <summary>
        /// Supplies the trace timeout, the delay of scheduled requests and their deadlines, and is
        /// read anew each time.
        /// </summary>
        private readonly Func<TimeSpan> _getOptimalTimeout;
        private readonly Func<bool> _getTargetIPHopChanged;
        private readonly HostResolver _hostResolver;
        /// <summary>
        /// Optional. When set, its value becomes the trace number of the new sample and of every
        /// packet sent for it.
        /// </summary>
        private readonly Func<int> _getStartingHopNumber;
        /// <summary>
        /// Last host-ID array attached to a HopRequest, together with the time of the trace that
        /// sent it (next field); SendToRouteNode compares against both.
        /// </summary>
        private int[] _previousTraceTargetHostIDs;
        private DateTime _lastTraceUpdateTime;
        /// <summary>
        /// Set by Pause and checked by SendProbes before it schedules the next request.
        /// </summary>
        private bool _cancelSend;

        /// <summary>
        /// One entry per open trace, keyed by the trace's UTC start time, which every packet of
        /// that trace carries back as TraceDateTime. TryAdd keeps the existing entry if two traces
        /// get the same time.
        /// </summary>
        private readonly ConcurrentDictionary<DateTime, TraceState> _pending = new ConcurrentDictionary<DateTime, TraceState>();
        /// <summary>
        /// Time of the last trace that passed the periodic repeated-route check in OnPacketReply;
        /// that check runs again only three trace timeouts later.
        /// </summary>
        private DateTime _lastTraceDateTime = Clock.UtcNow;
        /// <summary>
        /// Makes the first sample created by this collector carry the forced flag in
        /// GetNewPreliminaryDBTrace.
        /// </summary>
        private bool _isFirstTrace = true;

        /// <summary>
        /// Only stores its dependencies. Nothing is sent until SendProbes is called directly or
        /// through a scheduled ProbeRequest; getStartingHopNumber may be left null.
        /// </summary>
        public TraceCollector(
            BucketStore coordinator,
            Hosts hosts,
            List<Metric> mostRecentCompletedRoutes,
            PacketTypeKind instrument,
            string connectionString,
            HostResolver hostResolver,
            Func<TimeSpan> getOptimalTimeout,
            Func<CollectorStatus> getStatus,
            Func<CollectorSettings> getSettings,
            Func<bool> getTargetIPHopChanged,
            System.Threading.CancellationToken cancellationToken,
            Func<int> getStartingHopNumber = null)
        {
            _hostResolver = hostResolver;
            _getStatus = getStatus;
            _getOptimalTimeout = getOptimalTimeout;
            _mostRecentCompletedRoutes = mostRecentCompletedRoutes;
            _coordinator = coordinator;
            _instrument = instrument;
            _connectionString = connectionString;
            _getSettings = getSettings;
            _hosts = hosts;
            _getTargetIPHopChanged = getTargetIPHopChanged;
            _getStartingHopNumber = getStartingHopNumber;
        }

        /// <summary>
        /// Stops the scheduling of further probe requests.
        /// </summary>
        public void Pause()
        {
            // Only stops the follow-up request from being scheduled. Packets already sent still
            // get their replies handled by OnPacketReply, and pending traces can still complete.
            _cancelSend = true;
        }

        /// <summary>
        /// Create a new trace with its first route.
        /// </summary>
        private RouteSample GetNewPreliminaryDBTrace(Metric firstRoute, DateTime traceDateTime, TimeSpan optimalTimeout, bool forceArchive = false)
        {
            // The time becomes the _pending key and is matched against packet times and compared
            // with Clock.UtcNow values, so a non-UTC kind is rejected instead of mixing time
            // bases.
            if (traceDateTime.Kind != DateTimeKind.Utc)
            {
                throw new Exception(string.Format(Resources2.ErrorMessages.TraceDateTimeNotUtc(), traceDateTime.Kind));
            }

            // The flag is true for the first sample this collector creates and whenever
            // forceArchive is set. Clearing _isFirstTrace afterwards means only that very first
            // call gets it for free.
            var preliminaryDBTrace = new RouteSample((_isFirstTrace || forceArchive), traceDateTime, optimalTimeout, firstRoute);
            _isFirstTrace = false;
            return preliminaryDBTrace;
        }

        /// <summary>
        /// Set when the target IP changed. While it is true, SendProbes skips the search for a
        /// recent complete route and sends the default full set of packets.
        /// </summary>
        private bool ShouldFindLastRouteToTargetIP { get; set; }

        /// <summary>
        /// Starts a new trace: sends its probes to the instrument and, unless paused,
        /// schedules a probe request that calls this method again.
        /// </summary>
        public void SendProbes(TimeSpan delay, bool archive, DateTime fromDate)
        {
            try
            {
                CollectorSettings settings = _getSettings();

                // determine whether should force a new trace to begin at first hop (could happen after long time delays of inactivity)
                bool shouldForceNewTrace = false;
                // A fromDate more than 10 seconds in the past, for example after a long idle
                // period, forces the flag on the new sample through forceArchive.
                if (Clock.UtcNow - fromDate > TimeSpan.FromSeconds(10))
                {
                    shouldForceNewTrace = true;
                }

                PacketInformation[] packets;
                RouteSample dbTrace;
                Metric previousTrace = null;

                DateTime now = Clock.UtcNow;
                int expectedNumberOfPackets = 0;
                bool isTimingOutEarly = false;
                int changeDueToLackOfResponse = 0;

                // The starting hop number is read once here and used as the trace number of both
                // the sample and all its packets, so they all agree.
                if (_getStartingHopNumber != null)
                {
                    changeDueToLackOfResponse = _getStartingHopNumber();
                }

                // The _pending states and coordinator samples read here are changed by
                // OnPacketReply under the same lock.
                lock (_coordinator)
                {
                    Metric firstRoute = null;
                    Metric currentRoute;
                    // Any pending trace whose target hop is already known decides the packet
                    // count. Hop numbers run from 0 to the target hop, so a target at hop 7 gives
                    // 8 packets. Dictionary order is unspecified, so no particular trace is
                    // preferred.
                    foreach (KeyValuePair<DateTime, TraceState> entry in _pending)
                    {
                        if (entry.Value.IsTargetHopKnown())
                        {
                            expectedNumberOfPackets = entry.Value.TargetHop() + 1;
                            break;
                        }
                    }

                    bool targetIPChanged = _getTargetIPHopChanged();
                    if (expectedNumberOfPackets == 0)
                    {
                        // Otherwise the newest complete sample sets the count to its last hop
                        // number plus one, and that sample's route seeds the new trace.
                        if (!ShouldFindLastRouteToTargetIP)
                        {
                            for (int i = _coordinator.Samples().Count - 1; i >= 0; i--)
                            {
                                if (expectedNumberOfPackets == 0 && _coordinator.Samples().Values()[i].Route().IsComplete())
                                {
                                    firstRoute = _coordinator.Samples().Values()[i].Route();
                                    expectedNumberOfPackets = firstRoute.Hosts().LastHopNumber + 1;
                                    break;
                                }
                            }
                        }
                        // Neither source gave a count, so the default depth plus one packet for
                        // hop 0 is used.
                        if (expectedNumberOfPackets == 0)
                        {
                            expectedNumberOfPackets = TraceState.DefaultTotalNumberOfPackets + 1;
                        }
                    }

                    // A changed target IP sends only the hop-0 target probe. A route search sends
                    // the full default depth. In all other cases the count found above is capped:
                    // a previous route ending at hop 9 gives 10 packets, but never more than
                    // DefaultTotalNumberOfPackets + 1.
                    expectedNumberOfPackets = targetIPChanged ? 1 : 
                        ShouldFindLastRouteToTargetIP ? TraceState.DefaultTotalNumberOfPackets + 1 :
                        Math.Min(expectedNumberOfPackets, TraceState.DefaultTotalNumberOfPackets + 1);
                    // Marks traces that probe the full default depth. The flag goes into the
                    // TraceState together with the packet count.
                    isTimingOutEarly = !targetIPChanged && expectedNumberOfPackets == TraceState.DefaultTotalNumberOfPackets + 1;

                    // No complete route was found above, so the newest sample is used as a
                    // starting point even if it is incomplete.
                    if (firstRoute == null && _coordinator.Samples().Count > 0)
                    {
                        firstRoute = _coordinator.Samples().Values()[_coordinator.Samples().Count - 1].Route();
                    }

                    if (targetIPChanged)
                    {
                        // The new route holds only the target host, and the flag makes later
                        // traces probe the full depth.
                        currentRoute = new Metric(new Host[] { _hosts.TargetHost });
                        ShouldFindLastRouteToTargetIP = true;
                    }
                    else if (firstRoute != null)
                    {
                        // Kept as the trace's previous route; OnPacketReply compares the finished
                        // route with it to decide whether to probe further.
                        previousTrace = firstRoute;
                        currentRoute = Metric.Copy(previousTrace);
                    }
                    else
                    {
                        currentRoute = new Metric();
                    }

                    // The array length is also passed to TraceState as the number of packets the
                    // trace expects.
                    packets = new PacketInformation[expectedNumberOfPackets];

                    // The time taken in now becomes the trace's identity. The forced flag is set
                    // when the caller asked to archive or when fromDate was stale.
                    dbTrace = GetNewPreliminaryDBTrace(currentRoute, now, _getOptimalTimeout(), archive || shouldForceNewTrace);
                    if (_getStartingHopNumber != null)
                    {
                        dbTrace.SetTraceNumber(changeDueToLackOfResponse);
                    }
                }

                // Reading the delegate into a local makes the null check and the call use the same
                // handler.
                NextTraceStartedHandler outboundProbeSent = OutboundProbeSent;
                if (outboundProbeSent != null)
                {
                    ProbeEventArgs args = new ProbeEventArgs();
                    args.SetTraceDateTime(dbTrace.GetTime());
                    args.SetTimeout(dbTrace.Timeout());
                    args.SetTraceNumber((int)dbTrace.TraceNumber());
                    outboundProbeSent(args);
                }

                // Registered before SendPackets so that even the earliest replies can find their
                // trace by time.
                _pending.TryAdd(dbTrace.GetTime(), new TraceState(dbTrace, previousTrace, (ushort)packets.Length, isTimingOutEarly));

                // A zero InterHopDelay in the settings falls back to the delay passed by the
                // scheduler.
                TimeSpan sleepTime = settings.InterHopDelay == TimeSpan.Zero ? delay : settings.InterHopDelay;

                // One packet per hop number from 0 to Length - 1, each carrying the trace time so
                // its reply can be matched to this trace.
                for (ushort i = 0; i < packets.Length; i++)
                {
                    PacketInformation packetInformation = new PacketInformation(
                        _connectionString,
                        dbTrace.GetTime(),
                        _hosts.TargetHost.IPAddress,
                        settings.PingTypeID,
                        i,  // HopNumber
                        settings.PacketSize,
                        settings.Timeout,
                        sleepTime,
                        settings.TosDSCPHeaderByte,
                        settings.GetCargoValue(),
                        settings.AllowPacketFragmentation,
                        settings.NetworkInterface
                    )
                    {
                        GeneratorSettings = settings.PacketGenSettings
                    };
                    if (_getStartingHopNumber != null)
                    {
                        packetInformation.TraceNumber = changeDueToLackOfResponse;
                    }
                    packets[i] = packetInformation;
                }

                // Packet 0 becomes the target probe. OnPacketReply stores its reply in slot 0 and
                // takes the target latency from it. When the target IP changed, it is the only
                // packet sent.
                packets[0].MakeTargetProbe(); //first one should be targetted

                _instrument.SendPackets(packets);

                // The request's callback is SendProbes itself, which keeps the trace loop going.
                // Its deadline is pushed back by one more optimal timeout: with a 200 ms timeout,
                // CreateProbeRequest sets now + 600 ms and this makes it 800 ms.
                if (_getStatus() != CollectorStatus.Paused && 
                    !_cancelSend)
                {
                    // Schedule a function to call us and make us resend this data if we don't get a response. 
                    ProbeRequest request = CreateProbeRequest(false);
                    request.SetExpectedPacketCount(expectedNumberOfPackets);
                    request.SetDeadlineTicks(request.DeadlineTicks() + _getOptimalTimeout().Ticks);
                    _instrument.Schedule(request);
                }
            }
            catch (Exception e)
            {
                // Failures are passed to ErrorOccurred instead of propagating to whoever invoked
                // SendProbes.
                ErrorOccurred(e);
            }
        }

        /// <summary>
        /// Get a probe request whose callback starts the next trace.
        /// </summary>
        public ProbeRequest CreateProbeRequest(bool archive)
        {
            // Wires SendProbes in as the callback, so running the request starts a new trace. With
            // a 200 ms optimal timeout the delay is 200 ms and the deadline is now + 600 ms.
            // SendProbes replaces the expected packet count and extends the deadline for follow-up
            // requests.
            ProbeRequest request = new ProbeRequest();
            request.SetArchive(archive);
            request.SetCallback(new ProbeCompletionCallback(SendProbes));
            request.SetConnectionString(_connectionString);
            request.SetDelay(_getOptimalTimeout());
            request.SetExpectedPacketCount(TraceState.DefaultTotalNumberOfPackets);
            request.SetTaskId(CoreClient.GetTaskId());
            request.SetDeadline(Clock.UtcNow + TimeSpan.FromMilliseconds(_getOptimalTimeout().TotalMilliseconds * 3));
            return request;
        }

        /// <summary>
        /// Gives the timed out hops below the upper bound an empty host and their latency, and collects them as hop updates.
        /// </summary>
        private void MarkTimedOutHops(TraceState pendingTrace, ushort upperBoundExclusive, ref List<HopUpdate> hopUpdates) 
        {
            // Starts at 1 because slot 0 holds the target probe's reply. The loop stops at the
            // bound or the reply array length, whichever comes first. Only hops whose reply timed
            // out and whose latency is absent or missing are changed. Such a hop gets an empty
            // placeholder host if it had none, plus the timeout latency. The list is created only
            // when needed, so null means there is nothing to publish; callers publish it after
            // releasing the coordinator lock.
            for (ushort i = 1; i < upperBoundExclusive && i < pendingTrace.Replies().Length; i++)
            {
                if (pendingTrace.Replies()[i] == null || !LatencyHelper.IsTimeout(pendingTrace.Replies()[i].Latency))
                {
                    continue;
                }
                if (pendingTrace.Latencies().ContainsKey(i) &&
                    !LatencyHelper.IsMissing(pendingTrace.Latencies()[i]))
                {
                    continue;
                }
                if (!pendingTrace.Route().Hosts().HasHostAtHop(i))
                {
                    pendingTrace.Route().Hosts().Set(i, _hosts.EmptyHost, false);
                    pendingTrace.RouteHasBeenUpdated();
                }
                pendingTrace.Latencies()[i] = pendingTrace.Replies()[i].Latency;

                if (hopUpdates == null) 
                {
                    hopUpdates = new List<HopUpdate>();
                }
                hopUpdates.Add(new HopUpdate() { Hop = i, Trace = pendingTrace });
            }
        }

        /// <summary>
        /// Handle a reply packet coming back from the instrument:
        /// update the pending trace or mark it as completed, and publish the hop data.
        /// </summary>
        public void OnPacketReply(PacketInformation packet)
        {
            try
            {
                // Decisions made under the lock are kept in these locals and acted on after the
                // lock is released.
                TraceState pendingTrace = null;
                bool targetIPChanged = _getTargetIPHopChanged();
                List<HopUpdate> hopUpdates = null;
                // Hop whose data gets published at the end. It moves to the target hop when the
                // target latency is recorded there.
                ushort hopToStartWith = packet.Hop;
                bool shouldUpdateInDatabase = true;
                RouteSample completeTrace = null;
                lock (_coordinator)
                {
                    // A reply for a trace that was already completed, ignored or never registered
                    // is dropped.
                    if (!_pending.TryGetValue(packet.TraceDateTime, out pendingTrace))
                    {
                        return;
                    }

                    // An ignore packet discards the whole pending trace, not just this reply.
                    if (packet.IsIgnore)
                    {
                        _pending.TryRemove(pendingTrace.Trace().GetTime(), out pendingTrace);
                        return;
                    }

                    // The first accepted reply adds the sample to the coordinator, so samples also
                    // contain traces still in progress. The stored flag prevents adding it twice.
                    if (!pendingTrace.IsStored())
                    {
                        _coordinator.Samples().Add(pendingTrace.Trace());
                        pendingTrace.SetStored(true);
                    }

                    // Once any packet reports not participating, the trace keeps that mark.
                    pendingTrace.SetIsNotParticipating(pendingTrace.IsNotParticipating() || packet.IsNotParticipating);
                    // The target probe always takes slot 0. Other replies take the slot of their
                    // hop, and a hop beyond the reply array ends handling of this reply.
                    if (packet.IsTargetProbe)
                    {
                        pendingTrace.Replies()[0] = new TraceState.ProbeReply() { ReplyAddress = packet.ReplyAddress, Latency = packet.Latency };
                    } 
                    else if (pendingTrace.Replies().Length > packet.Hop)
                    {
                        pendingTrace.Replies()[packet.Hop] = new TraceState.ProbeReply() { ReplyAddress = packet.ReplyAddress, Latency = packet.Latency };
                    }
                    else
                    {
                        return;
                    }

                    if (packet.IsTargetProbe)
                    {
                        // The probe's latency counts only if the target itself answered; otherwise
                        // the timeout latency is stored. If the target hop is not yet known,
                        // nothing is published now; the target-reached or completion path records
                        // it later.
                        pendingTrace.SetTargetLatency(packet.IsTargetIP ? packet.Latency : LatencyHelper.TimeoutLatency);
                        if (pendingTrace.IsTargetHopKnown())
                        {
                            pendingTrace.Latencies()[pendingTrace.TargetHop()] = pendingTrace.TargetLatency();
                            hopToStartWith = pendingTrace.TargetHop();
                        }
                        else
                        {
                            shouldUpdateInDatabase = false;
                        }
                    }
                    else if (packet.IsTimeoutOrNotParticipating)
                    {
                        // A timeout at or below the highest hop gets an empty placeholder host and
                        // its latency. One above the highest hop is stored in its slot but not
                        // published.
                        if (packet.Hop <= pendingTrace.HighestHop())
                        {
                            if (!pendingTrace.Route().Hosts().HasHostAtHop(packet.Hop))
                            {
                                pendingTrace.Route().Hosts().Set(packet.Hop, _hosts.EmptyHost, false);
                                pendingTrace.RouteHasBeenUpdated();
                            }
                            pendingTrace.Latencies()[packet.Hop] = packet.Latency;
                        }
                        else
                        {
                            shouldUpdateInDatabase = false;
                        }
                    }
                    else
                    {
                        // A reply at the highest hop means earlier hops that timed out will not
                        // answer any more, so they are marked now.
                        if (packet.Hop == pendingTrace.HighestHop())
                        {
                            MarkTimedOutHops(pendingTrace, pendingTrace.HighestHop(), ref hopUpdates);
                        }
                        if (packet.IsTargetIP)
                        {
                            // Another slot at a lower hop already answered from the target
                            // address, so this later target reply is not published.
                            for (int previousHop = 1; previousHop < pendingTrace.Replies().Length; previousHop++)
                            {
                                if (pendingTrace.Replies()[previousHop] != null &&
                                    pendingTrace.Replies()[previousHop].ReplyAddress.Equals(packet.TargetAddress) &&
                                    previousHop < packet.Hop)
                                {
                                    shouldUpdateInDatabase = false;
                                    break;
                                }
                            }
                            // A target reply beyond the current target hop is also skipped.
                            // Otherwise the route is cut at this hop with the target host as its
                            // last entry, and if the trace needs a resend, packets beyond it are
                            // cancelled.
                            if (!shouldUpdateInDatabase || packet.Hop > pendingTrace.TargetHop())
                            {
                                shouldUpdateInDatabase = false;
                            }
                            else
                            {
                                pendingTrace.SetTargetHop(packet.Hop);
                                pendingTrace.Trace().SetTargetReached(true);
                                pendingTrace.Route().Hosts()[packet.Hop] = _hosts.TargetHost;
                                pendingTrace.Route().Hosts().RemoveHostsNotAtHop(_hosts.TargetHost, packet.Hop);
                                pendingTrace.Route().Hosts().ShortenToHop(packet.Hop);
                                if (pendingTrace.NeedsResend())
                                {
                                    CancelPacketsBeyondTarget(pendingTrace);
                                }
                                pendingTrace.RouteHasBeenUpdated();
                                // If the target probe has not answered yet, publication waits;
                                // when it arrives, the target-probe branch stores the latency at
                                // the now-known target hop.
                                if (!pendingTrace.HasTargetLatency())
                                {
                                    shouldUpdateInDatabase = false;
                                }
                                else
                                {
                                    pendingTrace.Latencies()[packet.Hop] = pendingTrace.TargetLatency();
                                }
                            }
                        }
                        else if (pendingTrace.Route().Hosts().HasHostAtHop(packet.Hop) &&
                            pendingTrace.Route().Hosts()[packet.Hop].HasAddress(packet.ReplyAddress))
                        {
                            pendingTrace.Latencies()[packet.Hop] = packet.Latency;
                        }
                        else
                        {
                            // The address is new at this hop. A copy of the route holding a
                            // provisional host is compared with recent completed routes. A route
                            // with more responsive hosts that matches replaces the trace's route,
                            // unless the target IP changed.
                            RouteHosts candidateRoute = pendingTrace.Route().Hosts().Copy();
                            candidateRoute.IsRouteComplete = () => false;
                            candidateRoute[packet.Hop] = new Host(string.Empty, packet.ReplyAddress, (string)null) { HostID = 1 };
                            Metric matchingRoute = GetMatchingTrace(candidateRoute);
                            if (matchingRoute != null && !targetIPChanged)
                            {
                                pendingTrace.Trace().SetRoute(Metric.Copy(matchingRoute));
                                pendingTrace.RouteHasBeenUpdated();
                            }
                            Host existingHost;
                            // If the adopted route already has this address at the hop, only the
                            // latency is needed. Otherwise a host is resolved with the trace's
                            // neighbouring hosts, placed at the hop, and removed from other hops
                            // of the route.
                            if (matchingRoute != null &&
                                pendingTrace.Route().Hosts().TryGetHost(packet.Hop, out existingHost) &&
                                existingHost.HasAddress(packet.ReplyAddress))
                            {
                                pendingTrace.Latencies()[packet.Hop] = packet.Latency;
                            }
                            else
                            {
                                List<Host> neighbours = pendingTrace.NeighbourHosts(packet.ReplyAddress);
                                Host host = _hosts.GetOrAddHost(_hostResolver, string.Empty, packet.ReplyAddress, string.Empty, neighbours);
                                pendingTrace.Route().Hosts()[packet.Hop] = host;
                                pendingTrace.Route().Hosts().RemoveHostsNotAtHop(host, packet.Hop);
                                pendingTrace.Latencies()[packet.Hop] = packet.Latency;
                                pendingTrace.RouteHasBeenUpdated();
                            }
                        }
                    }

                    // Runs before the completion check, so other open traces can use this reply
                    // even if this trace finishes now.
                    UpdateOtherPendingTraces(pendingTrace, packet);

                    if (pendingTrace.IsComplete())
                    {
                        // Starts true when the trace ended without the target at its last hop and
                        // the trace is not degenerate, meaning more hops may lie beyond.
                        bool shouldCheckSplitHorizon = !pendingTrace.IsTargetHopKnown() && !pendingTrace.IsDegenerate() && !(pendingTrace.Route().Hosts().LastHost == _hosts.TargetHost);
                        // When the target answered but its hop is still unknown, three checks
                        // decide whether to probe further: a route that differs from the previous
                        // one with no recent match; a periodic check; or a change in responsive
                        // hosts compared with the previous trace number.
                        if (!shouldCheckSplitHorizon && !LatencyHelper.IsTimeout(pendingTrace.TargetLatency()) && !pendingTrace.IsTargetHopKnown())
                        {
                            // With no previous route, the ?? false makes the route count as
                            // different.
                            bool previousRouteDiffers = !(pendingTrace.PreviousRoute()?.Hosts().HasSameHosts(pendingTrace.Route().Hosts()) ?? false);
                            if (previousRouteDiffers && GetMatchingTrace(pendingTrace.Route().Hosts()) != null)
                            {
                                previousRouteDiffers = false;
                            }
                            if (previousRouteDiffers && !pendingTrace.IsDegenerate())
                            {
                                shouldCheckSplitHorizon = true;
                            }
                            else if ((pendingTrace.Trace().GetTime() - _lastTraceDateTime).TotalSeconds >= pendingTrace.Trace().Timeout().TotalSeconds * 3)
                            {
                                List<RouteSample> lastTraces = GetLastTraces(pendingTrace.Trace().GetTime(), 4);
                                // It fires only if the four traces just before this one all had
                                // the same hosts and none had an invalid previous route.
                                if (lastTraces.Count >= 4 && lastTraces.All(trace => trace.Route().Hosts().HasSameHosts(pendingTrace.Route().Hosts()) && !trace.IsPreviousRouteInvalid()) &&
                                    !pendingTrace.IsDegenerate())
                                {
                                    _lastTraceDateTime = pendingTrace.Trace().GetTime();
                                    shouldCheckSplitHorizon = true;
                                }
                            }
                            if (!shouldCheckSplitHorizon)
                            {
                                RouteSample latestDBTrace = null;
                                // Looks for the sample whose trace number is one less than this
                                // reply's, scanning from the newest.
                                for (int i = _coordinator.Samples().Count - 1; i >= 0; i--)
                                {
                                    if (_coordinator.Samples().Values()[i].TraceNumber() == packet.TraceNumber - 1)
                                    {
                                        latestDBTrace = _coordinator.Samples().Values()[i];
                                        break;
                                    }
                                }
                                if (latestDBTrace != null)
                                {
                                    shouldCheckSplitHorizon = !latestDBTrace.Route().Hosts().HasSameResponsiveHosts(pendingTrace.Route().Hosts());
                                }
                            }
                        }

                        // Not-participating traces are never extended.
                        if (pendingTrace.IsNotParticipating())
                        {
                            shouldCheckSplitHorizon = false;
                        }

                        // Extension only happens while the reply array is shorter than the default
                        // depth and the target IP is unchanged. A trailing target-host placeholder
                        // is removed so the new hops can follow the last real hop.
                        if (shouldCheckSplitHorizon && pendingTrace.Replies().Length < TraceState.DefaultTotalNumberOfPackets &&
                            !targetIPChanged)
                        {
                            if (pendingTrace.Route().Hosts().LastHost == _hosts.TargetHost)
                            {
                                pendingTrace.Route().Hosts().Remove(pendingTrace.Route().Hosts().LastHopNumber);
                            }

                            // At most 5 extra hops, continuing after the last slot. With a default
                            // of 30 and 28 slots, min(5, 3) = 3 packets go to hops 28, 29 and 30.
                            int temporaryPingCount = Math.Min(5, TraceState.DefaultTotalNumberOfPackets - pendingTrace.Replies().Length + 1);

                            PacketInformation[] newPackets = new PacketInformation[temporaryPingCount];
                            CollectorSettings settings = _getSettings();
                            for (ushort i = 0; i < temporaryPingCount; i++)
                            {
                                newPackets[i] = new PacketInformation(
                                    _connectionString,
                                    packet.TraceDateTime,
                                    _hosts.TargetHost.IPAddress,
                                    settings.PingTypeID,
                                    (ushort)(pendingTrace.Replies().Length + i),   // HopNumber
                                    settings.PacketSize,
                                    settings.Timeout,
                                    settings.InterHopDelay,
                                    settings.TosDSCPHeaderByte,
                                    settings.GetCargoValue(),
                                    settings.AllowPacketFragmentation,
                                    settings.NetworkInterface
                                )
                                {
                                    GeneratorSettings = settings.PacketGenSettings
                                };
                                if (_getStartingHopNumber != null)
                                {
                                    newPackets[i].TraceNumber = pendingTrace.Trace().TraceNumber();
                                }
                            }

                            // Raising the expected count keeps the trace pending until the new
                            // replies arrive; these packets are not target probes.
                            pendingTrace.IncreaseExpectedNumberOfPackets(temporaryPingCount);
                            _instrument.SendPackets(newPackets);
                        }
                        else
                        {
                            // If the target never answered at a hop, the trace is marked not
                            // reached. The target host is placed after the last hop (or kept there
                            // if it already is), the target latency is stored at that hop, and
                            // publication starts from it.
                            if (!pendingTrace.IsTargetHopKnown())
                            {
                                pendingTrace.Trace().SetTargetReached(false);
                                ushort targetHop;
                                if (pendingTrace.Route().Hosts().LastHost == _hosts.TargetHost)
                                {
                                    targetHop = pendingTrace.Route().Hosts().LastHopNumber;
                                }
                                else
                                {
                                    targetHop = (ushort)(pendingTrace.Route().Hosts().LastHopNumber + 1);
                                    pendingTrace.Route().Hosts().Set(targetHop, _hosts.TargetHost, false);
                                    pendingTrace.RouteHasBeenUpdated();
                                }
                                pendingTrace.Latencies()[targetHop] = pendingTrace.TargetLatency();
                                pendingTrace.SetTargetHop(targetHop);
                                hopToStartWith = targetHop;
                                shouldUpdateInDatabase = true;
                            }

                            // Duplicate ordering is fixed before the timed-out hops below the
                            // target are marked, and then a recent better-known route is adopted
                            // if one matches.
                            pendingTrace.Route().Hosts().FixDuplicateOrdering();
                            MarkTimedOutHops(pendingTrace, pendingTrace.TargetHop(), ref hopUpdates);

                            Metric matchingRoute = GetMatchingTrace(pendingTrace.Route().Hosts());
                            if (matchingRoute != null && !targetIPChanged) 
                            {
                                pendingTrace.Trace().SetRoute(Metric.Copy(matchingRoute));
                                pendingTrace.RouteHasBeenUpdated();
                            }

                            // GetOrAdd returns the shared route instance, so identical routes
                            // compare equal by reference in TrackRoute.
                            Metric route = _coordinator.Routes().GetOrAdd(pendingTrace.Route(), out bool isNewRoute);
                            // Records whether the route set had no equal route before this one.
                            pendingTrace.SetIsNewRoute(isNewRoute);
                            pendingTrace.Trace().SetRoute(route);
                            pendingTrace.Trace().SetComplete(true);
                            // The trace number comes from the completing packet.
                            pendingTrace.Trace().SetTraceNumber(packet.TraceNumber);

                            TraceState removedTrace;
                            // Once removed, any late replies for this trace time are dropped by
                            // the lookup at the start.
                            _pending.TryRemove(packet.TraceDateTime, out removedTrace);
                            completeTrace = pendingTrace.Trace();
                        }
                    }
                }

                // Publication, route tracking and events all run after the coordinator lock is
                // released, so handlers never run while it is held. Timed-out hops are published
                // first, the reply's own hop last.
                hopUpdates?.ForEach(update => SendToRouteNode(update.Trace.Trace(), update.Hop));

                if (completeTrace != null)
                {
                    TrackRoute(completeTrace.Route());
                    TraceRecorded?.Invoke(this, completeTrace);
                    ProbeFinished?.Invoke(completeTrace, pendingTrace.Statistics());
                }

                if (shouldUpdateInDatabase)
                {
                    SendToRouteNode(pendingTrace.Trace(), hopToStartWith);
                }
            }
            catch (Exception e)
            {
                ErrorOccurred(e);
            }
        }

        /// <summary>
        /// Tells the instrument to drop the packets of a trace beyond its target hop.
        /// </summary>
        private void CancelPacketsBeyondTarget(TraceState pendingTrace)
        {
            // Asks the instrument to drop the packets of this trace beyond the target hop, and
            // lowers the trace's expected packet count to match.
            ushort targetHop = pendingTrace.TargetHop();
            _instrument.CancelPackets(_connectionString, pendingTrace.Trace().GetTime(), targetHop);
            pendingTrace.TruncateExpectedPackets(targetHop);
        }

        /// <summary>
        /// Returns a recently completed route with the same responsive hops (in the right order) as the one passed in parameter
        /// and more responsive hosts than it. If multiple match, returns the one with the most responsive hosts.
        /// Returns null if there is no match.
        /// </summary>
        private Metric GetMatchingTrace(RouteHosts route)
        {
            lock (_mostRecentCompletedRoutes)
            {
                Metric result = null;
                // Starts at the candidate's own responsive count, so only routes that are strictly
                // more responsive win. The list runs oldest to newest, so ties keep the older
                // route: against a candidate with 5 responsive hosts, two routes with 7 return the
                // older one. Target host positioning must also agree.
                int bestMatch = route.ResponsiveHosts;
                foreach (Metric routeNow in _mostRecentCompletedRoutes)
                {
                    if (!routeNow.Hosts().TargetHostPositioningDiffersWith(route) && routeNow.Hosts().Matches(route))
                    {
                        int match = routeNow.Hosts().ResponsiveHosts;
                        if (match > bestMatch)
                        {
                            result = routeNow;
                            bestMatch = match;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Add a new route to the end of the collection of completed routes, as long as it's not already the very previous route.
        /// An earlier occurrence of the same route is moved to the end.
        /// </summary>
        public void TrackRoute(Metric completedTrace)
        {
            lock (_mostRecentCompletedRoutes)
            {
                // Tracking the same route as the last entry again changes nothing.
                if (_mostRecentCompletedRoutes.Count > 0 && _mostRecentCompletedRoutes[_mostRecentCompletedRoutes.Count - 1] == completedTrace)
                {
                    return;
                }
                
                // Starts below the last entry, which was already checked, and removes at most one
                // earlier occurrence. Tracking A on [A, B, C] gives [B, C, A].
                for (int i = _mostRecentCompletedRoutes.Count - 2; i >= 0; i--)
                {
                    if (_mostRecentCompletedRoutes[i] == completedTrace)
                    {
                        _mostRecentCompletedRoutes.RemoveAt(i);
                        break;
                    }
                }

                _mostRecentCompletedRoutes.Add(completedTrace);
                // Keeps only the 100 newest routes by dropping from the front.
                while (_mostRecentCompletedRoutes.Count > 100)
                {
                    _mostRecentCompletedRoutes.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Collects up to desiredNumber traces older than dateTime, newest first. Pending traces
        /// come first, then coordinator samples scanned from the end. A sample is added only if it
        /// is older than the last one collected, which keeps a pending trace that is also stored as
        /// a sample from appearing twice. Called from OnPacketReply while the coordinator lock is
        /// held.
        /// </summary>
        private List<RouteSample> GetLastTraces(DateTime dateTime, int desiredNumber)
        {
            List<RouteSample> retval = _pending
                .Where(entry => entry.Value.Trace().GetTime() < dateTime)
                .OrderByDescending(entry => entry.Value.Trace().GetTime())
                .Take(desiredNumber)
                .Select(entry => entry.Value.Trace())
                .ToList();
            for (int i = _coordinator.Samples().Values().Count - 1; i >= 0; i--)
            {
                if (retval.Count >= desiredNumber)
                {
                    break;
                }
                RouteSample latest = _coordinator.Samples().Values()[i];
                if (latest.GetTime() < dateTime)
                {
                    RouteSample earliest = retval.LastOrDefault();
                    if (earliest == null || latest.GetTime() < earliest.GetTime())
                    {
                        retval.Add(latest);
                    } 
                }
            }
            return retval;
        }

        /// <summary>
        /// Passes a reply on to the other pending traces that have no reply yet at that hop.
        /// </summary>
        private void UpdateOtherPendingTraces(TraceState pendingTrace, PacketInformation packet)
        {
            // Target replies describe this trace's own target hop, so they are not shared.
            if (packet.IsTargetIP || packet.IsTargetProbe)
            {
                return;
            }
            ushort hop = packet.Hop;
            foreach (TraceState otherTrace in _pending.Values)
            {
                // Only traces that cover this hop and have no reply of their own at it are
                // changed; their reply slots stay empty, only their routes change.
                if (otherTrace != pendingTrace && otherTrace.Replies().Length > hop && otherTrace.Replies()[hop] == null)
                {
                    // A shared timeout gives an empty placeholder host only where the other trace
                    // has no host at the hop and already reaches beyond it.
                    if (packet.IsTimeoutOrNotParticipating && !otherTrace.Route().Hosts().HasHostAtHop(hop))
                    {
                        if (otherTrace.HighestHop() > hop)
                        {
                            otherTrace.Route().Hosts()[hop] = _hosts.EmptyHost;
                            otherTrace.RouteHasBeenUpdated();
                        }
                    }
                    else
                    {
                        // The other trace is incompatible if this is a timeout and the trace
                        // already has a host at the hop, or if at any hop both traces hold
                        // different hosts that both have valid addresses.
                        bool isCompatible = true;
                        foreach (KeyValuePair<ushort, Host> entry in otherTrace.Route().Hosts())
                        {
                            if (entry.Key == hop && packet.IsTimeoutOrNotParticipating)
                            {
                                isCompatible = false;
                                break;
                            }
                            Host currentHost;
                            if (pendingTrace.Route().Hosts().TryGetHost(entry.Key, out currentHost) &&
                                currentHost != entry.Value &&
                                AddressHelper.IsValidAddress(currentHost.IPAddress) &&
                                AddressHelper.IsValidAddress(entry.Value.IPAddress))
                            {
                                isCompatible = false;
                                break;
                            }
                        }
                        if (isCompatible)
                        {
                            // A compatible trace takes the resolved host unless it already has one
                            // with this address at the hop; the host is then removed from the
                            // trace's other hops.
                            if (!otherTrace.Route().Hosts().HasHostAtHop(hop) ||
                                otherTrace.Route().Hosts()[hop] == null ||
                                !otherTrace.Route().Hosts()[hop].HasAddress(packet.ReplyAddress))
                            {
                                List<Host> neighbours = otherTrace.NeighbourHosts(packet.ReplyAddress);
                                Host newHost = _hosts.GetOrAddHost(_hostResolver, string.Empty, packet.ReplyAddress, string.Empty, neighbours);
                                otherTrace.Route().Hosts()[hop] = newHost;
                                otherTrace.RouteHasBeenUpdated();
                                otherTrace.Route().Hosts().RemoveHostsNotAtHop(newHost, hop);
                                otherTrace.RouteHasBeenUpdated();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Publishes the data of the host at the given hop of a trace, with the route's host IDs when they changed.
        /// </summary>
        private void SendToRouteNode(RouteSample trace, ushort hop)
        {
            // Nothing is built if nobody subscribes or if the route has no host at the hop.
            if (HopDataRecorded == null || !trace.Route().Hosts().HasHostAtHop(hop))
            {
                return;
            }

            Host hostAtHop = trace.Route().Hosts()[hop];
            var traceUpdateToDB = new HopRequest(_connectionString, hostAtHop.HostID, trace.GetTime());
            traceUpdateToDB.SetHop(hop);
            traceUpdateToDB.SetTimeout(trace.Timeout());
            // The archived flag comes from the trace's IsPartial value.
            traceUpdateToDB.SetArchived(trace.IsPartial());
            traceUpdateToDB.SetLatency(trace.Latencies()[hop]);
            traceUpdateToDB.SetTraceNumber(trace.TraceNumber());

            int[] newHostIDs = trace.Route().Hosts().GetHostIDs();
            // Host IDs are sent only for a trace newer than the last one sent and only when the
            // IDs changed, so older late traces cannot overwrite newer route data. Replies of
            // several traces publish at once, so the check and the update share the coordinator
            // lock.
            lock (_coordinator)
            {
                if (trace.GetTime() > _lastTraceUpdateTime && HostIdsChanged(newHostIDs))
                {
                    traceUpdateToDB.SetHostIDs(newHostIDs);
                    _previousTraceTargetHostIDs = traceUpdateToDB.HostIDs();
                    _lastTraceUpdateTime = trace.GetTime();
                }
            }
            HopDataRecorded?.Invoke(traceUpdateToDB);
        }

        /// <summary>
        /// True when nothing was sent yet or the length differs; otherwise an element-by-element
        /// comparison, where the lambda's second argument is the index. [3, 5, 9] against [3, 5, 8]
        /// returns true.
        /// </summary>
        private bool HostIdsChanged(IReadOnlyList<int> hostIds) 
        { 
            if (_previousTraceTargetHostIDs == null || 
                _previousTraceTargetHostIDs.Length != hostIds.Count)
            {
                return true;
            }
            return _previousTraceTargetHostIDs.Where((x, id) => x != hostIds[id]).Any();
        }

        /// <summary>
        /// Pairs a trace with one of its hops so publication can wait until the coordinator lock is
        /// released.
        /// </summary>
        private class HopUpdate
        {
            public ushort Hop;
            public TraceState Trace;
        }
    }
}
