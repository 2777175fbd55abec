using Remoting;

namespace Seldevel.Controller
{
	/// <summary>
	/// The cloud-connect account was updated; the notice carries no data.
	/// </summary>
	[Contract(1)]
	public interface ICloudConnectAccountUpdatedDelegateArgs
	{
	}
}
