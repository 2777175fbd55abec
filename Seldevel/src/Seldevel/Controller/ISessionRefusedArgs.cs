/*
 * Explains a refused session with long session and sentinel IDs, a SessionRefusedReason, message
 * text and an int session limit.
 */
using MagHubShared.Messaging.Messages;
using MagHubShared.Messaging.Messages.SentinelMessages;

using Remoting;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ISessionRefusedArgs
    {
        [Member(1)]
        long SessionID { get; set; }

        [Member(2)]
        long SentinelID { get; set; }

        [Member(3)]
        SessionRefusedReason Reason { get; set; }

        [Member(4)]
        string Message { get; set; }

        [Member(5)]
        int SessionLimit { get; set; }
    }
}
