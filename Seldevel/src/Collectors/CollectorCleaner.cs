/*
 * Trims old samples and unused routes from every collector that a supplied callback returns, on a
 * background loop. The constructor starts a long-running task at once. That loop wakes every 30
 * seconds, or earlier when the shared wake event is signalled, and calls TrimCollector for each
 * collector until the shared cancellation source is cancelled. TrimCollector picks a cut-off time
 * by license mode: Free mode keeps the newest 1000 samples, and other modes keep what pending
 * requests still need, falling back to the last 10 minutes. Samples before the cut-off are
 * dropped, then routes no sample or recent list refers to are removed, and failures go to the
 * supplied error handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Utils;
using Seldevel.Licensing;
using CloudSessions;
using LatencyBuckets;

namespace Collectors
{
    internal class CollectorCleaner
    {
        /// <summary>
        /// Longest wait between passes; a signal on the wake event starts a pass sooner.
        /// </summary>
        private const double CleanupIntervalSeconds = 30;
        /// <summary>
        /// Age after which an unanswered sample request is discarded outside Free mode.
        /// </summary>
        private const double RequestTimeoutSeconds = 120;
        /// <summary>
        /// Default look-back used when no pending request sets the cut-off.
        /// </summary>
        private const double RetentionSeconds = 600; // 10 minutes

        private readonly Func<CollectorRecord[]> sentinelSource;
        /// <summary>
        /// Auto-reset, so one signal releases one wait and the next pass waits again.
        /// </summary>
        private readonly AutoResetEvent wakeEvent;
        /// <summary>
        /// Shared with the owner; cancelling it ends the loop at the next check, which can take up
        /// to 30 seconds unless the wake event is also signalled.
        /// </summary>
        private readonly CancellationTokenSource cancellation;
        /// <summary>
        /// Read on every trim, so a license change applies from the next pass.
        /// </summary>
        private readonly Func<LicenseStatusMode> licenseModeSource;
        private readonly Action<Exception> errorHandler;
        private readonly Task workerTask;

        public CollectorCleaner(CancellationTokenSource cancellationSource, AutoResetEvent cleanupEvent, Action<Exception> exceptionHandler, Func<LicenseStatusMode> getLicenseMode, Func<CollectorRecord[]> getSentinels)
        {
            cancellation = cancellationSource;
            wakeEvent = cleanupEvent;
            sentinelSource = getSentinels;
            licenseModeSource = getLicenseMode;
            errorHandler = exceptionHandler;
            // The first pass runs after up to 30 seconds, or at once if the wake event is already
            // signalled, so the callbacks must be usable by then.
            workerTask = Task.Factory.StartNew(Run, TaskCreationOptions.LongRunning);
        }

        private void Run()
        {
            DebugLog.Write(Resources2.ErrorMessages.hz());
            while (!cancellation.IsCancellationRequested)
            {
                // Returns on a signal or on timeout; the result is ignored because both lead to a
                // pass.
                wakeEvent.WaitOne(TimeSpan.FromSeconds(CleanupIntervalSeconds));

                try
                {
                    // Cancellation may arrive during the wait; checking here avoids one more pass
                    // after shutdown.
                    if (cancellation.IsCancellationRequested)
                        return;

                    CollectorRecord[] sentinels = sentinelSource();
                    // A null array skips this pass without ending the loop.
                    if (sentinels == null)
                        continue;
                    foreach (CollectorRecord s in sentinels)
                    {
                        TrimCollector(s);
                    }
                }
                catch (Exception ex)
                {
                    // The error is reported and the loop goes on to the next wait.
                    errorHandler(ex);
                }
            }
        }

        /// <summary>
        /// Reports its own failures instead of throwing, so one failing collector does not stop the
        /// others in the loop.
        /// </summary>
        public void TrimCollector(CollectorRecord sentinel)
        {
            try
            {
                RouteSample lastResult = null;
                // Closed collectors are left untouched.
                if (sentinel.CurrentStatus() == Seldevel.Controller.CollectorStatus.Closed)
                    return;

                // Holds the store's monitor for the whole trim; if another thread keeps it longer
                // than 2 seconds, the collector is skipped until the next pass rather than
                // blocking the loop.
                if (!System.Threading.Monitor.TryEnter(sentinel.GetStore(), TimeSpan.FromSeconds(2)))
                    return;
                try {
                    // Default cut-off, kept unless a branch below replaces it.
                    DateTime firstTime = Clock.UtcNow - TimeSpan.FromSeconds(RetentionSeconds);

                    if (licenseModeSource() == LicenseStatusMode.Free)
                    {
                        lock (sentinel.GetStore().Samples())
                        {
                            // With 1500 samples, index 500 is the oldest of the newest 1000, and
                            // its key becomes the cut-off.
                            if (sentinel.GetStore().Samples().Count > 1000)
                            {
                                lastResult = sentinel.GetStore().Samples().Values()[sentinel.GetStore().Samples().Count - 1000];
                                // The oldest kept sample is flagged as coming after a gap, since
                                // everything before it is about to go; partial samples are not
                                // flagged.
                                if (!lastResult.IsPartial())
                                    lastResult.SetAfterGap(true);

                                firstTime = sentinel.GetStore().Samples().Keys()[sentinel.GetStore().Samples().Count - 1000];

                                // The recording session, when present, drops everything up to one
                                // second before the cut-off, so the kept sample itself stays
                                // recorded.
                                sentinel.GetRecordingSession()?.RemoveRange(sentinel.GetStore(), sentinel.GetKnownHosts(), global::A.BucketTime.FromStamp(0), firstTime - TimeSpan.FromSeconds(1));
                            }
                            else if (sentinel.GetStore().Samples().Count > 0)
                                firstTime = sentinel.GetStore().Samples().Values()[0].GetTime();
                        }

                        // Cleanup Requested Packets.
                        lock (sentinel.sampleRequests)
                        {
                            // In Free mode pending requests never set the cut-off, and they are
                            // dropped.
                            sentinel.sampleRequests.Clear();
                        }
                    }
                    else
                    {
                        // Clean Requested Packets. Where requested, but never replied.
                        lock (sentinel.sampleRequests)
                        {
                            // Requests unanswered for more than 120 seconds are dropped so they
                            // stop holding old samples.
                            sentinel.sampleRequests.RemoveAll(x => (Clock.UtcNow - x.RequestedAt() > TimeSpan.FromSeconds(RequestTimeoutSeconds)));
                            // The oldest start time a remaining request still needs becomes the
                            // cut-off, which may be older or newer than 10 minutes ago.
                            if (sentinel.sampleRequests.Count > 0)
                                firstTime = sentinel.sampleRequests.Min(x => x.NeededFrom());
                            else
                                firstTime = Clock.UtcNow - TimeSpan.FromSeconds(RetentionSeconds);
                        }
                    }

                    // The monitor is already held by this thread, so this lock re-enters it.
                    lock (sentinel.GetStore())
                    {
                        // Remove expired results
                        int index = sentinel.GetStore().Samples().BinarySearch(firstTime);
                        // A negative result is taken as the complement of the insertion point, so
                        // ~index - 1 is the last sample before the cut-off: a cut-off between the
                        // keys at 4 and 5 gives ~5 and then index 4.
                        if (index < 0)
                        {
                            index = ~index - 1;
                            if (index == sentinel.GetStore().Samples().Count)
                                return;
                        }

                        // The walk starts one below index and steps back over complete samples
                        // with a non-zero id, stopping at the first other sample, which is kept
                        // while everything before it is removed. Example: index 5, sample 4
                        // complete, sample 3 incomplete gives RemoveRange(0, 3), dropping samples
                        // 0 to 2. If the walk reaches 0, nothing is removed.
                        if (index > 0)
                        {
                            while (--index > 0)
                            {
                                RouteSample v = sentinel.GetStore().Samples().Values()[index];
                                lastResult = v;
                                if (v.GetId() != 0L && lastResult.IsComplete())
                                    continue;
                                break;
                            }
                            sentinel.GetStore().Samples().RemoveRange(0, index);
                        }
                        // Routes are pruned after the samples, so routes used only by just-removed
                        // samples can go in the same pass.
                        lock (sentinel.recentRoutes)
                        {
                            foreach (Metric req in global::A.CollectionCopy.ToList(sentinel.GetStore().Routes().All()))
                            {
                                // 0 entries MUST never be removed
                              if (req.GetId() == 0)
                                continue;

                                // Never delete lockead-in requests
                                bool isLocked = false;
                                foreach (var req2 in sentinel.recentRoutes)
                                {
                                    if (req == req2)
                                    {
                                        isLocked = true;
                                        break;
                                    }
                                }
                                if (isLocked)
                                    continue;

                                // Never delete replied-to requests
                                foreach (var v in sentinel.GetStore().Samples().Values())
                                {
                                    // Every remaining sample is scanned for each route.
                                    if (req == v.Route())
                                    {
                                        isLocked = true;
                                        break;
                                    }
                                }
                                if (isLocked)
                                    continue;

                                // GetId() is never zero here, because zero entries were already
                                // skipped above.
                                if (req.GetId() != 0)
                                    sentinel.GetStore().Routes().Remove(req);
                            }
                        }
                    }
                } finally {
                    // Runs on every path, including the early return after the search and any
                    // exception, which is then reported below.
                    System.Threading.Monitor.Exit(sentinel.GetStore());
                }
            }
            catch (Exception ex)
            {
                errorHandler(ex);
            }
        }
    }
}
