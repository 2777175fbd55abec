/*
 * Builds the JSON that a dashboard grid reads, for either a host group (`source`) or a single
 * collector route (`target`). `GetGridContentAsync` wraps `BuildGridDataAsync`, which first
 * applies query-string settings to the passed objects through `ProcessRequestQuery`. If neither
 * object was passed, it falls back to the all-targets group from the screen manager. It then
 * writes a header object and adds optional sections, such as summaries, columns, host rows,
 * configurations and sentinels, only when their query keys are present. Changes to column widths,
 * visibility and schedules stay on the passed objects after the call.
 */
#nullable enable
using App.Resources;
using Seldevel.WebInterface.Utils;
using Seldevel.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using A;
using Seldevel.Model;
using Seldevel.Controller;
using Seldevel.Settings;

namespace App.Web.Dashboard
{
    /// <summary>
    /// Keeps no state between calls apart from the screen manager, so every change a request makes
    /// lands on the route or group passed in.
    /// </summary>
    public class GridJsonBuilder
    {
        /// <summary>
        /// Used for the fallback group lookup, the summary list, configurations, sentinels and the
        /// auto-refresh flag.
        /// </summary>
        private readonly ScreenManager _screenManager;

        public GridJsonBuilder(ScreenManager manager)
        {
            _screenManager = manager;
        }

        /// <summary>
        /// Writes the header for a group, with the interval in minutes and the task period in
        /// seconds; the ID is the `GetString22` prefix plus the encoded unique ID, the same form
        /// used for summary IDs and the fallback lookup.
        /// </summary>
        private JObject SerializeRouteModelInfo(HostGroup group)
        {
            var result = new JObject();

            result[StringPool.GetString31()] = group.GetName();
            // These two keys always carry opposite values, both taken from `IsLive`.
            result[StringPool.GetString32()] = !group.IsLive();
            result[StringPool.GetString33()] = group.IsLive();
            result[StringPool.GetString34()] = group.Schedule.GetInterval().TotalMinutes;
            result[StringPool.GetString35()] = StringPool.GetString22() + IdEncoder.Encode(group.GetUniqueID());
            // Start and end are only emitted for historic groups, so clients must treat them as
            // optional.
            if (group.IsHistoric())
            {
                result[StringPool.GetString36()] = group.Schedule.GetStart();
                result[StringPool.GetString37()] = group.Schedule.GetEnd();
            }
            result[StringPool.GetString38()] = group.Schedule.GetTaskPeriod().TotalSeconds;
            result[StringPool.GetString39()] = group.GetAllHostStats().Count();
            result[StringPool.GetString40()] = group.ScaleSampleTimesMS;
            result[StringPool.GetString41()] = group.GetTitle();
            // The defaults are stored on the group itself, so later calls and other readers of the
            // group see them too.
            if (group.DisplaySettings == null)
            {
                group.DisplaySettings = DisplaySettings.GetDefaults();
            }
            result[StringPool.GetString42()] = group.DisplaySettings.LatencyLevelWarn;
            result[StringPool.GetString43()] = group.DisplaySettings.LatencyLevelCritical;

            return result;
        }

