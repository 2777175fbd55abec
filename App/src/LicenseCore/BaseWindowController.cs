/*
 * Base controller for an AppKit window that shows one trace session. SetUpWindow builds the
 * window, titlebar accessory, control panel and content controller, and subscribes this
 * controller's handlers to their events. OnWindowWillClose unsubscribes the same handlers,
 * disposes the session and raises windowClosed. A subclass must call SetTraceSession before
 * SetUpWindow, because setup reads the session's settings, service and history stores. Once
 * closing starts, isShutDown makes the main-thread dispatch wrappers drop queued work, and
 * target-history edits write straight to the shared platform settings and save them.
 */
using System.Linq;

namespace LicenseCore
{
    public abstract class BaseWindowController : AppKit.NSWindowController
    {
        /// <summary>
        /// Hides the base Window so callers get a MainWindow. The getter casts whatever the base
        /// holds, and the setter also keeps the typed reference that GetMainWindow returns.
        /// </summary>
        public new MainWindow Window
        {
            get { return (MainWindow)base.Window; }
            set
            {
                mainWindow = value;
                base.Window = mainWindow;
            }
        }

        /// <summary>
        /// Assigned only through the Window setter, so it stays null until SetUpWindow creates the
        /// window.
        /// </summary>
        private MainWindow mainWindow;
        public MainWindow GetMainWindow()
        {
            return mainWindow;
        }

        /// <summary>
        /// Multicast delegate, invoked once with this controller as the last step of
        /// OnWindowWillClose.
        /// </summary>
        private System.Action<BaseWindowController> windowClosed;
        /// <summary>
        /// Defaults are created per controller, and SetUpWindow passes this same instance to both
        /// the titlebar accessory and the content controller.
        /// </summary>
        public readonly Seldevel.Settings.DisplaySettings DisplayOptions = Seldevel.Settings.DisplaySettings.GetDefaults();
        private TitlebarAccessoryController titlebarAccessory;
        private PingPlotter.Mac.ControlPanelController controlPanel;
        public MainContentViewController GetContentController()
        {
            return Window.ContentViewController;
        }
        public void AddWindowClosed(System.Action<BaseWindowController> handler)
        {
            windowClosed += handler;
        }

        public void RemoveWindowClosed(System.Action<BaseWindowController> handler)
        {
            windowClosed -= handler;
        }

        /// <summary>
        /// Created with the controller and never replaced, so GetWindowTarget always returns the
        /// same instance.
        /// </summary>
        private readonly WindowTarget target = new WindowTarget();
        public WindowTarget GetWindowTarget()
        {
            return target;
        }

        /// <summary>
        /// Shows the collector in this window and follows it.
        /// </summary>
        public virtual void FollowCollector(Seldevel.Controller.ICollector collector)
        {
            // Puts the collector's original target text in the target box, then binds the session
            // to the collector and starts listening. The session must already be set.
            GetWindowTarget().GetTargetBox().SetText(collector.OriginalTarget);
            GetTraceSession().Bind(collector, true);
            GetTraceSession().StartListening();
        }

        public abstract void ApplyConfiguration();
        /// <summary>
        /// These grid getters all reach through Window.ContentViewController, so they only work
        /// after SetUpWindow has assigned the content controller.
        /// </summary>
        public PingPlotter.Mac.TraceGridView GetTraceGridView()
        {
            return Window.ContentViewController.GetTraceGridController().View;
        }
        public PingPlotter.Mac.TraceGridTableView GetTraceGridTableView()
        {
            return Window.ContentViewController.GetTraceGridController().View.TableView;
        }
        public WindowSupport.GridController GetGridController()
        {
            return Window.ContentViewController.GetGridController();
        }
        public WindowSupport.GridView GetGridView()
        {
            return Window.ContentViewController.GetGridController().View;
        }
        protected TitlebarAccessoryController GetTitlebarAccessory()
        {
            return titlebarAccessory;
        }

        protected void SetTitlebarAccessory(TitlebarAccessoryController accessory)
        {
            titlebarAccessory = accessory;
        }

        public PingPlotter.Mac.ControlPanelController GetControlPanel()
        {
            return controlPanel;
        }

