/*
 * Sources of a license entitlement; None is 0 and so is the default value.
 */
using Remoting;

namespace Seldevel.Licensing
{
    [Contract(1)]
    public enum EntitlementSource
    {
        None,
        Bundle,
        KeyCode,
        Trial
    }
}