        /// <summary>
        /// Writes the header for one route; unlike the group header, it always includes start and
        /// end, plus columns and series from the schedule.
        /// </summary>
        private JObject SerializeSingleHostInfo(CollectorRoute route)
        {
            JObject result = new JObject();

            result[StringPool.GetString35()] = route.GetRouteID();
            result[StringPool.GetString44()] = route.GetRouteName();
            result[StringPool.GetString45()] = route.GetClientInfo().IPAddress.ToString();
            // Display address falls back in order: the client address if it is non-empty,
            // otherwise the host name, otherwise the full display name.
            if (String.IsNullOrEmpty(route.GetClientInfo().GetAddress()))
            {
                result[StringPool.GetString46()] = String.IsNullOrEmpty(route.GetClientInfo().HostName) ? route.GetClientInfo().FullDisplayName : route.GetClientInfo().HostName;
            }
            else
            {
                result[StringPool.GetString46()] = route.GetClientInfo().GetAddress();
            }
            // A status other than Running or Uninitialized sets both flags false.
            result[StringPool.GetString47()] = route.GetClientStatus() == CollectorStatus.Running;
            result[StringPool.GetString48()] = route.GetClientStatus() == CollectorStatus.Uninitialized;
            // The cast truncates the millisecond value, e.g. 1500.9 ms becomes 1500.
            result[StringPool.GetString49()] = (int)route.GetRefreshInterval().TotalMilliseconds;
            result[StringPool.GetString41()] = route.GetTitle();
            result[StringPool.GetString50()] = route.Schedule.GetStart();
            result[StringPool.GetString51()] = route.Schedule.GetEnd();
            result[StringPool.GetString38()] = route.Schedule.GetTaskPeriod().TotalSeconds;
            result[StringPool.GetString52()] = 0;
            result[StringPool.GetString53()] = 0;
            // Composite key of route ID, `GetString19` separator and host ID; host rows use the
            // same form for their IDs and the row filter compares against it.
            result[StringPool.GetString54()] = route.GetRouteID() + StringPool.GetString19() + route.GetClientInfo().HostID.ToString();
            result[StringPool.GetString34()] = route.Schedule.GetInterval().TotalMinutes;
            result[StringPool.GetString55()] = route.Schedule.GetColumns();
            result[StringPool.GetString56()] = route.Schedule.GetSeries();
            result[StringPool.GetString42()] = route.DisplaySettings.LatencyLevelWarn;
            result[StringPool.GetString43()] = route.DisplaySettings.LatencyLevelCritical;
            int scaleSampleTimes = route.DisplaySettings.ScaleSampleTimesMS;
            result[StringPool.GetString40()] = scaleSampleTimes;
            // A configured scale of zero means "unset": the route data's maximum sample count is
            // sent instead, while a value such as 500 is sent unchanged.
            if (scaleSampleTimes == 0)
            {
                result[StringPool.GetString40()] = route.GetRouteData().GetMaxSampleCount();
            }
            // The flag URL is only used when a country code exists; otherwise the `GetString58`
            // value is sent.
            if (!string.IsNullOrEmpty(route.GetGeoInfo().GetCountryCode()))
            {
                result[StringPool.GetString57()] = route.GetGeoInfo().GetFlagUrl();
            }
            else
            {
                result[StringPool.GetString57()] = StringPool.GetString58();
            }
            return result;
        }

        /// <summary>
        /// Emits columns in collection order, and `index` records each column's 0-based position.
        /// `ProcessRequestQuery` addresses columns with 1-based suffixes, so the column at index 2
        /// is set through suffix "3".
        /// </summary>
        private JArray SerializeColumns(ColumnDefCollection columns)
        {
            JArray jsonColumns = new JArray();
            int index = 0;
            foreach (ColumnDef column in columns)
            {
                JObject jsonColumn = new JObject();
                jsonColumn[StringPool.GetString59()] = column.Name;
                jsonColumn[StringPool.GetString60()] = column.Caption;
                jsonColumn[StringPool.GetString61()] = column.Width;
                jsonColumn[StringPool.GetString62()] = column.Visible;
                jsonColumn[StringPool.GetString63()] = index++;
                // Type checks run in this order and the first match wins, so a subclass of an
                // earlier type gets that type's code; any unlisted column kind gets 10.
                if (column is PlainColumnDef)
                {
                    jsonColumn[StringPool.GetString64()] = 0;
                }
                else if (column is TimeColumnDef)
                {
                    jsonColumn[StringPool.GetString64()] = 3;
                }
                else if (column is StatusColumnDef)
                {
                    jsonColumn[StringPool.GetString64()] = 4;
                }
                else if (column is LinkColumnDef)
                {
                    jsonColumn[StringPool.GetString64()] = 9;
                }
                else if (column is SparklineColumnDef)
                {
                    jsonColumn[StringPool.GetString64()] = 11;
                }
                else if (column is BarColumnDef)
                {
                    jsonColumn[StringPool.GetString64()] = 12;
                }
                else
                {
                    jsonColumn[StringPool.GetString64()] = 10;
                }
                jsonColumns.Add(jsonColumn);
            }
            return jsonColumns;
        }

