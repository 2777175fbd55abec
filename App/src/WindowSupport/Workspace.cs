using System;
using System.IO;
using System.Linq;
using AppKit;
using App.Shell;
using CoreGraphics;
using LicenseCore;
using Newtonsoft.Json.Linq;
using Seldevel.Persistence;
using Seldevel.Settings;
using Seldevel.ViewModel;

namespace WindowSupport
{
	/// <summary>
	/// The workspaces: the window layout of each squad, kept in the app's workspace folder.
	/// </summary>
	public static class Workspaces
	{
		private static string Folder()
		{
			return Path.Combine(AppFolders.DataFolder(), nameof(WorkspaceState));
		}

		public static void Save(ISquad squad, WindowStatesLayout layout)
		{
			WorkspaceState.Create(squad, JObject.FromObject(layout)).Save(Folder());
		}

		/// <summary>
		/// The layout saved for the squad, or null.
		/// </summary>
		public static JObject Load(ISquad squad)
		{
			return WorkspaceState.FindForSquad(squad, Folder(), ErrorReporter.Instance().Log)?.Layout;
		}

		public static WindowStatesLayout ToLayout(JObject layout)
		{
			return layout.ToObject<WindowStatesLayout>();
		}

		/// <summary>
		/// Opens the trace windows of the workspace file the url names.
		/// </summary>
		public static void OpenTraceWindows(string url)
		{
			WorkspaceState state = WorkspaceState.FromJson(File.ReadAllText(new Uri(url).LocalPath));
			foreach (TraceWindowDetails details in ToLayout(state.Layout).TraceWindows)
			{
				AppDelegate.OpenTraceWindow(details.UniqueID, details);
			}
		}
	}

	/// <summary>
	/// Cascades a new window from the frame it was given.
	/// </summary>
	public static class WindowCascade
	{
		public const int Offset = 22;

		public static void Cascade(NSWindow window)
		{
			CGRect frame = window.Frame;
			window.SetFrame(new CGRect(frame.X + Offset, frame.Y - Offset, frame.Width, frame.Height), true);
		}
	}

	/// <summary>
	/// Where the program is, for a relaunch.
	/// </summary>
	public static class ProgramLocation
	{
		public static Func<string> Folder()
		{
			return () => AppContext.BaseDirectory;
		}
	}

	public static class ConfigSource
	{
		public static class Keys
		{
			public const string PersistentId = nameof(PersistentId);
			public const string ConfigSourceType = nameof(ConfigSourceType);
		}
	}

	/// <summary>
	/// A trace configuration as a choice of the control panel.
	/// </summary>
	public class TraceIntervalItem
	{
		public TraceIntervalItem(IBaseConfiguration configuration)
		{
			Configuration = configuration;
		}

		public IBaseConfiguration Configuration { get; }

		/// <summary>
		/// The configuration's ID.
		/// </summary>
		public string GetConfigurationID()
		{
			return Configuration.ID;
		}
	}

	/// <summary>
	/// The graph area of a window: one time graph per graphed host.
	/// </summary>
	public class GridController : NSViewController
	{
		private readonly System.Collections.Generic.List<App.Shell.TimeGraphController> graphs = new System.Collections.Generic.List<App.Shell.TimeGraphController>();

		public GridController(Seldevel.Model.GridType gridType)
		{
			View = new GridView(this);
			if (gridType == Seldevel.Model.GridType.SingleTarget)
			{
				graphs.Add(new App.Shell.TimeGraphController());
			}
		}

		public new GridView View
		{
			get { return (GridView)base.View; }
			set { base.View = value; }
		}

		public GridView GetView()
		{
			return View;
		}

		public System.Collections.Generic.IEnumerable<App.Shell.TimeGraphController> GetTimeGraphs()
		{
			return graphs;
		}
	}

	public class GridView : NSView
	{
		private readonly GridController controller;

		public GridView(GridController controller)
		{
			this.controller = controller;
		}

		/// <summary>
		/// The number of graphs shown.
		/// </summary>
		public nint GetGraphCount()
		{
			return controller.GetTimeGraphs().Count();
		}

		public void Refresh()
		{
			NeedsDisplay = true;
		}

		public void Redraw()
		{
			NeedsDisplay = true;
		}
	}
}