        public void SetControlPanel(PingPlotter.Mac.ControlPanelController panel)
        {
            controlPanel = panel;
        }

        /// <summary>
        /// Supplied by the subclass through SetTraceSession. SetUpWindow, the close path and most
        /// handlers dereference it without a null check.
        /// </summary>
        private Seldevel.ViewModel.TraceSession traceSession;
        protected Seldevel.ViewModel.TraceSession GetTraceSession()
        {
            return traceSession;
        }

        protected void SetTraceSession(Seldevel.ViewModel.TraceSession session)
        {
            traceSession = session;
        }

        protected Seldevel.ViewModel.TraceService GetTraceService()
        {
            return GetTraceSession().GetTraceService();
        }
        protected Seldevel.ViewModel.TraceSettings GetTraceSettings()
        {
            return GetTraceSession().Settings;
        }
        /// <summary>
        /// Returns the session's primary column store, which SetUpWindow hands to the content
        /// controller together with the secondary store.
        /// </summary>
        protected C.TargetHistoryStore GetHistoryStore()
        {
            return GetTraceSession().GetColumns();
        }
        protected C.TargetHistoryStore GetSecondaryHistoryStore()
        {
            return GetTraceSession().GetSecondaryColumns();
        }
        /// <summary>
        /// When true, ReloadHosts skips its refresh once and then clears the flag, so setting it
        /// suppresses only the next selection-change reload.
        /// </summary>
        private bool updateSuppressed = false;
        /// <summary>
        /// Set by Close so that HandleWindowClosing closes the window instead of miniaturizing it.
        /// </summary>
        protected bool isClosing = false;
        protected bool IsUpdateSuppressed()
        {
            return updateSuppressed;
        }

        protected void SetUpdateSuppressed(bool suppressed)
        {
            updateSuppressed = suppressed;
        }

