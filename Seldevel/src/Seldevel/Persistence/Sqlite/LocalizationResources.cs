namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// The resource values the session store formats its file and folder names with. Each format
    /// string formats its arguments, each message is its own key.
    /// </summary>
    internal static class LocalizationResources
    {
        public const string DatalogFilename = "{0}{1}{2}";
        public const string DatalogYearFolder = "{0}";
        public const string DatalogMonthFolder = "{0:MM}";
        public const string DatalogWeekFolder = "{0}";
        public const string DatalogDayFolder = "{0:MM}{1:dd}";
        public const string DatalogHourFolder = "{0:HH}";
        public const string DatalogMinuteFolder = "{0}";
        public const string Exception_CouldNotDetermineCalendar = nameof(Exception_CouldNotDetermineCalendar);
    }
}
