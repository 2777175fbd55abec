using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using App.Shell;
using AppKit;
using ModalWindows;
using Seldevel.PacketGenerator;
using Seldevel.PacketGenerator.Apple;
using Seldevel.Persistence;
using WindowSupport;
using Xunit;

namespace Seldevel.Tests
{
    /// <summary>
    /// All tests in the collection share one running program and its static state, so they must not
    /// run alongside each other.
    /// </summary>
    [CollectionDefinition(nameof(AppTests), DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>
    /// The program started through its own Main (macOS stand-in, headless), with its data folder
    /// in a temp folder, and quit when the tests are done.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private readonly Thread main;
        public readonly string Home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public AppFixture()
        {
            // Set before the thread starts, so Main sees it from its first line.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
            // Main blocks in the main-thread loop until the program quits, so it gets its own
            // thread, and that thread then counts as the main thread.
            main = new Thread(() => MainClass.Main(new string[0]));
            main.Start();
            // Shared stays null until Main has created the delegate, so launchCompletion can only
            // be read after this wait.
            SpinWait.SpinUntil(() => AppDelegate.Shared() != null, 10000);
            AppDelegate.Shared().launchCompletion.Task.Wait(60000);
        }

        /// <summary>
        /// Runs work on the main thread and waits for it; an exception from work is rethrown here.
        /// On the main thread itself, or before the loop runs, work runs inline.
        /// </summary>
        public static T OnMain<T>(Func<T> work)
        {
            T result = default(T);
            NSApplication.SharedApplication.InvokeOnMainThread(() => result = work());
            return result;
        }

        public void Dispose()
        {
            // Posted without waiting, since quitting stops the very loop that would run a waiting
            // call; Join gives up after 30 seconds rather than hang the run.
            NSApplication.SharedApplication.BeginInvokeOnMainThread(AppDelegate.QuitApplication);
            main.Join(30000);
        }
    }

    [Collection(nameof(AppTests))]
    public class AppTests : IClassFixture<AppFixture>
    {
        /// <summary>
        /// Each instance gets its own Guid, so every Squad is a distinct workspace owner.
        /// </summary>
        private sealed class Squad : ISquad
        {
            public int DbID { get; set; }
            public Guid Guid { get; set; } = Guid.NewGuid();
            public DateTime CreatedTimestamp { get; set; }
            public string Description { get; set; }
            public bool IsCurrentlyRunning { get; set; }
            public bool IsNewlyCreated { get; set; }
            public bool Deletable => true;
            public bool HasDefaultDescription => true;
            public bool IsSentinelSquad => false;
        }

        // Types the target into the window's search field, as the user would, with a default
        // interval chosen.
        private static SingleTargetWindowController Trace(string target)
        {
            AppDelegate.GetPlatformSettings().DefaultTraceInterval = 1000;
            SingleTargetWindowController window = AppFixture.OnMain(() => AppDelegate.GetTraceWindows().Single());
            AppFixture.OnMain(() =>
            {
                var field = window.GetTraceGridView().TargetSearchView.SearchField;
                field.StringValue = target;
                window.OnSearchTextChanged(field);
                // OnMain takes a Func, so calls made only for their effect return a dummy 0.
                return 0;
            });
            // The main thread adds the collector, so its list is read there.
            Assert.True(SpinWait.SpinUntil(() => AppFixture.OnMain(() => window.ViewModel.Collectors.Any(k => k.OriginalTarget == target)), 30000));
            return window;
        }

        [Fact]
        public void LaunchConnectsChecksLicenceAndOpensOneTraceWindow()
        {
            Assert.True(AppDelegate.Shared().IsLaunched());
            Assert.NotNull(AppDelegate.GetPingServer());
            Assert.True(AppDelegate.D().IsFreeMode());
            Assert.Single(AppFixture.OnMain(AppDelegate.GetTraceWindows));
        }

        [Fact]
        public void SearchFieldStartsATraceInItsWindow()
        {
            SingleTargetWindowController window = Trace("127.0.0.1");
            var collector = AppFixture.OnMain(() => window.ViewModel.Collectors.Single(k => k.OriginalTarget == "127.0.0.1"));
            // The new collector must be running on the ping server and tied to the window's
            // session.
            Assert.Contains(collector.CollectorID, AppDelegate.GetPingServer().GetRunningCollectorsIDs());
            Assert.Equal(collector.SessionID, window.ViewModel.Properties.UniqueID);
        }

        [Fact]
        public void UdpTraceSendsToTheGeneratorsPortRange()
        {
            var server = AppDelegate.GetPingServer();
            var meta = (MetaUI.MetaSettings)server.GetPacketTypeMeta(server.PacketGenerators().Single(g => g.GenericPacketType == GenericPacketType.UDP).ID);
            Assert.NotNull(meta.GetSetting(nameof(UnixUdpPacketGenSettings.TargetPortStart), null));
            Assert.NotNull(meta.GetSetting(nameof(UnixUdpPacketGenSettings.TargetPortEnd), null));

            // Port 0 makes the system pick a free loopback port; start and end are both set to it,
            // so every probe goes to this listener.
            using (var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                MetaUI.MetaSettings edited = server.GetNewServerConfig();
                string id = (string)edited.GetSetting(nameof(Settings.ServerConfiguration.ID), null).Value;
                // PingTypeID is looked up under the Engine setting, which is its parent.
                edited.GetSetting(nameof(Collectors.CollectorSettings.PingTypeID), edited.GetSetting(nameof(Settings.ServerConfiguration.Engine), null)).Value = "udp";
                server.SaveMetaSettings(edited);
                // The port range is set on the stored configuration's own settings object, after
                // the save that made the engine UDP.
                var ports = Assert.IsType<UnixUdpPacketGenSettings>(((Settings.ServerConfiguration)server.GetConfiguration(id)).Engine.PacketGenSettings);
                ports.TargetPortStart = ports.TargetPortEnd = (ushort)((IPEndPoint)listener.Client.LocalEndPoint).Port;

                string collectorID = server.CreateNewTrace("127.0.0.1", IPAddress.Loopback, null, id, TimeSpan.FromMilliseconds(500), null, true);
                try
                {
                    // Wait returns false after 20 seconds if nothing arrived.
                    Assert.True(listener.ReceiveAsync().Wait(20000), "no UDP probe arrived");
                }
                finally
                {
                    // Closed in finally so the trace does not outlive the test when no probe
                    // arrives.
                    server.CloseCollector(collectorID);
                }
            }
        }

        [Fact]
        public void FreeModeKeepsOneTraceWindow()
        {
            SingleTargetWindowController first = AppFixture.OnMain(() => AppDelegate.GetTraceWindows().Single());
            // In free mode a new trace window replaces the old one: the first is hidden and only
            // the second is listed.
            SingleTargetWindowController second = AppFixture.OnMain(AppDelegate.CreateTraceWindow);
            Assert.NotSame(first, second);
            Assert.Same(second, AppFixture.OnMain(() => AppDelegate.GetTraceWindows().Single()));
            Assert.False(first.Window.IsVisible);
        }

        [Fact]
        public void DockIconVisibleMeansTheRegularPolicy()
        {
            AppFixture.OnMain(() => { AppDelegate.SetDockIconVisible(false); return 0; });
            Assert.Equal(NSApplicationActivationPolicy.Prohibited, NSApplication.SharedApplication.ActivationPolicy);
            AppFixture.OnMain(() => { AppDelegate.SetDockIconVisible(true); return 0; });
            Assert.Equal(NSApplicationActivationPolicy.Regular, NSApplication.SharedApplication.ActivationPolicy);
            Assert.True(AppDelegate.IsDockIconVisible());
        }

        [Fact]
        public void WelcomeDialogWaitsOnlyForAPositiveDelay()
        {
            var settings = AppDelegate.H();
            // The setting belongs to the running program and other tests share it, so it is
            // restored in finally.
            int delay = settings.ShowWelcomeScreen;
            try
            {
                // With 0, showing and closing completes BEJ at once; with 60, it stays pending
                // after Close.
                settings.ShowWelcomeScreen = 0;
                var welcome = AppFixture.OnMain(() => new WelcomeCountdownWindow(true));
                AppFixture.OnMain(() => { welcome.Show(); welcome.Close(); return 0; });
                Assert.True(welcome.BEJ.Task.IsCompleted);

                settings.ShowWelcomeScreen = 60;
                var waiting = AppFixture.OnMain(() => new WelcomeCountdownWindow(true));
                AppFixture.OnMain(() => { waiting.Show(); waiting.Close(); return 0; });
                Assert.False(waiting.BEJ.Task.IsCompleted);
                // ForceClose ends the window that is still counting down.
                AppFixture.OnMain(() => { waiting.ForceClose(); return 0; });
            }
            finally
            {
                settings.ShowWelcomeScreen = delay;
            }
        }

        [Fact]
        public void WorkspaceKeepsTheTraceWindowsSession()
        {
            SingleTargetWindowController window = Trace("127.0.0.2");
            var squad = new Squad();
            string session = window.ViewModel.Properties.UniqueID;
            // Window states are built on the main thread; saving and loading are done here.
            Workspaces.Save(squad, AppFixture.OnMain(AppDelegate.BuildWindowStates));
            var restored = Workspaces.ToLayout(Workspaces.Load(squad)).TraceWindows.Single();
            Assert.Equal(session, restored.UniqueID);
            // Opening with a saved UniqueID returns the window already open for that session
            // rather than a new one.
            Assert.Same(window, AppFixture.OnMain(() => AppDelegate.OpenTraceWindow(restored.UniqueID, restored)));
        }
    }
}
