using Seldevel.Model;

namespace Seldevel.Alerts
{
	/// <summary>
	/// The arguments of an alert action as sent to the client. It is a plain settable bag and
	/// checks none of its values.
	/// </summary>
	public class ClientAlertActionEventArgs : IClientAlertActionEventArgs
	{
		public int AlertID { get; set; }
		public string AlertName { get; set; }
		public int HostID { get; set; }
		public string SessionID { get; set; }
		public int AlertActionID { get; set; }
		public string AlertActionType { get; set; }
		public string SerializedAlertAction { get; set; }
		public bool ConditionStatePassed { get; set; }
		public bool ConditionStateChanged { get; set; }
		public ITraceEventArgs TraceEventArgs { get; set; }
		public string HistoryData { get; set; }
		public string AgentName { get; set; }
	}
}
