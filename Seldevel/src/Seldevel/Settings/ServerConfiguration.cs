using Collectors;

namespace Seldevel.Settings
{
	/// <summary>
	/// One stored trace configuration of the server, listed in ServerSettings.Configurations;
	/// Engine holds the settings its collectors trace with.
	/// </summary>
	public class ServerConfiguration : SettingsBase, IBaseConfiguration
	{
		[Setting]
		public string ID { get; set; }

		[Setting]
		public string Name { get; set; }

		[Setting]
		public CollectorSettings Engine { get; set; }

		/// <summary>
		/// Engine declares no default, so it is made here and is never null after construction.
		/// </summary>
		public ServerConfiguration()
		{
			Engine = new CollectorSettings();
		}
	}
}
