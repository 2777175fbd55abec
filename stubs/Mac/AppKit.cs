// Stand-in for the macOS AppKit framework: the members the app calls. Windows, views and controls
// keep their values in fields and draw nothing. NSApplication.Main runs the delegate's launch, then
// the main-thread queue until Terminate. No one is there to answer: a modal alert returns its first
// (default) button, a save panel is cancelled.
using System;
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public enum NSApplicationActivationPolicy
	{
		Regular = 0,
		Prohibited = 2
	}

	public enum NSApplicationTerminateReply
	{
		Now = 1,
		Later = 2
	}

	public class NSApplication : NSObject
	{
		public static NSApplication SharedApplication { get; } = new NSApplication();

		public static void Init()
		{
		}

		/// <summary>
		/// Runs the delegate's launch, then the main-thread queue until Terminate. Returns then
		/// instead of ending the process.
		/// </summary>
		public static void Main(string[] args)
		{
			MainLoop.Run(() => SharedApplication.Delegate?.DidFinishLaunching(new NSNotification()));
		}

		public NSApplicationDelegate Delegate { get; set; }

		public NSApplicationActivationPolicy ActivationPolicy { get; set; }

		public void ActivateIgnoringOtherApps(bool flag)
		{
		}

		public void Hide(NSObject sender)
		{
		}

		public void HideOtherApplications(NSObject sender)
		{
		}

		/// <summary>
		/// Asks the delegate; on Now it is told the app will terminate and the main loop stops.
		/// </summary>
		public void Terminate(NSObject sender)
		{
			if (Delegate != null && Delegate.ApplicationShouldTerminate(this) != NSApplicationTerminateReply.Now)
				return;
			Delegate?.WillTerminate(new NSNotification());
			MainLoop.Stop();
		}
	}

	public class NSApplicationDelegate : NSObject
	{
		public virtual void DidFinishLaunching(NSNotification notification) { }
		public virtual bool ApplicationShouldHandleReopen(NSApplication sender, bool hasVisibleWindows) => true;
		public virtual void WillResignActive(NSNotification notification) { }
		public virtual void WillBecomeActive(NSNotification notification) { }
		public virtual bool OpenFile(NSApplication sender, string filename) => false;
		public virtual void WillTerminate(NSNotification notification) { }
		public virtual NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender) => NSApplicationTerminateReply.Now;
		public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender) => false;
	}

	public class NSResponder : NSObject
	{
		public virtual bool BecomeFirstResponder() => true;
	}

	public class NSScreen : NSObject
	{
		public static NSScreen MainScreen { get; } = new NSScreen();

		/// <summary>
		/// In this stub the frame is fixed at 1920 by 1080 at the origin. AppKit reports the real
		/// screen less the menu bar and Dock.
		/// </summary>
		public CGRect VisibleFrame { get; set; } = new CGRect(0, 0, 1920, 1080);
	}

	public class NSAppearance : NSObject
	{
		public static NSAppearance CurrentAppearance { get; } = new NSAppearance();

		/// <summary>
		/// The name is always Aqua in this stub. In AppKit it follows the system appearance, such
		/// as dark mode.
		/// </summary>
		public string Name { get; set; } = "NSAppearanceNameAqua";
	}

	[Flags]
	public enum NSWindowStyle : ulong
	{
		Titled = 1,
		Closable = 2,
		FullScreenWindow = 1 << 14
	}

	public enum NSBackingStore : ulong
	{
		Buffered = 2
	}

	[Flags]
	public enum NSWindowCollectionBehavior : ulong
	{
		Default = 0,
		FullScreenPrimary = 1 << 7
	}

	public class NSWindowDelegate : NSObject
	{
		public virtual bool WindowShouldClose(NSObject sender) => true;
		public virtual void WillClose(NSNotification notification) { }
	}

	public class NSWindow : NSResponder
	{
		static NSWindow keyWindow;
		readonly List<NSTitlebarAccessoryViewController> titlebarAccessories = new List<NSTitlebarAccessoryViewController>();
		bool closed;

		public NSWindow()
		{
			ContentView = new NSView();
		}

		public NSWindow(CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
		{
			Frame = contentRect;
			StyleMask = aStyle;
			ContentView = new NSView(new CGRect(0, 0, contentRect.Width, contentRect.Height));
		}

		public event EventHandler DidResignKey;

		public NSWindowDelegate Delegate { get; set; }
		public NSView ContentView { get; set; }
		public NSViewController ContentViewController { get; set; }
		public CGRect Frame { get; set; }
		public string Title { get; set; }
		public NSWindowStyle StyleMask { get; set; }
		public NSWindowCollectionBehavior CollectionBehavior { get; set; }
		public bool AutorecalculatesKeyViewLoop { get; set; }
		public bool IsVisible { get; private set; }
		public bool IsKeyWindow => keyWindow == this;

		public void SetFrame(CGRect frameRect, bool display)
		{
			Frame = frameRect;
		}

		/// <summary>Shows the window and makes it the key window; the former key window resigns.</summary>
		public void MakeKeyAndOrderFront(NSObject sender)
		{
			closed = false;
			IsVisible = true;
			NSWindow former = keyWindow;
			if (former == this)
				return;
			keyWindow = this;
			former?.DidResignKey?.Invoke(former, EventArgs.Empty);
		}

		/// <summary>Asks the delegate whether the window should close, then closes it.</summary>
		public void PerformClose(NSObject sender)
		{
			if (Delegate == null || Delegate.WindowShouldClose(this))
				Close();
		}

		/// <summary>Hides the window and tells the delegate, once per opening.</summary>
		public void Close()
		{
			IsVisible = false;
			if (keyWindow == this)
				keyWindow = null;
			if (closed)
				return;
			closed = true;
			Delegate?.WillClose(new NSNotification());
		}

		public void PerformMiniaturize(NSObject sender)
		{
			IsVisible = false;
		}

		public void ToggleFullScreen(NSObject sender)
		{
			// Here the bit flips at once. AppKit changes full screen asynchronously, with an
			// animation and window notifications.
			StyleMask ^= NSWindowStyle.FullScreenWindow;
		}

		public void UpdateConstraintsIfNeeded()
		{
		}

		public void LayoutIfNeeded()
		{
		}

		public void AddTitlebarAccessoryViewController(NSTitlebarAccessoryViewController childViewController)
		{
			titlebarAccessories.Add(childViewController);
		}

		public CGRect ConvertRectToScreen(CGRect aRect)
		{
			return new CGRect(aRect.X + Frame.X, aRect.Y + Frame.Y, aRect.Width, aRect.Height);
		}
	}

	public class NSWindowController : NSResponder
	{
		public NSWindow Window { get; set; }

		public virtual void Close()
		{
			Window?.Close();
		}

		public void ShowWindow(NSObject sender)
		{
			Window?.MakeKeyAndOrderFront(sender);
		}
	}

	public class NSViewController : NSResponder
	{
		public NSView View { get; set; }
	}

	public class NSTitlebarAccessoryViewController : NSViewController
	{
	}

	[Flags]
	public enum NSViewResizingMask : ulong
	{
		WidthSizable = 2
	}

	public class NSView : NSResponder
	{
		readonly List<NSView> subviews = new List<NSView>();
		NSView superview;
		CALayer layer;

		public NSView()
		{
		}

		public NSView(CGRect frameRect)
		{
			Frame = frameRect;
		}

		public CGRect Frame { get; set; }
		public CGRect Bounds => new CGRect(0, 0, Frame.Width, Frame.Height);
		public bool Hidden { get; set; }
		public bool NeedsDisplay { get; set; }
		public bool WantsLayer { get; set; }
		public CALayer Layer => WantsLayer ? layer ??= new CALayer() : null;
		public NSViewResizingMask AutoresizingMask { get; set; }

		public void AddSubview(NSView aView)
		{
			subviews.Add(aView);
			aView.superview = this;
		}

		public void Layout()
		{
		}

		public void SetFrameOrigin(CGPoint newOrigin)
		{
			Frame = new CGRect(newOrigin, new CGSize(Frame.Width, Frame.Height));
		}

		/// <summary>To window coordinates (aView null): adds the frame origins up the view chain.</summary>
		public CGRect ConvertRectToView(CGRect aRect, NSView aView)
		{
			for (NSView v = this; v != null && v != aView; v = v.superview)
				aRect = new CGRect(aRect.X + v.Frame.X, aRect.Y + v.Frame.Y, aRect.Width, aRect.Height);
			return aRect;
		}

		/// <summary>Nothing is measured: the size stays as it is.</summary>
		public void SizeToFit()
		{
		}
	}

	public class NSControl : NSView
	{
		public event EventHandler Activated;

		public string StringValue { get; set; } = string.Empty;
		public NSObject Target { get; set; }
		public Selector Action { get; set; }
	}

	public enum NSBezelStyle : ulong
	{
		RegularSquare = 2
	}

	public class NSButton : NSControl
	{
		public string Title { get; set; } = string.Empty;
		public NSBezelStyle BezelStyle { get; set; }
	}

	public class NSTextField : NSControl
	{
	}

	public class NSSearchField : NSTextField
	{
		public bool SendsWholeSearchString { get; set; }
	}

	public class NSTextView : NSView
	{
		public NSTextView(CGRect frameRect) : base(frameRect)
		{
		}

		public bool Editable { get; set; }
		public NSColor BackgroundColor { get; set; }
		public string Value { get; set; } = string.Empty;
		public CGSize TextContainerInset { get; set; }
	}

	public class NSTableView : NSControl
	{
		public nint SelectedRow { get; private set; } = -1;

		public void SelectRow(nint row, bool byExtendingSelection)
		{
			SelectedRow = row;
		}

		public void ScrollRowToVisible(nint row)
		{
		}
	}

	public class NSMenu : NSObject
	{
		readonly List<NSMenuItem> items = new List<NSMenuItem>();

		public void AddItem(NSMenuItem newItem)
		{
			items.Add(newItem);
		}
	}

	public class NSMenuItem : NSObject
	{
		public event EventHandler Activated;

		public string Title { get; set; } = string.Empty;

		public bool Enabled { get; set; } = true;
	}

	public class NSFont : NSObject
	{
	}

	public class NSCell : NSObject
	{
		public string StringValue { get; set; } = string.Empty;
		public NSFont Font { get; set; }

		public virtual void DrawWithFrame(CGRect cellFrame, NSView inView)
		{
		}
	}

	public class NSTableHeaderCell : NSCell
	{
		public NSTableHeaderCell()
		{
		}

		public NSTableHeaderCell(nint handle)
		{
		}

		public NSColor TextColor { get; set; }
	}

	public enum NSTextAlignment : ulong
	{
		Center = 2
	}

	public class NSParagraphStyle : NSObject
	{
		public NSTextAlignment Alignment { get; set; }
	}

	public class NSMutableParagraphStyle : NSParagraphStyle
	{
	}

	public class NSStringAttributes
	{
		public NSFont Font { get; set; }
		public NSColor ForegroundColor { get; set; }
		public NSParagraphStyle ParagraphStyle { get; set; }
	}

	public class NSColor : NSObject
	{
		NSColor(CGColor color) { CGColor = color; }

		public static NSColor Clear { get; } = new NSColor(new CGColor());

		public static NSColor FromCGColor(CGColor cgColor) => new NSColor(cgColor);

		/// <summary>
		/// The arguments are ignored and every color gets a new empty CGColor, unlike AppKit, which
		/// makes the given color.
		/// </summary>
		public static NSColor FromHsba(nfloat hue, nfloat saturation, nfloat brightness, nfloat alpha) => new NSColor(new CGColor());

		public CGColor CGColor { get; }
	}

	public enum NSAlertStyle : ulong
	{
		Informational = 1,
		Critical = 2
	}

	public enum NSAlertButtonReturn : long
	{
		First = 1000
	}

	public class NSAlert : NSObject
	{
		public string MessageText { get; set; }
		public string InformativeText { get; set; }
		public NSAlertStyle AlertStyle { get; set; }

		/// <summary>
		/// The title is dropped here, while AppKit adds a button with it.
		/// </summary>
		public void AddButton(string title)
		{
		}

		/// <summary>Answered at once with the first button, the default one.</summary>
		public nint RunModal()
		{
			return (int)NSAlertButtonReturn.First;
		}

		/// <summary>
		/// The three button titles are ignored here, while AppKit's alert gets those buttons.
		/// </summary>
		public static NSAlert WithMessage(string message, string defaultButton, string alternateButton, string otherButton, string full)
		{
			return new NSAlert { MessageText = message, InformativeText = full };
		}

		/// <summary>No one is there to answer a sheet: it is never shown.</summary>
		public void BeginSheet(NSWindow window)
		{
		}
	}

	public class NSSavePanel : NSObject
	{
		public string Title { get; set; }
		public string NameFieldStringValue { get; set; }
		public string[] AllowedFileTypes { get; set; }
		public string Url { get; set; }

		/// <summary>No one chooses a file: the panel is cancelled (0).</summary>
		public nint RunModal()
		{
			return 0;
		}
	}

	public class NSImage : NSObject
	{
		public NSImage(string fileName)
		{
		}

		public NSImage(NSData data)
		{
		}
	}

	public class NSPasteboard : NSObject
	{
		readonly Dictionary<string, string> strings = new Dictionary<string, string>();
		NSObject[] objects = new NSObject[0];

		public static NSPasteboard GeneralPasteboard { get; } = new NSPasteboard();

		public void ClearContents()
		{
			strings.Clear();
			objects = new NSObject[0];
		}

		public bool WriteObjects(NSObject[] objects)
		{
			this.objects = objects;
			return true;
		}

		public void DeclareTypes(string[] newTypes, NSObject newOwner)
		{
			// This only clears the contents. The types and owner are not recorded, unlike AppKit,
			// which declares them.
			ClearContents();
		}

		public bool SetStringForType(string str, string type)
		{
			strings[type] = str;
			return true;
		}
	}

	public static class NSColorSpace
	{
		public const string DeviceRGB = "NSDeviceRGBColorSpace";
	}

	public enum NSBitmapFormat : ulong
	{
		AlphaFirst = 1
	}

	public enum NSBitmapImageFileType : ulong
	{
		Png = 4
	}

	public class NSBitmapImageRep : NSObject
	{
		public NSBitmapImageRep(IntPtr planes, nint width, nint height, nint bps, nint spp, bool alpha, bool isPlanar, string colorSpaceName, NSBitmapFormat bitmapFormat, nint rBytes, nint pBits)
		{
		}

		/// <summary>Nothing is drawn, so the representation holds no bytes.</summary>
		public NSData RepresentationUsingTypeProperties(NSBitmapImageFileType storageType, NSObject properties)
		{
			return NSData.FromArray(new byte[0]);
		}
	}

	public class NSGraphicsContext : NSObject
	{
		public static NSGraphicsContext CurrentContext { get; set; }

		public static void GlobalSaveGraphicsState()
		{
		}

		public static void GlobalRestoreGraphicsState()
		{
		}

		public static NSGraphicsContext FromBitmap(NSBitmapImageRep bitmapRep) => new NSGraphicsContext();

		public CGContext GraphicsPort { get; } = new CGContext();
	}
}
