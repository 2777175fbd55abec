using System;
using System.Threading.Tasks;
using AppKit;
using CoreGraphics;
using LicenseCore;

namespace Dialogs
{
	/// <summary>
	/// An HTML dialog: the page and style sheet are laid out in a Ge window. A caller waiting for
	/// its outcome (BEi) gets it through BEJ; closing without one gives Cancelled.
	/// </summary>
	public class ModalControllerBase : PingPlotter.Mac.BetterModalController
	{
		public readonly TaskCompletionSource<GL> BEJ = new TaskCompletionSource<GL>();
		public bool BEi;

		public ModalControllerBase(string page, bool modal, string css)
			: base(new Ge(modal, page, css, null))
		{
		}

		public DateTime DateShown { get; private set; }

		public Ge GetWindow()
		{
			return (Ge)window;
		}

		public override void Show()
		{
			DateShown = DateTime.UtcNow;
			base.Show();
		}

		public override void Closed()
		{
			var result = new GL();
			result.A(ResultKind.Cancelled);
			BEJ.TrySetResult(result);
		}
	}

	/// <summary>
	/// The slider that moves a time graph through its history.
	/// </summary>
	public class TimeSliderView : NSView
	{
		public TimeSliderView(CGRect frame)
			: base(frame)
		{
		}
	}

	/// <summary>
	/// The search field of a trace grid; Dismissed runs when the search is dismissed.
	/// </summary>
	public class SearchField : NSSearchField
	{
		public Action Dismissed;
	}

	/// <summary>
	/// The main window: the first trace window, made when there is none.
	/// </summary>
	public class MainTraceWindow
	{
		private static readonly MainTraceWindow instance = new MainTraceWindow();

		public static MainTraceWindow Instance()
		{
			return instance;
		}

		public void Show()
		{
			global::App.Shell.AppDelegate.FocusOrCreateTraceWindow();
		}
	}

	public static class AboutBox
	{
		public static void Show(object sender)
		{
			AboutWindow.Create();
		}
	}
}
