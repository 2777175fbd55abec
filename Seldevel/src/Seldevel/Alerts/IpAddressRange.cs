using System.Net;

namespace Seldevel.Alerts
{
	/// <summary>
	/// A range of IP addresses that an alert binding covers, given as a network in CIDR form.
	/// </summary>
	public class IpAddressRange
	{
		private readonly IPNetwork network;

		public IpAddressRange(string mask)
		{
			network = IPNetwork.Parse(mask);
		}

		public override string ToString()
		{
			return network.ToString();
		}
	}
}
