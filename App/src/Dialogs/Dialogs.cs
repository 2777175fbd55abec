/*
 * Builds three modal windows on BetterModalController: a debug-info window, an about window and a
 * plain message box. Each keeps its controller in a private field behind the GetController and
 * SetController overrides. The debug window counts clicks on one link, and four clicks within 1.5
 * seconds bring up an alert with version and debug text. The message box adds one button per
 * caption from right to left and sizes a text view to fit the message. It reports the clicked
 * index, or a cancellation on close, through a TaskCompletionSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using CoreGraphics;
using App.Shell;
using App.Strings;
using LicenseCore;

namespace Dialogs
{
    public class DebugInfoWindow : PingPlotter.Mac.BetterModalController
    {
        /// <summary>
        /// Backing field for the GetController and SetController overrides.
        /// </summary>
        private PingPlotter.Mac.BetterModalController controller;
        /// <summary>
        /// Timestamps of recent clicks on the matching link; RegisterClick leaves at most three
        /// between calls, so the head is the click three before the newest.
        /// </summary>
        private readonly Queue<DateTime> clickTimes;

        /// <summary>
        /// Builds the window from two StringTable strings, wraps it, shows it at once and returns
        /// the shown controller.
        /// </summary>
        public static DebugInfoWindow Create()
        {
            Ge window = new Ge(false, StringTable.GM(), StringTable.Bu(), null);
            DebugInfoWindow debugInfo = new DebugInfoWindow(window);
            debugInfo.Show();
            return debugInfo;
        }

        private DebugInfoWindow(Ge window) : base(window)
        {
            clickTimes = new Queue<DateTime>();
            // Hands OnLinkClicked to the window as a Ge.pc so clicks on its links reach
            // RegisterClick.
            window.A(new Ge.pc(OnLinkClicked));
        }

        protected override PingPlotter.Mac.BetterModalController GetController()
        {
            return controller;
        }

        protected override void SetController(PingPlotter.Mac.BetterModalController value)
        {
            controller = value;
        }

        /// <summary>
        /// Returns true only for the StringTable.Gm() link, after counting the click; null or any
        /// other link returns false.
        /// </summary>
        private bool OnLinkClicked(string link)
        {
            if (link != null && link == StringTable.Gm())
            {
                RegisterClick();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works as a sliding window over the last four clicks. Clicks at 0, 0.4, 0.9 and 1.3 s
        /// give 1.3 − 0 = 1.3 ≤ 1.5, so the alert shows. A fifth click at 1.8 s is compared with
        /// 0.4 s, giving 1.4 s, so it shows again.
        /// </summary>
        private void RegisterClick()
        {
            clickTimes.Enqueue(DateTime.UtcNow);
            if (clickTimes.Count < 4)
            {
                return;
            }
            // The oldest stamp is dropped whether or not the test passes, so slow clicks age out
            // one per new click.
            DateTime firstClick = clickTimes.Dequeue();
            if (DateTime.UtcNow - firstClick <= TimeSpan.FromSeconds(1.5))
            {
                string info = string.Concat(StringTable.BJ(), AppVersion.Get());
                info += StringTable.GN();
                info += string.Join(Environment.NewLine, AppDelegate.b().GetDebugInfo(true, true));
                // Trims runs of '=' and newline characters from both ends of the assembled text
                // only, not from the middle.
                info = info.Trim('=', '\n');
                AlertDialog.Show(StringTable.Bj(), info, NSAlertStyle.Informational);
            }
        }
    }

    public class AboutWindow : PingPlotter.Mac.BetterModalController
    {
        private PingPlotter.Mac.BetterModalController controller;

        public static AboutWindow Create()
        {
            Ge window = new Ge(false, StringTable.Gn(), StringTable.Bu(), null);
            AboutWindow about = new AboutWindow(window);
            about.Show();
            return about;
        }

        private AboutWindow(Ge window) : base(window)
        {
        }

        protected override PingPlotter.Mac.BetterModalController GetController()
        {
            return controller;
        }

        protected override void SetController(PingPlotter.Mac.BetterModalController value)
        {
            controller = value;
        }

        /// <summary>
        /// Casts the inherited window to Ge; instances come only from Create, which passes a Ge, so
        /// the cast holds for them.
        /// </summary>
        protected Ge GetWindow()
        {
            return (Ge)window;
        }
    }

    /// <summary>
    /// The task from GetCompletionSource completes once: with a button index on click, or cancelled
    /// when the window closes first.
    /// </summary>
    public class MessageBoxWindow : PingPlotter.Mac.BetterModalController
    {
        private PingPlotter.Mac.BetterModalController controller;
        private TaskCompletionSource<int> completionSource;
        private readonly List<NSButton> buttonList;
        private readonly NSTextView messageView;

        public static MessageBoxWindow ShowMessage(string title, string message, params string[] buttons)
        {
            // Starts at 330 by 155 points; the constructor may make it taller to fit the message
            // but never wider.
            NSWindow window = new NSWindow(new CGRect(0f, 0f, 330f, 155f), NSWindowStyle.Titled, NSBackingStore.Buffered, false) { AutorecalculatesKeyViewLoop = true };
            MessageBoxWindow messageBox = new MessageBoxWindow(window, title, message, buttons);
            messageBox.Show();
            return messageBox;
        }

        /// <summary>
        /// Awaiting the task yields the zero-based index of the clicked caption; closing without a
        /// click cancels it, so awaiters get a TaskCanceledException.
        /// </summary>
        public static Task<int> ShowMessageAsync(string title, string message, params string[] buttons)
        {
            MessageBoxWindow messageBox = ShowMessage(title, message, buttons);
            return messageBox.GetCompletionSource().Task;
        }

        public TaskCompletionSource<int> GetCompletionSource()
        {
            return completionSource;
        }

        private void SetCompletionSource(TaskCompletionSource<int> value)
        {
            completionSource = value;
        }

        protected override PingPlotter.Mac.BetterModalController GetController()
        {
            return controller;
        }

        protected override void SetController(PingPlotter.Mac.BetterModalController value)
        {
            controller = value;
        }

        private MessageBoxWindow(NSWindow window, string title, string message, params string[] buttons) : base(window)
        {
            buttonList = new List<NSButton>();
            // Created before any button exists, so every Activated handler completes the same
            // source.
            SetCompletionSource(new TaskCompletionSource<int>());
            // A null title falls back to AppDelegate.a().
            window.Title = title ?? AppDelegate.a();
            for (int i = 0; i < buttons.Length; i++)
            {
                // A fresh copy per iteration, because the for variable i is shared across
                // iterations and lambdas capturing it would all see buttons.Length.
                int index = i;
                NSButton button = new NSButton();
                button.BezelStyle = NSBezelStyle.RegularSquare;
                button.Title = buttons[i];
                button.SizeToFit();
                NSButton previous = buttonList.LastOrDefault();
                // The first button starts from the window's right edge at y = 10; each later one
                // starts from the previous button's origin. Each then moves left by its own width
                // plus 8. With widths 80 and 70 on the 330-point window: 330 − 88 = 242, then 242
                // − 78 = 164.
                CGPoint origin = previous == null ? new CGPoint(window.Frame.Width, (nfloat)10) : previous.Frame.Location;
                origin.X = origin.X - (button.Frame.Width + (nfloat)8);
                button.SetFrameOrigin(origin);
                button.Activated += (sender, e) =>
                {
                    // SetResult runs before ForceClose, so a later TrySetCanceled in Closed leaves
                    // the index in place.
                    GetCompletionSource().SetResult(index);
                    ForceClose();
                };
                buttonList.Add(button);
                window.ContentView.AddSubview(button);
            }
            // The text view spans the full width above the first button's frame bottom; with no
            // captions First() throws, so at least one button is required.
            messageView = new NSTextView(new CGRect((nfloat)0, buttonList.First().Frame.Bottom, window.ContentView.Bounds.Width, window.ContentView.Bounds.Height - buttonList.First().Frame.Bottom));
            messageView.Editable = false;
            messageView.BackgroundColor = NSColor.Clear;
            messageView.AutoresizingMask = NSViewResizingMask.WidthSizable;
            messageView.Value = message;
            // The inset is set before SizeToFit, so the measured height includes the 20-point
            // padding.
            messageView.TextContainerInset = new CGSize(20f, 20f);
            messageView.SizeToFit();
            // For example, text measuring 120 above a button whose frame bottom is 31 needs 151
            // points of content height.
            nfloat requiredHeight = messageView.Frame.Height + buttonList.First().Frame.Bottom;
            // The window only grows to fit the text; it never shrinks below its first size. The
            // frame adds the title bar to the content height.
            if (requiredHeight > window.ContentView.Bounds.Height)
            {
                CGRect frame = window.Frame;
                frame.Height = requiredHeight + window.Frame.Height - window.ContentView.Bounds.Height;
                window.SetFrame(frame, true);
            }
            window.ContentView.AddSubview(messageView);
        }

        /// <summary>
        /// TrySetCanceled does nothing once a button has set the result, so only a close without a
        /// click cancels the task.
        /// </summary>
        public override void Closed()
        {
            GetCompletionSource().TrySetCanceled();
        }
    }
}
