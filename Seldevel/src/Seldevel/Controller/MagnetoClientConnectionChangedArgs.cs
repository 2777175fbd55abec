/*
 * Carries one raw integer State; the class gives its values no meaning and applies no range check.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class MagnetoClientConnectionChangedArgs : IMagnetoClientConnectionChangedArgs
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
