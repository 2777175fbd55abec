using System;
using Seldevel.Persistence;

namespace CloudSessions
{
	/// <summary>
	/// A squad (workspace) of the engine: the sessions traced together and their summaries. One
	/// runs at a time; the store keeps the others.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class Squad : ISquad
	{
		public int DbID { get; set; }
		public Guid Guid { get; set; }
		public DateTime CreatedTimestamp { get; set; }
		public string Description { get; set; }
		public bool IsCurrentlyRunning { get; set; }
		public bool IsNewlyCreated { get; set; }

		/// <summary>
		/// The squad this machine runs its sessions in as a cloud agent (ServerSettings.SentinelSquadGuid).
		/// </summary>
		public bool IsSentinelSquad { get; set; }

		public bool Deletable
		{
			get { return !IsCurrentlyRunning && !IsSentinelSquad; }
		}

		/// <summary>
		/// A squad started without a description shows the default one.
		/// </summary>
		public bool HasDefaultDescription
		{
			get { return string.IsNullOrEmpty(Description); }
		}
	}

	/// <summary>
	/// A session of a squad as the squad reopens it: its configuration, interval (ms) and status.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SquadSession : ISquadSession
	{
		public int DbID { get; set; }
		public string SessionID { get; set; }
		public int SquadDbID { get; set; }
		public string ConfigID { get; set; }
		public int TraceInterval { get; set; }
		public int RunningState { get; set; }
		public string SentinelID { get; set; }
	}

	/// <summary>
	/// A host of a summary as it is stored: the session it is traced in and its host ID (Value).
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SquadSummaryEntry : ISquadSummaryEntry
	{
		public int SummaryDbID { get; set; }
		public string SessionID { get; set; }
		public int Value { get; set; }
	}
}