        protected abstract void OnPrimaryMenuActivated(object p0, System.EventArgs p1);
        protected abstract void OnSecondaryMenuActivated(object p0, System.EventArgs p1);
        public abstract void OnWindowShown();
        public abstract void OnDataRefreshed();
        public abstract string GetWindowIdentifier();
        /// <summary>
        /// Order matters here: the titlebar accessory must exist before its control panel can be
        /// wired, and the session must already be set. The content controller is assigned partway
        /// through, and only after that do the grid getters used in the later steps work. The time
        /// slider is added only for the SingleTarget grid type.
        /// </summary>
        protected void SetUpWindow(Seldevel.Model.GridType gridType)
        {
            // Subscribes to application-wide state changes. OnWindowWillClose removes this
            // subscription.
            global::App.Shell.AppDelegate.Shared().AddStateChanged(this.OnDataRefreshed);
            // Assigning through the Window property also stores the typed mainWindow reference.
            Window = new MainWindow();
            Window.Delegate = new MainWindowDelegate();
            Window.Delegate.AddShouldCloseHandler(HandleWindowClosing);
            Window.Delegate.AddWillCloseHandler(OnWindowWillClose);
            // The accessory is built from the display options and the session's settings, so
            // SetTraceSession must have run first.
            this.SetTitlebarAccessory(new TitlebarAccessoryController(gridType, DisplayOptions, GetTraceSettings()));
            this.SetControlPanel(this.GetTitlebarAccessory().GetControlPanel());
            GetControlPanel().AddTargetChangedHandler(this.OnTargetTextChanged);
            GetControlPanel().AddStateResetHandler(this.OnStateReset);
            GetControlPanel().AddRedrawHandler(RedrawLatencyCells);
            GetControlPanel().AddSaveIntervalHandler(this.SaveDefaultTraceInterval);
            GetControlPanel().AddConfigurationSelectedHandler(this.OnTraceIntervalSelected);
            GetControlPanel().GetActionButton().Menu.GetPreferencesItem().Activated += OnPreferencesActivated;
            GetControlPanel().GetActionButton().Menu.GetPrimaryItem().Activated += OnPrimaryMenuActivated;
            GetControlPanel().GetActionButton().Menu.GetSecondaryItem().Activated += OnSecondaryMenuActivated;
            ((ApplicationMenu)GetControlPanel().GetActionButton().Menu).GetOpening().AddHandler(UpdateMenuState);
            // Pause toggles from the panel go straight to the session.
            GetControlPanel().AddPauseToggledHandler(GetTraceSession().SetPaused);
            GetTraceSession().AddExceptionHandler(new D.ExceptionHandler(ErrorReporter.Instance().Log));
            GetControlPanel().GetHistory().AddRefreshHandler(RefreshTargetHistory);
            GetControlPanel().GetHistory().AddEntryRemovedHandler(this.RemoveTargetFromHistory);
            SyncConfigurationId();
            // The service reads the live graph count from this window's grid view. On close, this
            // source is swapped for a constant zero.
            GetTraceService().SetGraphCountSource(GetActiveCount);
            // The content controller receives both history stores and the trace service. From here
            // on, the grid and table getters resolve.
            Window.ContentViewController = new MainContentViewController(gridType, DisplayOptions, GetHistoryStore(), GetSecondaryHistoryStore(), GetTraceService());
            Window.AddTitlebarAccessoryViewController(this.GetTitlebarAccessory());
            GetControlPanel().GetPanelToggle().AddToggledHandler(this.OnPanelToggled);
            Window.ContentViewController.LayoutRequested += OnLayoutRequested;
            // A selection change refreshes the host views, and a double-click moves the service's
            // focus to that host.
            this.GetTraceGridTableView().RowSelectionChanged += this.ReloadHosts;
            this.GetTraceGridTableView().RowDoubleClicked += this.OnHostChanged;
            Window.ContentView.PP2DragDropped += this.OnTargetDropped;
            // Single-target windows get a hidden time slider, 100 by 30 points, as a subview of
            // the content view.
            if (gridType == Seldevel.Model.GridType.SingleTarget)
            {
                Window.ContentView.TimeSliderView = new Dialogs.TimeSliderView(new CoreGraphics.CGRect(0, 0, 100, 30))
                {
                    Hidden = true
                };
                Window.ContentView.AddSubview(Window.ContentView.TimeSliderView);
            }
            this.GetTraceGridView().TargetSearchView.SearchField.Target = this;
            this.GetTraceGridView().TargetSearchView.SearchField.Action = new ObjCRuntime.Selector(global::App.Strings.StringTable.cK());
            // In AppKit, this setting sends the action only when the user presses Return, not
            // after each keystroke.
            this.GetTraceGridView().TargetSearchView.SearchField.SendsWholeSearchString = true;
            this.GetTraceGridView().TargetSearchView.SearchField.Dismissed += OnSearchDismissed;
            // Lays out the content view before the panel is populated and its pause state is set
            // from the session.
            Window.ContentView.Layout();
            GetControlPanel().Populate();
            GetControlPanel().SetPaused(GetTraceSession().IsPaused());
            // If agent state already exists, the window refreshes at once and shows the session's
            // interval. Otherwise it waits for the state-changed event subscribed above.
            if (global::App.Shell.AppDelegate.Shared().HasAgentState())
            {
                this.OnDataRefreshed();
                GetControlPanel().SetInterval(GetTraceSession().GetTraceInterval());
            }
        }

        /// <summary>
        /// Shows or hides the content controller's side panel to match the panel toggle.
        /// </summary>
        private void OnPanelToggled(bool visible)
        {
            if (visible)
            {
                Window.ContentViewController.ShowPanel();
                return;
            }

            Window.ContentViewController.HidePanel();
        }

        /// <summary>
        /// Forces pending constraint updates and layout to run immediately when the content
        /// controller asks for them.
        /// </summary>
        private void OnLayoutRequested()
        {
            Window.UpdateConstraintsIfNeeded();
            Window.LayoutIfNeeded();
        }

        private void OnSearchDismissed()
        {
            this.GetTraceGridView().HideSearchWindow(false);
        }

