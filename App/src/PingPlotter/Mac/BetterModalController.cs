using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;

namespace PingPlotter.Mac
{
	/// <summary>
	/// A dialog's controller: Show opens the window and lists the dialog as open; Close asks
	/// CanClose first, ForceClose does not; Closed runs once the window is gone.
	/// </summary>
	public class BetterModalController : NSWindowController
	{
		/// <summary>
		/// This list is shared by every dialog. Show, ForceClose and CloseAll lock it before they
		/// read or change it.
		/// </summary>
		private static readonly List<BetterModalController> open = new List<BetterModalController>();
		private BetterModalController controller;
		protected NSWindow window;

		/// <summary>
		/// The default window is a titled 320 by 120 window.
		/// </summary>
		public BetterModalController()
			: this(new NSWindow(new CGRect(0, 0, 320, 120), NSWindowStyle.Titled, NSBackingStore.Buffered, false))
		{
		}

		public BetterModalController(NSWindow window)
		{
			this.window = window;
			Window = window;
		}

		internal bool IsOpen => open.Contains(this);

		protected virtual BetterModalController GetController()
		{
			return controller;
		}

		protected virtual void SetController(BetterModalController value)
		{
			controller = value;
		}

		protected virtual bool CanClose()
		{
			return true;
		}

		public virtual void Show()
		{
			SetController(this);
			lock (open)
			{
				// Calling Show again on an open dialog only brings its window to the front, so the
				// dialog is still listed once.
				if (!open.Contains(this))
				{
					open.Add(this);
				}
			}

			window.MakeKeyAndOrderFront(this);
		}

		public override void Close()
		{
			if (CanClose())
			{
				ForceClose();
			}
		}

		public void ForceClose()
		{
			lock (open)
			{
				// Remove returns false once the dialog has left the list. A second ForceClose then
				// returns here and does not close the window or run Closed again.
				if (!open.Remove(this))
				{
					return;
				}
			}

			window.Close();
			SetController(null);
			Closed();
		}

		public virtual void Closed()
		{
		}

		public static void CloseAll()
		{
			List<BetterModalController> dialogs;
			lock (open)
			{
				// ForceClose removes each dialog from open, so the loop walks a copy rather than
				// the live list.
				dialogs = open.ToList();
			}

			foreach (BetterModalController dialog in dialogs)
			{
				dialog.ForceClose();
			}
		}
	}
}
