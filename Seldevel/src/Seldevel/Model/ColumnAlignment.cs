/*
 * Horizontal alignment of a column; Left is 0 and so is the default value.
 */
namespace Seldevel.Model
{
    public enum ColumnAlignment
    {
        Left,
        Center,
        Right,
    }
}
