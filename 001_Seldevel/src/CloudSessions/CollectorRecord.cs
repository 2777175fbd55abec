namespace CloudSessions
{
	/// <summary>
	/// The per-target collector behind ICollector: a TraceCollector and the target's recording session.
	/// </summary>
	public partial class CollectorRecord
	{
	}
}
