/*
 * Alert subsystem surface. It raises events when client alert actions are fired or tested and
 * exposes email settings and condition triggers. It also reads log entries and per-session
 * configs, saves config bundles, attaches hosts or masks to an alert, and counts configs.
 */
using System.Collections.Generic;
using Reporting;
using Seldevel.Settings.Server;

namespace Seldevel.Alerts
{
	public interface IAlertSystem
	{
		event ClientAlertActionFiredHandler ClientAlertActionFired;
		event ClientAlertActionTestedHandler ClientAlertActionTested;

		EmailSettings EmailSettings { get; }
		ConditionStateTrigger[] ConditionStateTriggers { get; }

		string GetAlertActionName(string alertActionTypeID);
		IEnumerable<AlertLogEntry> GetAlertLogEntries();
		IEnumerable<ISessionAlertConfig> GetAllAlertConfigsForSession(string sessionID);
		void SaveAlertConfigs(IEnumerable<AlertComponentConfigBundle> configBundles);
		void AddHostToAlert(int alertID, string sessionID, int hostID);
		string AddMaskToAlert(int alertID, int maskID, string mask);
		int GetAlertConfigCount();
	}
}
