/*
 * Reports a collector's trace interval as a TimeSpan, along with that collector's ID.
 */
using System;

using Remoting;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ITraceIntervalChangedArgs
    {
        [Member(1)]
        TimeSpan Interval { get; set; }

        [Member(2)]
        string CollectorID { get; set; }
    }
}
