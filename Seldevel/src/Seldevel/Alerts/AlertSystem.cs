using System;
using System.Collections.Generic;
using System.Linq;
using Reporting;
using Seldevel.Alerts.Actions;
using Seldevel.Model;
using Seldevel.RuntimeInterface;
using Seldevel.Settings;
using Seldevel.Settings.Server;
using Sessions;

namespace Seldevel.Alerts
{
	/// <summary>
	/// The alert system: alert configurations and the alert log kept by the store's replicator,
	/// and the actions an alert condition's reports fire. A client-side action goes to the client
	/// through ClientAlertActionFired; everything runs in one process, so this system is its own
	/// client and performs it with the tray handlers the program hands (by default, none).
	/// </summary>
	public class AlertSystem : IAlertSystem
	{
		private const int MaxLogEntries = 1000;

		private static readonly AlertAction[] actionTypes = { new TrayNotification() };

		private readonly SessionReplicator repository;
		private readonly ISettingsStore settings;
		private int lastLogID;

		public AlertSystem(SessionReplicator repository, ISettingsStore settings)
		{
			this.repository = repository;
			this.settings = settings;
			lastLogID = repository.GetLogEntries().Select(e => e.ID).DefaultIfEmpty().Max();
			ClientAlertActionFired += PerformClientAction;
		}

		public event ClientAlertActionFiredHandler ClientAlertActionFired;
		public event ClientAlertActionTestedHandler ClientAlertActionTested;

		public TrayNotification.PerformTrayNotificationDelegate TrayNotificationHandler { get; set; } = delegate { };

		public TrayNotification.PerformTrayIconChangeDelegate TrayIconChangeHandler { get; set; } = delegate { };

		public EmailSettings EmailSettings => settings.GetServerSettings().EmailSettings;

		public ConditionStateTrigger[] ConditionStateTriggers => (ConditionStateTrigger[])Enum.GetValues(typeof(ConditionStateTrigger));

		public string GetAlertActionName(string alertActionTypeID)
		{
			return actionTypes.FirstOrDefault(a => a.TypeID == alertActionTypeID)?.TypeName;
		}

		public IEnumerable<AlertLogEntry> GetAlertLogEntries()
		{
			return repository.GetLogEntries();
		}

		public IEnumerable<ISessionAlertConfig> GetAllAlertConfigsForSession(string sessionID)
		{
			return repository.GetAlertConfigs().SessionHostAlertBindings.Where(b => b.SessionID == sessionID)
				.Select(b => new SessionAlertConfig { AlertID = b.AlertID, HostID = b.HostID }).ToList();
		}

		public void SaveAlertConfigs(IEnumerable<AlertComponentConfigBundle> configBundles)
		{
			foreach (AlertComponentConfigBundle bundle in configBundles)
				repository.Save(bundle);
		}

		public void AddHostToAlert(int alertID, string sessionID, int hostID)
		{
			int id = repository.GetAlertConfigs().SessionHostAlertBindings.Select(b => b.ID).DefaultIfEmpty().Max() + 1;
			repository.Save(new SessionHostAlertBinding(id, alertID, sessionID, hostID));
		}

		public string AddMaskToAlert(int alertID, int maskID, string mask)
		{
			var binding = new HostMaskAlertBinding { ID = maskID, AlertID = alertID, IPMask = new IpAddressRange(mask) };
			repository.Save(binding);
			return binding.IPMask.ToString();
		}

		public int GetAlertConfigCount()
		{
			return repository.GetAlertConfigs().AlertConfigs.Count;
		}

		/// <summary>
		/// An Events.AlertTriggeredHandler: a condition reported passed or failed for a host. The
		/// action hears every report (AlwaysNotifyAction, the only trigger), learns whether the
		/// outcome changed, and the firing is logged.
		/// </summary>
		public void OnAlertTriggered(Alert alert, AlertAction action, AlertCondition condition, AlertContext context, bool passed, ITraceEventArgs traceEventArgs)
		{
			bool changed = condition.Passed != passed;
			condition.Passed = passed;
			var args = new ClientAlertActionEventArgs
			{
				AlertID = alert.ID,
				AlertName = alert.Name,
				HostID = traceEventArgs.HostID(),
				SessionID = context.SessionID,
				AlertActionID = action.ID,
				AlertActionType = action.TypeID,
				ConditionStatePassed = passed,
				ConditionStateChanged = changed,
				TraceEventArgs = traceEventArgs
			};
			if (action.ClientSide)
			{
				args.SerializedAlertAction = action.Serialize();
				ClientAlertActionFired?.Invoke(args);
			}
			else
			{
				action.PerformAction(passed ? ConditionState.Healthy : ConditionState.Failing, changed, traceEventArgs);
			}

			repository.AddLogEntry(new AlertLogEntry
			{
				ID = System.Threading.Interlocked.Increment(ref lastLogID),
				AlertID = alert.ID,
				AlertActionID = action.ID,
				AlertActionType = action.TypeID,
				AlertConditionID = condition.ID,
				SessionID = context.SessionID,
				HostID = args.HostID,
				Timestamp = global::Utils.Clock.UtcNow,
				ConditionState = (ConditionTriggeredState)((passed ? 0 : 2) + (changed ? 1 : 0)),
				ActionDesc = action.LastPerformResultDescription
			}, MaxLogEntries);
		}

		/// <summary>
		/// The client's part of a client-side action: the action is rebuilt from the event, handed
		/// the program's tray handlers and performed.
		/// </summary>
		public void PerformClientAction(IClientAlertActionEventArgs args)
		{
			Type type = actionTypes.First(a => a.TypeID == args.AlertActionType).GetType();
			var action = (AlertAction)SettingsBase.Deserialize(args.SerializedAlertAction, type);
			action.ID = args.AlertActionID;
			action.Alert = new Alert { ID = args.AlertID, Name = args.AlertName };
			if (action is TrayNotification tray)
			{
				tray.PerformTrayNotification = TrayNotificationHandler;
				tray.PerformTrayIconChange = TrayIconChangeHandler;
			}
			action.PerformAction(args.ConditionStatePassed ? ConditionState.Healthy : ConditionState.Failing, args.ConditionStateChanged, args.TraceEventArgs);
		}
	}

	public class SessionAlertConfig : ISessionAlertConfig
	{
		public int AlertID { get; set; }
		public int HostID { get; set; }
	}
}
