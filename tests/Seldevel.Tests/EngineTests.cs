using System;
using System.Collections.Concurrent;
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
    public class EngineTests
    {
        /// <summary>
        /// Upper bound on waits for events raised on engine threads.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        // The engine as the program makes it: settings in a data folder of their own, and a local
        // connection; collectors trace with the default configuration.
        private static ServerConnection Connect(Action<ServerSettings> change = null)
        {
            var settings = new SettingStorage(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            // Changes are applied before the connection exists, so the engine starts with them,
            // for example a database folder that cannot open.
            change?.Invoke(settings.GetServerSettings());
            return new ServerConnection(ServerConnectionType.Local, settings);
        }

        private static ICollector NewCollector(IPingServer server)
        {
            // The last argument is false, and these tests call Start themselves whenever they need
            // hops.
            string id = server.CreateNewTrace("127.0.0.1", IPAddress.Loopback, null, null, TimeSpan.FromMilliseconds(300), null, false);
            return server.GetCollectorByID(id);
        }

        /// <summary>
        /// Only hops raised after subscribing are seen. A running collector keeps tracing, so
        /// subscribing after Start is enough.
        /// </summary>
        private static ITraceEventArgs NextHop(ICollector collector)
        {
            var hop = new TaskCompletionSource<ITraceEventArgs>();
            Events.TraceHopHandler handler = args => hop.TrySetResult(args);
            collector.TraceHopEvent += handler;
            try
            {
                Assert.True(hop.Task.Wait(Wait), "no hop was traced");
                return hop.Task.Result;
            }
            finally
            {
                // Unsubscribing keeps later waits and hop counters free of this handler.
                collector.TraceHopEvent -= handler;
            }
        }

        [Fact]
        public void CollectorTracesLoopbackReportsStatusAndCloses()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                var statuses = new BlockingCollection<ICollectorStatusEventArgs>();
                server.CollectionStatusEvent += statuses.Add;
                ICollector collector = NewCollector(server);
                // Start returns the collector's new status.
                Assert.Equal(CollectorStatus.Running, collector.Start());

                ITraceEventArgs hop = NextHop(collector);
                Assert.Equal(collector.CollectorID, hop.CollectorID());
                Assert.Equal(IPAddress.Loopback, collector.GetHost(hop.HostID()).IPAddress);
                Assert.Equal(new[] { collector.CollectorID }, server.GetRunningCollectorsIDs());
                Assert.Equal(collector.CollectorID, server.GetCollectorIDBySessionID(collector.SessionID));

                server.CloseCollector(collector.CollectorID);
                Assert.False(server.HasAnyCollectors());
                // BlockingCollection defaults to a queue, so the events are read in the order they
                // were raised.
                Assert.Equal(new[] { CollectorAction.Initialized, CollectorAction.Started, CollectorAction.Closed }, statuses.Select(s => s.Action));
                Assert.True(statuses.ElementAt(1).FirstTimeStarted);
            }
        }

        [Fact]
        public void PausedCollectorTracesAgainWhenStarted()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                ICollector collector = NewCollector(server);
                collector.Start();
                NextHop(collector);

                // After pausing, no collector counts as running.
                server.PauseAllRunningCollectors();
                Assert.Equal(CollectorStatus.Paused, collector.GetStatus());
                Assert.Equal(0, server.RunningCollectorCount());
                int hops = 0;
                collector.TraceHopEvent += args => hops++;
                // No hop may arrive during the whole wait while the collector is paused.
                System.Threading.Thread.Sleep(800);
                Assert.Equal(0, hops);
                // An admin hold reports AdminPaused. Releasing it returns Running even though the
                // collector was paused before, and the next hop confirms tracing resumed.
                Assert.Equal(CollectorStatus.AdminPaused, collector.AdminAppropriation(true));
                Assert.Equal(CollectorStatus.Running, collector.AdminAppropriation(false));
                NextHop(collector);
            }
        }

        [Fact]
        public void EngineRunsOnWhenTheStoreCannotOpen()
        {
            // GetTempFileName creates a file, so the database folder path names a file and the
            // store cannot open there.
            string file = Path.GetTempFileName();
            using (ServerConnection connection = Connect(settings => settings.DatabaseFolder = file))
            {
                IPingServer server = connection.PingServer;
                Assert.False(server.IsPersistenceInitialized());
                Assert.Equal(file, server.GetCustomDataFolder());
                Assert.False(server.HasStoredSessions());
                ICollector collector = NewCollector(server);
                collector.Start();
                NextHop(collector);
                Assert.False(collector.HasBeenPersisted());
                // Samples are still counted for the session even though nothing was persisted.
                Assert.True(server.GetSampleCountForSession(collector.SessionID).Result > 0);
            }
        }

        [Fact]
        public void DeletingASessionClosesItsCollectorAndTellsClients()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                var updates = new BlockingCollection<ISessionPersistenceUpdateArgs>();
                server.SessionPersistenceUpdated += updates.Add;
                ICollector collector = NewCollector(server);

                // The asserts that follow fail if the delete had not finished within the wait.
                server.DeleteSessionAsync(collector.SessionID).Wait(Wait);
                Assert.Equal(CollectorStatus.Closed, collector.GetStatus());
                Assert.Null(server.GetCollectorByID(collector.CollectorID));
                ISessionPersistenceUpdateArgs update = updates.Single();
                Assert.Equal(SessionPersistenceUpdateType.Deleted, update.UpdateType);
                Assert.Equal(collector.SessionID, update.SessionID);
            }
        }

        [Fact]
        public void CsvHoldsALinePerHopOrPerSample()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                ICollector collector = NewCollector(server);
                collector.Start();
                NextHop(collector);
                // Pausing stops hops from being added between the two exports, so their line
                // counts can be compared.
                collector.Pause();

                var narrow = new MemoryStream();
                server.SaveCsv(collector.CollectorID, narrow);
                string[] hops = Lines(narrow);
                Assert.NotEmpty(hops);
                // Column index 2 holds the hop's address.
                Assert.All(hops, line => Assert.Equal(IPAddress.Loopback.ToString(), line.Split(',')[2]));

                var wide = new MemoryStream();
                server.SaveCsv(collector.CollectorID, wide, true);
                // The wide form has exactly one line more than the default form.
                Assert.Equal(hops.Length + 1, Lines(wide).Length);
                Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => server.SaveCsv(Guid.NewGuid().ToString(), wide));
            }
        }

        private static string[] Lines(MemoryStream stream)
        {
            // Dropping empty entries removes the empty piece after the final newline.
            return System.Text.Encoding.UTF8.GetString(stream.ToArray()).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        // A file in the layout MetadataWriter writes: one route (the target at hop 1) over
        // positions 1 and 2, a comment at the second sample.
        private static byte[] ExportFile()
        {
            // Field order and types must match what LoadPP2 reads. BinaryWriter writes strings
            // length-prefixed and numbers at fixed widths, so one wrong type shifts every later
            // field.
            var file = new MemoryStream();
            var writer = new BinaryWriter(file);
            writer.Write((byte)255); writer.Write(string.Empty); writer.Write(4.10m); writer.Write(false);
            writer.Write(1.00m); writer.Write(0); writer.Write("os"); writer.Write("build"); writer.Write(string.Empty);
            writer.Write("127.0.0.1"); writer.Write("localhost"); writer.Write(string.Empty); writer.Write((short)0); writer.Write(0d); writer.Write(true); writer.Write(0);
            writer.Write(0u); writer.Write(1); writer.Write(1);
            writer.Write(1); writer.Write(0); writer.Write(2); writer.Write(0);
            // A fixed start keeps every call writing identical bytes.
            DateTime start = new DateTime(2024, 1, 1, 12, 0, 0);
            writer.Write(2); writer.Write(start.ToOADate()); writer.Write(start.AddSeconds(1).ToOADate()); writer.Write(start.AddSeconds(2).ToOADate());
            writer.Write("127.0.0.1"); writer.Write("localhost"); writer.Write(string.Empty); writer.Write(2); writer.Write(0); writer.Write((short)5); writer.Write((short)7);
            writer.Write(1); writer.Write("note"); writer.Write(1); writer.Write(-1);
            writer.Write((short)2500); writer.Write((short)0);
            return file.ToArray();
        }

        [Fact]
        public void LoadPP2MakesACollectorOfTheFileSamples()
        {
            using (ServerConnection connection = Connect())
            {
                IPingServer server = connection.PingServer;
                // The last argument becomes OriginalTarget. A loaded collector is not running, so
                // its status is Uninitialized.
                ICollector collector = server.GetCollectorByID(server.LoadPP2(ExportFile(), null, 0, false, null, "imported"));
                Assert.Equal("imported", collector.OriginalTarget);
                Assert.Equal(IPAddress.Loopback, collector.TargetHost.IPAddress);
                Assert.Equal(CollectorStatus.Uninitialized, collector.GetStatus());
                // Column index 4 holds the sample value; there is one line per sample the file
                // holds.
                Assert.Equal(new[] { "5.25", "7" }, collector.GetCsvString(false, "o", 0, 0).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split(',')[4]));
                Assert.Single(collector.GetComments());

                // With 1 instead of 0 as the third argument, only one line is produced.
                ICollector newest = server.GetCollectorByID(server.LoadPP2(ExportFile(), null, 1, false, null, null));
                Assert.Single(newest.GetCsvString(false, "o", 0, 0).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        /// <summary>
        /// Just enough of IHostStatDef to look up a stat by its id.
        /// </summary>
        private class StatDef : IHostStatDef
        {
            public int StatDefID { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void TraceStatsHoldTheAskedHostsTheCollectorHasAndDefaultForUndefinedStats()
        {
            using (ServerConnection connection = Connect())
            {
                ICollector collector = NewCollector(connection.PingServer);
                // Host 999 is not one of the collector's hosts and yields no entry. Stat 1 has no
                // value, so GetValue returns the given default of 2.5.
                IRouteHostStats stats = collector.GetTraceStatsByHostIDs(new[] { collector.TargetHost.HostID, 999 }, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow, new[] { 1 });
                Assert.Equal(2.5f, stats.Stats.Single().GetValue(new StatDef { StatDefID = 1 }, 2.5f));
            }
        }

        [Fact]
        public void OnlyALocalConnectionIsMadeAndDisposingLosesIt()
        {
            // Only the Local connection type is made.
            Assert.Throws<NotSupportedException>(() => new ServerConnection(ServerConnectionType.TCP, null));
            ServerConnection connection = Connect();
            bool lost = false;
            connection.AddConnectionLostHandler(() => lost = true);
            ICollector collector = NewCollector(connection.PingServer);
            Assert.Equal(Licensing.LicenseStatusMode.Free, connection.License.Status);

            // Disposing raises the lost handlers and closes every collector. PingServer can still
            // be read afterwards and reports none.
            connection.Dispose();
            Assert.True(lost);
            Assert.Equal(CollectorStatus.Closed, collector.GetStatus());
            Assert.Equal(0, connection.PingServer.CollectorCount());
        }
    }
}
