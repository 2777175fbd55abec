namespace Seldevel.Persistence
{
	/// <summary>
	/// What changed in a session's persistence: a stored session was added or deleted.
	/// </summary>
	public enum SessionPersistenceUpdateType
	{
		Added,
		Deleted
	}
}
