/*
 * License editions with explicit, gapped values; Free (100) is declared after Sidekick (112).
 */
using Remoting;

namespace Seldevel.Licensing
{
    [Contract(1)]
    public enum LicenseStatusMode
    {
        Unknown = 0,
        Standard = 1,
        Professional = 3,
        Sidekick = 112,
        Free = 100
    }
}
