using System;
using System.Linq;
using System.Threading.Tasks;
using App.Shell;
using LicenseCore;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.ViewModel;

namespace ModalWindows
{
	/// <summary>
	/// A summary window: one row per target, each traced by its own collector.
	/// </summary>
	public class TraceWindowController : BaseWindowController
	{
		public TraceWindowController()
		{
			SetTraceSession(new Seldevel.ViewModel.TraceSession());
			SetUpWindow(GridType.Summary);
			GetWindowTarget().SummaryDetails = Properties;
			ViewModel.Changed += OnDataRefreshed;
		}

		public Seldevel.ViewModel.TraceSession ViewModel => GetTraceSession();

		public SummaryWindowDetails Properties { get; private set; } = new SummaryWindowDetails();

		/// <summary>
		/// Adds the collector's target as a row and follows it.
		/// </summary>
		public override void FollowCollector(ICollector collector)
		{
			if (Properties.Rows.All(k => k.UniqueID != collector.CollectorID))
			{
				Properties.Rows.Add(new PRTableViewRowDetails { Target = collector.OriginalTarget, UniqueID = collector.CollectorID, Collector = collector });
			}

			ViewModel.Bind(collector, false);
			ViewModel.StartListening();
		}

		/// <summary>
		/// Takes the saved details: the rows whose collectors still exist come back.
		/// </summary>
		public void Restore(SummaryWindowDetails details)
		{
			var rows = details.Rows.ToList();
			details.Rows.Clear();
			Properties = details;
			GetWindowTarget().SummaryDetails = details;
			foreach (PRTableViewRowDetails row in rows)
			{
				ICollector collector = row.Collector ?? AppDelegate.GetPingServer().GetCollectorByID(row.UniqueID);
				if (collector != null)
				{
					FollowCollector(collector);
				}
			}
		}

		/// <summary>
		/// Shows the engine's summary with this ID: each of its hosts' collectors becomes a row.
		/// </summary>
		public void ShowSummary(string uniqueID)
		{
			ISummary summary = AppDelegate.GetPingServer().FindSummaryByUniqueID(uniqueID);
			if (summary == null)
			{
				return;
			}

			Properties.UniqueID = summary.UniqueID;
			Properties.Name = summary.Name;
			foreach (string collectorID in summary.Hosts.Select(k => k.CollectorID).Distinct())
			{
				ICollector collector = AppDelegate.GetPingServer().GetCollectorByID(collectorID);
				if (collector != null)
				{
					FollowCollector(collector);
				}
			}
		}

		/// <summary>
		/// Shows the window and lists it with the app's windows until it closes.
		/// </summary>
		public Task OpenAsync()
		{
			ShowWindow(this);
			AppDelegate.GetWindows().Add(this);
			AddWindowClosed(k => AppDelegate.GetWindows().Remove(k));
			OnWindowShown();
			return Task.CompletedTask;
		}

		public override void ApplyConfiguration()
		{
			ViewModel.SetConfigurationID(ViewModel.GetConfigurationID());
		}

		protected override void OnPrimaryMenuActivated(object sender, EventArgs e)
		{
			AppDelegate.Shared().ExportImage(this, true);
		}

		protected override void OnSecondaryMenuActivated(object sender, EventArgs e)
		{
			AppDelegate.Shared().ExportImage(this, false);
		}

		public override void OnWindowShown()
		{
			OnDataRefreshed();
		}

		public override void OnDataRefreshed()
		{
			BeginInvokeOnMainThread(() => GetTraceGridTableView().SetRows(ViewModel.Items()));
		}

		public override string GetWindowIdentifier()
		{
			return Properties.Name ?? AppDelegate.a();
		}
	}

	/// <summary>
	/// A menu item for a stored session or share, titled with its name and date.
	/// </summary>
	public class SessionMenuItemBase : AppKit.NSMenuItem
	{
		public SessionMenuItemBase(AppKit.NSMenu appMenu, AppKit.NSMenuItem statusItem, string name, DateTime date)
		{
			Title = name + " " + date.ToString("g");
			appMenu.AddItem(this);
		}
	}
}
