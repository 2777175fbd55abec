namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// What a tracker reports about a set of samples of one host; no caller reads a value of it.
    /// </summary>
    public class RouteSummary
    {
    }
}
