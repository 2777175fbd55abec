/*
 * Wraps AppKit dialogs and small drawing helpers for the shell. Alerts of every kind pass through
 * one private Run method, which adds the button titles in order and turns the clicked button into
 * a zero-based index. Callers then map that index to a yes/no answer or to a typed button value.
 * The save panel reports cancelling as a cancelled task, and FileMessages chains a modal alert
 * before its completion callback.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using c;
using CoreGraphics;
using CoreText;
using Dialogs;

namespace App.Shell
{
	/// <summary>
	/// Alerts: the first button is the default one, and answering with it counts as yes.
	/// </summary>
	public static class AlertDialog
	{
		public static bool A(string title, string message)
		{
			// Returns true only when the first button, Okay, is clicked, because Run gives index 0
			// for it.
			return Run(title, message, NSAlertStyle.Informational, LocalizationResources.Strings.DialogOkayButton, LocalizationResources.Strings.DialogCancelButton) == 0;
		}

		public static void Show(string title, string message, NSAlertStyle style)
		{
			Run(title, message, style, LocalizationResources.Strings.DialogOkayButton);
		}

		public static void ShowWithButton(string title, string message, string button, NSAlertStyle style)
		{
			Run(title, message, style, button);
		}

		/// <summary>
		/// Shows the alert on the window once the delay has passed, unless cancelled first; the
		/// result is the value of the button clicked.
		/// </summary>
		public static async Task<T> ShowDelayedAsync<T>(TimeSpan delay, NSWindow window, CancellationTokenSource cancellation, NSAlertStyle style, string title, string message, params DialogButton<T>[] buttons)
		{
			// If the token is cancelled before the delay ends, Task.Delay throws and no alert is
			// shown.
			await Task.Delay(delay, cancellation.Token);
			int clicked = Run(title, message, style, buttons.Select(k => k.Title).ToArray());
			// The index maps straight into buttons because titles were added in array order, so
			// clicking the second title returns buttons[1].Value.
			return buttons[clicked].Value;
		}

		private static int Run(string title, string message, NSAlertStyle style, params string[] buttons)
		{
			var alert = new NSAlert { MessageText = title, InformativeText = message, AlertStyle = style };
			foreach (string button in buttons)
			{
				alert.AddButton(button);
			}

			// AppKit numbers alert buttons upward from NSAlertButtonReturn.First in the order they
			// were added, so subtracting it gives a zero-based index: the second button returns
			// First + 1, which becomes 1.
			return (int)alert.RunModal() - (int)NSAlertButtonReturn.First;
		}
	}

	public class DialogButton<T>
	{
		public string Title { get; private set; }
		public T Value { get; private set; }

		public static DialogButton<T> Create(string title, T value)
		{
			return new DialogButton<T> { Title = title, Value = value };
		}
	}

	public static class ViewRefresher
	{
		public static void Refresh(NSView view)
		{
			// Marks the view for redrawing on the next display pass rather than drawing it
			// immediately.
			view.NeedsDisplay = true;
		}
	}

	/// <summary>
	/// Messages about files.
	/// </summary>
	public static class FileMessages
	{
		public static Task ShowAsync(string title, string message, string path)
		{
			// The empty continuation completes once the message task ends, whatever its outcome,
			// so callers only wait for the window to close.
			return MessageBoxWindow.ShowMessageAsync(title, message + Environment.NewLine + path, LocalizationResources.Strings.DialogOkayButton).ContinueWith(k => { });
		}

		public static void HandleValidationTypeErrors(string[] errors, string kind, string title, Action done)
		{
			// With no errors no alert appears, but done still runs.
			if (errors.Length > 0)
			{
				AlertDialog.Show(title, kind + Environment.NewLine + string.Join(Environment.NewLine, errors), NSAlertStyle.Critical);
			}

			// Show runs the alert modally, so done is reached only after the alert is dismissed.
			done();
		}
	}

	/// <summary>
	/// A save panel; the result is the chosen path, and cancelling throws OperationCanceledException.
	/// </summary>
	public class SaveFileDialog
	{
		private readonly NSSavePanel panel;

		public SaveFileDialog(string title, string fileName, string[] fileTypes)
		{
			panel = new NSSavePanel { Title = title, NameFieldStringValue = fileName, AllowedFileTypes = fileTypes };
		}

		public Task<string> GetPathAsync()
		{
			// Any response other than 1 yields an already-cancelled task, so awaiting it throws an
			// OperationCanceledException.
			if (panel.RunModal() != (nint)1)
			{
				return Task.FromCanceled<string>(new CancellationToken(true));
			}

			return Task.FromResult(panel.Url);
		}
	}

	/// <summary>
	/// Draws text in one font.
	/// </summary>
	public class TextDrawer
	{
		private static bool drawing;
		private readonly CTFont font;

		public TextDrawer(CTFont font)
		{
			this.font = font;
		}

		public static void SetDrawing(bool begin)
		{
			drawing = begin;
		}

		public CGSize Measure(string text)
		{
			return new Foundation.NSAttributedString(text, new NSStringAttributes()).Size;
		}

		public void Draw(CGContext context, string text, nfloat x, nfloat y, nfloat height, CGColor color)
		{
			context.SetFillColor(color);
			new Foundation.NSAttributedString(text, new NSStringAttributes()).DrawString(new CGRect(x, y, Measure(text).Width, height));
		}
	}

	public static class ColorConversion
	{
		public static CGColor ToCGColor(HsbaColor color)
		{
			return color.ToCGColor();
		}
	}

	public static class AppVersion
	{
		public static string Get()
		{
			// Reports the version of the assembly that contains AppVersion, formatted as dotted
			// numbers.
			return typeof(AppVersion).Assembly.GetName().Version.ToString();
		}
	}

	public static class PublicDnsProvider
	{
		public const int LookupMode = (int)DnsLookupMode.System;
	}

	/// <summary>
	/// The time graph below a trace grid.
	/// </summary>
	public class TimeGraphController : NSViewController
	{
		public TimeGraphController()
		{
			// The graph view starts at the app's default width and one third of its default
			// height.
			View = new NSView(new CGRect(0, 0, AppDelegate.DefaultWidth, AppDelegate.DefaultHeight / 3));
		}
	}
}
