/*
 * Progress update as a float percentage and a status message.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IProgressChangedEventArgs
    {
        [Member(1)]
        float ProgressPercent { get; set; }

        [Member(2)]
        string StatusMessage { get; set; }
    }
}