        /// <summary>
        /// Builds one row per host. When both arguments are given, only `source` is used; `target`
        /// is read only when `source` is null. A null or empty filter returns every row, and
        /// otherwise only rows whose composite ID equals the filter are returned.
        /// </summary>
        private JArray SerializeRouteHostStats(CollectorRoute? target, HostGroup? source, string? filterRouteUniqueID = null)
        {
            JArray result = new JArray();
            if (source != null)
            {
                foreach (var host in source.GetAllHostStats())
                {
                    // If filtering to a specific ID, skip others.
                    if (!string.IsNullOrEmpty(filterRouteUniqueID))
                    {
                        if (filterRouteUniqueID != host.GetRouteID() + StringPool.GetString19() + host.ClientInfo.HostID.ToString())
                        {
                            continue;
                        }
                    }

                    // Stats are recalculated before reading so that the display name, status and
                    // column texts reflect current data.
                    host.Stats.RecalculateStats(0, host.Context, host.ClientInfo);

                    var jsonHost = new JObject();
                    jsonHost[StringPool.GetString35()] = host.GetRouteID() + StringPool.GetString19() + host.ClientInfo.HostID.ToString();
                    jsonHost[StringPool.GetString65()] = host.ClientInfo.IPAddress.ToString();
                    jsonHost[StringPool.GetString66()] = host.ClientInfo.HostName;
                    jsonHost[StringPool.GetString67()] = host.Stats.GetDisplayName();
                    jsonHost[StringPool.GetString47()] = host.Stats.GetClientStatus() == CollectorStatus.Running;
                    jsonHost[StringPool.GetString49()] = host.GetRouteModel().GetTraceInterval().TotalSeconds;
                    // Adds one property per column, keyed by column name; because these are
                    // assigned last, a column named like one of the fixed keys above replaces that
                    // value.
                    foreach (var col in source.GetColumns())
                    {
                        jsonHost[col.Name] = col.GetDisplayText(host.Stats);
                    }
                    result.Add(jsonHost);
                }
            }
            else if (target != null)
            {
                DateTime startDate = target.Schedule.GetStart();
                DateTime endDate = target.Schedule.GetEnd();
                // A zero task period means the schedule has no window of its own, so the route's
                // stored stats range is used instead. For example, with a zero period the range's
                // Start and End replace the schedule dates.
                if (target.Schedule.GetTaskPeriod() == TimeSpan.Zero)
                {
                    var range = target.GetModelStatsDateRange();
                    startDate = range.Start;
                    endDate = range.End;
                }

                // Stats for the whole range are merged into the route data before its hosts are
                // enumerated, so the loop below includes them; a null result is simply not added.
                var rootTargetStats = target.GetModelStats(null, startDate, endDate);

                if (rootTargetStats != null)
                {
                    target.GetRouteData().AddData(rootTargetStats);
                }

                foreach (var host in target.GetRouteData().GetHosts())
                {
                    // If filtering to a specific ID
                    if (!string.IsNullOrEmpty(filterRouteUniqueID))
                    {
                        if (filterRouteUniqueID != target.GetRouteID() + StringPool.GetString19() + host.GetClientInfo().HostID.ToString())
                        {
                            continue;
                        }
                    }
                    
                    var jsonHost = new JObject();
                    // Route rows carry this extra value but not the status and interval fields
                    // that group rows have.
                    jsonHost[StringPool.GetString68()] = host.GetValue();
                    jsonHost[StringPool.GetString35()] = target.GetRouteID() + StringPool.GetString19() + host.GetClientInfo().HostID.ToString();
                    jsonHost[StringPool.GetString65()] = host.GetClientInfo().IPAddress.ToString();
                    jsonHost[StringPool.GetString66()] = host.GetClientInfo().HostName;
                    jsonHost[StringPool.GetString67()] = host.GetDisplayName();

                    foreach (var col in target.GetColumns())
                    {
                        jsonHost[col.Name] = col.GetDisplayText(host);

                    }

                    result.Add(jsonHost);
                }
            }
            return result;
        }

        /// <summary>
        /// The status is always 200 whichever sections were produced; the content type comes from
        /// `GetString16`.
        /// </summary>
        public async Task<ContentResult> GetGridContentAsync(CollectorRoute? target, HostGroup? source, HttpRequest request)
        {
            var json = await BuildGridDataAsync(target, source, request);

            ContentResult result = new ContentResult();
            result.Content = json.ToString();
            result.ContentType = StringPool.GetString16();
            result.StatusCode = 200;
            return result;
        }

