/*
 * Repeat schedules from Never (0, the default value) to Yearly (8).
 */
namespace Seldevel.Model
{
    public enum RepeatAt
    {
        Never,
        Once,
        Hourly,
        Daily,
        Weekdays,
        Weekend,
        Weekly,
        Monthly,
        Yearly,
    }
}
