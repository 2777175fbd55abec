namespace CloudSessions
{
	/// <summary>
	/// A summary (target group) the engine keeps; its members come with the summaries job.
	/// </summary>
	public partial class SessionSummary
	{
	}
}
