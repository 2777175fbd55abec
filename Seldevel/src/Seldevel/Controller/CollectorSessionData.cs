/*
 * Pairs a collector id with a session id, both kept as strings with no format checks; either stays
 * null until set.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CollectorSessionData : ICollectorSessionData
	{
		private string collectorId;

		private string sessionId;

		public string CollectorID
		{
			get
			{
				return this.collectorId;
			}
			set
			{
				this.collectorId = value;
			}
		}

		public string SessionID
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
	}
}
