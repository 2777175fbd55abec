using System;
using System.Collections.Generic;
using System.Linq;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.Settings;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The view of one trace: its collector, the chart window and display settings it is
    /// shown with, its hosts' statistics and their renderers.
    /// </summary>
    public class CollectorRoute
    {
        private readonly IPingServer pingServer;
        private readonly ILicenseService licenseService;
        private readonly GeneralSettings generalSettings;
        private readonly ColumnDefCollection columns;
        private readonly Throttler throttler;
        private readonly ChartWindow window = new ChartWindow();
        private readonly ChartWindow renderWindow = new ChartWindow();
        private readonly ImageRenderer images = new ImageRenderer();
        private readonly RouteData data;
        private NotificationHandler notificationHandler;
        private ICollector collector;

        public CollectorRoute(IPingServer pingServer, ILicenseService licenseService, DisplaySettings displaySettings, GeneralSettings generalSettings, ColumnDefCollection columns, Throttler throttler)
        {
            this.pingServer = pingServer;
            this.licenseService = licenseService;
            DisplaySettings = displaySettings;
            this.generalSettings = generalSettings;
            this.columns = columns;
            this.throttler = throttler;
            // The route data is created before Schedule, whose count reads it.
            data = new RouteData(this);
            // The count is taken each time Schedule calls it, so it follows the hosts the route
            // data holds at that moment.
            Schedule = new Schedule(window, () => data.GetHosts().Count());
        }

        public ChartWindow Window { get { return window; } }

        public DisplaySettings DisplaySettings { get; set; }

        public Schedule Schedule { get; }

        public void SetNotificationHandler(NotificationHandler handler)
        {
            notificationHandler = handler;
        }

        /// <summary>
        /// Shows the collector; with load its statistics are read at once.
        /// </summary>
        public void SetCollector(ICollector collector, bool load)
        {
            this.collector = collector;
            // The collector must not be null here. The chart window is set to the collector's data
            // range before any statistics are read.
            window.SetDataStart(collector.GetDataTemporals().Start);
            window.SetDataEnd(collector.GetDataTemporals().End);
            // Without load, the statistics stay as they were until they are recalculated.
            if (load)
                data.RecalculateStats();
        }

        public IHost GetTargetHost()
        {
            return collector?.GetTargetHost();
        }

        public IHost GetHost(int hostID)
        {
            return collector?.GetHost(hostID);
        }

        public IDateTimeRange GetDataRange()
        {
            // This needs a collector: GetModelStatsDateRange goes through here, and with no
            // collector it throws NullReferenceException.
            return collector.GetDataTemporals();
        }

        public ImageRenderer GetImageRenderer()
        {
            return images;
        }

        public TargetRenderer GetTargetRenderer(IHost host)
        {
            return images.GetRenderer(host);
        }

        public ChartWindow GetRenderWindow()
        {
            return renderWindow;
        }

        public string GetRouteID()
        {
            return collector?.SessionID;
        }

        public string GetRouteName()
        {
            return collector?.GetOriginalTargetWithAlias();
        }

        public string GetTitle()
        {
            return GetRouteName();
        }

        public HostInfo GetClientInfo()
        {
            return new HostInfo(GetTargetHost());
        }

        public CollectorStatus GetClientStatus()
        {
            // Without a collector, this gives Uninitialized.
            return collector?.GetStatus() ?? CollectorStatus.Uninitialized;
        }

        public TimeSpan GetRefreshInterval()
        {
            // Without a collector, this gives TimeSpan.Zero.
            return collector?.GetTraceInterval() ?? TimeSpan.Zero;
        }

        public RouteData GetRouteData()
        {
            return data;
        }

        public GeoInfo GetGeoInfo()
        {
            return new GeoInfo();
        }

        public ColumnDefCollection GetColumns()
        {
            return columns;
        }

        public IDateTimeRange GetModelStatsDateRange()
        {
            return GetDataRange();
        }

        /// <summary>
        /// The statistics of the host, or of every host of the trace when host is null, over the
        /// range; null without a collector. A failure goes to the notification handler.
        /// </summary>
        public List<RouteHost> GetModelStats(IHost host, DateTime start, DateTime end)
        {
            if (collector == null)
                return null;
            try
            {
                // A null host means every host of the trace, in the order GetHosts returns them.
                IHost[] hosts = host != null ? new[] { host } : collector.GetHosts(collector.GetHostIDs());
                var result = new List<RouteHost>();
                for (int i = 0; i < hosts.Length; i++)
                {
                    // Hops are numbered from 1 in list order, so a single requested host is always
                    // hop 1.
                    var routeHost = new RouteHost(collector, hosts[i], i + 1, window);
                    routeHost.Calculate(start, end);
                    result.Add(routeHost);
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any failure drops the hosts already calculated and returns null, the same result
                // as having no collector.
                notificationHandler?.Invoke(ex);
                return null;
            }
        }

        public void UpdateScale(TimeSpan scale)
        {
            // The cast truncates fractions, so 1.9 ms is stored as 1. Spans beyond int
            // milliseconds, about 24.8 days, do not fit.
            DisplaySettings.ScaleSampleTimesMS = (int)scale.TotalMilliseconds;
        }
    }
}
