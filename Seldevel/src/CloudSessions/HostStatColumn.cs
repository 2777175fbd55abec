namespace CloudSessions
{
	/// <summary>
	/// A host statistic column whose values are of type T.
	/// </summary>
	public class HostStatColumn<T>
	{
	}
}
