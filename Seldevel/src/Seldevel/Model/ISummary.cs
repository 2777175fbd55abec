/*
 * A summary groups hosts from one or more collectors, each host named by collector ID and host ID.
 * It exposes events for trace hops, name resolution, host, status, configuration and interval
 * changes, and for its own changes and renames. It can be renamed and given a configuration either
 * blocking or as a Task, and it can gain or lose hosts one at a time or by session. It is
 * IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface ISummary : IDisposable
    {
        event Events.TraceHopHandler TraceHopEvent;
        event Events.HostNameResolutionHandler HostNameResolved;
        event Events.TargetHostChangedHandler TargetHostChanged;
        event LatencyBuckets.SummaryChangedHandler SummaryChanged;
        event LatencyBuckets.KeyValueHandler SummaryRenamed;
        event Events.ConfigurationChangedHandler CollectorConfigurationChanged;
        event Events.CollectorStatusEventHandler CollectorStatusChanged;
        event Events.TraceIntervalChangedHandler CollectorTraceIntervalChanged;

        [Member(1)]
        string ContractID { get; set; }

        [Member(2)] List<ISummaryItem> Hosts { get; set; }

        [Member(3)]
        bool IsAllTargets { get; set; }

        [Member(4)] string UniqueID { get; set; }

        [Member(5)] string Name { get; set; }

        [Member(6)] int DbID { get; set; }

        [Member(7)]
        string ConfigurationID { get; set; }

        void SetConfigID(string configID);

        Task SetConfigIDAsync(string configID);

        void AddHost(string collectorID, int hostID);

        void RemoveHost(string collectorID, int hostID);

        /// <summary>
        /// Takes a session ID rather than a collector ID, unlike AddHost and RemoveHost.
        /// </summary>
        void RemoveAllHostsFromSession(string sessionID);

        void SetName(string NewName);

        bool AnyRequireEntireDataAggregation();

        /// <summary>
        /// Whether the summary is shown as a gallery of graphs, and the kind of gallery (GalleryType).
        /// </summary>
        bool UseGallery();

        int GalleryType();

        /// <summary>
        /// The session the summary was loaded from, when it came from a file.
        /// </summary>
        string physicalSessionId { get; }

    }
}
