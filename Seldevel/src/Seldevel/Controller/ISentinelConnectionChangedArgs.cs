/*
 * Event data with one flag: whether the sentinel connection is up.
 */
using Remoting;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ISentinelConnectionChangedArgs
    {
        [Member(1)]
        bool Connected { get; set; }
    }
}
