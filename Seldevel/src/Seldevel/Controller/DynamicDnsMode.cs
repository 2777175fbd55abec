using Remoting;

namespace Seldevel.Controller
{
	/// <summary>
	/// Controls DNS lookups on dynamic tracers only.
	/// </summary>
	[Contract(1)]
	public enum DynamicDnsMode
	{
		/// <summary>
		/// No host name lookups are performed. Overrides user's LookupHostNames preference.
		/// </summary>
		Off,
		/// <summary>
		/// Host name lookups are performed based on user's LookupHostNames preference.
		/// </summary>
		Auto
	}
}
