using System;
using System.Collections.Generic;
using AppKit;
using WindowSupport;

namespace PingPlotter.Mac
{
	/// <summary>
	/// A window's control panel: the target field, the configuration and interval choices, the
	/// pause button, the target history and the menu. The window hands it its handlers (upper
	/// case adds, lower case removes) and sets what it shows.
	/// </summary>
	public class ControlPanelController : NSViewController
	{
		private readonly ActionButton actionButton = new ActionButton();
		private readonly HistoryBox history = new HistoryBox();
		private readonly ConfigurationBox configurations = new ConfigurationBox();
		private readonly LatencyLegend legend = new LatencyLegend();
		private readonly PanelToggle toggle = new PanelToggle();
		private Action<string> targetChanged;
		private Action stateReset;
		private Action redrawRequested;
		private Action saveIntervalRequested;
		private Action<TraceIntervalItem> configurationSelected;
		private Action<bool> pauseToggled;
		private long interval;

		public ControlPanelController()
		{
			View = new NSView();
		}

		internal bool Paused { get; private set; }

		internal bool AgentShown { get; private set; }

		public void A(Action<string> handler) { targetChanged += handler; }
		public void a(Action<string> handler) { targetChanged -= handler; }
		public void A(Action handler) { stateReset += handler; }
		public void a(Action handler) { stateReset -= handler; }
		public void B(Action handler) { redrawRequested += handler; }
		public void b(Action handler) { redrawRequested -= handler; }
		public void C(Action handler) { saveIntervalRequested += handler; }
		public void c(Action handler) { saveIntervalRequested -= handler; }
		public void A(Action<TraceIntervalItem> handler) { configurationSelected += handler; }
		public void a(Action<TraceIntervalItem> handler) { configurationSelected -= handler; }
		public void A(Action<bool> handler) { pauseToggled += handler; }
		public void a(Action<bool> handler) { pauseToggled -= handler; }

		/// <summary>
		/// The interval shown, in milliseconds.
		/// </summary>
		public void A(long milliseconds)
		{
			interval = milliseconds;
		}

		public long g()
		{
			return interval;
		}

		public void a(bool paused)
		{
			Paused = paused;
		}

		public ActionButton a()
		{
			return actionButton;
		}

		public HistoryBox b()
		{
			return history;
		}

		public ConfigurationBox E()
		{
			return configurations;
		}

		public LatencyLegend e()
		{
			return legend;
		}

		public PanelToggle F()
		{
			return toggle;
		}

		public void h()
		{
			AgentShown = true;
		}

		public void H()
		{
			AgentShown = false;
		}

		/// <summary>
		/// Fills the panel once the window is laid out: its history is asked for.
		/// </summary>
		public void I()
		{
			history.RequestRefresh();
		}

		public class ActionButton
		{
			public ControlPanelMenu Menu { get; } = new LicenseCore.ApplicationMenu();
		}

		public class HistoryBox
		{
			private Action refreshRequested;
			private Action<string> removeRequested;

			internal List<string> Items { get; private set; } = new List<string>();

			public void A(Action handler) { refreshRequested += handler; }
			public void a(Action handler) { refreshRequested -= handler; }
			public void B(Action<string> handler) { removeRequested += handler; }
			public void b(Action<string> handler) { removeRequested -= handler; }

			public void A(List<string> items)
			{
				Items = new List<string>(items);
			}

			internal void RequestRefresh()
			{
				refreshRequested?.Invoke();
			}
		}

		public class ConfigurationBox
		{
			internal string Selected { get; private set; }

			public void A(string configurationID)
			{
				Selected = configurationID;
			}
		}

		public class LatencyLegend
		{
			public void A()
			{
			}
		}

		public class PanelToggle
		{
			private Action<bool> toggled;

			public void A(Action<bool> handler) { toggled += handler; }
			public void a(Action<bool> handler) { toggled -= handler; }
		}
	}

	public class ControlPanelMenu : NSMenu
	{
		private readonly NSMenuItem primary = new NSMenuItem();
		private readonly NSMenuItem preferences = new NSMenuItem();
		private readonly NSMenuItem secondary = new NSMenuItem();

		public NSMenuItem a() { return primary; }
		public NSMenuItem b() { return preferences; }
		public NSMenuItem c() { return secondary; }
	}
}
