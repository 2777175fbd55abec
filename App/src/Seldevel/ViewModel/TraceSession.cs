using System;
using System.Collections.Generic;
using System.Linq;
using C;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.ViewModel;

namespace Seldevel.ViewModel
{
	/// <summary>
	/// The view model of a trace or summary window: the collectors it shows, their configuration,
	/// interval and pause state, and the window's saved details. Once listening, every trace or
	/// status change of its collectors raises Changed.
	/// </summary>
	public class TraceSession : IDisposable
	{
		public readonly TraceSettings Settings = new TraceSettings();
		private readonly List<ICollector> collectors = new List<ICollector>();
		private readonly TraceService service;
		private readonly TargetHistoryStore columns = new TargetHistoryStore();
		private readonly TargetHistoryStore secondary = new TargetHistoryStore();
		private readonly TraceWindowDetails details = new TraceWindowDetails();
		private D.ExceptionHandler exceptionHandlers;
		private string configID;
		private long interval;
		private bool paused;
		private long sentinelID = -1;
		private bool listening;
		private bool disposed;

		public TraceSession()
		{
			service = new TraceService(this);
		}

		public event Action Changed;

		internal Func<SeldevelRect> FrameSource { get; set; }

		internal IReadOnlyList<ICollector> Collectors => collectors;

		/// <summary>
		/// The window's details for the workspace: its session and, when it has one, its frame.
		/// </summary>
		public TraceWindowDetails Properties
		{
			get
			{
				if (FrameSource != null)
				{
					details.Anchor = FrameSource();
				}

				return details;
			}
		}

		public TraceService GetTraceService()
		{
			return service;
		}

		public TargetHistoryStore GetColumns()
		{
			return columns;
		}

		public TargetHistoryStore GetSecondaryColumns()
		{
			return secondary;
		}

		public string GetConfigurationID()
		{
			return configID;
		}

		public void SetConfigurationID(string configurationID)
		{
			configID = configurationID;
			ForEach(k => k.SetConfiguration(configurationID));
		}

		/// <summary>
		/// The trace interval in milliseconds.
		/// </summary>
		public long GetTraceInterval()
		{
			return interval;
		}

		public void SetTraceInterval(long milliseconds)
		{
			interval = milliseconds;
			if (milliseconds > 0)
			{
				ForEach(k => k.SetTraceInterval(TimeSpan.FromMilliseconds(milliseconds)));
			}
		}

		public bool IsPaused()
		{
			return paused;
		}

		public void SetPaused(bool pause)
		{
			paused = pause;
			ForEach(k =>
			{
				if (pause)
				{
					k.Pause();
				}
				else
				{
					k.Start();
				}
			});
		}

		/// <summary>
		/// The cloud agent the traces run on.
		/// </summary>
		public void SetHubSentinelID(long hubSentinelID)
		{
			sentinelID = hubSentinelID;
		}

		public void AddExceptionHandler(D.ExceptionHandler handler)
		{
			exceptionHandlers += handler;
		}

		public void RemoveExceptionHandler(D.ExceptionHandler handler)
		{
			exceptionHandlers -= handler;
		}

