using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Seldevel.Controller;
using Seldevel.ViewModel;
using WindowSupport;

namespace App.Shell
{
	/// <summary>
	/// The app's requests of the engine that the engine serves under other names, and the windows
	/// a workspace saved with the running squad.
	/// </summary>
	public static class PingServerExtensions
	{
		/// <summary>
		/// Starts tracing the target in a new session with that ID, with the model's configuration
		/// and the user's default interval, or else the engine's defaults.
		/// </summary>
		public static ICollector CreateCollector(this IPingServer server, string sessionID, string target, CollectorModel model)
		{
			string hostName = null;
			if (!IPAddress.TryParse(target, out IPAddress address))
			{
				hostName = target;
				address = Dns.GetHostAddresses(target).FirstOrDefault();
			}

			string collectorID = server.CreateNewTrace(target, address, hostName, model.Configuration?.ID, TimeSpan.FromMilliseconds(AppDelegate.GetPlatformSettings().DefaultTraceInterval), sessionID, true);
			return server.GetCollectorByID(collectorID);
		}

		/// <summary>
		/// Stores the collector's session, so it can be loaded again.
		/// </summary>
		public static Task SavePersistedCollectorSession(this ICollector collector)
		{
			return Task.Run(() => collector.PersistEntities(null));
		}

		/// <summary>
		/// The summary windows saved with the running squad.
		/// </summary>
		public static List<SummaryWindowDetails> GetSummaryDetails(this IPingServer server)
		{
			return SavedLayout(server)?.SummaryWindows.ToList() ?? new List<SummaryWindowDetails>();
		}

		/// <summary>
		/// Writes the engine's settings, its configurations among them, as a package to the path.
		/// </summary>
		public static void ExportConfigurationPackage(this IPingServer server, string path)
		{
			File.WriteAllText(path, AppDelegate.g().Export());
		}

		/// <summary>
		/// The web server's certificate while HTTPS is on, or null.
		/// </summary>
		public static SecuredConfiguration GetSecuredConfiguration(this IPingServer server)
		{
			var web = AppDelegate.g().GetServerSettings().WebServerSettings;
			return web.EnableHTTPS && File.Exists(web.CertificatePath) ? new SecuredConfiguration(web.CertificatePath) : null;
		}

		public static SecuredConfiguration GetSecuredConfigurationType(this IPingServer server)
		{
			return server.GetSecuredConfiguration();
		}

		/// <summary>
		/// The JSON document stored in the app's folder under the key, or null.
		/// </summary>
		public static string LoadSource(this IPingServer server, string key)
		{
			string path = Path.Combine(AppFolders.DataFolder(), key);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		private static WindowStatesLayout SavedLayout(IPingServer server)
		{
			var layout = Workspaces.Load(server.GetRunningSquad());
			return layout == null ? null : Workspaces.ToLayout(layout);
		}
	}

	/// <summary>
	/// A file of the configuration kept apart from the settings: its main file is the certificate.
	/// </summary>
	public class SecuredConfiguration
	{
		private readonly string mainFile;

		public SecuredConfiguration(string mainFile)
		{
			this.mainFile = mainFile;
		}

		public string MainFileExtension => Path.GetExtension(mainFile);

		public void Save(string path)
		{
			File.Copy(mainFile, path, true);
		}
	}
}
