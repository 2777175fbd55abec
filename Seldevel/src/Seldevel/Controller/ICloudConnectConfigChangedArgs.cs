/*
 * Two flags, one each for Magneto and Sentinel enablement.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface ICloudConnectConfigChangedArgs
	{
		[Member(1)]
		bool MagnetoEnabled { get; set; }
		[Member(2)]
		bool SentinelEnabled { get; set; }
	}

}
