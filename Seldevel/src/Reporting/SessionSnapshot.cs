/*
 * Holds one stored session's values, all fixed by the constructor except the has-data flag, and
 * hands them out through properties and Get methods, with several fields read by more than one
 * member under different names.
 */
using System;
using System.Net;
using Seldevel.Controller;
using Seldevel.Persistence;

namespace Reporting
{
	/// <summary>
	/// A stored session as read from its row. The profile name, poll ticks and timeout ticks are the
	/// values the index keeps as collector key, magneto id and sentinel id.
	/// </summary>
	public class SessionSnapshot : ISessionSnapshot
	{
		private readonly long id;
		private readonly string sessionName;
		private readonly DateTime start;
		private readonly DateTime end;
		private readonly string description;
		private readonly string name;
		private readonly IPAddress address;
		private readonly SessionPersistenceMode persistenceMode;
		private readonly int loadCycles;
		private readonly int sampleCount;
		private readonly DynamicDnsMode dynamicDnsMode;
		/// <summary>
		/// Kept as text and parsed on every HubSessionID read: "12345" gives 12345, while null,
		/// empty or non-numeric text such as "abc" gives 0.
		/// </summary>
		private readonly string cloudSessionId;
		/// <summary>
		/// Returned by both SentinelID and GetProfileName, so both always agree.
		/// </summary>
		private readonly string collectorKey;
		/// <summary>
		/// Backs MagnetoID as decimal text and GetPollTicks as the raw number, so 42 gives "42" and
		/// 42.
		/// </summary>
		private readonly long magnetoId;
		/// <summary>
		/// Backs both HubSentinelID and GetTimeoutTicks, not SentinelID.
		/// </summary>
		private readonly long sentinelId;
		private readonly CollectorMode mode;
		private readonly SessionState state;
		/// <summary>
		/// The only field that can change after construction, and only through SetHasData.
		/// </summary>
		private bool hasData;

		public SessionSnapshot(long id, string sessionName, DateTime start, DateTime end, string description, string name, IPAddress address, SessionPersistenceMode persistenceMode, int loadCycles, int sampleCount, DynamicDnsMode dynamicDnsMode, string cloudSessionId, string collectorKey, long magnetoId, long sentinelId, CollectorMode mode, SessionState state)
		{
			this.id = id;
			this.sessionName = sessionName;
			this.start = start;
			this.end = end;
			this.description = description;
			this.name = name;
			this.address = address;
			this.persistenceMode = persistenceMode;
			this.loadCycles = loadCycles;
			this.sampleCount = sampleCount;
			this.dynamicDnsMode = dynamicDnsMode;
			this.cloudSessionId = cloudSessionId;
			this.collectorKey = collectorKey;
			this.magnetoId = magnetoId;
			this.sentinelId = sentinelId;
			this.mode = mode;
			this.state = state;
		}

		public string SessionID => sessionName;

		public DateTime StartTime => start;

		public DateTime EndTime => end;

		public string TargetDescription => description;

		public IPAddress TargetIP => address;

		public string TargetName => name;

		public SessionPersistenceMode PersistenceMode => persistenceMode;

		public int AdHocLoadCycles => loadCycles;

		/// <summary>
		/// The stored count is an int widened to long, so this never exceeds int.MaxValue.
		/// </summary>
		public long SampleCount => sampleCount;

		/// <summary>
		/// The target as it was entered: the stored description.
		/// </summary>
		public string OriginalTarget => description;

		public SessionState State => state;

		public DynamicDnsMode DynamicDnsMode => dynamicDnsMode;

		/// <summary>
		/// Returns the collector key, not sentinelId; HubSentinelID is the member that returns
		/// sentinelId.
		/// </summary>
		public string SentinelID => collectorKey;

		public long HubSentinelID => sentinelId;

		/// <summary>
		/// The cloud session id as a number; 0 when there is none.
		/// </summary>
		public long HubSessionID => long.TryParse(cloudSessionId, out long hubSessionId) ? hubSessionId : 0;

		public CollectorMode CollectorMode => mode;

		public string MagnetoID => magnetoId.ToString();

		/// <summary>
		/// Whether the session's files hold samples.
		/// </summary>
		public void SetHasData(bool value)
		{
			hasData = value;
		}

		public string GetName()
		{
			return name;
		}

		public CollectorMode GetMode()
		{
			return mode;
		}

		public SessionPersistenceMode GetPersistenceMode()
		{
			return persistenceMode;
		}

		public string GetDescription()
		{
			return description;
		}

		public string GetProfileName()
		{
			return collectorKey;
		}

		public long GetPollTicks()
		{
			return magnetoId;
		}

		public long GetTimeoutTicks()
		{
			return sentinelId;
		}
	}
}
