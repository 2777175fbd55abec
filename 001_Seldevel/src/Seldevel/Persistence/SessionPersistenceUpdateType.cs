namespace Seldevel.Persistence
{
	/// <summary>
	/// What changed in a session's persistence; the code names no kind yet.
	/// </summary>
	public enum SessionPersistenceUpdateType
	{
	}
}
