using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using LicenseCore;
using MagHubClient;
using ModalWindows;
using NGraphics;
using Security;
using WindowSupport;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Settings;
using Seldevel.WebInterface;

namespace App.Shell
{
	/// <summary>
	/// The rest of AppDelegate: its state, the accessors the app reaches it through, and the launch
	/// that chains the start-up steps.
	/// </summary>
	public partial class AppDelegate
	{
		public const int DefaultWidth = 800;
		public const int DefaultHeight = 600;

		private static AppDelegate shared;
		private static ServerConnection connection;
		private static ILicense license;
		private static PlatformSettings platformSettings;
		private static SettingsFile settingsFile;
		private static bool isTerminating;
		private static readonly List<BaseWindowController> windows = new List<BaseWindowController>();
		internal static List<IClientSentinelInfo> ClientSentinels = new List<IClientSentinelInfo>();
		private static readonly IClientSentinelInfo aRy = new ClientSentinelInfo { ID = -1 };
		private static readonly IClientSentinelInfo aRZ = new ClientSentinelInfo { ID = -2 };

		private Action stateChangedHandlers;
		private readonly List<TraceIntervalItem> Configurations = new List<TraceIntervalItem>();
		internal readonly TaskCompletionSource<bool> launchCompletion = new TaskCompletionSource<bool>();
		private Action resignActiveAction;
		private Action becomeActiveAction;
		private Action terminateAction;
		private MagHubClientConnectionState connectionState;
		private NSObject activity;
		private bool magnetoEnabled;
		private bool sentinelEnabled;

		public AppDelegate()
		{
			shared = this;
		}

		/// <summary>
		/// Load settings, move into place, begin the activity, connect to the engine, check the
		/// licence and follow the engine's events; a failure there ends the launch, and files asked
		/// to open then stay unopened. The configurations, the windows and the web server follow,
		/// each reported on failure without keeping the others from running.
		/// </summary>
		public override async void DidFinishLaunching(NSNotification notification)
		{
			try
			{
				LoadSettings();
				var authorization = new Authorization();
				MoveToApplicationsFolder(ref authorization);
				EnsureDefaultRoleHandler();
				BeginActivity();
				await InitializeAsync();
				var check = await CheckLicenseAsync(null);
				license = check.License;
				await ValidateLicenseAsync(license);
				b().LicenseApplied += applied => license = applied;
				IPingServer server = GetPingServer();
				server.AgentEnablementChanged += OnAgentEnablementChanged;
				server.CloudConnectExceptionEvent += OnCloudConnectError;
				server.MagnetoClientConnectionChanged += args => OnConnectionStateChanged((MagHubClientConnectionState)args.State);
				server.SquadStartedRunning += OnSquadStarted;
				server.SquadListUpdated += RefreshMenuOnMainThread;
				server.CloudConnectConfigChangedEvent += OnCloudConnectConfigChanged;
				server.SettingsChangedEvent += OnSettingsChanged;
			}
			catch (Exception ex)
			{
				ErrorReporter.Instance().Log(ex);
				launchCompletion.TrySetException(ex);
				return;
			}

			await Step(() =>
			{
				ReloadConfigurations();
				return Task.CompletedTask;
			});
			await Step(() => RefreshAsync());
			await Step(() => WebServer.Start(connection, connection.Settings, size => Platforms.Current.CreateImageCanvas(size, 1.0, true), Path.Combine(AppContext.BaseDirectory, "wwwroot"), AppFolders.DataFolder(), ErrorReporter.Instance().Log, false));
			launchCompletion.TrySetResult(true);
		}

		private static async Task Step(Func<Task> step)
		{
			try
			{
				await step();
			}
			catch (Exception ex)
			{
				ErrorReporter.Instance().Log(ex);
			}
		}

		public static AppDelegate Shared()
		{
			return shared;
		}

		public static string a()
		{
			return NSBundle.MainBundle.BundleIdentifier;
		}

		public static IPingServer GetPingServer()
		{
			return connection?.PingServer;
		}

		public static ILicenseService b()
		{
			return connection?.LicenseService;
		}

		/// <summary>
		/// The licence the launch checked, or the one applied since.
		/// </summary>
		public static ILicense D()
		{
			return license;
		}

		public static List<BaseWindowController> GetWindows()
		{
			return windows;
		}

		public static List<SingleTargetWindowController> GetTraceWindows()
		{
			return windows.OfType<SingleTargetWindowController>().ToList();
		}

		public static List<TraceWindowController> GetSummaryWindows()
		{
			return windows.OfType<TraceWindowController>().ToList();
		}

		public static SettingStorage g()
		{
			return connection?.Settings;
		}

		public static ClientSettings H()
		{
			return g().GetClientSettings();
		}

		public static PlatformSettings GetPlatformSettings()
		{
			return platformSettings;
		}

		public void SetPlatformSettings(PlatformSettings settings)
		{
			platformSettings = settings;
		}

		public MagHubClientConnectionState GetConnectionState()
		{
			return connectionState;
		}

		public void SetConnectionState(MagHubClientConnectionState state)
		{
			connectionState = state;
		}

		public NSObject GetActivity()
		{
			return activity;
		}

		public void SetActivity(NSObject activityToken)
		{
			activity = activityToken;
		}

		public void SetMagnetoEnabled(bool enabled)
		{
			magnetoEnabled = enabled;
		}

		public void SetSentinelEnabled(bool enabled)
		{
			sentinelEnabled = enabled;
		}

		/// <summary>
		/// The launch has completed.
		/// </summary>
		public bool IsLaunched()
		{
			return launchCompletion.Task.Status == TaskStatus.RanToCompletion;
		}

		/// <summary>
		/// The engine is connected.
		/// </summary>
		public bool IsConnected()
		{
			return connection != null;
		}

		public bool HasAgentState()
		{
			return IsConnected();
		}

		/// <summary>
		/// After a settings change: the configurations are read again and each window applies its
		/// own.
		/// </summary>
		private void ApplySettingsChange()
		{
			ReloadConfigurations();
			foreach (var window in GetWindows().ToList())
			{
				window.ReloadClientConfiguration();
			}
		}

		/// <summary>
		/// Asks every running collector to look its hosts' names up again.
		/// </summary>
		public static Task CollectHostInfo()
		{
			return Task.Run(() =>
			{
				foreach (string id in GetPingServer().GetRunningCollectorsIDs())
				{
					ICollector collector = GetPingServer().GetCollectorByID(id);
					foreach (int hostID in collector?.GetHostIDs() ?? new int[0])
					{
						collector.ReResolveDnsName(hostID);
					}
				}
			});
		}

		/// <summary>
		/// The importable sources of the given kinds: the trace configurations loaded from the
		/// engine.
		/// </summary>
		public Task<IEnumerable<object>> GetImportSources(List<ImportOperationResults> kinds)
		{
			return Task.FromResult<IEnumerable<object>>(Configurations.ToList());
		}

		private void SettingsFile_ParsingExceptionsOccured(object sender, Exception[] exceptions)
		{
			foreach (Exception ex in exceptions)
			{
				ErrorReporter.Instance().Log(ex);
			}
		}

		internal static void InitializeConnection(ServerConnection created)
		{
			connection = created;
		}

		/// <summary>
		/// The end of the program: the web server stops and the engine connection is closed, once.
		/// </summary>
		internal static void Shutdown()
		{
			WebServer.Stop();
			connection?.Dispose();
			connection = null;
		}

		private sealed partial class SummaryCommand
		{
			internal string target;
			internal bool azw;
		}
	}
}
