/*
 * Pairs a collector id with a FinalHopOnly flag as a plain data object; the flag defaults to false
 * and the id to null.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class FinalHopOnlyChangedArgs : IFinalHopOnlyChangedArgs
	{
		private string collectorId;

		private bool finalHopOnly;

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

		public bool FinalHopOnly
		{
			get
			{
				return this.finalHopOnly;
			}
			set
			{
				this.finalHopOnly = value;
			}
		}
	}
}
