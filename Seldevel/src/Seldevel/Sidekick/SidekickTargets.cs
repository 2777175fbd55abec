namespace Seldevel.Sidekick
{
	/// <summary>
	/// A target the Sidekick device traces: what to trace (an address, a name, or a key resolved
	/// on the device at run time), its label and description, and the trace it maps to.
	/// </summary>
	public class SidekickTargetDefinition
	{
		public string OriginalTarget { get; set; }
		public string Label { get; set; }
		public string Description { get; set; }
		public string WebTargetID { get; set; }
	}

	/// <summary>
	/// A device the Sidekick found on its network, as its command reply lists it.
	/// </summary>
	public class DiscoveredDeviceInfoDTO
	{
		public string IPString { get; set; }
		public float ResponseLatency { get; set; }
		public string MacAddressString { get; set; }
	}

	/// <summary>
	/// The targets a resolver uses when it is given none. There are no default definitions, so
	/// the list is empty.
	/// </summary>
	public static class SidekickTargets
	{
		public static SidekickTargetDefinition[] Targets = new SidekickTargetDefinition[0];
	}
}
