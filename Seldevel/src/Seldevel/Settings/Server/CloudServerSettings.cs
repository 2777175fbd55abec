namespace Seldevel.Settings.Server
{
	/// <summary>
	/// This machine's cloud agent settings: whether it runs as an agent and the name and link it was
	/// set up with.
	/// </summary>
	public class CloudServerSettings : SettingsBase
	{
		[Setting(false)]
		public bool IsSentinelClient { get; set; }

		[Setting]
		public string AgentLinkID { get; set; }

		[Setting]
		public string AgentName { get; set; }
	}
}
