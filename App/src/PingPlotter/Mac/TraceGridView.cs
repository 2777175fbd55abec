using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;

namespace PingPlotter.Mac
{
	/// <summary>
	/// The trace grid: its table and the search field that starts new traces.
	/// </summary>
	public class TraceGridView : NSView
	{
		public TraceGridView()
		{
			// The search view is added after the table, so it is the later subview of the two.
			TableView = new TraceGridTableView();
			TargetSearchView = new TargetSearchView();
			AddSubview(TableView);
			AddSubview(TargetSearchView);
		}

		public TraceGridTableView TableView { get; }

		public TargetSearchView TargetSearchView { get; }

		public void HideSearchWindow(bool animate)
		{
			TargetSearchView.Hidden = true;
		}
	}

	public class TargetSearchView : NSView
	{
		public readonly Dialogs.SearchField SearchField = new Dialogs.SearchField();

		public TargetSearchView()
		{
			AddSubview(SearchField);
		}
	}

	/// <summary>
	/// The grid's table: one row per host. Selecting rows reports their hosts; the agent column
	/// shows while the app has agent state.
	/// </summary>
	public class TraceGridTableView : NSTableView
	{
		public event Action<IEnumerable<Seldevel.ViewModel.TraceHostItem>> RowSelectionChanged;
		public event Action<Seldevel.ViewModel.TraceHostItem> RowDoubleClicked;

		public List<TraceGridRow> Rows { get; } = new List<TraceGridRow>();

		internal bool AgentColumnShown { get; private set; }

		public new void SelectRow(nint row, bool byExtendingSelection)
		{
			base.SelectRow(row, byExtendingSelection);
			// Only the row passed in is reported, not any rows already in an extended selection. A
			// row outside Rows reports an empty list.
			RowSelectionChanged?.Invoke(Rows.Where((k, i) => i == (long)row).Select(k => k.GetItem()).ToList());
		}

		public void RedrawLatencyCellBackgrounds()
		{
			NeedsDisplay = true;
		}

		public Seldevel.ViewModel.ColumnDisplayStates GetColumnDisplayStates()
		{
			return new Seldevel.ViewModel.ColumnDisplayStates();
		}

		public void UpdateAgentColumn()
		{
			// The agent state is read once per call, so the flag stays as it is until this runs
			// again.
			AgentColumnShown = global::App.Shell.AppDelegate.Shared().HasAgentState();
		}

		internal void SetRows(IEnumerable<Seldevel.ViewModel.TraceHostItem> items)
		{
			// The rows are replaced, not merged. Each item gets one row, in the order the items
			// come.
			Rows.Clear();
			Rows.AddRange(items.Select(k => new TraceGridRow(k)));
		}
	}

	public class TraceGridRow
	{
		private readonly Seldevel.ViewModel.TraceHostItem item;

		public TraceGridRow(Seldevel.ViewModel.TraceHostItem item)
		{
			this.item = item;
		}

		public Seldevel.ViewModel.TraceHostItem GetItem()
		{
			return item;
		}
	}
}