        /// <summary>
        /// Each optional section is added only when its query key is present. When both `target`
        /// and `source` are set, the route header is written last and replaces the group header
        /// under the same key.
        /// </summary>
        public async Task<JObject> BuildGridDataAsync(CollectorRoute? target, HostGroup? source, HttpRequest request)
        {
            // Runs before any serialization so that width, visibility, interval and scale changes
            // show up in this same response.
            ProcessRequestQuery(target, source, request);

            JObject result = new JObject();

            if (target == null && source == null)
            {
                // Looks up the summary flagged `IsAllTargets` and resolves it with the same
                // prefix-plus-encoded-ID form that headers and summaries emit.
                source = await _screenManager.GetTargetAsync(StringPool.GetString22() + IdEncoder.Encode(_screenManager.PingServer.GetAllSummaryDetails().FirstOrDefault(c => c.IsAllTargets)?.UniqueID));
            }

            if (source != null)
            {
                // The group is recalculated before its header is built, so the header reflects
                // current data.
                source.Recalculate();

                result[StringPool.GetString163()] = SerializeRouteModelInfo(source);
            }

            if (target != null)
            {
                target.GetRouteData().RecalculateStats();

                result[StringPool.GetString163()] = SerializeSingleHostInfo(target);

            }

            if (request.Query[StringPool.GetString164()].Any())
            {
                JArray jsonSummaries = new JArray();
                JObject jsonSummary = new JObject();
                // Sorting descending on a bool puts the all-targets summary first; the rest follow
                // by name.
                foreach (var summary in _screenManager.PingServer.GetAllSummaryDetails().OrderByDescending(c => c.IsAllTargets).ThenBy(c => c.Name))
                {
                    jsonSummary = new JObject();
                    jsonSummary[StringPool.GetString35()] = StringPool.GetString22() + IdEncoder.Encode(summary.UniqueID);
                    jsonSummary[StringPool.GetString31()] = summary.Name == null ? StringPool.GetString165() : summary.Name;
                    // A null host list is counted as 0 rather than failing.
                    jsonSummary[StringPool.GetString166()] = summary.Hosts?.Count() ?? 0;
                    jsonSummary[StringPool.GetString32()] = !summary.IsAllTargets;
                    jsonSummary[StringPool.GetString33()] = summary.IsAllTargets;
                    jsonSummaries.Add(jsonSummary);
                }
                result[StringPool.GetString164()] = jsonSummaries;
            }

            // `GetString71` also triggers the visibility updates in `ProcessRequestQuery`, so a
            // visibility change always returns the updated column list.
            if (request.Query[StringPool.GetString167()].Any() || request.Query[StringPool.GetString71()].Any())
            {
                if (source != null)
                {
                    result[StringPool.GetString168()] = SerializeColumns(source.GetColumns());
                }
                else if (target != null)
                {
                    result[StringPool.GetString168()] = SerializeColumns(target.GetColumns());
                }
            }

            if (request.Query[StringPool.GetString169()].Any())
            {
                // An ID together with the `GetString170` key, or an ID containing the separator,
                // returns a single row under `GetString171`; `FirstOrDefault` yields null when no
                // row matches. Otherwise all rows go under `GetString172`.
                if (request.Query[StringPool.GetString132()].Any() && request.Query[StringPool.GetString170()].Any())
                {
                    result[StringPool.GetString171()] = SerializeRouteHostStats(target, source, request.Query[StringPool.GetString132()]).FirstOrDefault();
                }
                else if (((string?)request.Query[StringPool.GetString132()])?.Contains(StringPool.GetString19()) == true)
                {
                    result[StringPool.GetString171()] = SerializeRouteHostStats(target, source, request.Query[StringPool.GetString132()]).FirstOrDefault();

                }
                else
                {
                    result[StringPool.GetString172()] = SerializeRouteHostStats(target, source, null);
                }
            }

            if (request.Query[StringPool.GetString173()].Any())
            {
                var configs = _screenManager.PingServer.GetConfigurations();
                var configArray = new JArray();
                // Each configuration becomes a two-element array of ID and name.
                for (int i = 0; i < configs.Count(); i++)
                {
                    configArray.Add(new JArray(new string[] { configs[i].ID, configs[i].Name }));
                }
                result[StringPool.GetString174()] = configArray;
            }

            if (request.Query[StringPool.GetString175()].Any())
            {
                // A null sentinel list leaves the key out of the response entirely.
                var sentinels = await _screenManager.PingServer.GetSentinels();
                if (sentinels != null)
                {
                    var jsonSentinels = new JArray();
                    // With auto-refresh on, an extra first entry with the `GetString58` ID and a
                    // label built around the machine name comes before the real sentinels.
                    if (_screenManager.AutoRefreshEnabled)
                    {
                        jsonSentinels.Add(new JArray(new string[] { StringPool.GetString58(), $"{StringPool.GetString176()}{Environment.MachineName}{StringPool.GetString177()}" }));
                    }
                    foreach (var sentinel in sentinels)
                    {
                        var name = sentinel.Name;
                        // The name gets one of two suffixes depending on whether the sentinel is
                        // online.
                        if (sentinel.IsOnline)
                        {
                            name += StringPool.GetString178();
                        }
                        else
                        {
                            name += StringPool.GetString179();
                        }
                        jsonSentinels.Add(new JArray(new string[] { sentinel.ID.ToString(), name }));
                    }
                    result[StringPool.GetString180()] = jsonSentinels;
                }
            }


            return result;

        }

