/*
 * Builds dashboard screens on top of one server connection's ping server. It makes CollectorRoute
 * objects for a collector found by session ID and HostGroup objects for summaries. It renders a
 * route to PNG and uploads it, and fetches screen and settings pages from the connection's screen
 * service. The constructor runs Initialize, which subscribes to connection loss, copies and widens
 * column definitions and fills the summary cache. The summaries and collectorDisplayNames caches
 * are each locked on themselves; Targets and Screens are public and are not locked here. On
 * connection loss the summary cache is refreshed and Targets entries whose unique ID matches no
 * current summary are removed.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using A;
using App.Resources;
using Seldevel.WebInterface.Utils;
using Microsoft.AspNetCore.SignalR;
using NGraphics;
using ScreenService;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.Settings;
using Seldevel.ViewModel;
using Seldevel.WebInterface.Hubs;
using Seldevel.WebInterface.Models;
using Seldevel.WebInterface.Services;

namespace App.Web.Dashboard
{
    public class ScreenManager
    {
        #region private members

        private ColumnDefCollection targetColumns;
        /// <summary>
        /// OnConnectionLost removes entries by each group's GetUniqueID(), so keys are expected to
        /// equal that ID.
        /// </summary>
        public Dictionary<string, HostGroup> Targets = new Dictionary<string, HostGroup>();
        public Dictionary<string, CollectorRoute> Screens = new Dictionary<string, CollectorRoute>();
        private ColumnDefCollection summaryColumns;
        private ServerConnection connection;
        private IBaseConfiguration[] configurations;
        private SettingStorage settings;
        /// <summary>
        /// Filled only by ResolveCollectorKey, mapping a collector ID to that collector's
        /// SessionID; entries are added but not removed here.
        /// </summary>
        private Dictionary<string, string> collectorDisplayNames = new Dictionary<string, string>();
        /// <summary>
        /// Optional; RenderPngImage throws when this holder or its CanvasCreation is null.
        /// </summary>
        private readonly CanvasCreationHolder canvasCreationHolder;
        private bool autoRefreshEnabled = true;
        private readonly ExceptionHandlerService exceptionHandler;
        private readonly IHubContext<MainHub> hubContext;
        /// <summary>
        /// Summaries by unique ID whose SummaryRenamed event is subscribed to NotifyPageUpdate;
        /// RefreshSummaries adds and removes entries together with their subscriptions.
        /// </summary>
        private Dictionary<string, ISummary> summaries = new Dictionary<string, ISummary>();

        #endregion

        /// <summary>
        /// Table columns for the targets table.
        /// target = monitored system
        /// </summary>
        public ColumnDefCollection TargetColumns
        {
            get { return this.targetColumns; }
            private set { this.targetColumns = value; }
        }

        /// <summary>
        /// Table columns for the summary objects.
        /// </summary>
        public ColumnDefCollection SummaryColumns
        {
            get { return this.summaryColumns; }
            private set { this.summaryColumns = value; }
        }

        /// <summary>
        /// The ping server of the current server connection.
        /// </summary>
        public IPingServer PingServer
        {
            get { return this.Connection.PingServer; }
        }

        /// <summary>
        /// The server connection.
        /// </summary>
        public ServerConnection Connection
        {
            get { return this.connection; }
            private set { this.connection = value; }
        }

        /// <summary>
        /// The selectable configurations.
        /// </summary>
        public IBaseConfiguration[] Configurations
        {
            get { return this.configurations; }
            private set { this.configurations = value; }
        }

        /// <summary>
        /// The server settings.
        /// </summary>
        public SettingStorage Settings
        {
            get { return this.settings; }
            private set { this.settings = value; }
        }

        /// <summary>
        /// Returns the cached display name of a collector, asking the ping server when it is not cached yet.
        /// </summary>
        /// <param name="collectorID">The ID of the collector.</param>
        public string ResolveCollectorKey(string collectorID)
        {
            // The lock is held across the ping server call, so concurrent first lookups run one at
            // a time and the cache is written once per ID.
            lock (this.collectorDisplayNames)
            {
                string text;
                if (this.collectorDisplayNames.TryGetValue(collectorID, out text))
                {
                    return text;
                }
                ICollector collector;
                collector = this.PingServer.GetCollectorByID(collectorID);

                // An unknown collector throws and nothing is cached, so a later call asks the ping
                // server again.
                if (collector == null)
                {
                    throw new Exception(StringPool.GetString17() + collectorID + StringPool.GetString18());
                }
                this.collectorDisplayNames[collectorID] = collector.SessionID;
                return collector.SessionID;
            }
        }

        /// <summary>
        /// Whether automatic refreshing is enabled.
        /// </summary>
        public bool AutoRefreshEnabled
        {
            get { return this.autoRefreshEnabled; }
            set { this.autoRefreshEnabled = value; }
        }

        /// <summary>
        /// Passes an exception on to the exception handler service.
        /// </summary>
        /// <param name="exception">The exception.</param>
        private void HandleException(Exception exception)
        {
            this.exceptionHandler.HandleException(exception);
        }

        /// <summary>
        /// Constructor. We dependency inject the server connection, settings, exception handler and signalR hub.
        /// </summary>
        /// <param name="connection">Dependency injected ServerConnection.</param>
        /// <param name="settings">Dependency injected SettingStorage.</param>
        /// <param name="exceptionHandler">Dependency injected ExceptionHandlerService.</param>
        /// <param name="hubContext">Dependency injected IHubContext of type MainHub.</param>
        /// <param name="canvasCreationHolder">Holder of the canvas factory used for image rendering. Defaults to null.</param>
        public ScreenManager(ServerConnection connection, SettingStorage settings, ExceptionHandlerService exceptionHandler, IHubContext<MainHub> hubContext, CanvasCreationHolder canvasCreationHolder = null)
        {
            this.canvasCreationHolder = canvasCreationHolder;
            this.exceptionHandler = exceptionHandler;
            this.hubContext = hubContext;
            this.Connection = connection;
            this.Settings = settings;
            // Connection must be assigned first because Initialize reads its column definitions
            // and ping server.
            this.Initialize();
        }

        private void Initialize()
        {
            this.Connection.AddConnectionLostHandler(new ConnectionLostHandler(this.OnConnectionLost));
            this.TargetColumns = (ColumnDefCollection)this.Connection.TargetColumnDefs.Clone();
            foreach (ColumnDef columnDef in this.TargetColumns)
            {
                // Widths are scaled by 1.4 on the cloned collection, e.g. a width of 100 becomes
                // 140; Initialize runs once per instance, so this scaling is not repeated.
                columnDef.Width = (float)(columnDef.Width * 1.4);
            }
            this.SummaryColumns = (ColumnDefCollection)this.Connection.SummaryColumnDefs.Clone();
            foreach (ColumnDef columnDef in this.SummaryColumns)
            {
                columnDef.Width = (float)(columnDef.Width * 1.4);
            }
            this.RefreshSummaries();
        }

        /// <summary>
        /// Fetches all summary details outside the lock, then, under it, subscribes and stores
        /// summaries not yet cached and unsubscribes and drops cached ones no longer listed. The
        /// fetched list is returned so OnConnectionLost can reuse it without a second call.
        /// </summary>
        private List<ISummaryDetails> RefreshSummaries()
        {
            List<ISummaryDetails> list = new List<ISummaryDetails>(this.PingServer.GetAllSummaryDetails());

            lock (this.summaries)
            {
                foreach (ISummaryDetails details in list.Where(sd => !this.summaries.ContainsKey(sd.UniqueID)))
                {
                    ISummary summary = this.PingServer.FindSummaryByUniqueID(details.UniqueID);
                    // A listed summary that cannot be found is skipped and not cached, so the next
                    // refresh tries it again.
                    if (summary == null)
                        continue;
                    summary.SummaryRenamed += this.NotifyPageUpdate;
                    this.summaries[details.UniqueID] = summary;
                }
                // The stale entries are copied to a list first because removing from a dictionary
                // while enumerating it throws.
                List<KeyValuePair<string, ISummary>> staleSummaries = this.summaries
                    .Where(kvp => !list.Exists(sd => sd.UniqueID == kvp.Key))
                    .ToList();
                foreach (KeyValuePair<string, ISummary> stale in staleSummaries)
                {
                    stale.Value.SummaryRenamed -= this.NotifyPageUpdate;
                    this.summaries.Remove(stale.Key);
                }
            }

            return list;
        }

        private void OnConnectionLost()
        {
            List<ISummaryDetails> list = this.RefreshSummaries();

            // The values are copied with ToList so Targets can be modified inside the loop.
            foreach (HostGroup group in this.Targets.Values.ToList<HostGroup>())
            {
                if (list.FirstOrDefault((ISummaryDetails sd) => sd.UniqueID == group.GetUniqueID()) == null)
                {
                    this.Targets.Remove(group.GetUniqueID());
                }
            }
        }

        public CollectorRoute CreateSummaryScreen(string id)
        {
            // Only the part before the pooled separator is the session ID; a later part is the
            // target number read by ResolveHost. An id with session part S and target part 3 looks
            // up the collector for S.
            string[] parts = id.Split(new string[]
            {
                StringPool.GetString19()
            }, StringSplitOptions.RemoveEmptyEntries);

            if (parts.Length > 1)
            {
                id = parts[0];
            }

            string sessionID = null;

            // An empty id leaves sessionID null, and that null is passed to the ping server
            // lookup.
            if (!string.IsNullOrEmpty(id))
            {
                sessionID = id;
            }

            string collectorIDBySessionID = this.PingServer.GetCollectorIDBySessionID(sessionID);
            ICollector collector = this.PingServer.GetCollectorByID(collectorIDBySessionID);

            CollectorRoute route;
            // The Throttler's lambda runs each action at once and ignores the interval, so updates
            // from this route are not delayed.
            route = new CollectorRoute(
                this.PingServer,
                this.Connection.LicenseService,
                this.GetDisplaySettings((collector != null) ? collector.GetConfigurationID() : null),
                GeneralSettings.GetDefaults(),
                this.TargetColumns.CloneColumns(),
                new Throttler((action, interval) => action())
            );

            route.SetNotificationHandler(new NotificationHandler(this.HandleException));

            // Without a collector the route is returned with default display settings and no
            // window setup. With one, focus, view and graph all span 5 minutes ending at the
            // collector's last data point, following new data with auto-refresh.
            if (collector != null)
            {
                route.SetCollector(collector, true);
                TimeSpan timeSpan = TimeSpan.FromMinutes(5.0);
                route.Window.SetFocusPeriod(timeSpan);
                route.Window.SetViewPeriod(timeSpan);
                route.Window.SetGraphPeriod(timeSpan);
                route.DisplaySettings.FocusPeriod = timeSpan;
                route.Window.SetDataEnd(collector.GetDataTemporals().End);
                route.Window.SetMode(ChartWindow.RangeMode.Follow);
                route.Window.SetAutoRefresh(true);
            }

            return route;
        }

        /// <summary>
        /// One part means the route's own target host; otherwise the second part is parsed as an
        /// int host ID, and int.Parse throws FormatException on non-numeric text. An id that splits
        /// into no parts takes the second branch, where parts[1] throws IndexOutOfRangeException.
        /// </summary>
        public IHost ResolveHost(CollectorRoute route, string id)
        {
            string[] parts = id.Split(new string[]
            {
                StringPool.GetString19()
            }, StringSplitOptions.RemoveEmptyEntries);

            IHost host;

            if (parts.Length == 1)
            {
                host = route.GetTargetHost();
            }
            else
            {
                int targetID = int.Parse(parts[1]);
                host = route.GetHost(targetID);
            }
            if (host == null)
            {
                throw new Exception(id + StringPool.GetString21());
            }

            return host;
        }

        public async Task<HostGroup> GetTargetAsync(string targetId)
        {
            HostGroup hostGroup;
            // The first four characters are stripped, so a targetId shorter than four throws
            // ArgumentOutOfRangeException. The rest is decoded with IdEncoder, the same encoder
            // NotifyPageUpdate uses, unless it is empty.
            string uniqueid = targetId.Substring(4);

            if (!string.IsNullOrEmpty(uniqueid))
            {
                uniqueid = IdEncoder.Decode(uniqueid);
            }

            ISummary allTargetsSummary = this.PingServer.GetAllTargetsSummary();

            // The all-targets summary is checked before the general lookup. Each call builds and
            // loads a new HostGroup, and the result is not stored in Targets here.
            if (allTargetsSummary.UniqueID == uniqueid)
            {
                hostGroup =
                    new HostGroup(
                        this.PingServer,
                        allTargetsSummary,
                        this.GetDisplaySettings(allTargetsSummary.ConfigurationID),
                        this.Settings.GetClientSettings().General,
                        this.SummaryColumns.CloneColumns(),
                        this.Connection.License.Status
                    );
                // LoadAsync() is awaited before handlers and the chart window are set up.
                await hostGroup.LoadAsync();
                // OnException only forwards to HandleException, so this branch reports errors the
                // same way as the branch below.
                hostGroup.SetNotificationHandler(new NotificationHandler(this.OnException));
                hostGroup.Window.SetAutoRefresh(true);
                hostGroup.Window.SetMode(ChartWindow.RangeMode.Follow);
                TimeSpan timeSpan = TimeSpan.FromMinutes(5.0);
                hostGroup.Window.SetFocusPeriod(timeSpan);
                hostGroup.Window.SetViewPeriod(timeSpan);
                hostGroup.Window.SetGraphPeriod(timeSpan);
                return hostGroup;
            }
            ISummary summary = this.PingServer.FindSummaryByUniqueID(uniqueid);

            if (summary != null)
            {
                hostGroup =
                    new HostGroup(
                        this.PingServer,
                        summary,
                        this.GetDisplaySettings(summary.ConfigurationID),
                        this.Settings.GetClientSettings().General,
                        this.SummaryColumns.CloneColumns(),
                        this.Connection.License.Status
                    );
                await hostGroup.LoadAsync();
                hostGroup.SetNotificationHandler(new NotificationHandler(this.HandleException));
                hostGroup.Window.SetAutoRefresh(true);
                hostGroup.Window.SetMode(ChartWindow.RangeMode.Follow);
                TimeSpan timeSpan = TimeSpan.FromMinutes(5.0);
                hostGroup.Window.SetFocusPeriod(timeSpan);
                hostGroup.Window.SetViewPeriod(timeSpan);
                hostGroup.Window.SetGraphPeriod(timeSpan);
                return hostGroup;
            }
            // Neither the all-targets summary nor any found summary matched, so the caller gets a
            // TargetNotFoundException carrying the original targetId.
            throw new TargetNotFoundException(StringPool.GetString159() + targetId + StringPool.GetString160());
        }

        private void NotifyPageUpdate(string uniqueID, string newName)
        {
            // Broadcasts through the static MainHub.Callbacks rather than the injected hubContext.
            // The message key is a pooled prefix plus the encoded unique ID, and the payload is
            // the new name.
            MainHub.Callbacks.BroadcastMessage(StringPool.GetString22() + IdEncoder.Encode(uniqueID), newName);
        }

        public DisplaySettings GetDisplaySettings(string configurationID) {
            // A missing configuration and a configuration without display settings both fall back
            // to fresh defaults.
            DisplaySettings ds = this.Settings.GetClientConfiguration(configurationID)?.DisplaySettings;
            if (ds == null) {
                return DisplaySettings.GetDefaults();
            }
            return ds;
        }

        internal IScreenResponse RenderPage(string page, dynamic requestParams, dynamic workingState)
        {
            ScreenRequest screenRequest = new ScreenRequest {
                Page = page,
                RequestParams = requestParams,
                WorkingStateData = workingState
            };
            // The dynamic arguments are not inspected here; they go straight into the request for
            // the connection's screen service.
            return this.Connection.ScreenService.GetPage(screenRequest);
        }

        internal IScreenResponse GetSettingsPage(string pageName, string g)
        {
            // GetCurrentLicense is passed as a delegate, so the view model reads the current
            // license from the license service each time it asks. Load must run before the ping
            // type and settings are read below.
            SettingsViewModel settingsViewModel = new SettingsViewModel(new Func<ILicense>(this.GetCurrentLicense), this.PingServer, this.Settings);
            settingsViewModel.Load();
            ScreenRequest screenRequest = new ScreenRequest
            {
                Page = pageName,
                RequestParams = new ExpandoObject()
            };
            ((IDictionary<string, object>)screenRequest.RequestParams)[StringPool.GetString23()] = settingsViewModel.GetPingType();
            // The boolean setting and the ping type go into the request under pooled keys. The
            // response is then given the serialized trait tree and editable settings, which the
            // screen service does not supply.
            bool value = settingsViewModel.Settings.GetSetting(StringPool.GetString24(), null).GetValue<bool>();
            ((IDictionary<string, object>)screenRequest.RequestParams)[StringPool.GetString25()] = value;
            IScreenResponse page = this.Connection.ScreenService.GetPage(screenRequest);
            page.SerializedTraits = settingsViewModel.TraitTree.Serialize();
            page.SerializedEditableSettings = settingsViewModel.Settings.Serialize(false);
            return page;
        }

        public async Task<string> UploadImageAsync(string collectorId)
        {
            string result;

            if (string.IsNullOrEmpty(collectorId))
            {
                throw new ArgumentNullException(StringPool.GetString161());
            }

            ImageTransferClient imageTransferClient = new ImageTransferClient(this.Connection.License, StringPool.GetString162() + this.Connection.License.LicenseKeyCode);
            // Only the text before the first '_' is used as the session ID for the collector
            // lookup.
            string collectorIDBySessionID = this.PingServer.GetCollectorIDBySessionID(collectorId.Split(new char[] { '_' }).First<string>());
            ICollector collector = await this.PingServer.GetCollectorByIDAsync(collectorIDBySessionID);
            if (collector == null)
            {
                throw new Exception(StringPool.GetString17() + collectorId + StringPool.GetString18());
            }
            IDateTimeRange dataTemporals = collector.GetDataTemporals();
            DateTime start = dataTemporals.Start;
            // The image covers at most the last 7 days: data spanning 10 days and ending at E
            // starts at E minus 7 days, while a 3-day span is kept whole.
            if ((dataTemporals.End - dataTemporals.Start).TotalDays > 7.0)
            {
                start = dataTemporals.End - TimeSpan.FromDays(7.0);
            }
            // Rendered 75 wide and 1080 high. The stream is disposed only after the upload has
            // been awaited, and a second route is built from the same id for the upload call.
            using (MemoryStream viewImage = this.RenderPngImage(collectorId, 75.0, 1080.0, start, dataTemporals.End))
            {
                result = await imageTransferClient.A(viewImage, this.CreateSummaryScreen(collectorId));
            }

            return result;
        }

        public MemoryStream RenderPngImage(string summaryID, double width, double height, DateTime startTime, DateTime endTime)
        {
            // The canvas factory is checked before any route is built, so a missing factory fails
            // without touching the ping server.
            if (this.canvasCreationHolder?.CanvasCreation == null)
            {
                throw new Exception(StringPool.GetString26());
            }
            CollectorRoute route = this.CreateSummaryScreen(summaryID);
            DisplaySettings displaySettings = route.DisplaySettings;
            IDateTimeRange range = route.GetDataRange();
            ImageRenderer imageRenderer = route.GetImageRenderer();
            ChartWindow focusWindow = route.Window;
            focusWindow.SetFocusPeriod(displaySettings.FocusPeriod);
            // Graph and view period both equal endTime minus startTime, ending at endTime, e.g. a
            // 7-day span gives a 7-day view. The data bounds come from the route's own data range.
            focusWindow.SetGraphPeriod(endTime - startTime);
            focusWindow.SetViewPeriod(endTime - startTime);
            focusWindow.SetFocusEnd(endTime);
            focusWindow.SetViewEnd(endTime);
            focusWindow.SetDataEnd(range.End);
            focusWindow.SetDataStart(range.Start);
            IHost host = this.ResolveHost(route, summaryID);
            // The range is set on the image renderer's renderer for the host, created if absent.
            // Height and visibility then go to the renderer the route returns for the same host.
            TargetRenderer targetRenderer = imageRenderer.GetRenderer(host) ?? imageRenderer.CreateRenderer(host, route.DisplaySettings);
            targetRenderer.SetRange(focusWindow.GetViewRange());
            targetRenderer = route.GetTargetRenderer(host);
            targetRenderer.SetHeight((int)height);
            targetRenderer.SetVisible(true);
            route.GetRenderWindow().SetDataStart(range.End);
            ChartRenderer render = new ChartRenderer(route, route.GetRenderWindow());
            IImageCanvas canvas = null;
            // canvas is assigned only inside the callback, at the size ChartRenderer asks for, so
            // Render must invoke it before GetImage is called.
            render.Render(height, width, this.TargetColumns, null, new ChartRenderer.ChartRenderCallback((canvasWidth, canvasHeight) =>
            {
                canvas = this.canvasCreationHolder.CanvasCreation(new Size(canvasWidth, canvasHeight));
                return canvas;
            }));
            MemoryStream memoryStream = new MemoryStream();
            canvas.GetImage().SaveAsPng(memoryStream);
            // The stream is rewound so the caller reads the PNG from its first byte.
            memoryStream.Position = 0L;
            return memoryStream;
        }

        private void OnException(Exception exception)
        {
            this.HandleException(exception);
        }

        private ILicense GetCurrentLicense()
        {
            return this.Connection.LicenseService.GetCurrent();
        }
    }
}
