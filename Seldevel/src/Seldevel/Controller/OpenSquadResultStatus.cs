/*
 * Outcomes of opening a squad; Success is 0 and so is the default value.
 */
namespace Seldevel.Controller
{
    public enum OpenSquadResultStatus
    {
        Success,
        SquadNotFound,
        AlreadyOpen,
    }
}
