/*
 * Keeps ping-server collectors, grouped under one named summary, that stand for the configured
 * sidekick targets, and maps them back to the target definitions. LabelTargetsAsync closes the
 * summary's existing collectors. Then, for each target, it resolves an address and creates a
 * labelled collector tagged with the target's index. The address is used as given, or comes from a
 * resolver that sends a sidekick command and waits for its completion event. ResolveTargetsAsync
 * later reads those index tags to fill a copy of the definitions. SendCommandAsync and
 * OnSidekickCommandCompleted share the pendingCommands table, keyed by unique command string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using A;
using App.Archive;
using Collectors;
using LatencyBuckets;
using Newtonsoft.Json;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.NetworkDiscovery;
using Seldevel.Sidekick;

namespace Sessions
{
    //============================================================
    //
    //    SidekickTargetResolver
    //
    // ===========================================================

    public class SidekickTargetResolver
    {
        const string SummaryName = "Sidekick Targets";
        const string TargetIdKey = "SidekickTargetID";

        readonly IPingServer pingServer;
        readonly ICollectorFactory collectorFactory;
        /// <summary>
        /// Positions in this array are what get stored on each collector, so its order must match
        /// between labelling and resolving; falls back to SidekickTargets.Targets when none are
        /// passed.
        /// </summary>
        readonly SidekickTargetDefinition[] targets;

        /// <summary>
        /// Maps special OriginalTarget values to async lookups that return an address; a target
        /// whose OriginalTarget is not a key is used as written.
        /// </summary>
        Dictionary<string, Func<Task<string>>> targetResolvers;

        /// <summary>
        /// Guards pendingCommands, which SendCommandAsync adds to and the completion handler
        /// removes from.
        /// </summary>
        object pendingLock = new object();
        Dictionary<string, TaskCompletionSource<string>> pendingCommands = new Dictionary<string, TaskCompletionSource<string>>();


        //============================================================
        //
        //    SidekickTargetResolver (constructor)
        //
        // ===========================================================

        public SidekickTargetResolver(IPingServer pingServer, ICollectorFactory collectorFactory, SidekickTargetDefinition[] targets = null)
        {
            this.targets = targets != null ? targets : SidekickTargets.Targets;
            this.pingServer = pingServer;
            // Completions reach SendCommandAsync tasks only through this handler, so without the
            // subscription every command wait would stay pending.
            this.pingServer.SidekickCommandCompletedEvent += OnSidekickCommandCompleted;
            this.collectorFactory = collectorFactory;

            targetResolvers = new Dictionary<string, Func<Task<string>>>()
            {
                { Resources2.ErrorMessages.CB(), ReadPrimaryIpAsync },
                { Resources2.ErrorMessages.Cb(), ReadSecondaryIpAsync },
                { Resources2.ErrorMessages.CC(), DiscoverDeviceAsync }
            };

            return;
        }


        //============================================================
        //
        //    FindSummary (method)
        //
        //============================================================

        private ISummary FindSummary()
        {
            // Finds the summary by name, then fetches it by unique ID; null when no summary has
            // that name, so callers either return early or create it.
            var details = pingServer.GetAllSummaryDetails().FirstOrDefault(summary => summary.Name == Resources2.ErrorMessages.ij());

            return details == null ? null : pingServer.FindSummaryByUniqueID(details.UniqueID);
        }

        public async Task<SidekickTargetDefinition[]> ResolveTargetsAsync()
        {
            var summary = FindSummary();

            // With no summary there are no tagged collectors to read, so an empty array is
            // returned rather than the definitions.
            if (summary == null)
                return new SidekickTargetDefinition[0];

            //--------------------------------------------
            //    Summary Items
            //--------------------------------------------

            SidekickTargetDefinition[] result = JsonConvert.DeserializeObject<SidekickTargetDefinition[]>(JsonConvert.SerializeObject(targets));

            // The JSON round trip above makes a deep copy, so writing WebTargetID here leaves the
            // shared targets array untouched. Hosts whose index value does not parse, or falls
            // outside the array, are skipped and their entries keep the copied values.
            foreach (ISummaryItem item in summary.Hosts)
            {
                var collector = await pingServer.GetCollectorByIDAsync(item.CollectorID);

                int index;

                if (int.TryParse(collector.GetCustomValue(item.HostID, Resources2.ErrorMessages.iK()), out index))
                {
                    if (index >= 0 && index < result.Length)
                    {
                        // Joins session ID, the separator string and host ID, e.g. session S and
                        // host 7 give S, separator, 7.
                        result[index].WebTargetID = collector.SessionID + Resources2.ErrorMessages.ik() + item.HostID.ToString();
                        result[index].OriginalTarget = collector.OriginalTarget;
                    }
                }
            }

            return result;
        }

        public async Task LabelTargetsAsync()
        {
            ISummary summary = FindSummary();

            if (summary == null)
                summary = pingServer.CreateNewSummary(Resources2.ErrorMessages.ij());

            // Every collector already in the summary is closed before new ones are made, so a
            // repeated call does not leave the previous run's collectors open beside the new ones.
            var hosts = summary.Hosts.ToArray();

            foreach (var host in hosts)
            {
                ICollector collector = await pingServer.GetCollectorByIDAsync(host.CollectorID);

                collector.Close(false);
            }


            for (int index = 0; index < targets.Length; index++)
            {
                string originalTarget = targets[index].OriginalTarget;
                string label = targets[index].Label;
                // Per-iteration copies for the closure: targetIndex pins the index, and targetCopy
                // keeps the configured value because originalTarget is overwritten with the
                // resolved address.
                int targetIndex = index;
                string targetCopy = string.Copy(originalTarget);

                // These tasks are started but not awaited, so the method returns before collectors
                // exist and they appear later in any order.
                Task.Run(async () =>
                {
                    if (targetResolvers.ContainsKey(originalTarget))
                        originalTarget = await targetResolvers[originalTarget]();

                    // An empty resolution means no address was found; no collector is made, and
                    // for the discovery entry the definition's Description is set to a message
                    // string.
                    if (string.IsNullOrEmpty(originalTarget))
                    {
                        if (targetCopy == Resources2.ErrorMessages.CC())
                            targets[targetIndex].Description = Resources2.ErrorMessages.sF();

                        return;
                    }

                    ICollector collector = await CreateCollectorAsync(originalTarget, label);
                    // The target's position is stored on the new host so ResolveTargetsAsync can
                    // parse it back.
                    collector.SetCustomValue(collector.TargetHost.HostID, Resources2.ErrorMessages.iK(), targetIndex.ToString());
                });
            }
        }

        /// <summary>
        /// Starts a half-second trace on every device, waits for timeout, then reads two stats per
        /// host over the window since start. Results sort by count first, then by latency, both
        /// ascending: (A, latency 20, count 0) beats (B, latency 5, count 2). Every trace collector
        /// is closed before the winner's address is returned.
        /// </summary>
        private async Task<string> FindFastestDeviceAsync(DiscoveredDeviceInfoDTO[] devices, TimeSpan timeout)
        {
            var start = DateTime.UtcNow;
            var collectors = new Dictionary<ICollector, DiscoveredDeviceInfoDTO>(devices.Length);

            foreach (DiscoveredDeviceInfoDTO device in devices)
            {
                string collectorId = await pingServer.CreateNewTraceAsync(device.IPString, IPAddress.Parse(device.IPString),
                    Resources2.ErrorMessages.E(), Resources2.ErrorMessages.E(),
                    TimeSpan.FromSeconds(0.5), null, true);

                ICollector collector = await pingServer.GetCollectorByIDAsync(collectorId);

                collectors[collector] = device;
            }

            await Task.Delay(timeout);

            IHostStatDef[] statDefs = await pingServer.GetAllHostStatDefs();
            statDefs = statDefs.Where(statDef => statDef.Name == Resources2.ErrorMessages.aK() || statDef.Name == Resources2.ErrorMessages.GZ()).ToArray();
            (ICollector, float, int)[] results = new (ICollector, float, int)[collectors.Count];

            for (int i = 0; i < collectors.Count; i++)
            {
                // ElementAt follows the dictionary's key enumeration order, and results[i] pairs
                // with that same collector.
                ICollector collector = collectors.Keys.ElementAt(i);
                IRouteHostStats stats = collector.GetTraceStatsByHostIDs(new[] { collector.TargetHost.HostID }, start, DateTime.UtcNow,
                    statDefs.Select(statDef => statDef.StatDefID).ToArray());
                stats.SetStatDefs(new HostStatDefinitions(statDefs));

                float latency = stats.Stats[0].GetValue(statDefs.First(statDef => statDef.Name == Resources2.ErrorMessages.aK()), 0.0f);
                int count = stats.Stats[0].GetValue(statDefs.First(statDef => statDef.Name == Resources2.ErrorMessages.GZ()), 0);

                results[i] = (collector, latency, count);
            }

            foreach (KeyValuePair<ICollector, DiscoveredDeviceInfoDTO> pair in collectors)
                pair.Key.Close(false);


            // First would throw on an empty array; DiscoverDeviceAsync calls this only when at
            // least one device passed IsCandidate.
            return results.OrderBy(result => result.Item3)
                    .ThenBy(result => result.Item2)
                .First().Item1.TargetHost.IPAddress.ToString();
        }

        private async Task<string> DiscoverDeviceAsync()
        {
            List<string> excludedIps = await ReadExcludedIpsAsync();
            DiscoveredDeviceInfoDTO[] devices =
                (await ReadDiscoveredDevicesAsync()).Where(device => IsCandidate(device, excludedIps)).ToArray();

            // With no candidates, the string from E() is returned and no traces are started.
            return devices.Any() ? await FindFastestDeviceAsync(devices, TimeSpan.FromSeconds(10.0)) : Resources2.ErrorMessages.E();
        }

        private bool IsCandidate(DiscoveredDeviceInfoDTO device, IEnumerable<string> excludedIps)
        {
            // A device qualifies when the excluded list does not contain it (a null list excludes
            // nothing). Its ResponseLatency must also be a number, and its MAC string must be
            // non-blank and differ from the Cc() string.
            return (excludedIps == null || !excludedIps.Contains(device.IPString)) && !float.IsNaN(device.ResponseLatency) &&
                   device.MacAddressString != Resources2.ErrorMessages.Cc() &&
                   !string.IsNullOrEmpty(device.MacAddressString?.Trim());
        }


        private async Task<ICollector> CreateCollectorAsync(string target, string aliasName)
        {
            ISummary summary = FindSummary();

            if (summary == null)
                summary = pingServer.CreateNewSummary(Resources2.ErrorMessages.ij());

            HostEntry hostEntry = HostEntry.Parse(target, false);

            // When the parsed entry holds no valid address, the target is treated as a name and
            // resolved through HostResolver before the trace is created.
            if (!AddressHelper.IsValidAddress(hostEntry.GetAddress()))
            {
                IPAddress address = await HostResolver.ResolveTargetAddress(collectorFactory, hostEntry);
                hostEntry.SetAddress(address);
            }

            string collectorId = await pingServer.CreateNewTraceAsync(
                hostEntry.GetTarget(), hostEntry.GetAddress(), hostEntry.GetHostName(), null,
                TimeSpan.FromSeconds(1), null, true).ConfigureAwait(false);

            var collector = await pingServer.GetCollectorByIDAsync(collectorId);
            // The alias carries the definition's label onto the host.
            collector.TargetHost.AliasName = aliasName;

            // Adding the host to the summary is what lets ResolveTargetsAsync and later
            // LabelTargetsAsync calls find this collector.
            pingServer.AddHostToSummary(summary.UniqueID, collector.CollectorID, collector.TargetHost.HostID);

            return collector;
        }

        private async Task<IEnumerable<DiscoveredDeviceInfoDTO>> ReadDiscoveredDevicesAsync()
        {
            return
                JsonConvert.DeserializeObject<IEnumerable<DiscoveredDeviceInfoDTO>>(
                    await SendCommandAsync(Resources2.ErrorMessages.iL()));
        }

        private async Task<List<string>> ReadExcludedIpsAsync()
        {
            return JsonConvert.DeserializeObject<List<string>>(await SendCommandAsync(Resources2.ErrorMessages.il()));
        }

        /// <summary>
        /// The reply is expected to be one JSON key/value pair, and only its value is returned;
        /// ReadSecondaryIpAsync works the same way with its own command.
        /// </summary>
        private async Task<string> ReadPrimaryIpAsync()
        {
            return JsonConvert.DeserializeObject<KeyValuePair<string, string>>(
                await SendCommandAsync(Resources2.ErrorMessages.CB())).Value;
        }

        private async Task<string> ReadSecondaryIpAsync()
        {
            return JsonConvert.DeserializeObject<KeyValuePair<string, string>>(
                await SendCommandAsync(Resources2.ErrorMessages.Cb())).Value;
        }

        private void OnSidekickCommandCompleted(ISidekickCommandCompletedArgs args)
        {
            TaskCompletionSource<string> completion;

            // Removing the entry under the lock delivers each completion at most once, and
            // SetResult runs after the lock is released. Completions for commands not in the table
            // are ignored.
            lock (pendingLock)
                if (pendingCommands.TryGetValue(args.Command, out completion))
                    pendingCommands.Remove(args.Command);

            completion?.SetResult(args.ResultJSON);
        }

        private Task<string> SendCommandAsync(string command)
        {
            // The GUID suffix keeps keys unique, so identical concurrent commands each get their
            // own completion; the event must echo this full string in args.Command.
            var uniqueCommand = command + Resources2.ErrorMessages.Bd() + Guid.NewGuid();
            // RunContinuationsAsynchronously stops awaiting code from running inline inside the
            // handler's SetResult call.
            var completion = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

            // The entry is registered before HandleSidekickCommand runs, so a completion raised
            // during that call still finds it.
            lock (pendingLock)
                pendingCommands.Add(uniqueCommand, completion);

            pingServer.HandleSidekickCommand(uniqueCommand);

            // The task has no timeout and finishes only when a matching completion event arrives.
            return completion.Task;
        }
    }
}
