/*
 * Names the collector and its new configuration by both ID and name.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IConfigurationChangedArgs
	{
		[Member(1)]
		string CollectorID { get; set; }
		[Member(2)]
		string ConfigurationID { get; set; }
		[Member(3)]
		string ConfigurationName { get; set; }
	}
}
