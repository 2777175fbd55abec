/*
 * Runs the macOS application delegate's window, lifecycle and license-gated behaviour. It creates,
 * finds, restores and arranges trace and summary windows, saves their layout into the running
 * squad's workspace, and handles file opening, reopen and termination. The window list from
 * GetWindows and the server from GetPingServer are the state nearly every method shares. Trace
 * windows enter that list in CreateTraceWindow with SaveWorkspaceSafely as their save handler,
 * leave it through RemoveWindow when closed, and are read back by SaveWorkspace and
 * BuildWindowStates. TerminateApplication sets isTerminating so that ApplicationShouldTerminate
 * answers at once on the next request, and event handlers keep the sentinel, magneto and
 * connection flags in step with the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using App.Strings;
using AppKit;
using CoreGraphics;
using CoreServices;
using Dialogs;
using Foundation;
using LicenseCore;
using MagHubClient;
using ModalWindows;
using Newtonsoft.Json.Linq;
using PingPlotter.Mac;
using Security;
using WindowSupport;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.Persistence;
using Seldevel.Settings;
using Seldevel.ViewModel;

namespace App.Shell
{
    public partial class AppDelegate : NSApplicationDelegate
    {
        private void OnAgentEnablementChanged(IAgentEnablementChangedArgs args)
        {
            // The flag is stored for both values, but the main window is opened only when the
            // agent becomes enabled; disabling it leaves the open windows alone.
            SetSentinelEnabled(args.Enabled);
            if (args.Enabled)
            {
                OpenMainWindow();
            }
        }

        private void OnCloudConnectError(Exception exception)
        {
            // Only the two cloud-connect exception types get a dialog; any other exception
            // reaching this handler is ignored. Each dialog's follow-up runs only when
            // AlertDialog.A returns true.
            if (exception is CloudConnectConfigException)
            {
                bool result = AlertDialog.A(StringTable.o(), exception.Message);
                if (result)
                {
                    OpenMainWindow();
                }
            }

            if (exception is CloudConnectLicenseException)
            {
                bool result = AlertDialog.A(StringTable.P(), exception.Message);
                if (result)
                {
                    // A license failure sends the user to a fresh license entry window rather than
                    // the main window.
                    new LicenseEntryWindow(false).Show();
                }
            }
        }

        private void OpenMainWindow()
        {
            // The main trace window is held as a single instance, so repeated calls show the same
            // window again.
            Dialogs.MainTraceWindow.Instance().Show();
        }

        public void AddStateChanged(Action action)
        {
            // Adds a subscriber without a lock: read the current delegate, build the combined one,
            // and CompareExchange installs it only if the field still holds what was read. If
            // another thread changed the field meanwhile, the loop retries with the newer value,
            // so no concurrent add or remove is lost.
            Action action2 = stateChangedHandlers;
            Action action3;
            do
            {
                action3 = action2;
                var value = (Action)Delegate.Combine(action3, action);
                action2 = System.Threading.Interlocked.CompareExchange(ref stateChangedHandlers, value, action3);
            }
            while (action2 != action3);
        }

        public void RemoveStateChanged(Action action)
        {
            // Same compare-and-retry loop as AddStateChanged, with Delegate.Remove; removing a
            // handler that is not subscribed leaves the delegate unchanged and the loop ends after
            // one pass.
            Action action2 = stateChangedHandlers;
            Action action3;
            do
            {
                action3 = action2;
                var value = (Action)Delegate.Remove(action3, action);
                action2 = System.Threading.Interlocked.CompareExchange(ref stateChangedHandlers, value, action3);
            }
            while (action2 != action3);
        }

        private void OnConnectionStateChanged(MagHubClientConnectionState state)
        {
            // Subscribers are notified only on a real change, so a repeated report of the same
            // state raises nothing. The handlers run on whichever thread reported the state.
            if (GetConnectionState() != state)
            {
                SetConnectionState(state);
                stateChangedHandlers?.Invoke();
            }
        }

        public void OpenHelpPage()
        {
            // UseShellExecute lets the system open the string with its default handler instead of
            // starting it as an executable.
            Process.Start(new ProcessStartInfo(StringTable.p()) { UseShellExecute = true });
        }


        public async static Task ValidateLicenseAsync(ILicense license)
        {
            // Every status other than Free passes the license to UpInGrade.A; only Free goes to
            // DownGrade.A.
            if (license.Status != LicenseStatusMode.Free)
            {
                await UpInGrade.A(license);
            }
            else
            {
                await DownGrade.A();
            }
        }



        private void OnSquadStarted(ISquad squad)
        {
            // The activation policy is an AppKit property, so the change is queued onto the main
            // thread whatever thread starts the squad.
            BeginInvokeOnMainThread(
                () => SetDockIconVisible(true)
            );
        }

        /// <summary>
        /// Despite its name, this only sets dock icon visibility to true, on the main thread.
        /// </summary>
        private void RefreshMenuOnMainThread()
        {
            BeginInvokeOnMainThread(
                () => SetDockIconVisible(true)
            );
        }

        private void ReloadConfigurations()
        {
            // The new list is built in full before Configurations is cleared, so a failure while
            // reading the server leaves the previous entries in place.
            List<TraceIntervalItem> sources = GetPingServer().GetConfigurations().Select(k => new TraceIntervalItem(k)).ToList();
            Configurations.Clear();
            Configurations.AddRange(sources);
        }

        private void OnCloudConnectConfigChanged(ICloudConnectConfigChangedArgs configurationChangedArgs)
        {
            // Both flags are re-read from the server rather than taken from the event arguments,
            // so they always reflect the server's current values.
            SetMagnetoEnabled(GetPingServer().IsMagnetoEnabled());
            SetSentinelEnabled(GetPingServer().IsSentinelEnabled());
        }

        private void OnSettingsChanged(ISettingsChangedEventArgs eventArgs)
        {
            SetSentinelEnabled(GetPingServer().IsSentinelEnabled());
            SetMagnetoEnabled(GetPingServer().IsMagnetoEnabled());

            // The flags are updated on the calling thread; only ApplySettingsChange is queued to
            // the main thread, where UI work belongs.
            base.BeginInvokeOnMainThread(ApplySettingsChange);
        }


        /// <summary>
        /// Registered as each trace window's save handler; a failed save is logged so it never
        /// propagates into the window code that triggered it.
        /// </summary>
        private static void SaveWorkspaceSafely()
        {
            try
            {
                SaveWorkspace();
            }
            catch (Exception e)
            {
                ErrorReporter.Instance().Log(e);
            }
        }

        public static void CloseAllWindows()
        {
            // Modal controllers are closed first so that no sheet or modal session remains open
            // while the windows underneath are closed.
            BetterModalController.CloseAll();
            // The loop depends on each Close removing its window from the list, as the
            // RemoveWindow callback does for trace windows. If a window is still listed after
            // Close, the exception naming its type ends a loop that would otherwise repeat on that
            // window forever.
            while (GetWindows().Any())
            {
                var win = GetWindows().FirstOrDefault();
                if (win != null)
                {
                    win.Close();
                    if (GetWindows().Contains(win))
                    {
                        throw new Exception(StringTable.Q() + win.GetType());
                    }
                }
            }
        }

        private static async Task InitializeAsync()
        {
            await new EngineConnector().ConnectAsync();
        }

        /// <summary>
        /// Showing the dock icon goes through SetDockIconVisible, which can call back into this
        /// method. The recursion stops because the policy already matches on the second call.
        /// </summary>
        public static void ShowAllWindows()
        {
            SetDockIconVisible(true);
            NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
            var traceWindows = GetWindows();
            foreach (var traceWindow in traceWindows)
            {
                // Each window is brought to the front and made key in turn, so the last window in
                // the list ends up as the key window.
                traceWindow.Window.MakeKeyAndOrderFront(Shared());
            }
        }

        public static void HideApplication()
        {
            // Hides this application's windows; HideOtherApplications below hides every other
            // running application instead.
            NSApplication.SharedApplication.Hide(Shared());
        }

        public static void HideOtherApplications()
        {
            NSApplication.SharedApplication.HideOtherApplications(Shared());
        }

        public static void ToggleActivationPolicy()
        {
            // Reading the current state and asking for its opposite turns the dock icon on or off,
            // and turning it on also brings the windows forward.
            SetDockIconVisible(!IsDockIconVisible());
        }

        public static bool IsDockIconVisible()
        {
            // Only the Regular policy counts as visible; Accessory and Prohibited both report
            // false.
            return NSApplication.SharedApplication.ActivationPolicy == NSApplicationActivationPolicy.Regular;
        }

        public static void SetDockIconVisible(bool value)
        {
            // Acts only when the state differs. It then flips the policy to the opposite of the
            // current one, and brings every window forward whenever the result reports
            // "visible".
            if (IsDockIconVisible() != value)
            {
                NSApplication.SharedApplication.ActivationPolicy = IsDockIconVisible() ? NSApplicationActivationPolicy.Prohibited : NSApplicationActivationPolicy.Regular;
                if (IsDockIconVisible())
                {
                    ShowAllWindows();
                }
            }
        }

        public static NSImage LoadImage(string what)
        {
            // The image is looked up in the main bundle by name, with the resource type and
            // directory taken from the string table.
            return new NSImage(NSBundle.MainBundle.PathForResource(what, StringTable.q(), StringTable.R()));
        }

        public static void QuitApplication()
        {
            try
            {
                // The workspace is saved before the handlers are detached, so this is the last
                // save; after it, the windows no longer call SaveWorkspaceSafely.
                SaveWorkspace();
                foreach (var window in GetWindows())
                {
                    window.Window.Delegate.RemoveSaveHandler(SaveWorkspaceSafely);
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Alert(ex, true);
            }

            // Disposal has its own try block, so a failed save still lets the server be disposed
            // and the application terminate.
            try
            {
                GetPingServer().Dispose();
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Alert(ex, true);
            }

            // TerminateApplication sets isTerminating first, so ApplicationShouldTerminate answers
            // at once and does not save or dispose a second time.
            TerminateApplication();
        }

        public static void RelaunchApplication()
        {
            try
            {
                SaveWorkspace();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Report(ex);
            }

            CloseAllWindows();
            // Windows are closed before the relaunch so their state is settled; the new instance
            // starts from the program folder and this one then terminates.
            LetsMove.Relaunch(WindowSupport.ProgramLocation.Folder().Invoke());
            TerminateApplication();
        }

        public async static Task ResetAsync()
        {
            await CollectHostInfo();
        }

        public static void PurgeAllData()
        {
            // Each step has its own try block, so a failure is logged and the later steps still
            // run. The collectors are closed before the summaries are deleted.
            try
            {
                SaveWorkspace();
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Log(ex);
            }

            try
            {
                CloseAllWindows();
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Log(ex);
            }

            try
            {
                GetPingServer().CloseCollectors();
                GetPingServer().DeleteAllSummaries();
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Log(ex);
            }
        }

        public static void TerminateApplication()
        {
            // The flag must be set before Terminate, because Terminate calls back into
            // ApplicationShouldTerminate, which checks it first.
            isTerminating = true;
            NSApplication.SharedApplication.Terminate(Shared());
        }

        public static async Task<(ILicense License, Boolean IsInitialStart)> CheckLicenseAsync(LicenseCore.Ge.pa progress)
        {
            // Returns the license together with a flag saying whether this is the first start, as
            // produced by LT.A for the given progress.
            return await new LT().A(progress);
        }

        public static bool MoveToApplicationsFolder(ref Authorization authorization)
        {
            // Both options are static settings on LetsMove, so they are set before every move
            // attempt rather than once.
            LetsMove.OnlyUseLocalAppsIfPreviouslyInstalled = true;
            LetsMove.UseBundleNameForDestination = true;
            LetsMove.MoveResult moveResult = LetsMove.MoveToApplicationsFolderIfNecessary(ref authorization, false, false, false);
            // Only an actual move counts as success; results such as already in place or declined
            // return false.
            return moveResult == LetsMove.MoveResult.SuccessMoved;
        }

        private void EnsureDefaultRoleHandler()
        {
            // The handler is written only when another bundle is registered, for all roles of the
            // content type, so an unchanged registration is not rewritten on every start.
            if (LaunchServices.GetDefaultRoleHandlerForContentType(StringTable.r(), LSRoles.All) != NSBundle.MainBundle.BundleIdentifier)
            {
                LaunchServices.SetDefaultRoleHandlerForContentType(StringTable.r(), NSBundle.MainBundle.BundleIdentifier, LSRoles.All);
            }
        }

        private void BeginActivity()
        {
            // Only one activity is started; the token is kept through SetActivity so that
            // WillTerminate can end it. UserInitiated with LatencyCritical asks macOS not to
            // throttle the process while it runs, for example through App Nap.
            if (GetActivity() == null)
            {
                SetActivity(NSProcessInfo.ProcessInfo.BeginActivity(NSActivityOptions.UserInitiated | NSActivityOptions.LatencyCritical, StringTable.S()));
            }
        }

        private void ReservedHook()
        {
        }

        public static async Task RefreshAsync(bool hasActivationPolicy = true)
        {
            // The workspace is saved before anything else, so the window layout is stored even if
            // the backup steps fail.
            SaveWorkspace();

            BetterModalController modalController = new BetterModalController();

            try
            {
                modalController.Show();
                // The configuration package is always exported to a backup file; the secured
                // configuration is saved beside it only when the server has one, using that
                // configuration type's file extension.
                var configurationProtectionTask = Task.Run(() =>
                {
                    string path = AppFolders.BackupFile(Seldevel.Common.Config.ConfigurationPackageFileExtension);
                    GetPingServer().ExportConfigurationPackage(path);

                    var securedConfiguration = GetPingServer().GetSecuredConfiguration();
                    if (securedConfiguration != null)
                    {
                        string path2 = AppFolders.BackupFile(GetPingServer().GetSecuredConfigurationType().MainFileExtension);
                        securedConfiguration.Save(path2);
                    }
                });

                // Log collection runs at the same time with a five-minute limit; its progress
                // callback is empty, so progress is not shown.
                var protectServiceLogsTask = LogsCollector.Collect((complete, total) =>
                {

                },TimeSpan.FromMinutes(5));
                var spreadSheetImportsTask = Task.Run(() =>
                {
                    SpreadsheetConfigurationExporter.ExportAll((complete, total) =>
                    {

                    }, 100);
                });

                // The three backup tasks run in parallel. Awaiting WhenAll rethrows only the first
                // failure, so a single exception is logged, and the modal is closed in finally
                // either way.
                await Task.WhenAll(configurationProtectionTask, protectServiceLogsTask, spreadSheetImportsTask);
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Log(ex);
            }
            finally
            {
                modalController.Close();
            }

            try
            {
                // Window restoration runs after the modal has closed. Every stored collector
                // session gets a trace window, and when none is stored a single empty trace window
                // is created instead.
                var sessionIds = GetPingServer().GetCollectorSessionData().Select(k => k.SessionID).ToArray();
                if (sessionIds.Length > 0)
                {
                    // A session that cannot be restored is reported; the others are still
                    // restored.
                    foreach (var sessionId in sessionIds)
                    {
                        try
                        {
                            OpenTraceWindow(sessionId);
                        }
                        catch (Exception ex)
                        {
                            ErrorReporter.Instance().Log(ex);
                        }
                    }
                }
                else
                {
                    CreateTraceWindow();
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Log(ex);
            }

            // Without any summary details a new summary window is created. Otherwise only the
            // first entry with a port of zero or more is used, and a window is opened for it only
            // when no open summary window already shows its UniqueID.
            var summaryServiceLinks = GetPingServer().GetSummaryDetails();
            if (summaryServiceLinks.Count == 0)
            {
                NSApplication.SharedApplication.BeginInvokeOnMainThread(async () => await CreateSummaryWindowAsync());
            }
            else
            {
                var summaryDetails = summaryServiceLinks.FirstOrDefault(r => r.Port >= 0);
                if (summaryDetails != null)
                {
                    bool foundOne = false;
                    foreach (var win in GetSummaryWindows())
                    {
                        if (win.GetWindowTarget().SummaryDetails != null)
                        {
                            if (win.GetWindowTarget().SummaryDetails.UniqueID == summaryDetails.UniqueID)
                            {
                                foundOne = true;
                                break;
                            }
                        }
                    }

                    if (!foundOne)
                    {
                        // Opening is queued to the main thread, and the summary is shown only
                        // after its window has finished opening.
                        NSApplication.SharedApplication.BeginInvokeOnMainThread(
                            async () =>
                            {
                                var sui = await OpenSummaryWindowAsync(null, summaryDetails);
                                sui.ShowSummary(summaryDetails.UniqueID);
                            }
                        );
                    }
                }
            }

            return;
        }

        public static void SaveWorkspace()
        {
            // Nothing is saved without a server or without open windows, and SaveWorkspace also
            // needs a running squad and at least one trace or summary window state. Example: one
            // trace window with null Properties yields an empty layout, so the stored workspace is
            // left as it was.
            if (GetPingServer() == null || GetWindows().Count == 0) return;

            ISquad squad = GetPingServer().GetRunningSquad();
            WindowStatesLayout layout = BuildWindowStates();
            if (squad != null)
            {
                if (layout.SummaryWindows.Any() || layout.TraceWindows.Any())
                {
                    WindowSupport.Workspaces.Save(squad, layout);
                }
            }
        }

        public static WindowStatesLayout BuildWindowStates()
        {
            var layout = new WindowStatesLayout();
            // A trace window counts only when its view model is a TraceSession with non-null
            // Properties; any other window is dropped from the layout.
            layout.TraceWindows = GetTraceWindows().Select(k => (k.ViewModel as TraceSession)?.Properties).Where(k => k != null).ToArray();
            layout.SummaryWindows = GetSummaryWindows().Select(k => k.Properties).Where(k => k != null).ToArray();
            return layout;
        }

        public static Seldevel.Common.SeldevelRect ClampRectSize(Seldevel.Common.SeldevelRect defaultRect)
        {
            // The comparison is strict: a width of 200 or less, including 0 and negative values,
            // becomes DefaultWidth. Example: width 150 becomes DefaultWidth, while 201 is kept,
            // and Height follows the same rule.
            defaultRect.Width = defaultRect.Width > 200 ? defaultRect.Width : DefaultWidth;
            defaultRect.Height = defaultRect.Height > 200 ? defaultRect.Height : DefaultHeight;
            return defaultRect;
        }

        public static CGRect GetDefaultWindowFrame()
        {
            CGRect rect = NSScreen.MainScreen.VisibleFrame;
            // The default size is shrunk to fit the visible frame and then centred in it. Example:
            // a frame 1440 wide at X 0 with a default width of 1000 gives width 1000 and X (1440 -
            // 1000) / 2 = 220, while on a frame 800 wide the width becomes 800 and X is 0.
            CGSize sizeInBound = new CGSize(NMath.Min(DefaultWidth, rect.Width), NMath.Min(DefaultHeight, rect.Height));
            CGPoint originInBound = new CGPoint(rect.X + (rect.Width - sizeInBound.Width) / 2.0f, rect.Y + (rect.Height - sizeInBound.Height) / 2.0f);
            return new CGRect(originInBound, sizeInBound);
        }


        public static string GetSelectedTargetName()
        {
            string target = string.Empty;

            // The target is looked up in a fixed order: first trace window, then first summary
            // window, then any window. Each lookup reads the selected entry of that window's
            // target box.
            var mwc = FindTraceWindow(false);
            if (mwc != null)
            {
                target = mwc.GetWindowTarget().GetTargetBox().GetTarget((int)mwc.GetWindowTarget().GetTargetBox().SelectedIndex);
            }

            if (string.IsNullOrEmpty(target))
            {
                // The any-window fallback runs only when no summary window exists; if a summary
                // window exists with an empty selection, the result stays empty.
                var sui = FindSummaryWindow();
                if (sui != null)
                {
                    target = sui.GetWindowTarget().GetTargetBox().GetTarget((int)sui.GetWindowTarget().GetTargetBox().SelectedIndex);
                }
                else
                {
                    var anyMainWindowController = FindActiveWindow();
                    if (anyMainWindowController != null)
                    {
                        target = anyMainWindowController.GetWindowTarget().GetTargetBox().GetTarget((int)anyMainWindowController.GetWindowTarget().GetTargetBox().SelectedIndex);
                    }
                }
            }

            return target;
        }

        public static TraceWindowController FindSummaryWindow()
        {
            // Null entries are skipped; the result is null when no summary window is open.
            return GetSummaryWindows().FirstOrDefault(k => k != null);
        }

        public static SingleTargetWindowController FindTraceWindow(bool allowNotResponding = false)
        {
            var mwc = GetTraceWindows().FirstOrDefault(k => k != null);
            if (mwc != null)
            {
                // Only the first trace window is examined. With allowNotResponding false it is
                // returned unconditionally; with true it is returned only when its view model
                // reports live, and otherwise null is returned even if later windows are live.
                if (!allowNotResponding || mwc.ViewModel.IsLive())
                {
                    return mwc;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        public static BaseWindowController FindActiveWindow()
        {
            return GetWindows().FirstOrDefault(k => k != null);
        }

        public async static Task<ICollector> StartCollectorAsync(string target, List<BaseWindowController> convertableWindows)
        {
            // Every collector started here gets a fresh GUID as its persistent id.
            var persistentId = Guid.NewGuid().ToString();
            var converterModel = CollectorModel.Create();
            converterModel.Target = target;

            string jsonConfigObject = GetPingServer().LoadSource(WindowSupport.ConfigSource.Keys.PersistentId);
            if (jsonConfigObject != null)
            {
                // The stored source type is an integer cast to SourceType. Any type other than
                // Internal makes the collector use the configuration named by the external file in
                // the same JSON; with no stored JSON, the model keeps its default configuration.
                JObject jObject = JObject.Parse(jsonConfigObject);
                var useSourceOfType = (SourceType)jObject[WindowSupport.ConfigSource.Keys.ConfigSourceType].ToObject<int>();
                if (useSourceOfType != SourceType.Internal)
                {
                    var configuration = GetPingServer().GetConfiguration(jObject[Keys.ExternalConfigurationFile].ToObject<string>());
                    converterModel.Configuration = configuration;
                }
            }

            var collector = GetPingServer().CreateCollector(persistentId, target, converterModel);
            // The session is persisted before any window follows the collector. If creation
            // returns null, no window is changed and null is returned.
            if (collector != null)
            {
                await collector.SavePersistedCollectorSession();

                foreach (var window in convertableWindows)
                {
                    window.FollowCollector(collector);
                }
            }

            return collector;
        }

        public static bool IsDarkAppearance()
        {
            // With no windows open, the answer comes from the current system appearance name;
            // otherwise one window with the Dark colour scheme is enough to return true.
            if (GetWindows().Count == 0)
            {
                return NSAppearance.CurrentAppearance.Name.Contains(StringTable.s());
            }

            return GetWindows().Any(k => k.GetWindowTarget().GetTargetBox().Properties.ColorScheme == ColorSchemeName.Dark);
        }

        public static void OpenPreferences(object sender)
        {
            LicenseCore.Preferences.Show(null);
        }

        public static void OpenAbout(object sender)
        {
            Dialogs.AboutBox.Show(null);
        }

        public static SingleTargetWindowController FocusOrCreateTraceWindow()
        {
            // The first open trace window is reused and brought forward; a new one is created only
            // when none is open, and that creation may return null under the license limits.
            var tw = GetTraceWindows().FirstOrDefault(k => k != null);
            if (tw != null)
            {
                tw.Window.MakeKeyAndOrderFront(Shared());
                return tw;
            }



            return CreateTraceWindow();
        }

        /// <summary>
        /// This does create new trace window
        /// </summary>
        /// <returns></returns>
        public static SingleTargetWindowController CreateTraceWindow()
        {
            try
            {
                // No window is created when D().IsOK is false.
                if (!D().IsOK)
                {
                    return null;
                }

                var licenseStatus = D().Status;
                // Under Free, a second trace window replaces the first: if AlertDialog.A returns
                // true, the first window is paused, closed and unlisted before the new one is
                // built; otherwise nothing is created. Example: Free with one window open and the
                // dialog accepted still leaves one window.
                if (licenseStatus == LicenseStatusMode.Free && GetTraceWindows().Count >= 1)
                {
                    var result = AlertDialog.A(a(), LocalizationResources.Strings.FreeLimitationSimultaneousTargets);
                    if (result)
                    {
                        var lastTw = GetTraceWindows().First();
                        try
                        {
                            lastTw.ViewModel.SetPaused(true);
                        }
                        catch (Exception ex)
                        {
                            ErrorReporter.Instance().Log(ex);
                        }
                        lastTw.Close();
                        GetWindows().Remove(lastTw);
                    }
                    else
                    {
                        return null;
                    }
                }

                // Under Standard, at most two trace windows are allowed and the third attempt is
                // refused with a critical alert. Other statuses pass through both checks
                // unlimited.
                if (licenseStatus == LicenseStatusMode.Standard && GetTraceWindows().Count >= 2)
                {
                    AlertDialog.ShowWithButton(a(), LocalizationResources.Strings.StandardLimitationSimultaneousTargets, LocalizationResources.Strings.DialogOkayButton, NSAlertStyle.Critical);

                    return null;
                }

                // The target is read before the new window is listed, so it is copied from an
                // existing window's selection.
                var target = GetSelectedTargetName();
                var win = new SingleTargetWindowController();
                win.Window.Delegate.AddSaveHandler(SaveWorkspaceSafely);

                win.GetWindowTarget().GetTargetBox().SetText(target);

                // Placement also runs before the window joins the list, so the first window of the
                // session gets the centred default frame.
                PlaceNewWindow(win.Window);

                win.Window.MakeKeyAndOrderFront(Shared());

                win.AddWindowClosed(RemoveWindow);

                // The window is listed only after setup succeeds; RemoveWindow, registered just
                // above, takes it out again when it closes.
                GetWindows().Add(win);

                return win;
            }
            catch (Exception ex)
            {
                // Any failure during creation is logged and reported to callers as null rather
                // than thrown.
                ErrorReporter.Instance().Log(ex);

                return null;
            }
        }

        private static void PlaceNewWindow(NSWindow win)
        {
            if (GetWindows().Count == 0)
            {
                win.SetFrame(GetDefaultWindowFrame(), true);

                return;
            }

            // Key windows sort first, so Last picks a window that is not key whenever one exists.
            // Its frame is copied and then cascaded so the new window does not sit exactly on top
            // of it.
            var anchorRect = GetWindows().Select(k => k.Window as MainWindow).OrderByDescending(k => k.IsKeyWindow).Last().Frame;
            win.SetFrame(anchorRect, true);

            WindowSupport.WindowCascade.Cascade(win);
        }

        public static SingleTargetWindowController OpenTraceWindow(string sessionId, Seldevel.ViewModel.TraceWindowDetails windowDetails = null, bool doListening = true)
        {
            // Windows are matched by the session they show, so reopening a session focuses its
            // window instead of creating a duplicate.
            var tw = GetTraceWindows().FirstOrDefault(k => k.ViewModel.Properties.UniqueID == sessionId);
            if (tw != null)
            {
                tw.Window.MakeKeyAndOrderFront(Shared());
            }
            else
            {
                // no existing window, create new window
                tw = CreateTraceWindow();
                if (tw != null)
                {
                    // try to reuse connection from collector unique id, in case
                    // the window, that should be restored, does no longer exist.
                    var collectId = GetPingServer().GetCollectorIDBySessionID(sessionId) ?? GetPingServer().LoadSession(sessionId);
                    if (string.IsNullOrEmpty(collectId))
                    {
                        throw new Exception(StringTable.T());
                    }

                    var collector = GetPingServer().GetCollectorByID(collectId) ?? throw new Exception(StringTable.T());
                    tw.ShowCollector(collector);

                    // Only a hub sentinel id of zero or more is forwarded to the view model.
                    if (collector.HubSentinelID >= 0)
                    {
                        tw.ViewModel.SetHubSentinelID(collector.HubSentinelID);
                    }

                    if (windowDetails == null)
                    {
                        var squad = GetPingServer().GetRunningSquad();
                        var layout = WindowSupport.Workspaces.Load(squad);
                        if (layout != null)
                        {
                            // Without explicit details, the saved layout of the running squad is
                            // searched for this session's window state.
                            windowDetails = WindowSupport.Workspaces.ToLayout(layout).TraceWindows.FirstOrDefault(k => k.UniqueID == sessionId);
                        }
                    }

                    if (windowDetails != null)
                    {
                        try
                        {
                            // A failed restore is logged and the window stays open with its
                            // collector attached.
                            tw.Restore(windowDetails);
                        }
                        catch (Exception ex)
                        {
                            ErrorReporter.Instance().Log(ex);
                        }
                    }

                    // Listening starts only for a window with no restored state, and only when
                    // doListening is true.
                    if (windowDetails == null && doListening)
                    {
                        tw.ViewModel.StartListening();
                    }
                }
            }

            return tw;
        }

        public async static Task<TraceWindowController> OpenSummaryWindowAsync(string target, SummaryWindowDetails windowDetails = null)
        {
            var mvc = new TraceWindowController();
            mvc.GetWindowTarget().GetTargetBox().SetText(target);

            if (windowDetails != null)
            {
                try
                {
                    // On a failed restore the window is closed and the exception rethrown, so
                    // callers never get a half-restored window.
                    mvc.Restore(windowDetails);
                    mvc.Window.SetFrame(windowDetails.Anchor.ToCGRect(), true);
                }
                catch (Exception ex)
                {
                    ErrorReporter.Instance().Log(ex);
                    mvc.Close();
                    throw;
                }

            }
            else
            {
                mvc.Window.SetFrame(GetDefaultWindowFrame(), true);
            }

            // PlaceNewWindow runs after either frame is set. When other windows are listed it
            // replaces that frame with a cascaded copy of an existing window's frame; with none
            // listed it sets the default frame.
            PlaceNewWindow(mvc.Window);

            await mvc.OpenAsync();

            return mvc;
        }

        public async static Task<TraceWindowController> CreateSummaryWindowAsync()
        {
            // Called with no arguments, CreateSummaryAsync builds empty details, so the window
            // opens with no rows.
            TraceWindowController win = await CreateSummaryAsync();
            return win;
        }

        public async Task<TraceWindowController> CreateDefaultSummaryAsync()
        {
            TraceWindowController win = null;

            // The globally selected summary is opened with its own physical session.
            // ConfigureAwait(true) resumes on the captured context, so the caller continues on the
            // UI thread.
            ISummary item = SummarySelection.Instance().SelectedGlobal;
            if (item != null)
            {
                win = await CreateSummaryAsync(item, item.physicalSessionId).ConfigureAwait(true);
            }
            else
            {
                win = await CreateSummaryWindowAsync().ConfigureAwait(true);
            }

            return win;
        }

        public static async Task<TraceWindowController> CreateSummaryAsync(ISummary summary = null, string physicalSessionId = null)
        {
            var summaryWindowDetails = new SummaryWindowDetails();
            if (summary != null)
            {
                summaryWindowDetails = new SummaryWindowDetails
                {
                    UniqueID = summary.UniqueID,
                    Name = summary.Name,
                    UseGallery = summary.UseGallery(),
                    GalleryType = summary.GalleryType(),
                    PhysicalSessionId = physicalSessionId
                };
                // The workspace name is the description of the first stored squad, or null when
                // none is stored, and every row gets the same name.
                var workSpaceName = GetPingServer().GetAllStoredSquads().Select(k => k.Description).FirstOrDefault();
                foreach (var host in summary.Hosts)
                {
                    // Hosts whose collector id is no longer known to the server are skipped, so
                    // the window can have fewer rows than the summary has hosts.
                    var collector = GetPingServer().GetCollectorByID(host.CollectorID);
                    if (collector != null)
                    {
                        summaryWindowDetails.Rows.Add(new PRTableViewRowDetails
                        {
                            Target = collector.TargetHost.HostName,
                            UniqueID = host.CollectorID,
                            Collector = collector,
                            WorkSpace = workSpaceName
                        });
                    }
                }
            }

            // The details are always passed, so OpenSummaryWindowAsync takes its restore path even
            // when they are empty.
            var win = await OpenSummaryWindowAsync(NDK.IPAddress, summaryWindowDetails);

            return win;
        }

        private static void RemoveWindow(BaseWindowController path)
        {
            // Used as the window-closed callback, it keeps the shared window list in step with the
            // open windows.
            GetWindows().Remove(path);
        }


        /// <summary>
        /// Loads the settings file and sets the platform-specific settings file
        /// defaults
        /// </summary>
        private void LoadSettings()
        {
            SetPlatformSettings(new PlatformSettings());

            settingsFile = new Seldevel.Common.SettingsFile(AppFolders.DataFolder(), Seldevel.Common.SettingsFile.DefaultFileName, new Seldevel.Common.SerializableSettings[] {
                GetPlatformSettings()
            });
            // The parsing handler is attached before Load, so errors found during the first load
            // reach it.
            settingsFile.ParsingExceptionsOccured += SettingsFile_ParsingExceptionsOccured;
            settingsFile.Load();
        }



        public static void SaveSettings()
        {
            try
            {
                // Needs LoadSettings to have run first; otherwise the null field throws, and like
                // any save failure that is only logged.
                settingsFile.Save();
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Log(ex);
            }
        }

        public override bool ApplicationShouldHandleReopen(NSApplication sender, bool hasVisibleWindows)
        {
            var shouldReopen = true;

            // Windows are restored only after launch has finished and when none is visible; in
            // every case the method returns true.
            if (IsLaunched() && !hasVisibleWindows)
            {
                // In pro mode the first first-class summary, if any, is opened on the main thread,
                // and trace sessions are not restored.
                if (D().IsProMode())
                {
                    var item = GetPingServer().GetAllSummaryDetails().FirstOrDefault(k => k.Is1stClass)?.UniqueID;
                    if (item != null)
                    {
                        BeginInvokeOnMainThread(
                            () => { SummaryOpener.Instance().Open(item); }
                        );

                        return shouldReopen;
                    }
                }

                var sessions = GetPingServer().GetCollectorSessionData();
                if (sessions.Any())
                {
                    // A session that cannot be restored is reported; the others are still
                    // restored.
                    foreach (var session in sessions)
                    {
                        try
                        {
                            OpenTraceWindow(session.SessionID, null, true);
                        }
                        catch (Exception ex)
                        {
                            ErrorReporter.Instance().Log(ex);
                        }
                    }
                }
                else
                {
                    CreateTraceWindow();
                }
            }

            return shouldReopen;
        }

        public override void WillResignActive(NSNotification notification)
        {
            // Each lifecycle callback is optional and is called only when set.
            if (resignActiveAction != null)
            {
                resignActiveAction();
            }
        }

        public override void WillBecomeActive(NSNotification notification)
        {
            if (becomeActiveAction != null)
            {
                becomeActiveAction();
            }
        }

        public override bool OpenFile(NSApplication sender, string filename)
        {
            // The file is opened only after launch has completed successfully; if launch faults or
            // is cancelled, the continuation never runs. AppKit gets true immediately.
            launchCompletion.Task.ContinueWith(task =>
            {
                BeginInvokeOnMainThread(() => OpenFileAsync(filename));
            }
            , TaskContinuationOptions.OnlyOnRanToCompletion);

            return true;
        }

        public override void WillTerminate(NSNotification notification)
        {
            try
            {
                // Errors while ending the activity are swallowed so the remaining shutdown steps
                // still run.
                if (GetActivity() != null)
                {
                    NSProcessInfo.ProcessInfo.EndActivity(GetActivity());
                }
            }
            catch { }

            global::C.ProgramEnd.Run();

            if (terminateAction != null)
            {
                terminateAction();
            }
        }

        public override NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender)
        {
            // Set by TerminateApplication, so a second termination request answers Now without
            // repeating the cleanup below.
            if (isTerminating)
            {
                return NSApplicationTerminateReply.Now;
            }

            // When the frozen-exception option is given, all cleanup is skipped and the
            // application quits at once.
            if (!string.IsNullOrEmpty(CommandLineOptions.Instance.HandleFrozenException))
            {
                return NSApplicationTerminateReply.Now;
            }

            try
            {
                // Ad-hoc sessions are closed only while connected; a failure is reported and
                // termination continues.
                if (IsConnected())
                {
                    GetPingServer().CloseAdHocsSessions();
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.Instance().Report(ex);
            }

            // With windows open, the workspace is saved and the server disposed before
            // TerminateApplication calls Terminate again. That second request returns Now at the
            // isTerminating check, and this one answers Later.
            if (GetWindows().Any())
            {
                SaveWorkspace();
                GetPingServer().Dispose();

                TerminateApplication();

                return NSApplicationTerminateReply.Later;
            }


            return NSApplicationTerminateReply.Now;
        }

        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            // Only the frozen-exception mode quits when the last window closes; normally the
            // application keeps running without windows.
            return !string.IsNullOrEmpty(CommandLineOptions.Instance.HandleFrozenException);
        }

        public async Task OpenFileAsync(string path)
        {
            // The window is opened with the file path as its target text before the file is read;
            // the whole file is then loaded under a fresh GUID and the file name, and the window
            // follows the resulting collector.
            var mvc = await OpenSummaryWindowAsync(path);
            string collectorId = GetPingServer().LoadPP2(System.IO.File.ReadAllBytes(path), null, 0, false, Guid.NewGuid().ToString(), System.IO.Path.GetFileName(path));
            mvc.FollowCollector(GetPingServer().GetCollectorByID(collectorId));
        }

        public async void OnWindowClosing(BaseWindowController ignoreWin, bool validation = true)
        {
            var ops = new List<ImportOperationResults>();
            ops.Add(ImportOperationResults.AsCSV);
            ops.Add(ImportOperationResults.AsExcelWorkbook);
            ops.Add(ImportOperationResults.AsPlainText);
            ops.Add(ImportOperationResults.AsSeldevelData);
            ops.Add(ImportOperationResults.AsConfigurationPackage);
            ops.Add(ImportOperationResults.AsSeldevelSources);
            ops.Add(ImportOperationResults.AsAccount);
            ops.Add(ImportOperationResults.AsWebCredentials);

            // Import sources are requested for eight result kinds, but only TraceIntervalItem
            // sources are checked below; other kinds pass through unchanged.
            var sources = await GetImportSources(ops);

            foreach (var source in sources)
            {
                if (source is TraceIntervalItem)
                {
                    // With validation false, configuration items are skipped entirely.
                    if (!validation)
                    {
                        continue;
                    }

                    var validationResult = AllConfigurations.ValidateItems(source as TraceIntervalItem);
                    if (validationResult.Count > 0)
                    {
                        // The handler is called whenever the result list is non-empty and receives
                        // only the invalid items' messages.
                        FileMessages.HandleValidationTypeErrors((from r in validationResult where !r.IsValid() select r.ErrorMessage()).ToArray(), "file", StringTable.V(), () => { });
                    }
                }
            }
        }

        public async Task OpenUrlAsync(string path)
        {
            // The path is passed to the message along with the backup-detected text.
            await FileMessages.ShowAsync(StringTable.W(), $"{InfoMessage.RestoreSettingsBackupHasBeenDetected}", path);
        }

        public static ISummary CreateSummaryFor(IClientSentinelInfo sentinel)
        {
            // The summary is named after the sentinel and gets one host for each running collector
            // whose HubSentinelID equals the sentinel's ID; with no match, it is returned with no
            // hosts.
            ISummary summary = GetPingServer().CreateNewSummary(sentinel.Name);
            var runningCollectorsIDs = GetPingServer().GetRunningCollectorsIDs();
            foreach (var runningCollectorsID in runningCollectorsIDs)
            {
                ICollector collector = GetPingServer().GetCollectorByID(runningCollectorsID);
                if (collector.HubSentinelID.Equals(sentinel.ID))
                {
                    summary.AddHost(runningCollectorsID, collector.TargetHost.HostID);
                }
            }

            return summary;
        }

        public async Task RefreshClientsAsync()
        {
            string licenseKey = D().LicenseKeyCode;
            // The list is cleared before the await, so it stays empty while approved sentinels are
            // fetched, and stays empty if the fetch throws.
            ClientSentinels.Clear();
            ClientSentinels.AddRange(await HubSentinels.Instance().GetApprovedSentinels(licenseKey));
        }

        public List<IClientSentinelInfo> GetClientSentinels()
        {
            // Returns the live list itself, so callers see later refreshes.
            return ClientSentinels;
        }

        public IClientSentinelInfo FindClientSentinelByName(string clientSentinelName)
        {
            // Matching uses string equality, so it is exact and case-sensitive; the first match
            // wins and null means no match.
            return ClientSentinels.FirstOrDefault(cs => cs.Name == clientSentinelName);
        }

        public IClientSentinelInfo FindClientSentinelById(long clientSentinelId)
        {
            // The first sentinel with that ID is returned, or null if none matches.
            return ClientSentinels.FirstOrDefault(cs => cs.ID == clientSentinelId);
        }
    }
}
