using System;
using AppKit;
using CoreGraphics;
using PingPlotter.Mac;
using WindowSupport;

namespace LicenseCore
{
	/// <summary>
	/// A trace or summary window: its content comes from its content view controller, its
	/// closing goes through its delegate.
	/// </summary>
	public class MainWindow : NSWindow
	{
		public MainWindow()
			: base(new CGRect(0, 0, global::App.Shell.AppDelegate.DefaultWidth, global::App.Shell.AppDelegate.DefaultHeight), NSWindowStyle.Titled | NSWindowStyle.Closable, NSBackingStore.Buffered, false)
		{
			base.ContentView = new MainContentView();
		}

		public new MainContentView ContentView
		{
			get { return (MainContentView)base.ContentView; }
		}

		/// <summary>
		/// Setting the controller puts its trace grid and graph area into the content view.
		/// </summary>
		public new MainContentViewController ContentViewController
		{
			get { return (MainContentViewController)base.ContentViewController; }
			set
			{
				base.ContentViewController = value;
				ContentView.TraceGrid = value.GetTraceGridController().View;
				ContentView.TimeGraphHolder = value.GetGridController().View;
				ContentView.AddSubview(ContentView.TraceGrid);
				ContentView.AddSubview(ContentView.TimeGraphHolder);
			}
		}

		public new MainWindowDelegate Delegate
		{
			get { return (MainWindowDelegate)base.Delegate; }
			set { base.Delegate = value; }
		}

		public MainContentViewController GetContentViewController()
		{
			return ContentViewController;
		}
	}

	public class MainContentView : NSView
	{
		/// <summary>
		/// A file dropped on the window, by its path.
		/// </summary>
		public event Action<string> PP2DragDropped;

		public Dialogs.TimeSliderView TimeSliderView { get; set; }
		public NSView TraceGrid { get; set; }
		public NSView TimeGraphHolder { get; set; }
	}

	/// <summary>
	/// Handlers of a window's closing: should-close, will-close and the saves to run once it has
	/// closed. With a should-close handler, the handler does the closing.
	/// </summary>
	public class MainWindowDelegate : NSWindowDelegate
	{
		private Action shouldClose;
		private Action willClose;
		private Action save;
		private bool closed;

		public void AddWillCloseHandler(Action handler) { willClose += handler; }
		public void RemoveWillCloseHandler(Action handler) { willClose -= handler; }
		public void AddSaveHandler(Action handler) { save += handler; }
		public void RemoveSaveHandler(Action handler) { save -= handler; }
		public void AddShouldCloseHandler(Action handler) { shouldClose += handler; }
		public void RemoveShouldCloseHandler(Action handler) { shouldClose -= handler; }

		/// <summary>
		/// Marks the window as closed by its own close path.
		/// </summary>
		public void SetClosed(bool value)
		{
			closed = value;
		}

		public bool IsClosed()
		{
			return closed;
		}

		public override bool WindowShouldClose(Foundation.NSObject sender)
		{
			if (shouldClose == null)
			{
				return true;
			}

			shouldClose();
			return false;
		}

		public override void WillClose(Foundation.NSNotification notification)
		{
			willClose?.Invoke();
			save?.Invoke();
		}
	}

	/// <summary>
	/// A window's content: the trace grid above, the graph area below and, between them, the
	/// control panel when shown. LayoutRequested asks the window for a layout pass.
	/// </summary>
	public class MainContentViewController : NSViewController
	{
		private readonly TraceGridController traceGrid;
		private readonly GridController grid;
		public Action LayoutRequested;

		public MainContentViewController(Seldevel.Model.GridType gridType, Seldevel.Settings.DisplaySettings displaySettings, C.TargetHistoryStore columns, C.TargetHistoryStore secondary, Seldevel.ViewModel.TraceService service)
		{
			traceGrid = new TraceGridController();
			grid = new GridController(gridType);
			View = new NSView();
		}

		internal bool PanelShown { get; private set; }

		public TraceGridController GetTraceGridController()
		{
			return traceGrid;
		}

		public GridController GetGridController()
		{
			return grid;
		}

		public void ShowPanel()
		{
			PanelShown = true;
			LayoutRequested?.Invoke();
		}

		public void HidePanel()
		{
			PanelShown = false;
			LayoutRequested?.Invoke();
		}
	}

	public class TraceGridController : NSViewController
	{
		public TraceGridController()
		{
			View = new TraceGridView();
		}

		public new TraceGridView View
		{
			get { return (TraceGridView)base.View; }
			set { base.View = value; }
		}
	}

	/// <summary>
	/// The title bar's accessory, holding the window's control panel.
	/// </summary>
	public class TitlebarAccessoryController : NSTitlebarAccessoryViewController
	{
		private readonly ControlPanelController controlPanel;

		public TitlebarAccessoryController(Seldevel.Model.GridType gridType, Seldevel.Settings.DisplaySettings displaySettings, Seldevel.ViewModel.TraceSettings settings)
		{
			controlPanel = new ControlPanelController();
			View = controlPanel.View;
		}

		public ControlPanelController GetControlPanel()
		{
			return controlPanel;
		}
	}

	/// <summary>
	/// Follows a window in and out of full screen.
	/// </summary>
	public class FullScreenMonitor
	{
		private NSWindow window;

		public void Start(NSWindow monitored)
		{
			window = monitored;
		}

		public void Stop()
		{
			window = null;
		}
	}
}
