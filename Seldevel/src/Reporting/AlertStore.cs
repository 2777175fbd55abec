using System;
using System.Collections.Generic;
using System.Linq;
using Seldevel.Alerts;
using Sessions;

namespace Reporting
{
	/// <summary>
	/// The alert configurations and alert log of the store. The index tables that would keep them
	/// across runs have hidden names, so they are held for the life of the store.
	/// </summary>
	public class AlertStore : SessionReplicator
	{
		private readonly object sync = new object();
		private readonly AlertConfigCollections configs = new AlertConfigCollections();
		private readonly List<AlertLogEntry> log = new List<AlertLogEntry>();

		public AlertStore(Item index, Action<Exception> errorHandler)
		{
		}

		public void Save(AlertComponentConfigBundle bundle)
		{
			lock (sync)
				configs.UpsertComponentConfigBundle(bundle);
		}

		public void Save(HostMaskAlertBinding binding)
		{
			lock (sync)
				Replace(configs.HostMaskAlertBindings, binding, b => b.ID == binding.ID);
		}

		public void Save(SessionHostAlertBinding binding)
		{
			lock (sync)
				Replace(configs.SessionHostAlertBindings, binding, b => b.ID == binding.ID);
		}

		public void Save(AlertConfig config)
		{
			lock (sync)
				Replace(configs.AlertConfigs, config, c => c.ID == config.ID);
		}

		public void Save(AlertConditionConfig config)
		{
			lock (sync)
				Replace(configs.ConditionConfigs, config, c => c.ID == config.ID);
		}

		public void Save(AlertActionConfig config)
		{
			lock (sync)
				Replace(configs.ActionsConfigs, config, c => c.ID == config.ID);
		}

		public void RemoveHostMaskBinding(string id)
		{
			lock (sync)
				configs.HostMaskAlertBindings.RemoveAll(b => b.ID.ToString() == id);
		}

		public void RemoveSessionHostBinding(string id)
		{
			lock (sync)
				configs.SessionHostAlertBindings.RemoveAll(b => b.ID.ToString() == id);
		}

		public void RemoveAlert(string id)
		{
			lock (sync)
				configs.AlertConfigs.RemoveAll(c => c.ID.ToString() == id);
		}

		public void RemoveCondition(string id)
		{
			lock (sync)
				configs.ConditionConfigs.RemoveAll(c => c.ID.ToString() == id);
		}

		public void RemoveAction(string id)
		{
			lock (sync)
				configs.ActionsConfigs.RemoveAll(c => c.ID.ToString() == id);
		}

		public AlertConfigCollections GetAlertConfigs()
		{
			return configs;
		}

		/// <summary>
		/// Keeps the newest maxEntries entries.
		/// </summary>
		public void AddLogEntry(AlertLogEntry entry, int maxEntries)
		{
			lock (sync)
			{
				log.Add(entry);
				if (log.Count > maxEntries)
					log.RemoveRange(0, log.Count - maxEntries);
			}
		}

		public IEnumerable<AlertLogEntry> GetLogEntries()
		{
			lock (sync)
				return log.ToList();
		}

		/// <summary>
		/// Puts the item in place of the one it matches, or at the end.
		/// </summary>
		private static void Replace<T>(List<T> items, T item, Predicate<T> match)
		{
			int index = items.FindIndex(match);
			if (index >= 0)
				items[index] = item;
			else
				items.Add(item);
		}
	}
}
