using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.Settings;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The view of a summary: its hosts, each in its own trace, with their statistics over the
    /// group's chart window. LoadAsync() reads the hosts.
    /// </summary>
    public class HostGroup
    {
        private readonly IPingServer pingServer;
        private readonly ISummary summary;
        private readonly GeneralSettings generalSettings;
        private readonly ColumnDefCollection columns;
        private readonly LicenseStatusMode licenseMode;
        private readonly ChartWindow window = new ChartWindow();
        private List<HostStat> hosts = new List<HostStat>();
        private NotificationHandler notificationHandler;

        public HostGroup(IPingServer pingServer, ISummary summary, DisplaySettings displaySettings, GeneralSettings generalSettings, ColumnDefCollection columns, LicenseStatusMode licenseMode)
        {
            this.pingServer = pingServer;
            this.summary = summary;
            DisplaySettings = displaySettings;
            this.generalSettings = generalSettings;
            this.columns = columns;
            this.licenseMode = licenseMode;
            Schedule = new Schedule(window, () => hosts.Count);
        }

        public ChartWindow Window { get { return window; } }

        public DisplaySettings DisplaySettings { get; set; }

        public int ScaleSampleTimesMS { get { return DisplaySettings.ScaleSampleTimesMS; } }

        public Schedule Schedule { get; }

        public Task LoadAsync()
        {
            return Task.Run(() => Load());
        }

        /// <summary>
        /// Reads the summary's hosts whose trace is open; the window's data range ends with the
        /// latest of their data.
        /// </summary>
        private void Load()
        {
            var list = new List<HostStat>();
            foreach (ISummaryItem item in summary.Hosts ?? new List<ISummaryItem>())
            {
                ICollector collector = pingServer.GetCollectorByID(item.CollectorID);
                if (collector == null)
                    continue;
                list.Add(new HostStat(collector, collector.GetHost(item.HostID), window));
                if (collector.GetDataTemporals().End > window.DataEnd)
                    window.SetDataEnd(collector.GetDataTemporals().End);
            }
            hosts = list;
        }

        public void SetNotificationHandler(NotificationHandler handler)
        {
            notificationHandler = handler;
        }

        public string GetUniqueID()
        {
            return summary.UniqueID;
        }

        public string GetName()
        {
            return summary.Name;
        }

        public string GetTitle()
        {
            return summary.Name;
        }

        public bool IsLive()
        {
            return window.Mode == ChartWindow.RangeMode.Follow;
        }

        public bool IsHistoric()
        {
            return !IsLive();
        }

        public IEnumerable<HostStat> GetAllHostStats()
        {
            return hosts;
        }

        public ColumnDefCollection GetColumns()
        {
            return columns;
        }

        /// <summary>
        /// Reads the hosts again and their statistics over the window; a failure goes to the
        /// notification handler.
        /// </summary>
        public void Recalculate()
        {
            try
            {
                Load();
                foreach (HostStat host in hosts)
                    host.Stats.RecalculateStats(0, host.Context, host.ClientInfo);
            }
            catch (Exception ex)
            {
                notificationHandler?.Invoke(ex);
            }
        }

        /// <summary>
        /// Keeps a copy of the column as the group's column of that name.
        /// </summary>
        public void SaveColumnDef(ColumnDef column, bool replace)
        {
            int index = columns.FindIndex(c => c.Name == column.Name);
            if (index >= 0 && replace)
                columns[index] = column.Clone();
        }
    }

    /// <summary>
    /// One host of a summary: the trace it is in (Context) and its statistics (Stats).
    /// </summary>
    public class HostStat
    {
        public HostStat(ICollector collector, IHost host, ChartWindow window)
        {
            Context = collector;
            ClientInfo = new HostInfo(host);
            Stats = new RouteHost(collector, host, 0, window);
        }

        public ICollector Context { get; }

        public HostInfo ClientInfo { get; }

        public RouteHost Stats { get; }

        public string GetRouteID()
        {
            return Context.SessionID;
        }

        public ICollector GetRouteModel()
        {
            return Context;
        }
    }
}
