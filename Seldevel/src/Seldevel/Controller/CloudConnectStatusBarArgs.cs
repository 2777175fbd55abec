/*
 * Carries two counts, a session limit and the number of running sessions; nothing here checks that
 * the running count stays within the limit.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CloudConnectStatusBarArgs : ICloudConnectStatusBarArgs
	{
		private int sessionLimit;

		private int runningSessions;

		public int SessionLimit
		{
			get
			{
				return this.sessionLimit;
			}
			set
			{
				this.sessionLimit = value;
			}
		}

		public int RunningSessions
		{
			get
			{
				return this.runningSessions;
			}
			set
			{
				this.runningSessions = value;
			}
		}
	}
}
