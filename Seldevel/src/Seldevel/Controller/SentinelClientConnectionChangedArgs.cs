/*
 * Carries one raw integer State, stored as given with no range check or named meaning.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SentinelClientConnectionChangedArgs : ISentinelClientConnectionChangedArgs
	{
		private int state;

		public int State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}
	}
}