		/// <summary>
		/// The collector of this window that traces the target, if any.
		/// </summary>
		public void FindCollector(string target, out ICollector collector)
		{
			collector = collectors.FirstOrDefault(k => string.Equals(k.OriginalTarget, target, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The session is live: not disposed and none of its collectors closed.
		/// </summary>
		public bool IsLive()
		{
			return !disposed && collectors.All(k => k.GetStatus() != CollectorStatus.Closed);
		}

		/// <summary>
		/// Starts following the collectors' traces and status; repeated calls do nothing more.
		/// </summary>
		public void StartListening()
		{
			if (!listening)
			{
				listening = true;
				ForEach(Listen);
			}
		}

		public GridImageData GetGridImageData()
		{
			return new GridImageData(this, columns, Items(), GetTimeRange());
		}

		public IHost GetTargetHost()
		{
			return collectors.FirstOrDefault()?.TargetHost;
		}

		/// <summary>
		/// The time span of the data shown.
		/// </summary>
		public IDateTimeRange GetTimeRange()
		{
			return collectors.FirstOrDefault()?.GetDataTemporals();
		}

		/// <summary>
		/// Shows the collector: a single-target session replaces the one it had, a summary adds it.
		/// </summary>
		internal void Bind(ICollector collector, bool single)
		{
			if (single)
			{
				if (listening)
				{
					ForEach(Unlisten);
				}

				collectors.Clear();
				details.UniqueID = collector.SessionID;
				configID = collector.GetConfigurationID();
				interval = (long)collector.GetTraceInterval().TotalMilliseconds;
			}

			collectors.Add(collector);
			if (listening)
			{
				Listen(collector);
			}

			Changed?.Invoke();
		}

		internal IEnumerable<TraceHostItem> Items()
		{
			return collectors.SelectMany(k => k.GetHosts(k.GetHostIDs()).Select(h => new TraceHostItem(h, k))).ToList();
		}

		public void Dispose()
		{
			disposed = true;
			if (listening)
			{
				ForEach(Unlisten);
			}
		}

		private void ForEach(Action<ICollector> action)
		{
			foreach (ICollector collector in collectors.ToList())
			{
				try
				{
					action(collector);
				}
				catch (Exception ex)
				{
					exceptionHandlers?.Invoke(ex);
				}
			}
		}

		private void Listen(ICollector collector)
		{
			collector.TraceHopEvent += OnTraced;
			collector.StatusChanged += OnStatusChanged;
		}

		private void Unlisten(ICollector collector)
		{
			collector.TraceHopEvent -= OnTraced;
			collector.StatusChanged -= OnStatusChanged;
		}

		private void OnTraced(ITraceEventArgs args)
		{
			Changed?.Invoke();
		}

		private void OnStatusChanged(ICollectorStatusEventArgs args)
		{
			Changed?.Invoke();
		}
	}

	public class TraceSettings
	{
	}

	/// <summary>
	/// One host row of a window: the host and the collector whose route it is on.
	/// </summary>
	public class TraceHostItem
	{
		private readonly IHost host;
		private readonly ICollector collector;

		public TraceHostItem(IHost host, ICollector collector)
		{
			this.host = host;
			this.collector = collector;
		}

		public IHost GetHost()
		{
			return host;
		}

		public ICollector GetCollector()
		{
			return collector;
		}
	}

	/// <summary>
	/// Serves a window's hosts: which are shown, which one has the focus, and how many graphs the
	/// window has room for.
	/// </summary>
	public class TraceService
	{
		private readonly TraceSession session;
		private readonly Dictionary<int, HostView> views = new Dictionary<int, HostView>();
		private Func<int> graphCount = () => 0;

		public TraceService(TraceSession session)
		{
			this.session = session;
		}

		internal IHost FocusedHost { get; private set; }

		internal string FocusedCollectorID { get; private set; }

		public void SetGraphCountSource(Func<int> count)
		{
			graphCount = count;
		}

		public void SetFocus(IHost host, string collectorID)
		{
			FocusedHost = host;
			FocusedCollectorID = collectorID;
		}

		/// <summary>
		/// The view of one host of the session; null for a host it does not show.
		/// </summary>
		public HostView GetHostView(IHost host)
		{
			if (!session.Items().Any(k => k.GetHost().HostID == host.HostID))
			{
				return null;
			}

			if (!views.TryGetValue(host.HostID, out HostView view))
			{
				views[host.HostID] = view = new HostView();
			}

			return view;
		}

		public class HostView
		{
			internal bool Shown { get; private set; }

			public void SetShown(bool shown)
			{
				Shown = shown;
			}
		}
	}

	/// <summary>
	/// Looks up a target's address: an address is taken as it is, a name is asked of the system
	/// resolver.
	/// </summary>
	public static class DnsResolver
	{
		public static async System.Threading.Tasks.Task<System.Net.IPAddress> ResolveAsync(c.DnsLookupMode mode, c.TargetAddress target)
		{
			if (System.Net.IPAddress.TryParse(target.GetText(), out System.Net.IPAddress address))
			{
				return address;
			}

			return (await System.Net.Dns.GetHostAddressesAsync(target.GetText())).FirstOrDefault();
		}
	}
}
