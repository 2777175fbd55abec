/*
 * Log record of an alert action: the alert, action, condition, session and host IDs, the time, the
 * condition's triggered state and a description, each tagged with a numbered Member attribute.
 */
using System;
using Remoting;

namespace Seldevel.Alerts
{
	[Contract(1)]
	public interface IAlertLogEntry
	{
		[Member(1)]
		int ID { get; set; }
		[Member(2)]
		int AlertID { get; set; }
		[Member(3)]
		int AlertActionID { get; set; }
		[Member(4)]
		string AlertActionType { get; set; }
		[Member(5)]
		int AlertConditionID { get; set; }
		[Member(6)]
		string SessionID { get; set; }
		[Member(7)]
		int HostID { get; set; }
		[Member(8)]
		DateTime Timestamp { get; set; }
		[Member(9)]
		ConditionTriggeredState ConditionState { get; set; }
		[Member(10)]
		string ActionDesc { get; set; }
	}
}