        /// <summary>
        /// Set at the start of OnWindowWillClose. The InvokeOnMainThread and
        /// BeginInvokeOnMainThread wrappers check it before running queued actions.
        /// </summary>
        protected bool isShutDown = false;
        /// <summary>
        /// Undoes the subscriptions made in SetUpWindow. The graph-count source becomes a constant
        /// zero rather than being removed, and LayoutRequested and Dismissed are cleared by
        /// assigning null. The session is disposed before windowClosed is raised.
        /// </summary>
        protected virtual void OnWindowWillClose()
        {
            // Set first, so any main-thread work queued through the wrappers is skipped from this
            // point on.
            isShutDown = true;
            global::App.Shell.AppDelegate.Shared().RemoveStateChanged(this.OnDataRefreshed);
            Window.Delegate.RemoveShouldCloseHandler(HandleWindowClosing);
            Window.Delegate.RemoveWillCloseHandler(OnWindowWillClose);
            GetControlPanel().RemoveTargetChangedHandler(this.OnTargetTextChanged);
            GetControlPanel().RemoveStateResetHandler(this.OnStateReset);
            GetControlPanel().RemoveRedrawHandler(RedrawLatencyCells);
            GetControlPanel().RemoveSaveIntervalHandler(this.SaveDefaultTraceInterval);
            GetControlPanel().RemoveConfigurationSelectedHandler(this.OnTraceIntervalSelected);
            GetControlPanel().GetActionButton().Menu.GetPreferencesItem().Activated -= OnPreferencesActivated;
            GetControlPanel().GetActionButton().Menu.GetPrimaryItem().Activated -= OnPrimaryMenuActivated;
            GetControlPanel().GetActionButton().Menu.GetSecondaryItem().Activated -= OnSecondaryMenuActivated;
            ((ApplicationMenu)GetControlPanel().GetActionButton().Menu).GetOpening().RemoveHandler(UpdateMenuState);
            GetControlPanel().RemovePauseToggledHandler(GetTraceSession().SetPaused);
            GetTraceSession().RemoveExceptionHandler(new D.ExceptionHandler(ErrorReporter.Instance().Log));
            GetControlPanel().GetHistory().RemoveRefreshHandler(RefreshTargetHistory);
            GetControlPanel().GetHistory().RemoveEntryRemovedHandler(this.RemoveTargetFromHistory);
            GetTraceService().SetGraphCountSource(() => 0);
            GetControlPanel().GetPanelToggle().RemoveToggledHandler(this.OnPanelToggled);
            Window.ContentViewController.LayoutRequested = null;
            this.GetTraceGridTableView().RowSelectionChanged -= this.ReloadHosts;
            this.GetTraceGridTableView().RowDoubleClicked -= this.OnHostChanged;
            Window.ContentView.PP2DragDropped -= this.OnTargetDropped;
            this.GetTraceGridView().TargetSearchView.SearchField.Dismissed = null;
            Window.Delegate.RemoveWillCloseHandler(OnWindowWillClose);
            GetTraceSession().Dispose();
            // Raised last, after disposal. The null-conditional call means a controller with no
            // listeners closes without error.
            windowClosed?.Invoke(this);
        }

        /// <summary>
        /// Runs only when the session has a configuration ID. If the client configuration lookup
        /// returns null, the session falls back to the ping server's default ID. The panel
        /// selection is then synced and the subclass reapplies the configuration.
        /// </summary>
        public virtual void ReloadClientConfiguration()
        {
            if (GetTraceSession().GetConfigurationID() != null)
            {
                Seldevel.Settings.ClientConfiguration configuration = global::App.Shell.AppDelegate.g().GetClientConfiguration(GetTraceSession().GetConfigurationID());
                if (configuration == null)
                {
                    GetTraceSession().SetConfigurationID(global::App.Shell.AppDelegate.GetPingServer().GetDefaultConfigID());
                }

                SyncConfigurationId();
                this.ApplyConfiguration();
            }
        }

        /// <summary>
        /// Hides the base method and wraps the action so it is skipped once isShutDown is true. The
        /// flag is checked when the action runs on the main thread, not when it is queued.
        /// </summary>
        public void InvokeOnMainThread(System.Action action)
        {
            base.InvokeOnMainThread(() =>
            {
                if (this.isShutDown == true)
                {
                    return;
                }

                action();
            });
        }

