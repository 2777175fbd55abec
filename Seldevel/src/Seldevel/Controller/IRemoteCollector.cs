/*
 * Describes a collector as a flat record of IDs, target, start time and flags, and each property
 * carries its own Member number under Contract(1).
 */
using System;

using Remoting;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface IRemoteCollector
    {        
        [Member(1)]
        string CollectorID { get; set; }

        [Member(2)]
        int TargetHostID { get; set; }

        [Member(3)]
        string SessionID { get; set; }

        [Member(4)]
        string ConfigurationID { get; set; }

        [Member(5)]
        string OriginalTarget { get; set; }

        [Member(6)]
        DateTime FirstStartedAt { get; set; }

        [Member(7)]
        string SentinelID { get; set; }

        /// <summary>
        /// The long HubSentinelID sits beside the string SentinelID at Member 7.
        /// </summary>
        [Member(8)]
        long HubSentinelID { get; set; }

        [Member(9)]
        bool IsTracingFullRoute { get; set; }

        [Member(10)]
        bool RequiresResetToStart { get; set; }
    }
}
