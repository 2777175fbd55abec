/*
 * Keeps in-memory lists of alert bindings and alert, condition and action configs.
 * UpsertComponentConfigBundle merges one bundle: the alert config is replaced in place or
 * appended, and any condition or action config sharing an ID with the bundle is removed before the
 * bundle's own are added.
 */
using System.Collections.Generic;
using System.Linq;

namespace Seldevel.Alerts
{
	public class AlertConfigCollections
	{
		public List<HostMaskAlertBinding> HostMaskAlertBindings { get; private set; } = new List<HostMaskAlertBinding>();

		public List<SessionHostAlertBinding> SessionHostAlertBindings { get; private set; } = new List<SessionHostAlertBinding>();

		public List<AlertConfig> AlertConfigs { get; private set; } = new List<AlertConfig>();

		public List<AlertConditionConfig> ConditionConfigs { get; private set; } = new List<AlertConditionConfig>();

		public List<AlertActionConfig> ActionsConfigs { get; private set; } = new List<AlertActionConfig>();

		public void UpsertComponentConfigBundle(AlertComponentConfigBundle configBundle)
		{
			// Replace or add alert config.
			int configIndex = AlertConfigs.IndexOf(AlertConfigs.FirstOrDefault(a => a.ID == configBundle.AlertConfig.ID));
			if (configIndex >= 0)
			{
				// Removing and then inserting at the same index keeps the replaced config at its
				// old position in the list.
				AlertConfigs.RemoveAt(configIndex);
				AlertConfigs.Insert(configIndex, configBundle.AlertConfig);
			}
			else
			{
				AlertConfigs.Add(configBundle.AlertConfig);
			}

			// Bulk replace condition and action configs.
			ConditionConfigs.RemoveAll(a => a.ID == configBundle.ConditionConfig.ID);
			// Only actions whose IDs appear in the bundle are removed; other actions stay in the
			// list.
			ActionsConfigs.RemoveAll(a => configBundle.ActionConfigs.Any(c => c.ID == a.ID));
			// Adding after the removal leaves one entry per bundle ID, provided the bundle itself
			// has no duplicate IDs.
			ConditionConfigs.Add(configBundle.ConditionConfig);
			ActionsConfigs.AddRange(configBundle.ActionConfigs);
		}
	}
}
