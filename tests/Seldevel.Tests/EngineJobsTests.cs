using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.Persistence;
using Seldevel.Settings;
using Xunit;

namespace Seldevel.Tests
{
    // The engine's other jobs through IPingServer as ServerConnection makes it. The
    // store never opens (hidden table names) and the hub never connects.
    public class EngineJobsTests
    {
        /// <summary>
        /// Events come from engine threads, so every wait is bounded and a missing event fails the
        /// test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Without a folder each connection gets a fresh temp folder, so no settings carry over
        /// between tests. Passing the same folder lets a second connection read what the first
        /// saved.
        /// </summary>
        private static ServerConnection Connect(string folder = null)
        {
            return new ServerConnection(ServerConnectionType.Local, new SettingStorage(folder ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
        }

        private static ICollector Trace(IPingServer server)
        {
            // The last argument here is true. EngineTests passes false and calls Start itself, yet
            // the summary test below gets hops without calling Start.
            return server.GetCollectorByID(server.CreateNewTrace("127.0.0.1", IPAddress.Loopback, null, null, TimeSpan.FromMilliseconds(300), null, true));
        }

        [Fact]
        public void EngineRunsASquadAndANewOneClosesItsCollectors()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            ISquad first;
            using (ServerConnection connection = Connect(folder))
            {
                IPingServer server = connection.PingServer;
                // A squad is already running when the connection is made, and its Guid is saved as
                // LastSquadGuid.
                first = server.GetRunningSquad();
                Assert.True(first.IsCurrentlyRunning);
                Assert.Equal(first.Guid.ToString(), connection.Settings.GetServerSettings().LastSquadGuid);
                Assert.Equal(OpenSquadResultStatus.AlreadyOpen, server.OpenSquad(first.Guid.ToString()).Result.Status);
                // The running squad is not listed as stored because the store never opens.
                Assert.Empty(server.GetAllStoredSquads());

                // BlockingCollection enumerates a snapshot. Single() therefore checks that exactly
                // one start event was raised by the time the task's Result returned.
                var started = new BlockingCollection<ISquad>();
                int listed = 0;
                server.SquadStartedRunning += started.Add;
                server.SquadListUpdated += () => listed++;
                ICollector collector = Trace(server);
                ISquad squad = server.StartNewSquad("squad").Result;
                Assert.Same(squad, started.Single());
                Assert.Same(squad, server.GetRunningSquad());
                Assert.False(first.IsCurrentlyRunning);
                // Starting a new squad closes the collectors of the old one, so none remain.
                Assert.Equal(CollectorStatus.Closed, collector.GetStatus());
                Assert.False(server.HasAnyCollectors());

                server.RenameSquad("renamed");
                Assert.Equal("renamed", squad.Description);
                // The first squad was never stored, so once it stops running it can no longer be
                // found by Guid.
                Assert.Throws<KeyNotFoundException>(() => server.RenameOtherSquad(first.Guid.ToString(), "x"));
                // SquadListUpdated is counted over the start and the rename together. Changing how
                // many either raises breaks this count.
                Assert.Equal(3, listed);
            }
            // No squad was stored, so the next start runs a new one.
            using (ServerConnection connection = Connect(folder))
                Assert.NotEqual(first.Guid, connection.PingServer.GetRunningSquad().Guid);
        }

        [Fact]
        public void OpeningAnUnknownSquadFindsNone()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                ISquad running = server.GetRunningSquad();
                Assert.Equal(OpenSquadResultStatus.SquadNotFound, server.OpenSquad(Guid.NewGuid().ToString()).Result.Status);
                // A failed open leaves the same squad instance running.
                Assert.Same(running, server.GetRunningSquad());
            }
        }

        [Fact]
        public void SummaryPassesOnTheTracesOfItsHosts()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                int listed = 0;
                server.SummaryListUpdated += () => listed++;
                ISummary summary = server.CreateNewSummary("group");
                ICollector collector = Trace(server);

                // The handler fires for every hop. TrySetResult keeps the first and ignores the
                // rest.
                var hop = new TaskCompletionSource<ITraceEventArgs>();
                summary.TraceHopEvent += args => hop.TrySetResult(args);
                server.AddHostToSummary(summary.UniqueID, collector.CollectorID, collector.TargetHost.HostID);
                Assert.True(hop.Task.Wait(Wait), "no hop was passed on");
                Assert.Equal(collector.CollectorID, hop.Task.Result.CollectorID());

                List<ISummaryDetails> details = server.GetAllSummaryDetails();
                // details[0] is the all-targets summary, which lists every collector's host. The
                // created summary is the only one with Is1stClass set.
                Assert.True(details[0].IsAllTargets);
                Assert.Equal(collector.CollectorID, details[0].Hosts.Single().CollectorID);
                Assert.Same(summary, details.Single(d => d.Is1stClass));

                string renamed = null;
                summary.SummaryRenamed += (key, value) => renamed = value;
                server.RenameSummary("other", summary.UniqueID);
                Assert.Equal("other", renamed);

