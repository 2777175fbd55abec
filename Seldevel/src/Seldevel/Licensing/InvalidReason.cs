/*
 * Reasons a license check can fail, with None at 0 meaning no failure.
 */
using Remoting;

namespace Seldevel.Licensing
{
    [Contract(1)]
    public enum InvalidReason
    {
        None,
        KeyNotOK,
        InvalidSignature,
        BundleExpired,
        MaintenanceExpired,
        StopTimeExpired,
        SubscriptionExpired,
        EditionNotEntitled,
        MachineIDMismatch,
        VersionMismatch,
        KeyCodeMismatch,
        InvalidKeyString,
        ServerCheckRequired,
        KeyMaintenanceExpired,
        TempKeyExpired,
        WrongProduct,
        TrialExpired,
        Overuse,
        EffectiveModeNotEntitled,
        /// <summary>
        /// Values are implicit, so ExceptionOccured is 19, and inserting a member earlier in the
        /// list would renumber every member after it.
        /// </summary>
        ExceptionOccured
    }
}
