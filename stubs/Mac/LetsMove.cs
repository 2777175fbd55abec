// Stand-in for the Mac-only LetsMove library (moves the app bundle into Applications and relaunches
// it). There is no app bundle here: nothing is moved and nothing is relaunched.
using Security;

public static class LetsMove
{
	public enum MoveResult
	{
		NotMoved,
		SuccessMoved
	}

	public static bool OnlyUseLocalAppsIfPreviouslyInstalled { get; set; }

	public static bool UseBundleNameForDestination { get; set; }

	public static MoveResult MoveToApplicationsFolderIfNecessary(ref Authorization authorization, bool p0, bool p1, bool p2)
	{
		return MoveResult.NotMoved;
	}

	public static void Relaunch(string path)
	{
	}
}
