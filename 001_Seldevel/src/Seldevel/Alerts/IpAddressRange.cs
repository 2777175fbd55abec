namespace Seldevel.Alerts
{
	/// <summary>
	/// A range of IP addresses that an alert binding covers.
	/// </summary>
	public class IpAddressRange
	{
	}
}
