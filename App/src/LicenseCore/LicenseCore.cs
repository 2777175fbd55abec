/*
 * Declares license result and error enums, flag sets, a resource reader, menu items for sessions
 * and shares, and the modal license and welcome windows. Each window passes a StringTable page, a
 * bool and a second string to ModalControllerBase, and keeps its controller behind GetController
 * and SetController. The two countdown windows poll a 100 ms repeating timer and compare DateShown
 * plus a delay with the current UTC time to rewrite the close button's title. The welcome window
 * also returns false from CanClose while its countdown runs. The license windows react to one link
 * or a Return in an input field and validate a key through AppDelegate.b(). They then either hand
 * a GL result to BEJ or apply the license and close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using LiteHtmlSharp.Mac;
using App.Shell;
using App.Strings;
using LicenseCore;

namespace LicenseCore {
	/// <summary>
	/// Only Succeeded is used in this file, set on the GL result built after a key is validated.
	/// </summary>
	public enum ResultKind : int
	{
		Unknown = 0,
		Cancelled = 1,
		Failed = 2,
		Succeeded = 3,
		Pending = 4,
	}

	/// <summary>
	/// Reads a resource by path as bytes, as text or as an open stream.
	/// </summary>
	public interface IResourceStore
	{
		byte[] ReadBytes(string path);
		string ReadText(string path);
		System.IO.Stream OpenStream(string path);
	}

	/// <summary>
	/// Supplies the feature items on each call as a read-only list.
	/// </summary>
	public delegate IReadOnlyList<Callbacks.FeatureItem> FeatureListProvider();
}
namespace WindowSupport {
    /// <summary>
    /// A default ActionEntry has both Title and OnClick null.
    /// </summary>
    public struct ActionEntry
    {
        public string Title;
        public System.Action OnClick;
    }

	/// <summary>
	/// All values are negative and fit in a short; -11 has no name, so casting it gives an unnamed
	/// value whose ToString is the number itself.
	/// </summary>
	public enum ErrorCode : short
	{
		Unknown = -1,
		Timeout = -2,
		Denied = -3,
		Expired = -4,
		Invalid = -5,
		Revoked = -6,
		Offline = -7,
		Throttled = -8,
		Conflict = -9,
		NotFound = -10,
		Corrupt = -12
	}

	/// <summary>
	/// Values 1 through 128 are single flags; MaskHigh (61440) is exactly Flag4K | Flag8K | Flag16K
	/// | Flag32K, that is 4096 + 8192 + 16384 + 32768.
	/// </summary>
	[System.FlagsAttribute]
	public enum WindowOptions : ushort {
		Visible = 1,
		Enabled = 2,
		Focused = 4,
		Selected = 8,
		Pinned = 64,
		Checked = 16,
		Expanded = 32,
		Locked = 128,
		MaskHigh = 61440,
		Flag4K = 4096,
		Flag8K = 8192,
		Flag32K = 32768,
		Flag16K = 16384
	}

	/// <summary>
	/// Many names share a value: Read, ReadLegacy, ReadFlag and ReadMode are all 1, and NoAccess
	/// and Empty are 0, so ToString may print any one alias. HighBits is Bit31 | Bit30 and
	/// Low24Bits is 2^24 − 1. Bits20To23 is Bit20 through Bit23, and HighMask is the complement of
	/// Low20Bits: 4294967295 − 1048575 = 4293918720.
	/// </summary>
	[System.FlagsAttribute]
	public enum DisplayFlags : uint {
		NoAccess = 0,
		Page4K = 4096,
		Page8K = 8192,
		Read = 1,
		ReadLegacy = 1,
		Bit24 = 16777216,
		Empty = 0,
		Bit30 = 1073741824,
		Bit31 = 2147483648,
		HighBits = 3221225472,
		HighBitsLegacy = 3221225472,
		Low24Bits = 16777215,
		ReadFlag = 1,
		Write = 2,
		Execute = 4,
		Append = 8,
		Delete = 16,
		Share = 32,
		Lock = 64,
		Hidden = 128,
		TopBit = 2147483648,
		Bit30Alt = 1073741824,
		Bit29 = 536870912,
		Bit28 = 268435456,
		Bit27 = 134217728,
		Bit26 = 67108864,
		Bit25 = 33554432,
		Bit23 = 8388608,
		Bit22 = 4194304,
		Bit21 = 2097152,
		Bit20 = 1048576,
		Bits20To23 = 15728640,
		Low20Bits = 1048575,
		HighMask = 4293918720,
		TopBitAlt = 2147483648,
		Bit30Second = 1073741824,
		Bit29Alt = 536870912,
		Bit28Alt = 268435456,
		ReadMode = 1,
		WriteMode = 2,
		ExecuteMode = 4,
		AppendMode = 8,
	}
}
namespace ModalWindows {
    public class SessionMenuItem : SessionMenuItemBase {
        /// <summary>
        /// Set once in the constructor; the base receives only the session's ID and end time.
        /// </summary>
        private Seldevel.Persistence.ISessionSnapshot session;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionMenuItem"/> class.
        /// </summary>
        public SessionMenuItem(NSMenu appMenu, NSMenuItem statusItem, Seldevel.Persistence.ISessionSnapshot session)
            : base(appMenu, statusItem, session.SessionID, session.EndTime)
        {
            // The base call reads session.SessionID and EndTime first, so a null session throws
            // before this line runs.
            SetSession(session);
        }

        public Seldevel.Persistence.ISessionSnapshot GetSession()
        {
            return session;
        }

        protected void SetSession(Seldevel.Persistence.ISessionSnapshot value)
        {
            session = value;
        }
    }

    /// <summary>
    /// Keeps no reference to the share entry; only its Target and DisplayDate reach the base.
    /// </summary>
    public class ShareMenuItem : SessionMenuItemBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShareMenuItem"/> class.
        /// </summary>
        public ShareMenuItem(NSMenu appMenu, NSMenuItem statusItem, Seldevel.Share.ShareEntry sessionizedData)
            : base(appMenu, statusItem, sessionizedData.Target, sessionizedData.DisplayDate)
        {
        }
    }

    /// <summary>
    /// Shows the welcome page. While a countdown runs, CanClose returns false. The window closes
    /// itself when it loses key status or when the time runs out.
    /// </summary>
    public class WelcomeCountdownWindow : Dialogs.ModalControllerBase
    {
        private PingPlotter.Mac.BetterModalController controller;
        /// <summary>
        /// Cleared when the countdown is stopped; CanClose returns its negation.
        /// </summary>
        private bool countdownActive;
        /// <summary>
        /// Non-null only while the countdown runs, which is what OnDidResignKey, StopCountdown and
        /// Closed test.
        /// </summary>
        private NSTimer countdownTimer;

        public WelcomeCountdownWindow(bool countdown, bool alternate = false)
            : base(StringTable.iS(), false, alternate ? StringTable.@is() : StringTable.Bu())
        {
            // With no positive delay there is no countdown, so nothing holds off closing.
            countdownActive = countdown && WelcomeDelaySeconds > 0;
            ((NSWindow)GetWindow()).DidResignKey += OnDidResignKey;
            GetWindow().LiteHtmlView.CustomTagViewHasSetup += OnCustomTagViewSetup;
            // Registers StopCountdown with the window as a Ge.pb.
            GetWindow().A(new Ge.pb(StopCountdown));
            // With no positive delay no timer is created.
            if (countdown && WelcomeDelaySeconds > 0)
            {
                // Ticks every 100 ms so the rounded seconds in the button title change promptly.
                countdownTimer = NSTimer.CreateRepeatingScheduledTimer(TimeSpan.FromMilliseconds(100d), OnTimerTick);
            }
        }

        protected override PingPlotter.Mac.BetterModalController GetController()
        {
            return controller;
        }

        protected override void SetController(PingPlotter.Mac.BetterModalController value)
        {
            controller = value;
        }

        private LiteHtmlNSButton CloseButton
        {
            get
            {
                // Looked up afresh on each access; it is null until the HTML view has built the
                // button with ID StringTable.Jp(), which is why the tick and setup handlers check
                // it.
                return (LiteHtmlNSButton)GetWindow().LiteHtmlView.ViewElements.FirstOrDefault(view => view is LiteHtmlNSButton && ((LiteHtmlNSButton)view).ID == StringTable.Jp());
            }
        }

        private int WelcomeDelaySeconds
        {
            get
            {
                // ShowWelcomeScreen values of zero or below give 0, which turns the countdown off.
                if (AppDelegate.H().ShowWelcomeScreen > 0)
                {
                    return AppDelegate.H().ShowWelcomeScreen;
                }
                return 0;
            }
        }

        private int SecondsRemaining
        {
            // Uses Math.Round's default round-to-even rule. With a 5 s delay and 4.6 s elapsed,
            // 0.4 rounds to 0, and exactly 0.5 left also rounds to 0. So the window can close up
            // to half a second early.
            get { return (int)Math.Round((DateShown.AddSeconds(WelcomeDelaySeconds) - DateTime.UtcNow).TotalSeconds); }
        }

        /// <summary>
        /// Acts only while a timer exists; it then allows closing and switches the title to the
        /// StringTable.ak() text.
        /// </summary>
        private void StopCountdown()
        {
            if (countdownTimer != null)
            {
                countdownTimer.Invalidate();
                countdownTimer = null;
                countdownActive = false;
                UpdateButtonTitle();
            }
        }

        private void OnDidResignKey(object sender, EventArgs e)
        {
            if (countdownTimer != null)
            {
                ForceClose();
            }
        }

        private void OnCustomTagViewSetup(ICustomTagView view)
        {
            if (CloseButton != null)
            {
                UpdateButtonTitle();
            }
        }

        protected override bool CanClose()
        {
            return !countdownActive;
        }

        private void UpdateButtonTitle()
        {
            int remaining = SecondsRemaining;
            // Shows the whole seconds left while counting, otherwise the StringTable.ak() text.
            string text = countdownActive && remaining > 0 ? remaining.ToString() : StringTable.ak();
            // The button's Value is the format pattern and its {0} receives the text; only Title
            // is overwritten, so each update starts again from the same pattern.
            CloseButton.Title = string.Format(CloseButton.Value, text);
        }

        private void OnTimerTick(NSTimer timer)
        {
            if (CloseButton != null)
            {
                UpdateButtonTitle();
            }
            // Closes on its own once the rounded remaining time reaches zero.
            if (SecondsRemaining <= 0)
            {
                ForceClose();
            }
        }

        public override void Closed()
        {
            // Invalidating stops further ticks after closing; clearing the field also keeps
            // OnDidResignKey from calling ForceClose again.
            base.Closed();
            if (countdownTimer != null)
            {
                countdownTimer.Invalidate();
                countdownTimer = null;
            }
        }
    }

    /// <summary>
    /// Shows the trial page. With a countdown, the window has no close control for 10 seconds, then
    /// becomes closable and the timer stops.
    /// </summary>
    public class TrialCountdownWindow : Dialogs.ModalControllerBase
    {
        private PingPlotter.Mac.BetterModalController controller;
        /// <summary>
        /// Readonly and never cleared, so the title falls back to the StringTable.ak() text only
        /// because SecondsRemaining drops to zero or below.
        /// </summary>
        private readonly bool countdownActive;
        private NSTimer countdownTimer;

        public TrialCountdownWindow(bool isModal, bool countdown)
            : base(StringTable.iT(), isModal, StringTable.Bu())
        {
            countdownActive = countdown;
            GetWindow().LiteHtmlView.CustomTagViewHasSetup += OnCustomTagViewSetup;
            if (countdown)
            {
                ((NSWindow)GetWindow()).StyleMask = NSWindowStyle.Titled;
                countdownTimer = NSTimer.CreateRepeatingScheduledTimer(TimeSpan.FromMilliseconds(100d), OnTimerTick);
            }
        }

        protected override PingPlotter.Mac.BetterModalController GetController()
        {
            return controller;
        }

        protected override void SetController(PingPlotter.Mac.BetterModalController value)
        {
            controller = value;
        }

        private LiteHtmlNSButton CloseButton
        {
            get
            {
                return (LiteHtmlNSButton)GetWindow().LiteHtmlView.ViewElements.FirstOrDefault(view => view is LiteHtmlNSButton && ((LiteHtmlNSButton)view).ID == StringTable.Jp());
            }
        }

        private int SecondsRemaining
        {
            // Fixed 10-second delay, rounded as in the welcome window: at 9.6 s elapsed, 0.4
            // rounds to 0.
            get { return (int)Math.Round((DateShown.AddSeconds(10d) - DateTime.UtcNow).TotalSeconds); }
        }

        private void OnCustomTagViewSetup(ICustomTagView view)
        {
            if (CloseButton != null)
            {
                UpdateButtonTitle();
            }
        }

        private void UpdateButtonTitle()
        {
            int remaining = SecondsRemaining;
            string text = countdownActive && remaining > 0 ? remaining.ToString() : StringTable.ak();
            CloseButton.Title = string.Format(CloseButton.Value, text);
        }

        private void OnTimerTick(NSTimer timer)
        {
            if (CloseButton != null)
            {
                UpdateButtonTitle();
            }
            if (SecondsRemaining <= 0)
            {
                ((NSWindow)GetWindow()).StyleMask = NSWindowStyle.Titled | NSWindowStyle.Closable;
                countdownTimer.Invalidate();
            }
        }

        public override void Closed()
        {
            base.Closed();
            if (countdownTimer != null)
            {
                countdownTimer.Invalidate();
                countdownTimer = null;
            }
        }
    }

    /// <summary>
    /// Modal window that validates the stored license key when its StringTable.GK() link is
    /// clicked.
    /// </summary>
    public class LicenseActivationWindow : Dialogs.ModalControllerBase
    {
        private PingPlotter.Mac.BetterModalController controller;

        public LicenseActivationWindow()
            : base(StringTable.it(), true, StringTable.Bu())
        {
            GetWindow().A(new Ge.pc(OnLinkClicked));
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
        /// Returns true only for that link, after starting validation without awaiting it.
        /// </summary>
        private bool OnLinkClicked(string link)
        {
            if (link != null && link == StringTable.GK())
            {
                ValidateLicense();
                return true;
            }
            return false;
        }

        private async void ValidateLicense()
        {
            // Uses the stored key code and username from AppDelegate.D(), with D().T() as the
            // third argument.
            Seldevel.Licensing.ILicense license = await AppDelegate.b().ValidateLicenseKey(AppDelegate.D().LicenseKeyCode, AppDelegate.D().Username, AppDelegate.D().T(), null);
            GL result = new GL();
            result.A(ResultKind.Succeeded);
            result.A(license);
            // Hands the GL result with the license to BEJ, then closes the window.
            BEJ.TrySetResult(result);
            ForceClose();
        }
    }

    /// <summary>
    /// Modal window showing the StringTable.iU() page, with no handlers of its own.
    /// </summary>
    public class InfoWindow : Dialogs.ModalControllerBase
    {
        private PingPlotter.Mac.BetterModalController controller;

        public InfoWindow()
            : base(StringTable.iU(), true, StringTable.Bu())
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
    }

    /// <summary>
    /// Collects a username and key code; SubmitLicense checks and validates them, then either
    /// returns the license through BEJ or applies it.
    /// </summary>
    public class LicenseEntryWindow : Dialogs.ModalControllerBase
    {
        private PingPlotter.Mac.BetterModalController controller;

        public LicenseEntryWindow(bool isModal)
            : base(StringTable.iu(), isModal, StringTable.Bu())
        {
            GetWindow().A(new Ge.pc(OnLinkClicked));
            // Focus starts in the username field; Return in either field submits.
            UserNameField.BecomeFirstResponder();
            UserNameField.Activated += OnFieldActivated;
            KeyCodeField.Activated += OnFieldActivated;
            // Prefills only for a non-free, IsOK state with a stored key code; the username is cut
            // to its first 39 characters, so a 45-character name shows 39.
            if (!AppDelegate.D().IsFreeMode() && AppDelegate.D().IsOK && !string.IsNullOrEmpty(AppDelegate.D().LicenseKeyCode))
            {
                KeyCodeField.StringValue = AppDelegate.D().LicenseKeyCode;
                if (!string.IsNullOrEmpty(AppDelegate.D().Username))
                {
                    UserNameField.StringValue = AppDelegate.D().Username.Length <= 39 ? AppDelegate.D().Username : AppDelegate.D().Username.Substring(0, 39);
                }
            }
        }

        protected override PingPlotter.Mac.BetterModalController GetController()
        {
            return controller;
        }

        protected override void SetController(PingPlotter.Mac.BetterModalController value)
        {
            controller = value;
        }

        private NSTextField UserNameField
        {
            // The first LiteHtmlNSInput on the page is the username and the last is the key code.
            // With a single input, both properties refer to the same field. With none, First and
            // Last throw.
            get { return (NSTextField)GetWindow().LiteHtmlView.ViewElements.First(view => view is LiteHtmlNSInput); }
        }

        private NSTextField KeyCodeField
        {
            get { return (NSTextField)GetWindow().LiteHtmlView.ViewElements.Last(view => view is LiteHtmlNSInput); }
        }

        private void OnFieldActivated(object sender, EventArgs e)
        {
            SubmitLicense();
        }

        private bool OnLinkClicked(string link)
        {
            if (link != null && link == StringTable.iV())
            {
                SubmitLicense();
                return true;
            }
            return false;
        }

        private CGRect GetScreenRect(NSView view)
        {
            // A null target view converts the bounds into window coordinates, which
            // ConvertRectToScreen then maps to screen coordinates for placing the hint.
            CGRect windowRect = view.ConvertRectToView(view.Bounds, null);
            return ((NSWindow)GetWindow()).ConvertRectToScreen(windowRect);
        }

        private async void SubmitLicense()
        {
            string errorMessage = null;
            try
            {
                b.ParsedLicenseKey keyInfo = null;
                string userName = UserNameField.StringValue;
                // Whitespace-only counts as empty. Focus moves to the field, a hint appears at its
                // bottom centre, and nothing else runs.
                if (string.IsNullOrWhiteSpace(userName))
                {
                    UserNameField.BecomeFirstResponder();
                    CGRect rect = GetScreenRect(UserNameField);
                    AlertPresenter.A(LocalizationResources.Strings.LicenseEntryUsernameRequired, new CGPoint(RectangleFExtensions.GetMidX(rect), rect.Bottom));
                    return;
                }
                string keyCode = KeyCodeField.StringValue;
                if (string.IsNullOrWhiteSpace(keyCode))
                {
                    KeyCodeField.BecomeFirstResponder();
                    CGRect rect = GetScreenRect(KeyCodeField);
                    AlertPresenter.A(LocalizationResources.Strings.LicenseEntryKeycodeRequired, new CGPoint(RectangleFExtensions.GetMidX(rect), rect.Bottom));
                    return;
                }
                if (!AppDelegate.b().CanApplyLicenseKey(keyCode, out keyInfo, out errorMessage))
                {
                    KeyCodeField.BecomeFirstResponder();
                    CGRect rect = GetScreenRect(KeyCodeField);
                    // Key errors are anchored at the field's vertical middle, Bottom − Height / 2,
                    // half a field height from where the empty-field hints sit.
                    AlertPresenter.A(errorMessage, new CGPoint(RectangleFExtensions.GetMidX(rect), rect.Bottom - rect.Height / 2));
                    return;
                }
                // Resets HideMaintReminderTill to DateTime.MinValue and saves the settings before
                // validation, so this happens even if validation then fails.
                AppDelegate.H().HideMaintReminderTill = default(DateTime);
                AppDelegate.g().SaveClientSettings(AppDelegate.g().GetClientSettings());
                Seldevel.Licensing.ILicense license = await AppDelegate.b().ValidateLicenseKey(keyCode, userName, null, null);
                // When license.G() is set and keyInfo.e() is true, the message is shown as a sheet
                // and nothing is applied or returned.
                if (license.G() != null && keyInfo.e())
                {
                    string message = license.G().ShortDisplayMessage;
                    NSAlert alert = NSAlert.WithMessage(message, LocalizationResources.Strings.DialogOkayButton, null, null, LocalizationResources.Strings.LicenseServerCheckRequired);
                    alert.BeginSheet((NSWindow)GetWindow());
                    return;
                }
                bool apply = true;
                // mode always ends up as license.f(); apply turns false only when the current
                // status differs and Gh.A returns false for the new one.
                Seldevel.Licensing.LicenseStatusMode mode = license.f();
                if (AppDelegate.D().Status != license.f())
                {
                    if (Gh.A(license.f()))
                    {
                        mode = license.f();
                    }
                    else
                    {
                        apply = false;
                    }
                }
                if (apply)
                {
                    // With BEi set, the result carrying the license and mode goes to BEJ and the
                    // window stays open; otherwise the license is applied here and the window
                    // closes.
                    if (BEi)
                    {
                        GL result = new GL();
                        result.A(ResultKind.Succeeded);
                        result.A(license);
                        result.A(mode);
                        BEJ.TrySetResult(result);
                    }
                    else
                    {
                        license.Apply(mode);
                        ForceClose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the awaited validation, is reported on this
                // window instead of escaping the async void method.
                ErrorReporter.Instance().AlertOnWindow(ex, false, (NSWindow)GetWindow(), null, null);
            }
        }
    }

    /// <summary>
    /// Modal window showing the StringTable.iX() page, with no handlers of its own.
    /// </summary>
    public class ReminderWindow : Dialogs.ModalControllerBase
    {
        private PingPlotter.Mac.BetterModalController controller;

        public ReminderWindow()
            : base(StringTable.iX(), true, StringTable.Bu())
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
    }
}
