/*
 * Combines a ClientSentinelInfo with two session counts, all sessions and associated sessions, as
 * a plain data object. Info is held by reference, so later changes to that object show through
 * here.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SentinelInfoWithSessionCounts : ISentinelInfoWithSessionCounts
	{
		private int allSessions;

		private int associatedSessions;

		private ClientSentinelInfo info;

		public int AllSessions
		{
			get
			{
				return this.allSessions;
			}
			set
			{
				this.allSessions = value;
			}
		}

		public int AssociatedSessions
		{
			get
			{
				return this.associatedSessions;
			}
			set
			{
				this.associatedSessions = value;
			}
		}

		public ClientSentinelInfo Info
		{
			get
			{
				return this.info;
			}
			set
			{
				this.info = value;
			}
		}
	}
}
