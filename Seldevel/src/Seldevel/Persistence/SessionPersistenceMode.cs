namespace Seldevel.Persistence
{
	/// <summary>
	/// How a session is kept. The storage code reads and writes it only as its stored integer; 0
	/// (the default, and what a NULL reads as) is a session that is kept.
	/// </summary>
	public enum SessionPersistenceMode
	{
		/// <summary>
		/// Closed on quit and deleted once it has been loaded as many times as the threshold allows.
		/// </summary>
		AdHoc = 1
	}
}
