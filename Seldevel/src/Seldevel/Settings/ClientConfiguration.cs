namespace Seldevel.Settings
{
	/// <summary>
	/// The client side of a trace configuration: how traces using it are shown.
	/// </summary>
	public class ClientConfiguration : SettingsBase
	{
		[Setting]
		public string ID { get; set; }

		[Setting]
		public DisplaySettings DisplaySettings { get; set; }

		public ClientConfiguration()
		{
			DisplaySettings = new DisplaySettings();
		}
	}
}
