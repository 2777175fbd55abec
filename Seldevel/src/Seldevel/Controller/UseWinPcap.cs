/*
 * Three-way choice about using WinPcap; Never is 0 and so is the default value.
 */
namespace Seldevel.Controller
{
    public enum UseWinPcap
    {
        Never,
        IfAvailable,
        Always
    }
}