        /// <summary>
        /// Queued variant of the wrapper above. An action queued just before close is dropped if it
        /// runs after OnWindowWillClose has started.
        /// </summary>
        public void BeginInvokeOnMainThread(System.Action action)
        {
            base.BeginInvokeOnMainThread(() =>
            {
                if (this.isShutDown == true)
                {
                    return;
                }

                action();
            });
        }

        /// <summary>
        /// Selects the session's current configuration ID in the control panel's configuration
        /// list.
        /// </summary>
        public void SyncConfigurationId()
        {
            GetControlPanel().GetConfigurations().SetSelected(GetTraceSession().GetConfigurationID());
        }

        public void SetTraceInterval(long interval)
        {
            GetControlPanel().SetInterval(interval);
        }

        /// <summary>
        /// Redraws latency cell backgrounds in the trace table, then redraws the graph grid.
        /// </summary>
        protected void RedrawLatencyCells()
        {
            this.GetTraceGridTableView().RedrawLatencyCellBackgrounds();
            this.GetGridView().Redraw();
        }

        /// <summary>
        /// Replaces the panel's history items with the list stored in the platform settings.
        /// </summary>
        protected void RefreshTargetHistory()
        {
            System.Collections.Generic.List<string > history = global::App.Shell.AppDelegate.GetPlatformSettings().TargetHistoryList;
            GetControlPanel().GetHistory().SetItems(history);
        }

        /// <summary>
        /// Matches case-insensitively with invariant culture and removes only the first match; for
        /// example, "HOST" removes a stored "host". When nothing matches, neither the panel nor the
        /// settings change.
        /// </summary>
        protected void RemoveTargetFromHistory(string target)
        {
            System.Collections.Generic.List<string> list = global::App.Shell.AppDelegate.GetPlatformSettings().TargetHistoryList;
            int num = list.FindIndex((x) => x.Equals(target, System.StringComparison.InvariantCultureIgnoreCase));
            if (num > -1)
            {
                list.RemoveAt(num);
                GetControlPanel().GetHistory().SetItems(list);
                global::App.Shell.AppDelegate.GetPlatformSettings().TargetHistoryList = list;
                global::App.Shell.AppDelegate.SaveSettings();
            }
        }

        /// <summary>
        /// Moves the target to the front of the history. An existing case-insensitive match is
        /// removed and the text is inserted at index 0, so [a, B, c] plus "b" gives [b, a, c]. The
        /// settings are then saved.
        /// </summary>
        protected void AddTargetToHistory(c.TargetAddress target)
        {
            System.Collections.Generic.List<string> list = global::App.Shell.AppDelegate.GetPlatformSettings().TargetHistoryList;
            int num = list.FindIndex((x) => x.Equals(target.GetText(), System.StringComparison.InvariantCultureIgnoreCase));
            if (num > -1)
            {
                list.RemoveAt(num);
            }

            list.Insert(0, target.GetText());
            global::App.Shell.AppDelegate.GetPlatformSettings().TargetHistoryList = list;
            global::App.Shell.AppDelegate.SaveSettings();
        }

        /// <summary>
        /// When called off the main thread, queues itself through the shutdown-aware wrapper and
        /// returns. The alert is anchored to the grid view.
        /// </summary>
        protected void ShowFreeLimitationNotice()
        {
            if (Foundation.NSThread.Current.IsMainThread == false)
            {
                this.BeginInvokeOnMainThread(ShowFreeLimitationNotice);
                return;
            }

            AlertPresenter.A(LocalizationResources.Strings.FreeTimegraphLimitation, GetGridView());
        }

        /// <summary>
        /// Items whose host ID is 0 are ignored. Otherwise the collector's ID is passed as the
        /// address argument to SetHostAddress.
        /// </summary>
        protected void OnHostChanged(Seldevel.ViewModel.TraceHostItem item)
        {
            if (item.GetHost().HostID != 0)
            {
                this.SetHostAddress(item.GetHost(), item.GetCollector().CollectorID);
            }
        }

        protected virtual void SetHostAddress(Seldevel.Model.IHost host, string address)
        {
            GetTraceService().SetFocus(host, address);
        }

