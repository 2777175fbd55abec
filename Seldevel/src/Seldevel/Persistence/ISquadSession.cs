/*
 * Links one session to a squad by SquadDbID and records its configuration, sentinel and running
 * state.
 */
using Remoting;

namespace Seldevel.Persistence
{
    [Contract(1)]
    public interface ISquadSession
    {
        [Member(1)]
        int DbID { get; set; }

        [Member(2)]
        string SessionID { get; set; }

        [Member(3)]
        int SquadDbID { get; set; }

        [Member(4)]
        string ConfigID { get; set; }

        /// <summary>
        /// TraceInterval is an int here, not the TimeSpan that IPingServer.CreateNewTrace takes.
        /// </summary>
        [Member(5)]
        int TraceInterval { get; set; }

        [Member(6)]
        int RunningState { get; set; }

        [Member(7)]
        string SentinelID { get; set; }

    }
}
