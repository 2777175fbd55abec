/*
 * Three options, First to Third, backed by integer values zero through two.
 */
namespace Notifications
{
    public enum Choice{
        First,
        Second,
        Third
    }
}
