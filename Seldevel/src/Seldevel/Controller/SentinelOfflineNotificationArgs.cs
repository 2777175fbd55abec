/*
 * Carries a numeric sentinel id and session id, a message text and an IsConfigured flag as a plain
 * data object; the ids default to zero, the message to null and the flag to false.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SentinelOfflineNotificationArgs : ISentinelOfflineNotificationArgs
	{
		private long sentinelId;

		private long sessionId;

		private string message;

		private bool isConfigured;

		public long SentinelID
		{
			get
			{
				return this.sentinelId;
			}
			set
			{
				this.sentinelId = value;
			}
		}

		public long SessionID
		{
			get
			{
				return this.sessionId;
			}
			set
			{
				this.sessionId = value;
			}
		}

		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}

		public bool IsConfigured
		{
			get
			{
				return this.isConfigured;
			}
			set
			{
				this.isConfigured = value;
			}
		}
	}
}
