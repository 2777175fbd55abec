using System;
using System.Collections.Generic;
using AppKit;
using WindowSupport;

namespace PingPlotter.Mac
{
	/// <summary>
	/// A window's control panel: the target field, the configuration and interval choices, the
	/// pause button, the target history and the menu. The window hands it its handlers (Add
	/// adds, Remove removes) and sets what it shows.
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
		/// <summary>
		/// This is held in milliseconds and stored as given, with no range check.
		/// </summary>
		private long interval;

		public ControlPanelController()
		{
			View = new NSView();
		}

		/// <summary>
		/// This changes only through SetPaused.
		/// </summary>
		internal bool Paused { get; private set; }

		/// <summary>
		/// This changes only through ShowAgent and HideAgent.
		/// </summary>
		internal bool AgentShown { get; private set; }

		/// <summary>
		/// Handlers are combined with +=, so adding the same handler twice makes it run twice.
		/// Remove takes out one instance, the last one added.
		/// </summary>
		public void AddTargetChangedHandler(Action<string> handler) { targetChanged += handler; }
		public void RemoveTargetChangedHandler(Action<string> handler) { targetChanged -= handler; }
		public void AddStateResetHandler(Action handler) { stateReset += handler; }
		public void RemoveStateResetHandler(Action handler) { stateReset -= handler; }
		public void AddRedrawHandler(Action handler) { redrawRequested += handler; }
		public void RemoveRedrawHandler(Action handler) { redrawRequested -= handler; }
		public void AddSaveIntervalHandler(Action handler) { saveIntervalRequested += handler; }
		public void RemoveSaveIntervalHandler(Action handler) { saveIntervalRequested -= handler; }
		public void AddConfigurationSelectedHandler(Action<TraceIntervalItem> handler) { configurationSelected += handler; }
		public void RemoveConfigurationSelectedHandler(Action<TraceIntervalItem> handler) { configurationSelected -= handler; }
		public void AddPauseToggledHandler(Action<bool> handler) { pauseToggled += handler; }
		public void RemovePauseToggledHandler(Action<bool> handler) { pauseToggled -= handler; }

		/// <summary>
		/// The interval shown, in milliseconds.
		/// </summary>
		public void SetInterval(long milliseconds)
		{
			// Zero and negative values are stored as they are.
			interval = milliseconds;
		}

		public long GetInterval()
		{
			return interval;
		}

		public void SetPaused(bool paused)
		{
			Paused = paused;
		}

		public ActionButton GetActionButton()
		{
			return actionButton;
		}

		public HistoryBox GetHistory()
		{
			return history;
		}

		public ConfigurationBox GetConfigurations()
		{
			return configurations;
		}

		public LatencyLegend GetLegend()
		{
			return legend;
		}

		public PanelToggle GetPanelToggle()
		{
			return toggle;
		}

		public void ShowAgent()
		{
			AgentShown = true;
		}

		public void HideAgent()
		{
			AgentShown = false;
		}

		/// <summary>
		/// Fills the panel once the window is laid out: its history is asked for.
		/// </summary>
		public void Populate()
		{
			// Refresh handlers run at once, before this returns. With no handler added, nothing
			// happens.
			history.RequestRefresh();
		}

		public class ActionButton
		{
			/// <summary>
			/// Each button builds its own menu once, and Menu always returns that same instance.
			/// </summary>
			public ControlPanelMenu Menu { get; } = new LicenseCore.ApplicationMenu();
		}

		public class HistoryBox
		{
			private Action refreshRequested;
			private Action<string> removeRequested;

			/// <summary>
			/// Items starts as an empty list, never null, and is replaced only through SetItems.
			/// </summary>
			internal List<string> Items { get; private set; } = new List<string>();

			public void AddRefreshHandler(Action handler) { refreshRequested += handler; }
			public void RemoveRefreshHandler(Action handler) { refreshRequested -= handler; }
			public void AddEntryRemovedHandler(Action<string> handler) { removeRequested += handler; }
			public void RemoveEntryRemovedHandler(Action<string> handler) { removeRequested -= handler; }

			public void SetItems(List<string> items)
			{
				// The list is copied, so later changes to the caller's list do not show here. A
				// null list throws ArgumentNullException.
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

			/// <summary>
			/// The ID is stored as given, and null is allowed.
			/// </summary>
			public void SetSelected(string configurationID)
			{
				Selected = configurationID;
			}
		}

		public class LatencyLegend
		{
			public void Refresh()
			{
			}
		}

		public class PanelToggle
		{
			private Action<bool> toggled;

			public void AddToggledHandler(Action<bool> handler) { toggled += handler; }
			public void RemoveToggledHandler(Action<bool> handler) { toggled -= handler; }
		}
	}

	public class ControlPanelMenu : NSMenu
	{
		private readonly NSMenuItem primary = new NSMenuItem();
		private readonly NSMenuItem preferences = new NSMenuItem();
		private readonly NSMenuItem secondary = new NSMenuItem();

		public NSMenuItem GetPrimaryItem() { return primary; }
		public NSMenuItem GetPreferencesItem() { return preferences; }
		public NSMenuItem GetSecondaryItem() { return secondary; }
	}
}
