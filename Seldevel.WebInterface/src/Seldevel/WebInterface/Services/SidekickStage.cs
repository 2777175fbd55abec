/*
 * Five stages in declared order; an unset value defaults to Disabled.
 */
namespace Seldevel.WebInterface.Services
{
    public enum SidekickStage
    {
        Disabled,
        Uninitialized,
        DiscoveringTargets,
        Running,
        Done
    }
}
