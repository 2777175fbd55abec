/*
 * Carries a single Connected flag through a plain property, which stays false until a caller sets
 * it.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SentinelConnectionChangedArgs : ISentinelConnectionChangedArgs
	{
		private bool connected;

		public bool Connected
		{
			get
			{
				return this.connected;
			}
			set
			{
				this.connected = value;
			}
		}
	}
}
