namespace Seldevel.Persistence
{
	/// <summary>
	/// How a session is kept. The storage code reads and writes it only as its stored integer.
	/// </summary>
	public enum SessionPersistenceMode
	{
	}
}
