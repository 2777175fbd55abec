/*
 * Reports, as a single flag, whether the trial has expired.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface ITrialChangedEventArgs
    {
        [Member(1)]
        bool Expired { get; set; }
    }
}
