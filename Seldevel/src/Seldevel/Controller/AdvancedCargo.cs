/*
 * Three kinds: Default at zero, then String and File.
 */
namespace Seldevel.Controller
{
    public enum AdvancedCargo
    {
        Default = 0,
        String,
        File
    }
}
