/*
 * Status change for one collector: the action taken, the resulting status, and whether this is its
 * first start.
 */
using System;
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface ICollectorStatusEventArgs
	{
		[Member(1)]
		string CollectorID { get; set; }
		[Member(2)]
		CollectorAction Action { get; set; }
		[Member(3)]
		CollectorStatus NewStatus { get; set; }
		[Member(4)]
		bool FirstTimeStarted { get; set; }
	}
}
