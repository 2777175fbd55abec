using Seldevel.Controller;
using Seldevel.Model;

namespace Seldevel.WebInterface.Services
{
	/// <summary>
	/// The data-point buckets of one host, newest first.
	/// </summary>
	public class DataPointBucketResult
	{
		public IDataPointBucket[] Buckets { get; set; }
	}

	/// <summary>
	/// A row the client shows; the rows are rebuilt whole, so no member is read yet.
	/// </summary>
	public interface IRowUpdateRequest
	{
	}

	/// <summary>
	/// The rows of a trace (its hosts) or of a summary (its members).
	/// </summary>
	public class TraceGraphRowsDTO
	{
		public TraceGraphRowDTO[] Rows { get; set; }
	}

	/// <summary>
	/// An agent (sentinel) with its sessions.
	/// </summary>
	public class SentinelDTO
	{
		public long ID { get; set; }
		public string UniqueID { get; set; }
		public string Name { get; set; }
		public bool IsOnline { get; set; }
		public int OpenSessions { get; set; }
		public int TotalSessions { get; set; }

		public SentinelDTO(ClientSentinelInfo info)
		{
			ID = info.ID;
			UniqueID = info.UniqueID;
			Name = info.Name;
			IsOnline = info.IsOnline;
			OpenSessions = info.OpenSessions;
			TotalSessions = info.TotalSessions;
		}
	}

	/// <summary>
	/// How many cloud sessions the account may run and how many it runs.
	/// </summary>
	public class CloudConnectEntitlementAndUsage
	{
		public int EntitledSessionCount { get; set; }
		public int CurrentSessionCount { get; set; }
	}

	public enum SessionListAction
	{
		Load,
		Close,
		Delete
	}

	/// <summary>
	/// An action on stored sessions, from the session list.
	/// </summary>
	public class SessionListCommand
	{
		public SessionListAction Action { get; set; }
		public string[] SessionIDs { get; set; }
	}
}
