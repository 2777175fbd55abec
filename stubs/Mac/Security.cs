// Stand-in for the macOS Security framework's authorization: nothing can run with raised privileges
// here, so every request is denied.
namespace Security
{
	public enum AuthorizationStatus
	{
		Success = 0,
		Denied = -60005,
		Canceled = -60006
	}

	public enum AuthorizationFlags
	{
		Defaults = 0
	}

	public class Authorization
	{
		public int ExecuteWithPrivileges(string pathToTool, AuthorizationFlags flags, string[] args)
		{
			return (int)AuthorizationStatus.Denied;
		}
	}
}