                // Closing the collector removes its host from the all-targets summary, but the
                // user summary keeps its host entry.
                server.CloseCollector(collector.CollectorID);
                Assert.Empty(server.GetAllTargetsSummary().Hosts);
                Assert.Single(summary.Hosts);
                server.DeleteSummary(summary.UniqueID);
                Assert.Null(server.FindSummaryByUniqueID(summary.UniqueID));
                // Counts SummaryListUpdated over create, rename and delete together.
                Assert.Equal(3, listed);
                // Once deleted, the summary's id is unknown and adding a host throws.
                Assert.Throws<KeyNotFoundException>(() => server.AddHostToSummary(summary.UniqueID, collector.CollectorID, 1));
            }
        }

        [Fact]
        public void AutoNamedSummariesTakeTheLowestFreeNumberAndGoWithTheirSquad()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                // Auto names count up from "1" within a squad. A new squad starts again at "1".
                Assert.Equal("1", server.CreateNewSummaryAutoNamed().Name);
                Assert.Equal("2", server.CreateNewSummaryAutoNamed().Name);
                server.StartNewSquad(null).Wait();
                Assert.Equal("1", server.CreateNewSummaryAutoNamed().Name);
                server.DeleteAllSummaries();
                // Deleting all summaries still leaves one, the all-targets summary.
                Assert.Single(server.GetAllSummaryDetails());
            }
        }

        [Fact]
        public void EditedConfigurationIsSavedAndReported()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                var changes = new BlockingCollection<ISettingsChangedEventArgs>();
                server.SettingsChangedEvent += changes.Add;
                MetaUI.MetaSettings edited = server.GetNewServerConfig();
                // The ID is read before saving so the change event and both lookups can be matched
                // against it.
                string id = (string)edited.GetSetting(nameof(ServerConfiguration.ID), null).Value;
                edited.GetSetting(nameof(ServerConfiguration.Name), null).Value = "fast";
                // PingTypeID is looked up under the Engine setting as its parent.
                edited.GetSetting(nameof(Collectors.CollectorSettings.PingTypeID), edited.GetSetting(nameof(ServerConfiguration.Engine), null)).Value = "udp";
                server.SaveMetaSettings(edited);

                Assert.Equal(id, changes.Single().ConfigID);
                Assert.Equal("fast", server.GetConfiguration(id).Name);
                // The value is checked in the setting storage as well, not only through the
                // engine.
                Assert.Equal("udp", connection.Settings.GetServerConfiguration(id).Engine.PingTypeID);
            }
        }

        [Fact]
        public void MetaDescriptionsAndGeneratorsComeFromTheCode()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                var meta = (MetaUI.MetaSettings)server.GetSettingMetaUI(nameof(Settings.Server.EmailSettings));
                Assert.NotNull(meta);
                // The two lookups differ: an unknown setting name throws, while an unknown packet
                // type returns null.
                Assert.ThrowsAny<Exception>(() => server.GetSettingMetaUI("none"));
                Assert.Null(server.GetPacketTypeMeta("none"));
            }
        }

        [Fact]
        public void CloudClientJobsRunTheirNotConnectedPaths()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                int enabled = 0;
                server.CloudConnectEnabled += args => enabled++;
                // Comparing the message ensures the throw comes from the missing MagnetoUrl
                // parameter and not from some other failure.
                Assert.Equal(Localization.Strings.UnfortunatelyTheMagnetoUrlIsMissingFromThe, Assert.ThrowsAny<Exception>(() => server.UseMagHubConfigUrl("https://127.0.0.1/?x=1")).Message);
                server.UseMagHubConfigUrl("https://127.0.0.1/?MagnetoUrl=https://127.0.0.1");
                // With the parameter present the call returns, but CloudConnectEnabled is not
                // raised because the hub never connects.
                Assert.Equal(0, enabled);
                // GetAwaiter().GetResult() rethrows the task's own exception rather than an
                // AggregateException.
                Assert.ThrowsAny<Exception>(() => server.CreateNewTraceOnSentinel("127.0.0.1", null, TimeSpan.Zero, 1, false).GetAwaiter().GetResult());
            }
        }

        [Fact]
        public void AgentManagementNeedsTheHub()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                Assert.ThrowsAny<Exception>(() => server.CreateSentinel("agent").GetAwaiter().GetResult());
                Assert.ThrowsAny<Exception>(() => server.DeleteSentinel("agent", true).GetAwaiter().GetResult());
            }
        }

        [Fact]
        public void AgentSetupIsKeptUntilCleared()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                CloudConnectAgentConfig config = server.GetAgentConfigSettings();
                config.ConfigLinkID = "link";
                // A failed hub update leaves the agent link unset in the stored settings.
                Assert.ThrowsAny<Exception>(() => server.UpdateAgentFromConfig(config).GetAwaiter().GetResult());
                Assert.Null(connection.Settings.GetServerSettings().CloudServerSettings.AgentLinkID);

                // The stored settings object is changed in place, without saving, and
                // IsSentinelEnabled already sees the change.
                Settings.Server.CloudServerSettings agent = connection.Settings.GetServerSettings().CloudServerSettings;
                agent.AgentLinkID = "link";
                agent.IsSentinelClient = true;
                Assert.True(server.IsSentinelEnabled());
                // Starting sentinel collectors switches to a sentinel squad whose Guid is saved as
                // SentinelSquadGuid.
                server.InitSentinelCollectors();
                ISquad squad = server.GetRunningSquad();
                Assert.True(squad.IsSentinelSquad);
                Assert.Equal(squad.Guid.ToString(), connection.Settings.GetServerSettings().SentinelSquadGuid);

                var changes = new BlockingCollection<ICloudConnectConfigChangedArgs>();
                server.CloudConnectConfigChangedEvent += changes.Add;
                // Clearing raises exactly one change event with SentinelEnabled false and removes
                // the link id.
                server.ClearCloudConnectConfig();
                Assert.False(changes.Single().SentinelEnabled);
                Assert.Null(connection.Settings.GetServerSettings().CloudServerSettings.AgentLinkID);
            }
        }
    }
}
