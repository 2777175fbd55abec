/*
 * Holds the state a hub client keeps: the last message ID per key for the magneto and sentinel
 * streams, sentinel info records, and the last sentinel exception bundle ID.
 */
using System.Collections.Generic;

namespace Seldevel.Controller
{
	public class MagHubClientSettings
	{
		/// <summary>
		/// The collections start empty rather than null, and their setters replace the whole
		/// collection instead of merging into it.
		/// </summary>
		private Dictionary<string, long> magnetoLastMessageIDs = new Dictionary<string, long>();
		private Dictionary<string, long> sentinelLastMessageIDs = new Dictionary<string, long>();
		private List<ClientSentinelInfo> sentinelInfos = new List<ClientSentinelInfo>();
		private long lastSentinelExceptionBundleID;

		public Dictionary<string, long> MagnetoLastMessageIDs { get { return this.magnetoLastMessageIDs; } set { this.magnetoLastMessageIDs = value; } }
		public Dictionary<string, long> SentinelLastMessageIDs { get { return this.sentinelLastMessageIDs; } set { this.sentinelLastMessageIDs = value; } }
		public List<ClientSentinelInfo> SentinelInfos { get { return this.sentinelInfos; } set { this.sentinelInfos = value; } }
		public long LastSentinelExceptionBundleID { get { return lastSentinelExceptionBundleID; } set { lastSentinelExceptionBundleID = value; } }
	}
}
