using System;
using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// One hop of a trace as recorded: CollectorID() the collector, HostID() the host,
	/// TraceDateTime() the trace time and HostIDs() the route's host IDs when they changed.
	/// </summary>
	[Contract(1)]
	public interface ITraceEventArgs
	{
		string CollectorID();

		int HostID();

		DateTime TraceDateTime();

		int[] HostIDs();
	}
}
