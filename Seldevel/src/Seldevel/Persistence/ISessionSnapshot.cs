using System;
using System.Net;
using Remoting;
using Seldevel.Controller;

namespace Seldevel.Persistence
{
	/// <summary>
	/// A stored session as the store reports it; Reporting.SessionSnapshot holds the values.
	/// </summary>
	[Contract(1)]
	public interface ISessionSnapshot
	{
		/// <summary>
		/// The ID the session is stored under.
		/// </summary>
		[Member(1)]
		string SessionID { get; }
		[Member(2)]
		DateTime StartTime { get; }
		[Member(3)]
		DateTime EndTime { get; }
		[Member(4)]
		string TargetDescription { get; }
		[Member(5)]
		IPAddress TargetIP { get; }
		[Member(6)]
		string TargetName { get; }
		[Member(7)]
		SessionPersistenceMode PersistenceMode { get; }
		[Member(8)]
		int AdHocLoadCycles { get; }
		[Member(9)]
		long SampleCount { get; }
		[Member(10)]
		string OriginalTarget { get; }
		[Member(11)]
		SessionState State { get; }
		[Member(12)]
		DynamicDnsMode DynamicDnsMode { get; }
		[Member(13)]
		string SentinelID { get; }
		[Member(14)]
		long HubSentinelID { get; }
		[Member(15)]
		long HubSessionID { get; }
		[Member(16)]
		CollectorMode CollectorMode { get; }
		[Member(17)]
		string MagnetoID { get; }
	}
}