        /// <summary>
        /// Empty hosts are rejected. Subclasses may add further checks.
        /// </summary>
        protected virtual bool CanUseHost(Seldevel.Model.IHost host)
        {
            if (host.IsEmpty())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides and then re-shows each item's host view to force it to refresh, skipping items
        /// that have no view. The suppression flag is cleared whether or not the refresh ran.
        /// </summary>
        protected void ReloadHosts(System.Collections.Generic.IEnumerable<Seldevel.ViewModel.TraceHostItem> items)
        {
            if (IsUpdateSuppressed() == false)
            {
                foreach (Seldevel.ViewModel.TraceHostItem item in items)
                {
                    var result = GetTraceService().GetHostView(item.GetHost());
                    if (result != null)
                    {
                        result.SetShown(false);
                        result.SetShown(true);
                    }
                }
            }

            this.SetUpdateSuppressed(false);
        }

        protected void OnPreferencesActivated(object sender, System.EventArgs e)
        {
            global::App.Shell.AppDelegate.OpenPreferences(sender);
        }

        protected virtual void OnTargetTextChanged(string text)
        {

        }
        /// <summary>
        /// Starts the DNS lookup and a delayed lookup alert together and awaits whichever finishes
        /// first. If the lookup wins, the alert's token is cancelled and the address is returned.
        /// If the alert finishes first, the result is null and the lookup is not awaited.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Net.IPAddress> ResolveAddressAsync(c.TargetAddress target)
        {
            System.Threading.CancellationTokenSource cancellationToken = new System.Threading.CancellationTokenSource();
            var lookupTask = global::Seldevel.ViewModel.DnsResolver.ResolveAsync((global::c.DnsLookupMode)global::App.Shell.PublicDnsProvider.LookupMode, target);
            var lookupNotification = this.ShowDnsLookupAlertAsync(cancellationToken, target.GetText());
            System.Net.IPAddress result = null;
            var completedTask = await System.Threading.Tasks.Task.WhenAny(lookupTask, lookupNotification);
            if (completedTask == lookupTask)
            {
                cancellationToken.Cancel();
                result = await lookupTask;
            }

            return result;
        }
        /// <summary>
        /// The alert receives a 500 ms delay, the cancellation source and a single cancel button
        /// that yields true. Its message is the localized text followed by the target.
        /// </summary>
        private System.Threading.Tasks.Task<bool> ShowDnsLookupAlertAsync(System.Threading.CancellationTokenSource cancellation, string target)
        {
            System.Threading.Tasks.Task<bool> result = global::App.Shell.AlertDialog.ShowDelayedAsync<bool>(System.TimeSpan.FromMilliseconds(500), Window, cancellation, AppKit.NSAlertStyle.Informational, LocalizationResources.Strings.DnsLookingUpTitle, LocalizationResources.Strings.DnsLookingUpMessage + target, global::App.Shell.DialogButton<bool>.Create(LocalizationResources.Strings.DnsCancelLookup, true));
            return result;
        }

        protected virtual void OnStateReset()
        {

        }

        /// <summary>
        /// Stores the panel's interval in the session and as the platform default. The settings are
        /// not saved here.
        /// </summary>
        protected virtual void SaveDefaultTraceInterval()
        {
            GetTraceSession().SetTraceInterval(GetControlPanel().GetInterval());
            global::App.Shell.AppDelegate.GetPlatformSettings().DefaultTraceInterval = GetControlPanel().GetInterval();
        }

        /// <summary>
        /// Changes only the session's configuration ID. Selection in the panel is synced separately
        /// by SyncConfigurationId.
        /// </summary>
        protected virtual void OnTraceIntervalSelected(WindowSupport.TraceIntervalItem item)
        {
            GetTraceSession().SetConfigurationID(item.GetConfigurationID());
        }

        /// <summary>
        /// Runs each time the action menu opens, enabling both items according to CanEnableMenus.
        /// </summary>
        private void UpdateMenuState()
        {
            GetControlPanel().GetActionButton().Menu.GetPrimaryItem().Enabled = this.CanEnableMenus();
            GetControlPanel().GetActionButton().Menu.GetSecondaryItem().Enabled = this.CanEnableMenus();
        }

        protected virtual bool CanEnableMenus()
        {
            return true;
        }

        protected virtual void OnTargetDropped(string target)
        {

        }

        /// <summary>
        /// If the minimize-on-close preference is set and Close did not start this, the window is
        /// miniaturized and stays open. Otherwise the delegate is marked closed and the
        /// should-close handler is removed so it is not invoked again. The OnWindowClosed hook
        /// runs, then both the window and the controller close.
        /// </summary>
        protected void HandleWindowClosing()
        {
            if (!isClosing && global::App.Shell.AppDelegate.H().MinimizeWhenWindowClosed)
            {
                Window.PerformMiniaturize(Window);
                return;
            }

            Window.Delegate.SetClosed(true);
            Window.Delegate.RemoveShouldCloseHandler(HandleWindowClosing);
            this.OnWindowClosed();
            Window.Close();
            base.Close();
        }

        protected virtual void OnWindowClosed()
        {

        }

        /// <summary>
        /// Sets isClosing so the minimize preference is bypassed, then asks the window to close
        /// through its delegate. If the window is still visible, the closing path is run directly.
        /// An exception carrying the type name is thrown if the window stays visible or the
        /// delegate is not marked closed.
        /// </summary>
        public override void Close()
        {
            isClosing = true;
            Window.PerformClose(this);
            if (Window.IsVisible)
            {
                HandleWindowClosing();
            }

            if (Window.IsVisible)
            {
                throw new System.Exception(global::App.Strings.StringTable.ck() + GetType());
            }

            if (!Window.Delegate.IsClosed())
            {
                throw new System.Exception(global::App.Strings.StringTable.cL() + GetType());
            }
        }

        /// <summary>
        /// Exported to Objective-C as searchTextChanged:. Because the method is async void, the
        /// catch block logs every exception instead of letting it escape.
        /// </summary>
        [Foundation.ActionAttribute("searchTextChanged:")]
        public async void OnSearchTextChanged(Foundation.NSObject sender)
        {
            try
            {
                // Trace windows refresh their table before the search is handled.
                if (this is ModalWindows.TraceWindowController control)
                {
                    global::App.Shell.ViewRefresher.Refresh(control.GetTraceGridTableView());
                }

                var targetSearchView = sender as Dialogs.SearchField;
                System.Collections.Generic.List<BaseWindowController> list = new System.Collections.Generic.List<BaseWindowController> { this };
                Seldevel.Controller.ICollector collector;
                // Looks for an existing collector for the search text. Only when none is found is
                // a new one started.
                GetTraceSession().FindCollector(targetSearchView.StringValue, out collector);
                if (collector == null)
                {
                    // The list starts with only this controller and is passed in. Afterward, each
                    // controller in it is shown in reverse order, and trace windows select and
                    // scroll to the new collector's row.
                    collector = await global::App.Shell.AppDelegate.StartCollectorAsync(targetSearchView.StringValue, list);
                    list.Reverse();
                    foreach (var windowController in list)
                    {
                        windowController.ShowWindow(null);
                        if (windowController is ModalWindows.TraceWindowController control2)
                        {
                            var result = control2.GetTraceGridTableView().Rows.FirstOrDefault(x => x.GetItem().GetCollector().CollectorID == collector.CollectorID);
                            int rowIndex = control2.GetTraceGridTableView().Rows.IndexOf(result);
                            control2.GetTraceGridTableView().SelectRow(rowIndex, false);
                            control2.GetTraceGridTableView().ScrollRowToVisible(rowIndex);
                        }
                    }

                    // If the list is empty after the call, a suffix from the string table is
                    // appended to the search text and this window is shown.
                    if (list.Any() != true)
                    {
                        targetSearchView.StringValue += global::App.Strings.StringTable.gi();
                        this.ShowWindow(this.Window);
                    }
                }
                else if (this is ModalWindows.TraceWindowController control3)
                {
                    // An existing collector is selected and scrolled into view in this trace
                    // window's table.
                    var result = control3.GetTraceGridTableView().Rows.FirstOrDefault(x => x.GetItem().GetCollector().CollectorID == collector.CollectorID);
                    int rowIndex = control3.GetTraceGridTableView().Rows.IndexOf(result);
                    control3.GetTraceGridTableView().SelectRow(rowIndex, false);
                    control3.GetTraceGridTableView().ScrollRowToVisible(rowIndex);
                }
            }
            catch (System.Exception e)
            {
                ErrorReporter.Instance().Log(e);
            }
        }
        /// <summary>
        /// Returns the grid view's graph count cast to int. SetUpWindow registers this as the trace
        /// service's graph-count source.
        /// </summary>
        private int GetActiveCount()
        {
            return (int)this.GetMainWindow().GetContentViewController().GetGridController().GetView().GetGraphCount();
        }

        /// <summary>
        /// Allows only one monitor at a time, so a second call does nothing until
        /// EndFullScreenMonitor clears the field.
        /// </summary>
        public void BeginFullScreenMonitor()
        {
            if (fullScreenMonitor == null)
            {
                fullScreenMonitor = new FullScreenMonitor();
                fullScreenMonitor.Start(Window);
            }
        }

        FullScreenMonitor fullScreenMonitor;
        /// <summary>
        /// Stops and clears the monitor so that a later BeginFullScreenMonitor can start a new one.
        /// </summary>
        public void EndFullScreenMonitor()
        {
            if (fullScreenMonitor != null)
            {
                fullScreenMonitor.Stop();
                fullScreenMonitor = null;
            }
        }

        public void ToggleFullScreen()
        {
            SetFullScreen(!IsFullScreen());
        }

        /// <summary>
        /// Reports full screen when the style mask includes the FullScreenWindow bit.
        /// </summary>
        public bool IsFullScreen()
        {
            return (Window.StyleMask & AppKit.NSWindowStyle.FullScreenWindow) == AppKit.NSWindowStyle.FullScreenWindow;
        }

        /// <summary>
        /// Toggles only when the requested state differs, so repeated calls with the same value do
        /// nothing. FullScreenPrimary is set before entering full screen, and Default is restored
        /// after leaving.
        /// </summary>
        public void SetFullScreen(bool fullScreen)
        {
            if (fullScreen && IsFullScreen() == false)
            {
                Window.CollectionBehavior = AppKit.NSWindowCollectionBehavior.FullScreenPrimary;
                Window.ToggleFullScreen(this);
            }

            if (!fullScreen && IsFullScreen())
            {
                Window.ToggleFullScreen(this);
                Window.CollectionBehavior = AppKit.NSWindowCollectionBehavior.Default;
            }
        }

        /// <summary>
        /// Refreshes the legend, the latency cell backgrounds and the grid view, in that order.
        /// </summary>
        public void RefreshLatencyView()
        {
            GetControlPanel().GetLegend().Refresh();
            this.GetTraceGridTableView().RedrawLatencyCellBackgrounds();
            this.GetGridView().Refresh();
        }

        /// <summary>
        /// Re-dispatches itself to the main thread when needed, then shows the notice anchored to
        /// the grid view.
        /// </summary>
        public void ShowTimeGraphHistoryNotice()
        {
            if (Foundation.NSThread.Current.IsMainThread == false)
            {
                this.BeginInvokeOnMainThread(ShowTimeGraphHistoryNotice);
                return;
            }

            AlertPresenter.A(LocalizationResources.Strings.TimeGraphHistoryAnalysisNag, GetGridView());
        }
        /// <summary>
        /// Runs on the main thread. When agent state exists, it shows the agent and refreshes the
        /// data; otherwise it hides the agent. The agent column is updated in both cases.
        /// </summary>
        public void UpdateAgentStatus()
        {
            if (!Foundation.NSThread.IsMain)
            {
                BeginInvokeOnMainThread(UpdateAgentStatus);
                return;
            }

            if (global::App.Shell.AppDelegate.Shared().HasAgentState())
            {
                GetControlPanel().ShowAgent();
                this.OnDataRefreshed();
            }
            else
            {
                GetControlPanel().HideAgent();
            }

            GetTraceGridTableView().UpdateAgentColumn();
        }

        ~BaseWindowController()
        {

        }
    }
}
