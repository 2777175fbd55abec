/*
 * A stored squad: database ID, Guid, creation time, description, and running and newly created
 * flags, plus three read-only properties that carry no Member number.
 */
using System;

using Remoting;

namespace Seldevel.Persistence
{
    [Contract(1)]
    public interface ISquad
    {
        [Member(1)]
        int DbID { get; set; }

        /// <summary>
        /// IPingServer passes this value as a string squadGuid.
        /// </summary>
        [Member(2)]
        Guid Guid { get; set; }

        [Member(3)]
        DateTime CreatedTimestamp { get; set; }

        [Member(4)]
        string Description { get; set; }

        [Member(5)]
        bool IsCurrentlyRunning { get; set; }

        [Member(6)]
        bool IsNewlyCreated { get; set; }

        bool Deletable { get; }

        bool HasDefaultDescription { get; }

        bool IsSentinelSquad { get; }
    }
}
