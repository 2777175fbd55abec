/*
 * Device settings: whether to keep the screen on, and a list of past targets.
 */
using System.Collections.Generic;

namespace Seldevel.Model
{
    public interface IDeviceSettings
    {
        bool KeepScreenOn { get; set; }

        List<string> TargetHistory { get; set; }
    }
}
