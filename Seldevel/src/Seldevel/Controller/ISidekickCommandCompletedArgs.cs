/*
 * Pairs a completed command string with its result as JSON text.
 */
using Remoting;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ISidekickCommandCompletedArgs
    {
        [Member(1)]
        string Command { get; set; }

        [Member(2)]
        string ResultJSON { get; set; }
    }
}
