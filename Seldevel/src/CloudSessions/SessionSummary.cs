using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Events;
using LatencyBuckets;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.Persistence;

namespace CloudSessions
{
	/// <summary>
	/// A summary (target group) the engine keeps: hosts of several collectors, whose events it
	/// passes on. The summary of all targets holds the target host of each open collector. The
	/// others belong to the running squad and are stored with it; a host is stored as an entry (its
	/// session and host ID), from which the summary is filled again when the squad is opened.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SessionSummary : ISummary, ISummaryDetails, ISquadSummary
	{
		private readonly CloudConnectService engine;
		private readonly object sync = new object();
		private readonly List<ICollector> watched = new List<ICollector>();
		private readonly List<SquadSummaryEntry> entries = new List<SquadSummaryEntry>();
		private string name;

		internal SessionSummary(CloudConnectService engine, string name, bool isAllTargets)
		{
			this.engine = engine;
			this.name = name;
			IsAllTargets = isAllTargets;
			UniqueID = Guid.NewGuid().ToString();
			Hosts = new List<ISummaryItem>();
		}

		public event TraceHopHandler TraceHopEvent;
		public event HostNameResolutionHandler HostNameResolved;
		public event TargetHostChangedHandler TargetHostChanged;
		public event SummaryChangedHandler SummaryChanged;
		public event KeyValueHandler SummaryRenamed;
		public event ConfigurationChangedHandler CollectorConfigurationChanged;
		public event CollectorStatusEventHandler CollectorStatusChanged;
		public event TraceIntervalChangedHandler CollectorTraceIntervalChanged;
		public event PropertyChangedEventHandler PropertyChanged;

		public string ContractID { get; set; }
		public List<ISummaryItem> Hosts { get; set; }
		public bool IsAllTargets { get; set; }
		public string UniqueID { get; set; }
		public int DbID { get; set; }
		public int SquadDbID { get; set; }
		public string ConfigurationID { get; set; }

		public string Name
		{
			get { return name; }
			set
			{
				name = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
			}
		}

		public bool Deletable
		{
			get { return !IsAllTargets; }
		}

		public bool Is1stClass
		{
			get { return !IsAllTargets; }
		}

		/// <summary>
		/// The engine makes its summaries itself, never from a file.
		/// </summary>
		public string physicalSessionId
		{
			get { return null; }
		}

		/// <summary>
		/// Nothing in the engine shows a summary as a gallery.
		/// </summary>
		public bool UseGallery()
		{
			return false;
		}

		public int GalleryType()
		{
			return 0;
		}

		internal SquadSummaryEntry[] GetEntries()
		{
			lock (sync)
				return entries.ToArray();
		}

		/// <summary>
		/// Fills the hosts again from the stored entries, with the collectors their sessions are
		/// open in now; a session not open drops out.
		/// </summary>
		internal void Reload()
		{
			SquadSummaryEntry[] stored;
			lock (sync)
			{
				stored = entries.ToArray();
				entries.Clear();
				Hosts.Clear();
			}
			foreach (SquadSummaryEntry entry in stored)
			{
				string collectorID = engine.GetCollectorIDBySessionID(entry.SessionID);
				if (collectorID != null)
					AddHost(collectorID, entry.Value);
			}
		}

		/// <summary>
		/// Adds the host of the collector (an open one) once.
		/// </summary>
		public void AddHost(string collectorID, int hostID)
		{
			ICollector collector = engine.GetCollectorByID(collectorID) ?? throw new KeyNotFoundException(collectorID);
			lock (sync)
			{
				if (Hosts.Any(h => h.CollectorID == collectorID && h.HostID == hostID))
					return;
				Hosts.Add(new SummaryItem { CollectorID = collectorID, HostID = hostID });
				entries.Add(new SquadSummaryEntry { SummaryDbID = DbID, SessionID = collector.SessionID, Value = hostID });
				if (!watched.Contains(collector))
					Watch(collector);
			}
			OnChanged();
		}

		public void RemoveHost(string collectorID, int hostID)
		{
			Remove(h => h.CollectorID == collectorID && h.HostID == hostID);
		}

		public void RemoveAllHostsFromSession(string sessionID)
		{
			Remove(h => watched.Any(c => c.CollectorID == h.CollectorID && c.SessionID == sessionID));
		}

		private void Remove(Func<ISummaryItem, bool> match)
		{
			List<ISummaryItem> removed;
			lock (sync)
			{
				removed = Hosts.Where(match).ToList();
				foreach (ISummaryItem item in removed)
				{
					Hosts.Remove(item);
					ICollector collector = watched.FirstOrDefault(c => c.CollectorID == item.CollectorID);
					if (collector == null)
						continue;
					entries.RemoveAll(e => e.SessionID == collector.SessionID && e.Value == item.HostID);
					if (!Hosts.Any(h => h.CollectorID == item.CollectorID))
						Unwatch(collector);
				}
			}
			if (removed.Count > 0)
				OnChanged();
		}

		public void SetName(string NewName)
		{
			Name = NewName;
			engine.SaveSummary(this);
			SummaryRenamed?.Invoke(UniqueID, NewName);
		}

		public void SetConfigID(string configID)
		{
			ConfigurationID = configID;
			engine.SaveSummary(this);
		}

		public Task SetConfigIDAsync(string configID)
		{
			return Task.Run(() => SetConfigID(configID));
		}

		public bool AnyRequireEntireDataAggregation()
		{
			lock (sync)
				return watched.Any(c => c.RequiresEntireDataAggregation());
		}

		public void Dispose()
		{
			lock (sync)
			{
				foreach (ICollector collector in watched.ToList())
					Unwatch(collector);
			}
		}

		private void OnChanged()
		{
			engine.SaveSummary(this);
			SummaryChanged?.Invoke(new SummaryChangedArgs(UniqueID));
		}

		private void Watch(ICollector collector)
		{
			watched.Add(collector);
			collector.TraceHopEvent += OnTraceHop;
			collector.HostNameChanged += OnHostNameChanged;
			collector.TargetHostChanged += OnTargetHostChanged;
			collector.ConfigurationChanged += OnConfigurationChanged;
			collector.StatusChanged += OnStatusChanged;
			collector.TraceIntervalChanged += OnTraceIntervalChanged;
		}

		private void Unwatch(ICollector collector)
		{
			watched.Remove(collector);
			collector.TraceHopEvent -= OnTraceHop;
			collector.HostNameChanged -= OnHostNameChanged;
			collector.TargetHostChanged -= OnTargetHostChanged;
			collector.ConfigurationChanged -= OnConfigurationChanged;
			collector.StatusChanged -= OnStatusChanged;
			collector.TraceIntervalChanged -= OnTraceIntervalChanged;
		}

		private void OnTraceHop(ITraceEventArgs args)
		{
			bool held;
			lock (sync)
				held = Hosts.Any(h => h.CollectorID == args.CollectorID() && h.HostID == args.HostID());
			if (held)
				TraceHopEvent?.Invoke(args);
		}

		private void OnHostNameChanged(IHostNameResolutionArgs args)
		{
			HostNameResolved?.Invoke(args);
		}

		private void OnTargetHostChanged(ITargetHostChangedArgs args)
		{
			TargetHostChanged?.Invoke(args);
		}

		private void OnConfigurationChanged(IConfigurationChangedArgs args)
		{
			CollectorConfigurationChanged?.Invoke(args);
		}

		/// <summary>
		/// A closed collector leaves the summary of all targets.
		/// </summary>
		private void OnStatusChanged(ICollectorStatusEventArgs args)
		{
			CollectorStatusChanged?.Invoke(args);
			if (IsAllTargets && args.Action == CollectorAction.Closed)
				Remove(h => h.CollectorID == args.CollectorID);
		}

		private void OnTraceIntervalChanged(ITraceIntervalChangedArgs args)
		{
			CollectorTraceIntervalChanged?.Invoke(args);
		}
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SummaryItem : ISummaryItem
	{
		public string CollectorID { get; set; }
		public int HostID { get; set; }
	}

	/// <summary>
	/// A change of the summary named by SummaryID().
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SummaryChangedArgs : ISummaryChangedEventArgs
	{
		private readonly string summaryID;

		public SummaryChangedArgs(string summaryID)
		{
			this.summaryID = summaryID;
		}

		public string SummaryID()
		{
			return summaryID;
		}
	}
}
