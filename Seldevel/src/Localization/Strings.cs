namespace Localization
{
	/// <summary>
	/// The messages of the cloud-connect calls. Each message is its own key.
	/// </summary>
	internal static class Strings
	{
		public const string UnfortunatelyTheMagnetoUrlIsMissingFromThe = nameof(UnfortunatelyTheMagnetoUrlIsMissingFromThe);
		public const string YouMustHaveTheAgentConfiguredToBeUnder = nameof(YouMustHaveTheAgentConfiguredToBeUnder);
		public const string MagnetoCloudClientIsNullMagnetoIsProbablyConfigured = nameof(MagnetoCloudClientIsNullMagnetoIsProbablyConfigured);
		public const string ForCloudConnectTheMinimumTracingIntervalIsOneSecond = nameof(ForCloudConnectTheMinimumTracingIntervalIsOneSecond);
		public const string MagnetoCloudConnectionTimedOut = nameof(MagnetoCloudConnectionTimedOut);
		public const string Magneto = nameof(Magneto);
	}
}
