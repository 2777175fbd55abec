/*
 * Flattens a persisted session snapshot into a web-facing copy. Times are turned into longs
 * through TimeConverter, the target IP is stored as text, and the remaining values are copied
 * across unchanged. The parameterless constructor leaves every value at its default for
 * serializers.
 */
using System;

namespace Seldevel.WebInterface.Services
{
	public class WebSessionSnapshot
	{
		public String SessionID { get; set; }
		public long StartTime { get; set; }
		public long EndTime { get; set; }
		public String TargetDescription { get; set; }
		public String TargetIP { get; set; }
		/// <summary>
		/// Has no setter, and only the snapshot constructor assigns the backing field, so an
		/// instance built by the parameterless constructor reports null here.
		/// </summary>
		public String TargetName { get { return _TargetName; } }
		public Seldevel.Persistence.SessionPersistenceMode PersistenceMode { get; set; }
		public int AdHocLoadCycles { get; set; }
		public long SampleCount { get; set; }
		public String OriginalTarget { get; set; }
		public Seldevel.Persistence.SessionState State { get; set; }
		public Seldevel.Controller.DynamicDnsMode DynamicDnsMode { get; set; }
		public string SentinelID { get; set; }
		public long HubSentinelID { get; set; }
		public long HubSessionID { get; set; }
		public Seldevel.Controller.CollectorMode CollectorMode { get; set; }
		public string MagnetoID { get; set; }

		private readonly string _TargetName;

		public WebSessionSnapshot() { }
		/// <summary>
		/// The snapshot must be non-null; the first read dereferences it.
		/// </summary>
		public WebSessionSnapshot(Seldevel.Persistence.ISessionSnapshot snapshot)
		{
			SessionID = snapshot.SessionID;
			// These hold TimeConverter's long form rather than DateTime values, so consumers must
			// convert them back the same way.
			StartTime = TimeConverter.ToLong(snapshot.StartTime);
			EndTime = TimeConverter.ToLong(snapshot.EndTime);
			TargetDescription = snapshot.TargetDescription;
			TargetIP = snapshot.TargetIP.ToString();
			_TargetName = snapshot.TargetName;
			PersistenceMode = snapshot.PersistenceMode;
			AdHocLoadCycles = snapshot.AdHocLoadCycles;
			SampleCount = snapshot.SampleCount;
			OriginalTarget = snapshot.OriginalTarget;
			State = snapshot.State;
			DynamicDnsMode = snapshot.DynamicDnsMode;
			SentinelID = snapshot.SentinelID;
			HubSentinelID = snapshot.HubSentinelID;
			HubSessionID = snapshot.HubSessionID;
			CollectorMode = snapshot.CollectorMode;
			MagnetoID = snapshot.MagnetoID;
		}
	}
}
