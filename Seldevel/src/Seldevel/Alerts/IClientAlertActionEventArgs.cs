/*
 * Payload for a client alert action. It carries the alert, host, session and action identity, the
 * action serialized to a string, condition passed and changed flags, the related trace event args,
 * history data and an agent name.
 */
using Remoting;
using Seldevel.Model;

namespace Seldevel.Alerts
{
	[Contract(1)]
	public interface IClientAlertActionEventArgs
	{
		[Member(1)]
		int AlertID { get; set; }
		[Member(2)]
		string AlertName { get; set; }
		[Member(3)]
		int HostID { get; set; }
		[Member(4)]
		string SessionID { get; set; }
		[Member(5)]
		int AlertActionID { get; set; }
		[Member(6)]
		string AlertActionType { get; set; }
		[Member(7)]
		string SerializedAlertAction { get; set; }
		[Member(8)]
		bool ConditionStatePassed { get; set; }
		[Member(9)]
		bool ConditionStateChanged { get; set; }
		[Member(10)]
		ITraceEventArgs TraceEventArgs { get; set; }
		[Member(11)]
		string HistoryData { get; set; }
		[Member(12)]
		string AgentName { get; set; }
	}
}
