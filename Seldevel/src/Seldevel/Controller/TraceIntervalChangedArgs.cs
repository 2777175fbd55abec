/*
 * Pairs a collector id with a TimeSpan interval; the interval defaults to TimeSpan.Zero and is not
 * checked for negative values.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class TraceIntervalChangedArgs : ITraceIntervalChangedArgs
	{
		private string collectorId;

		private System.TimeSpan interval;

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

		public System.TimeSpan Interval
		{
			get
			{
				return this.interval;
			}
			set
			{
				this.interval = value;
			}
		}
	}
}
