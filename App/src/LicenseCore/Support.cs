using System;
using AppKit;
using App.Shell;
using CoreGraphics;
using Seldevel.Licensing;

namespace LicenseCore
{
	/// <summary>
	/// Reports errors: each is logged; Report, Alert and AlertOnWindow also tell the user, the last on
	/// the window given.
	/// </summary>
	public class ErrorReporter
	{
		private static readonly ErrorReporter instance = new ErrorReporter();

		public static ErrorReporter Instance()
		{
			return instance;
		}

		public void Log(Exception exception)
		{
			ConsoleLogger.Log(exception.ToString());
		}

		public void Report(Exception exception)
		{
			Alert(exception, false);
		}

		public void Alert(Exception exception, bool fatal)
		{
			Log(exception);
			AlertDialog.Show(AppDelegate.a(), exception.Message, fatal ? NSAlertStyle.Critical : NSAlertStyle.Informational);
		}

		public void AlertOnWindow(Exception exception, bool fatal, NSWindow window, object p3, object p4)
		{
			Log(exception);
			NSAlert.WithMessage(exception.Message, LocalizationResources.Strings.DialogOkayButton, null, null, string.Empty).BeginSheet(window);
		}
	}

	/// <summary>
	/// Short notices shown next to a point or a view; without a screen they go to the log.
	/// </summary>
	public static class AlertPresenter
	{
		public static void A(string message, CGPoint point)
		{
			ConsoleLogger.Log(message);
		}

		public static void A(string message, NSView view)
		{
			ConsoleLogger.Log(message);
		}
	}

	/// <summary>
	/// An HTML dialog's window: the page is laid out in its LiteHtmlView; links clicked go to the
	/// link handler, and the stop handler ends a running countdown.
	/// </summary>
	public class Ge : NSWindow
	{
		public delegate void pa(int complete, int total);
		public delegate void pb();
		public delegate bool pc(string link);

		private pb stopHandler;
		private pc linkHandler;

		public Ge(bool modal, string page, string css, object context)
			: base(new CGRect(0, 0, 480, 360), NSWindowStyle.Titled | NSWindowStyle.Closable, NSBackingStore.Buffered, false)
		{
			Page = page;
			LiteHtmlView = new LiteHtmlSharp.Mac.LiteHtmlNSView();
			ContentView.AddSubview(LiteHtmlView);
		}

		internal string Page { get; }

		public LiteHtmlSharp.Mac.LiteHtmlNSView LiteHtmlView { get; }

		public void A(pb handler)
		{
			stopHandler = handler;
		}

		public void A(pc handler)
		{
			linkHandler = handler;
		}
	}

	/// <summary>
	/// A licence dialog's outcome.
	/// </summary>
	public class GL
	{
		public ResultKind Result { get; private set; }
		public ILicense License { get; private set; }
		public LicenseStatusMode Mode { get; private set; }

		public void A(ResultKind result) { Result = result; }
		public void A(ILicense license) { License = license; }
		public void A(LicenseStatusMode mode) { Mode = mode; }
	}

	/// <summary>
	/// Asks the user to approve running in another licence mode.
	/// </summary>
	public static class Gh
	{
		public static bool A(LicenseStatusMode mode)
		{
			return AlertDialog.A(AppDelegate.a(), mode.ToString());
		}
	}

	/// <summary>
	/// The preferences window, one at a time.
	/// </summary>
	public static class Preferences
	{
		private static PingPlotter.Mac.BetterModalController open;

		public static void Show(object sender)
		{
			if (open == null || !open.IsOpen)
			{
				open = new PingPlotter.Mac.BetterModalController(new NSWindow(new CGRect(0, 0, 480, 360), NSWindowStyle.Titled | NSWindowStyle.Closable, NSBackingStore.Buffered, false) { Title = AppDelegate.a() });
			}

			open.Show();
		}
	}

	/// <summary>
	/// The menu of a window's control panel; GetOpening() holds the handlers of its opening.
	/// </summary>
	public class ApplicationMenu : PingPlotter.Mac.ControlPanelMenu
	{
		private readonly MenuOpening opening = new MenuOpening();

		public MenuOpening GetOpening()
		{
			return opening;
		}

		public class MenuOpening
		{
			private Action handlers;

			public void AddHandler(Action handler) { handlers += handler; }
			public void RemoveHandler(Action handler) { handlers -= handler; }
		}
	}
}
