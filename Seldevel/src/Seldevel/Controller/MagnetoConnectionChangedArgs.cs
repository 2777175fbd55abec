/*
 * Carries a single Connected flag through a plain property; it is false until set.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class MagnetoConnectionChangedArgs : IMagnetoConnectionChangedArgs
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
