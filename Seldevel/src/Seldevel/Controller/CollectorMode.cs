/*
 * Byte-backed collector mode running from Local at 0 through Magneto at 1 and Sentinel at 2 to
 * None at 3.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public enum CollectorMode :
		byte
	{
		Local = 0,
		Magneto,
		Sentinel,
		None
	}
}
