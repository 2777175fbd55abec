using System;
using CloudSessions;
using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.Settings;

namespace Seldevel.Controller
{
	public delegate void ConnectionLostHandler();

	public delegate void ConnectionHandler(ICloudConnectAccountUpdatedDelegateArgs args);

	public delegate void TrialChangeHandler(ITrialChangedEventArgs args);

	/// <summary>
	/// The program's connection to the engine and the licence service. Everything runs in one
	/// process, so only a Local connection is made: the engine is created here on the settings and
	/// takes its licence from the service. Disposing ends the engine, and the connection is lost.
	/// Handlers are added with the Add...Handler methods and removed with the Remove...Handler ones.
	/// </summary>
	public class ServerConnection : IDisposable
	{
		private ConnectionLostHandler connectionLost;
		private ConnectionHandler accountUpdated;
		private TrialChangeHandler trialChanged;

		public ServerConnection(ServerConnectionType type, SettingStorage settings)
		{
			if (type != ServerConnectionType.Local)
				throw new NotSupportedException(type.ToString());
			Type = type;
			Settings = settings;
			LicenseService = new LicenseService();
			var engine = new CloudConnectService(settings);
			engine.LicenseProvider = LicenseService.GetCurrent;
			engine.LicenseStatusProvider = () => LicenseService.GetCurrent().Status;
			engine.CloudConnectAccountUpdated += args => accountUpdated?.Invoke(args);
			PingServer = engine;
		}

		public ServerConnectionType Type { get; }

		public SettingStorage Settings { get; }

		public IPingServer PingServer { get; }

		public ILicenseService LicenseService { get; }

		public ILicense License
		{
			get { return LicenseService.GetCurrent(); }
		}

		/// <summary>
		/// The service that serves the web interface's screens.
		/// </summary>
		public ScreenService.IScreenService ScreenService { get; set; } = new global::ScreenService.BundleScreenService();

		/// <summary>
		/// The columns of the targets and summaries grids; the engine defines none.
		/// </summary>
		public ColumnDefCollection TargetColumnDefs { get; } = new ColumnDefCollection();

		public ColumnDefCollection SummaryColumnDefs { get; } = new ColumnDefCollection();

		public void AddConnectionLostHandler(ConnectionLostHandler handler)
		{
			connectionLost += handler;
		}

		public void RemoveConnectionLostHandler(ConnectionLostHandler handler)
		{
			connectionLost -= handler;
		}

		public void AddAccountUpdatedHandler(ConnectionHandler handler)
		{
			accountUpdated += handler;
		}

		public void RemoveAccountUpdatedHandler(ConnectionHandler handler)
		{
			accountUpdated -= handler;
		}

		/// <summary>
		/// Nothing in the licence service reports a trial, so this handler is not called.
		/// </summary>
		public void AddTrialChangedHandler(TrialChangeHandler handler)
		{
			trialChanged += handler;
		}

		public void RemoveTrialChangedHandler(TrialChangeHandler handler)
		{
			trialChanged -= handler;
		}

		public void Dispose()
		{
			PingServer.Dispose();
			connectionLost?.Invoke();
		}
	}
}
