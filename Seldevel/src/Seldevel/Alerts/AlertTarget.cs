/*
 * Plain pair of a session ID and a host ID.
 */
namespace Seldevel.Alerts
{
	public class AlertTarget
	{
		public string SessionID { get; set; }
		public int HostID { get; set; }
	}
}
