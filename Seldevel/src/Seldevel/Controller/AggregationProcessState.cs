/*
 * Carries one Started flag through a plain property; a new instance starts with it false.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class AggregationProcessState : IAggregationProcessState
	{
		private bool started;

		public bool Started
		{
			get
			{
				return this.started;
			}
			set
			{
				this.started = value;
			}
		}
	}
}
