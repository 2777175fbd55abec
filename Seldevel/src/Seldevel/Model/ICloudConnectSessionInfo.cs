/*
 * Cloud status of one session: its original target, when its last sample set was collected and
 * when one was last persisted, its string unique ID and long hub ID, the database ID of its last
 * sample set, and its CollectorMode.
 */
using System;
using System.Numerics;

using Remoting;

using Seldevel.Controller;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface ICloudConnectSessionInfo
    {
        [Member(1)]
        string OriginalTarget { get; set; }

        [Member(2)]
        DateTime LastSampleSetPersistedDateTime { get; set; }

        [Member(3)]
        DateTime LastSampleSetCollectedDateTime { get; set; }

        [Member(4)]
        string SessionUniqueID { get; set; }

        [Member(5)]
        long HubSessionID { get; set; }

        [Member(6)]
        long LastSampleSetDbId { get; set; }

        [Member(7)]
        CollectorMode Status { get; set; }
    }
}
