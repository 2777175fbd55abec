/*
 * Carries two independent on/off flags, MagnetoEnabled and SentinelEnabled, as a plain data
 * object; both start false until set.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CloudConnectConfigChangedArgs : ICloudConnectConfigChangedArgs
	{
		private bool magnetoEnabled;

		private bool sentinelEnabled;

		public bool MagnetoEnabled
		{
			get
			{
				return this.magnetoEnabled;
			}
			set
			{
				this.magnetoEnabled = value;
			}
		}

		public bool SentinelEnabled
		{
			get
			{
				return this.sentinelEnabled;
			}
			set
			{
				this.sentinelEnabled = value;
			}
		}
	}
}
