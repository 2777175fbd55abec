using System;
using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// One hop of a trace as recorded: A() the collector, a() the host, B() the trace time and D()
	/// the route's host IDs when they changed.
	/// </summary>
	[Contract(1)]
	public interface ITraceEventArgs
	{
		string A();

		int a();

		DateTime B();

		int[] D();
	}
}
