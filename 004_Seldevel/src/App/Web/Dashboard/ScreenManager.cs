using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using A;
using App.Resources;
using C;
using D;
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
using a;
using d;

namespace App.Web.Dashboard
{
    /// <summary>
    /// Builds dashboard views for one server connection: summary and collector screens, host
    /// groups, settings pages and PNG chart images. Summaries it tracks are kept in step with the
    /// ping server so page updates can be pushed to clients.
    /// </summary>
    public class ScreenManager
    {
        #region private members

        private ColumnDefCollection targetColumns;
        public Dictionary<string, HostGroup> Targets = new Dictionary<string, HostGroup>();
        public Dictionary<string, CollectorRoute> Screens = new Dictionary<string, CollectorRoute>();
        private ColumnDefCollection summaryColumns;
        private ServerConnection connection;
        private IBaseConfiguration[] configurations;
        private SettingStorage settings;
        private Dictionary<string, string> collectorDisplayNames = new Dictionary<string, string>();
        private readonly CanvasCreationHolder canvasCreationHolder;
        private bool autoRefreshEnabled = true;
        private readonly ExceptionHandlerService exceptionHandler;
        private readonly IHubContext<MainHub> hubContext;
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
        /// <param name="f">The ID of the collector.</param>
        public string ResolveCollectorKey(string f)
        {
            // The lock makes lookup and insert one step, so concurrent callers ask the ping server
            // at most once per missing ID while the lock is held.
            lock (this.collectorDisplayNames)
            {
                string text;
                if (this.collectorDisplayNames.TryGetValue(f, out text))
                {
                    return text;
                }
                ICollector collector;
                collector = this.PingServer.GetCollectorByID(f);

                // An unknown collector ID is an error, not a cached miss: nothing is stored, so a
                // later call asks the ping server again.
                if (collector == null)
                {
                    throw new Exception(StringPool.GetString17() + f + StringPool.GetString18());
                }
                this.collectorDisplayNames[f] = collector.SessionID;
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
        /// <param name="f">The exception.</param>
        private void HandleException(Exception f)
        {
            this.exceptionHandler.HandleException(f);
        }

        /// <summary>
        /// Constructor. We dependency inject the server connection, settings, exception handler and signalR hub.
        /// </summary>
        /// <param name="f">Dependency injected ServerConnection.</param>
        /// <param name="g">Dependency injected SettingStorage.</param>
        /// <param name="h">Dependency injected ExceptionHandlerService.</param>
        /// <param name="i">Dependency injected IHubContext of type MainHub.</param>
        /// <param name="j">Holder of the canvas factory used for image rendering. Defaults to null.</param>
        public ScreenManager(ServerConnection f, SettingStorage g, ExceptionHandlerService h, IHubContext<MainHub> i, CanvasCreationHolder j = null)
        {
            this.canvasCreationHolder = j;
            this.exceptionHandler = h;
            this.hubContext = i;
            this.Connection = f;
            this.Settings = g;
            this.Initialize();
        }

        private void Initialize()
        {
            // Registered before the first refresh so a lost connection during setup still triggers
            // the summary and target cleanup.
            this.Connection.A(new ConnectionLostHandler(this.OnConnectionLost));
            // The column definitions are copied with B() before widening, and the widths are
            // multiplied by 1.4, e.g. 100 becomes 140.
            this.TargetColumns = (ColumnDefCollection)this.Connection.TargetColumnDefs.Clone();
            foreach (ColumnDef columnDef in this.TargetColumns)
            {
                columnDef.Width = (float)(columnDef.Width * 1.4);
            }
            this.SummaryColumns = (ColumnDefCollection)this.Connection.SummaryColumnDefs.Clone();
            foreach (ColumnDef columnDef2 in this.SummaryColumns)
            {
                columnDef2.Width = (float)(columnDef2.Width * 1.4);
            }
            this.RefreshSummaries();
        }

        /// <summary>
        /// Brings the tracked summaries in line with the server's current list and returns that
        /// list. New summaries get a change handler; summaries gone from the server lose their
        /// handler and are dropped, so no stale summary keeps pushing updates.
        /// </summary>
        private List<ISummaryDetails> RefreshSummaries()
        {
            // The server call runs outside the lock; only the dictionary update is serialized.
            List<ISummaryDetails> list = new List<ISummaryDetails>(this.PingServer.GetAllSummaryDetails());

            lock (this.summaries)
            {
                foreach (ISummaryDetails details in list.Where(sd => !this.summaries.ContainsKey(sd.UniqueID)))
                {
                    ISummary summary = this.PingServer.FindSummaryByUniqueID(details.UniqueID);
                    if (summary == null)
                        continue;
                    summary.SummaryRenamed += this.NotifyPageUpdate;
                    this.summaries[details.UniqueID] = summary;
                }
                // Collected with ToList first because the dictionary cannot be changed while it is
                // being enumerated.
                List<KeyValuePair<string, ISummary>> list2 = this.summaries
                    .Where(kvp => !list.Exists(sd => sd.UniqueID == kvp.Key))
                    .ToList();
                foreach (KeyValuePair<string, ISummary> kvp2 in list2)
                {
                    kvp2.Value.SummaryRenamed -= this.NotifyPageUpdate;
                    this.summaries.Remove(kvp2.Key);
                }
            }

            return list;
        }

        private void OnConnectionLost()
        {
            List<ISummaryDetails> list = this.RefreshSummaries();

            // Iterates a copy so entries can be removed from Targets inside the loop. A target
            // stays only if its summary is still on the server after the refresh.
            foreach (HostGroup g2 in this.Targets.Values.ToList<HostGroup>())
            {
                if (list.FirstOrDefault((ISummaryDetails sd) => sd.UniqueID == g2.g()) == null)
                {
                    this.Targets.Remove(g2.g());
                }
            }
        }

        /// <summary>
        /// The ID may carry a suffix after the separator; only the part before it names the
        /// session. An empty ID is passed on as null.
        /// </summary>
        public CollectorRoute CreateSummaryScreen(string f)
        {
            string[] array = f.Split(new string[]
            {
                StringPool.GetString19()
            }, StringSplitOptions.RemoveEmptyEntries);

            if (array.Length > 1)
            {
                f = array[0];
            }

            string text = null;

            if (!string.IsNullOrEmpty(f))
            {
                text = f;
            }

            string collectorIDBySessionID = this.PingServer.GetCollectorIDBySessionID(text);
            ICollector collector = this.PingServer.GetCollectorByID(collectorIDBySessionID);

            // The throttler runs each action at once, so screen updates are not delayed.
            CollectorRoute route;
            route = new CollectorRoute(
                this.PingServer,
                this.Connection.LicenseService,
                this.GetDisplaySettings((collector != null) ? collector.GetConfigurationID() : null),
                GeneralSettings.GetDefaults(),
                this.TargetColumns.CloneColumns(),
                new Throttler((action, interval) => action())
            );

            route.A(new NotificationHandler(this.HandleException));

            // With no collector for the session the route is returned without data or a chart
            // window setup.
            if (collector != null)
            {
                route.A(collector, true);
                // All chart window periods and the focus period are set to five minutes, and the
                // window follows the end of the collector's data.
                TimeSpan timeSpan = TimeSpan.FromMinutes(5.0);
                route.BX.a(timeSpan);
                route.BX.A(timeSpan);
                route.BX.B(timeSpan);
                route.By.FocusPeriod = timeSpan;
                route.BX.A(collector.GetDataTemporals().End);
                route.BX.a(ChartWindow.RangeMode.Follow);
                route.BX.A(true);
            }

            return route;
        }

        /// <summary>
        /// A single part selects the route's default host; otherwise the second part is parsed as
        /// an integer target ID, and int.Parse throws if it is not a number.
        /// </summary>
        public IHost ResolveHost(CollectorRoute f, string g)
        {
            string[] array = g.Split(new string[]
            {
                StringPool.GetString19()
            }, StringSplitOptions.RemoveEmptyEntries);

            IHost host;

            if (array.Length == 1)
            {
                host = f.c();
            }
            else
            {
                int targetID = int.Parse(array[1]);
                host = f.A(targetID);
            }
            if (host == null)
            {
                throw new Exception(g + StringPool.GetString21());
            }

            return host;
        }

        public async Task<HostGroup> GetTargetAsync(string targetId)
        {
            HostGroup hostGroup;
            // The first four characters of the ID are skipped; an ID shorter than four throws. The
            // rest is decoded unless it is empty.
            string uniqueid = targetId.Substring(4);

            if (!string.IsNullOrEmpty(uniqueid))
            {
                uniqueid = IdEncoder.A(uniqueid);
            }

            ISummary allTargetsSummary = this.PingServer.GetAllTargetsSummary();

            // The all-targets summary is matched first because it has its own object and is not
            // looked up by unique ID.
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
                // I() is awaited before handlers and the chart window are set up.
                await hostGroup.I();
                hostGroup.A(new NotificationHandler(this.OnException));
                hostGroup.BX.A(true);
                hostGroup.BX.a(ChartWindow.RangeMode.Follow);
                ChartWindow bx = hostGroup.BX;
                TimeSpan timeSpan = TimeSpan.FromMinutes(5.0);
                bx.a(timeSpan);
                bx.A(timeSpan);
                bx.B(timeSpan);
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
                await hostGroup.I();
                hostGroup.A(new NotificationHandler(this.HandleException));
                hostGroup.BX.A(true);
                hostGroup.BX.a(ChartWindow.RangeMode.Follow);
                ChartWindow bx2 = hostGroup.BX;
                TimeSpan timeSpan = TimeSpan.FromMinutes(5.0);
                bx2.a(timeSpan);
                bx2.A(timeSpan);
                bx2.B(timeSpan);
                return hostGroup;
            }
            // Thrown when neither the all-targets summary nor any known summary has this ID.
            throw new TargetNotFoundException(StringPool.GetString159() + targetId + StringPool.GetString160());
        }

        /// <summary>
        /// Pushes a change to clients through the hub, keyed by a fixed prefix plus the encoded
        /// summary ID.
        /// </summary>
        private void NotifyPageUpdate(string f, string g)
        {
            MainHub.Callbacks.BroadcastMessage(StringPool.GetString22() + IdEncoder.Encode(f), g);
        }

        /// <summary>
        /// Falls back to default display settings when the configuration is missing or has none.
        /// </summary>
        public DisplaySettings GetDisplaySettings(string f) {
            DisplaySettings ds = this.Settings.GetClientConfiguration(f)?.DisplaySettings;
            if (ds == null) {
                return DisplaySettings.GetDefaults();
            }
            return ds;
        }

        internal IScreenResponse RenderPage(string f, dynamic requestParams, dynamic workingState)
        {
            ScreenRequest screenRequest = new ScreenRequest {
                Page = f,
                RequestParams = requestParams,
                WorkingStateData = workingState
            };
            return this.Connection.ScreenService.GetPage(screenRequest);
        }

        internal IScreenResponse GetSettingsPage(string f, string g)
        {
            SettingsViewModel settingsViewModel = new SettingsViewModel(new Func<ILicense>(this.GetCurrentLicense), this.PingServer, this.Settings);
            settingsViewModel.Load();
            ScreenRequest screenRequest = new ScreenRequest
            {
                Page = f,
                RequestParams = new ExpandoObject()
            };
            ((IDictionary<string, object>)screenRequest.RequestParams)[StringPool.GetString23()] = settingsViewModel.GetPingType();
            // GetSetting is called without a null check, so the setting must exist.
            bool value = settingsViewModel.Settings.GetSetting(StringPool.GetString24(), null).GetValue<bool>();
            ((IDictionary<string, object>)screenRequest.RequestParams)[StringPool.GetString25()] = value;
            IScreenResponse page = this.Connection.ScreenService.GetPage(screenRequest);
            page.SerializedTraits = settingsViewModel.TraitTree.Serialize();
            page.SerializedEditableSettings = settingsViewModel.Settings.Serialize(false);
            return page;
        }

        /// <summary>
        /// Renders the last seven days of the collector's data, or less if it holds less, as a 75
        /// by 1080 PNG and uploads it. Example: data spanning 10 days starts the image 7 days
        /// before its end.
        /// </summary>
        public async Task<string> UploadImageAsync(string collectorId)
        {
            string result;

            if (string.IsNullOrEmpty(collectorId))
            {
                throw new ArgumentNullException(StringPool.GetString161());
            }

            ImageTransferClient imageTransferClient = new ImageTransferClient(this.Connection.License, StringPool.GetString162() + this.Connection.License.LicenseKeyCode);
            // Only the part before the first underscore is used to resolve the session.
            string collectorIDBySessionID = this.PingServer.GetCollectorIDBySessionID(collectorId.Split(new char[] { '_' }).First<string>());
            ICollector collector = await this.PingServer.GetCollectorByIDAsync(collectorIDBySessionID);
            if (collector == null)
            {
                throw new Exception(StringPool.GetString17() + collectorId + StringPool.GetString18());
            }
            IDateTimeRange dataTemporals = collector.GetDataTemporals();
            DateTime start = dataTemporals.Start;
            if ((dataTemporals.End - dataTemporals.Start).TotalDays > 7.0)
            {
                start = dataTemporals.End - TimeSpan.FromDays(7.0);
            }
            using (MemoryStream viewImage = this.RenderPngImage(collectorId, 75.0, 1080.0, start, dataTemporals.End))
            {
                result = await imageTransferClient.A(viewImage, this.CreateSummaryScreen(collectorId));
            }

            return result;
        }

        /// <summary>
        /// Needs a canvas factory; without one an exception is thrown before any route is built.
        /// </summary>
        public MemoryStream RenderPngImage(string summaryID, double width, double height, DateTime startTime, DateTime endTime)
        {
            if (this.canvasCreationHolder?.CanvasCreation == null)
            {
                throw new Exception(StringPool.GetString26());
            }
            CollectorRoute route = this.CreateSummaryScreen(summaryID);
            DisplaySettings by = route.By;
            IDateTimeRange range = route.O();
            ImageRenderer imageRenderer = route.B();
            ChartWindow focusWindow = route.BX;
            // The focus window is widened to the requested span, e.g. 7 days for a 7-day request,
            // ending at endTime, while its outer bounds take the route's full data range.
            focusWindow.a(by.FocusPeriod);
            focusWindow.B(endTime - startTime);
            focusWindow.A(endTime - startTime);
            focusWindow.B(endTime);
            focusWindow.b(endTime);
            focusWindow.A(range.End);
            focusWindow.a(range.Start);
            IHost host = this.ResolveHost(route, summaryID);
            // Reuses the host's renderer if there is one, otherwise creates it.
            TargetRenderer targetRenderer = imageRenderer.A(host) ?? imageRenderer.B(host, route.h());
            targetRenderer.A(focusWindow.E());
            // The renderer is fetched again from the route before height and the flag are applied.
            targetRenderer = route.B(host);
            targetRenderer.a((int)height);
            targetRenderer.a(true);
            route.j().a(range.End);
            ChartRenderer render = new ChartRenderer(route, route.j());
            IImageCanvas canvas = null;
            // The canvas is created inside the callback with the size the chart renderer chooses,
            // so it is only set once rendering has run.
            render.A(height, width, this.TargetColumns, (RenderProgress)null, new ChartRenderer.ChartRenderCallback((canvasWidth, canvasHeight) =>
            {
                canvas = this.canvasCreationHolder.CanvasCreation(new Size(canvasWidth, canvasHeight));
                return canvas;
            }));
            MemoryStream memoryStream = new MemoryStream();
            canvas.GetImage().SaveAsPng(memoryStream);
            // Rewound so the caller reads the PNG from the start.
            memoryStream.Position = 0L;
            return memoryStream;
        }

        private void OnException(Exception f)
        {
            this.HandleException(f);
        }

        private ILicense GetCurrentLicense()
        {
            return this.Connection.LicenseService.GetCurrent();
        }
    }
}
