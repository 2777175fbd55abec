using System;
using System.Collections.Generic;
using System.Linq;
using App.Shell;
using LicenseCore;
using Seldevel.Controller;
using Seldevel.ViewModel;

namespace ModalWindows
{
	/// <summary>
	/// A trace window: one target, its route in the grid and its time graph below.
	/// </summary>
	public class SingleTargetWindowController : BaseWindowController
	{
		public SingleTargetWindowController()
		{
			SetTraceSession(new Seldevel.ViewModel.TraceSession());
			SetUpWindow(Seldevel.Model.GridType.SingleTarget);
			ViewModel.FrameSource = () => Window.Frame.ToSeldevelRect();
			ViewModel.Changed += OnDataRefreshed;
		}

		public Seldevel.ViewModel.TraceSession ViewModel => GetTraceSession();

		/// <summary>
		/// Shows the collector's session in this window, without following it yet.
		/// </summary>
		public void ShowCollector(ICollector collector)
		{
			GetWindowTarget().GetTargetBox().SetText(collector.OriginalTarget);
			ViewModel.Bind(collector, true);
		}

		/// <summary>
		/// Restores the window's saved frame, then follows its session.
		/// </summary>
		public void Restore(TraceWindowDetails details)
		{
			if (details.Anchor.Width > 0 && details.Anchor.Height > 0)
			{
				Window.SetFrame(AppDelegate.ClampRectSize(details.Anchor).ToCGRect(), true);
			}

			ViewModel.StartListening();
		}

		/// <summary>
		/// A trace link: the host it names is traced in this window.
		/// </summary>
		public async void OpenTraceLink(string url)
		{
			try
			{
				await AppDelegate.StartCollectorAsync(new Uri(url).Host, new List<BaseWindowController> { this });
			}
			catch (Exception ex)
			{
				ErrorReporter.Instance().Log(ex);
			}
		}

		/// <summary>
		/// A session link: the session its last segment names is shown in this window.
		/// </summary>
		public void OpenSessionLink(string url)
		{
			string sessionID = new Uri(url).Segments.Last().Trim('/');
			string collectorID = AppDelegate.GetPingServer().GetCollectorIDBySessionID(sessionID) ?? AppDelegate.GetPingServer().LoadSession(sessionID);
			FollowCollector(AppDelegate.GetPingServer().GetCollectorByID(collectorID));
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
			return ViewModel.GetTargetHost()?.PreferredName ?? AppDelegate.a();
		}
	}
}
