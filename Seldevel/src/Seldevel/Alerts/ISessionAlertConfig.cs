/*
 * Links one alert to one host by their integer IDs.
 */
using Remoting;

namespace Seldevel.Alerts
{
	[Contract(1)]
	public interface ISessionAlertConfig
	{
		[Member(1)]
		int AlertID { get; set; }
		[Member(2)]
		int HostID { get; set; }
	}
}