        /// <summary>
        /// Mutates the passed objects from the query string, and the changes persist after the
        /// request. For column changes the group's columns win over the route's when both are
        /// present. Values that fail to parse are ignored, leaving the old setting in place.
        /// </summary>
        private void ProcessRequestQuery(CollectorRoute? target, HostGroup? source, HttpRequest request)
        {
            // Width keys are only read when this trigger key is present; for example, a
            // `GetString70` key with suffix "1" and value "120" sets column 0's width to 120.
            if (request.Query[StringPool.GetString69()].Any())
            {
                var columns = target?.GetColumns();
                if (source != null)
                {
                    columns = source.GetColumns();
                }
                // A missing route and group leave `columns` null, and the loop then does nothing.
                for (var i = 0; columns != null && i < columns.Count; i++)
                {
                    if (request.Query[StringPool.GetString70() + (i + 1).ToString()].Any())
                    {
                        if (float.TryParse(request.Query[StringPool.GetString70() + (i + 1).ToString()], out float width))
                        {
                            columns[i].Width = width;
                        }
                    }
                }
            }

            if (request.Query[StringPool.GetString71()].Any())
            {
                var columns = target?.GetColumns();
                if (source != null)
                {
                    columns = source.GetColumns();
                }
                for (var i = 0; columns != null && i < columns.Count; i++)
                {
                    if (request.Query[StringPool.GetString72() + (i + 1).ToString()].Any())
                    {
                        // `bool.TryParse` accepts "true" or "false" in any letter case; other
                        // values leave visibility unchanged.
                        if (bool.TryParse(request.Query[StringPool.GetString72() + (i + 1).ToString()], out bool visible))
                        {
                            columns[i].Visible = visible;
                        }
                    }
                }
            }

            // The interval is in minutes and uses the same key the headers emit, so the new value
            // is echoed back; the route takes precedence over the group.
            if (request.Query[StringPool.GetString34()].Any())
            {
                if (int.TryParse(request.Query[StringPool.GetString34()], out int interval))
                {
                    if (target != null)
                    {
                        target.Schedule.SetInterval(TimeSpan.FromMinutes(interval));
                    }
                    else
                    {
                        source?.Schedule.SetInterval(TimeSpan.FromMinutes(interval));
                    }
                }
            }

            // Scale applies only to routes and is read as milliseconds.
            if (request.Query[StringPool.GetString73()].Any() && target != null)
            {
                if (int.TryParse(request.Query[StringPool.GetString73()], out int scaleSampleTimes))
                {
                    var ms = TimeSpan.FromMilliseconds(scaleSampleTimes);
                    target.UpdateScale(ms);
                }
            }

            // Applies only to groups and looks up the first column whose name matches exactly; an
            // unknown name changes nothing.
            if (request.Query[StringPool.GetString74()].Any() && source != null)
            {
                string? columnName = request.Query[StringPool.GetString74()];
                var traceColumnDef = source.GetColumns().FirstOrDefault(c => c.Name == columnName);
                if (traceColumnDef != null)
                {
                    source.SaveColumnDef(traceColumnDef, true);
                }
            }

        }

    }
}
