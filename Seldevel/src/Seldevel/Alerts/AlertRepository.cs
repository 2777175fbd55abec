/*
 * Plain data classes for alerts. An alert config refers to a condition and its actions by integer
 * IDs. A bundle groups one config with its condition and action configs, the input to
 * AlertConfigCollections.UpsertComponentConfigBundle. Bindings tie an alert either to an IP
 * address range or to a session and host pair. A log entry records an action run for an alert
 * condition, with its session, host, time and condition state.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Remoting;

namespace Seldevel.Alerts
{
	[ConstructClass(ConstructType.Both)]
	public class AlertLogEntry : IAlertLogEntry
	{
		public int ID { get; set; }
		public int AlertID { get; set; }
		public int AlertActionID { get; set; }
		public string AlertActionType { get; set; }
		public int AlertConditionID { get; set; }
		public string SessionID { get; set; }
		public int HostID { get; set; }
		public System.DateTime Timestamp { get; set; }
		public ConditionTriggeredState ConditionState { get; set; }
		public string ActionDesc { get; set; }
	}

	public class AlertComponentConfigBundle
	{
		public AlertConfig AlertConfig { get; set; }
		public AlertConditionConfig ConditionConfig { get; set; }
		/// <summary>
		/// Starts as an empty list, so a bundle built without actions still works with
		/// UpsertComponentConfigBundle's RemoveAll and AddRange calls.
		/// </summary>
		public List<AlertActionConfig> ActionConfigs { get; set; } = new List<AlertActionConfig>();
	}

	public class HostMaskAlertBinding
	{
		public int ID { get; set; }
		public int AlertID { get; set; }
		public IpAddressRange IPMask { get; set; }
	}

	public class SessionHostAlertBinding
	{
		public SessionHostAlertBinding()
		{
		}

		public SessionHostAlertBinding(int id, int alertID, string sessionID, int hostID)
		{
			ID = id;
			AlertID = alertID;
			SessionID = sessionID;
			HostID = hostID;
		}

		public int ID { get; set; }
		public int AlertID { get; set; }
		public string SessionID { get; set; }
		public int HostID { get; set; }
	}

	public class AlertConfig
	{
		public int ID { get; set; }
		/// <summary>
		/// Defaults to an empty string rather than null.
		/// </summary>
		public string Name { get; set; } = string.Empty;
		public int ConditionID { get; set; }
		public List<int> ActionIDs { get; set; } = new List<int>();
	}

	public class AlertConfigWithTargetInfo
	{
		public AlertConfig Config { get; set; }
		public int Targets { get; set; }
		/// <summary>
		/// Has no setter, so callers add masks to the existing list rather than replacing it.
		/// </summary>
		public IList<HostMaskAlertBinding> Masks { get; } = new List<HostMaskAlertBinding>();
	}

	public class AlertConditionConfig
	{
		public int ID { get; set; }
		public string Name { get; set; } = string.Empty;
		/// <summary>
		/// Holds untyped JSON, so its fields are not checked when the config object is built.
		/// </summary>
		public JObject ConfigData { get; set; }
		public string ConditionType { get; set; }
	}

	public class AlertActionConfig
	{
		public int ID { get; set; }
		public string Name { get; set; } = string.Empty;
		public JObject ConfigData { get; set; }
		public string ActionType { get; set; }
		public ConditionStateTrigger StateTrigger { get; set; }
	}
}
