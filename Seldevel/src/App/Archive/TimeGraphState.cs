namespace App.Archive
{
	/// <summary>
	/// One saved time graph of a target (TargetConfig.TimeGraphs); nothing reads members of it yet.
	/// </summary>
	public class TimeGraphState
	{
	}
}
