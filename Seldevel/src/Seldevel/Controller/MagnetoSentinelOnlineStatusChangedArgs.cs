/*
 * Pairs a sentinel's unique id string with an IsOnline flag as a plain data object; the id is
 * stored as given and may be null.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class MagnetoSentinelOnlineStatusChangedArgs : IMagnetoSentinelOnlineStatusChangedArgs
	{
		private string sentinelUniqueId;

		private bool isOnline;

		public string SentinelUniqueID
		{
			get
			{
				return this.sentinelUniqueId;
			}
			set
			{
				this.sentinelUniqueId = value;
			}
		}

		public bool IsOnline
		{
			get
			{
				return this.isOnline;
			}
			set
			{
				this.isOnline = value;
			}
		}
	}
}
