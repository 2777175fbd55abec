/*
 * Holds two public string fields, Traits and Template, with no behaviour.
 */
namespace Seldevel.Settings
{
    public class LayoutInfo
    {
        public string Traits;
        public string Template;
    }
}
