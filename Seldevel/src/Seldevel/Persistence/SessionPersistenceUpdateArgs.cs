namespace Seldevel.Persistence
{
	/// <summary>
	/// Tells which stored session changed and how.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SessionPersistenceUpdateArgs : ISessionPersistenceUpdateArgs
	{
		public SessionPersistenceUpdateType UpdateType { get; set; }
		public string SessionID { get; set; }
	}
}
